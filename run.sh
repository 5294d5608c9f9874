#!/bin/bash
# Starts the device stand-in (stubs/device.py) for a sample product and the program on it.
# Usage: bash run.sh [DemoMeter|DemoMapper]
set -e
cd "$(dirname "$0")"
product=${1:-DemoMeter}
port=/tmp/ttyDEMO
dotnet build src/ModernUI.csproj -v q -nologo
gcc -shared -fPIC -o src/bin/Debug/net48/ptyserial.so stubs/ptyserial.c -ldl
python3 stubs/device.py "src/A$product.xml" "$port" &
device=$!
trap 'kill $device' EXIT
echo "Device stand-in for $product: type $port as the port in the main window"
cd src/bin/Debug/net48
LD_PRELOAD="$PWD/ptyserial.so" mono ModernUI.exe
