#!/usr/bin/env bash
# Starts the example on a clean clone: installs and builds what it needs, starts the GNSS Status
# stand-in, runs index.js with the Bluetooth stand-in reading devices.txt, then stops the stand-in.
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mono >/dev/null || ! command -v pkg-config >/dev/null; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel pkg-config
fi
dotnet build ../GNSSDirect.slnx

# edge-js builds its native module against Mono; its managed part is compiled here.
[ -f node_modules/edge-js/build/Release/edge_nativeclr.node ] || npm install
(cd node_modules/edge-js && [ -f build/Release/MonoEmbedding.exe ] ||
  mcs -sdk:4.5 -target:exe -out:build/Release/MonoEmbedding.exe src/mono/*.cs src/common/*.cs)

status_out=$(mktemp)
mono ../stubs/GNSSStatus/bin/Debug/net48/GNSSStatus.exe > "$status_out" &
status_pid=$!
trap 'kill $status_pid; rm -f "$status_out"' EXIT
until [ -s "$status_out" ]; do sleep 0.2; done
echo "GNSS Status stand-in at $(cat "$status_out")"

LD_PRELOAD=$(find /usr/lib -name libmonosgen-2.0.so.1 | head -n 1) \
BLUETOOTH_DEVICES_FILE="$PWD/devices.txt" node index.js "$@"
