#!/bin/bash
# Builds the serial-line library (stubs/ptyserial.c) and runs the tests with it preloaded; a test
# that hangs for three minutes ends the run as failed.
set -e
cd "$(dirname "$0")/.."
gcc -shared -fPIC -o tests/ptyserial.so stubs/ptyserial.c -ldl
LD_PRELOAD="$PWD/tests/ptyserial.so" dotnet test tests/ModernUI.Tests -nologo --blame-hang-timeout 3m
