#!/bin/bash
# Builds OPC CymeRel and runs all its tests under Mono, against freshly started stand-ins.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
"$ROOT/scripts/setup.sh"
PID_FILE=/tmp/cymerel-services.pid
if [ -f "$PID_FILE" ] && kill -0 "$(cat "$PID_FILE")" 2>/dev/null; then
  kill "$(cat "$PID_FILE")"
  for i in $(seq 30); do
    curl -s -o /dev/null https://localhost:8443/downloads/opc-cymerel/version.txt || break
    sleep 1
  done
fi
"$ROOT/scripts/services.sh"
export PATH="$ROOT/stubs/bin:$PATH" FONTCONFIG_FILE="$ROOT/scripts/fonts.conf"
xvfb-run -a -s "-screen 0 1024x768x24" dotnet test "$ROOT/tests/CymeRel.Tests/CymeRel.Tests.csproj" -nologo "$@"
