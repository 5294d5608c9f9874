#!/bin/bash
# Builds the serial-line library (stubs/ptyserial.c) and runs the tests with it preloaded.
set -e
cd "$(dirname "$0")/.."
gcc -shared -fPIC -o tests/ptyserial.so stubs/ptyserial.c -ldl
LD_PRELOAD="$PWD/tests/ptyserial.so" dotnet test tests/ModernUI.Tests -nologo
