#!/bin/bash
# Builds OPC CymeRel and runs all its tests under Mono, against freshly started stand-ins.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
"$ROOT/scripts/setup.sh"
pkill -f "stubs/Services/bin/Debug/net10.0/Services.dll" || true
"$ROOT/scripts/services.sh"
export PATH="$ROOT/stubs/bin:$PATH" FONTCONFIG_FILE="$ROOT/scripts/fonts.conf"
xvfb-run -a -s "-screen 0 1024x768x24" dotnet test "$ROOT/tests/CymeRel.Tests/CymeRel.Tests.csproj" -nologo "$@"
