#!/bin/bash
# Builds OPC CymeRel and starts it under Mono against the stand-ins of stubs/ (under Xvfb when
# there is no display). Arguments go to the program: --test, --license.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
"$ROOT/scripts/setup.sh"
"$ROOT/scripts/services.sh"
dotnet build -v q -nologo "$ROOT/src/CymeRel.csproj" >/dev/null

# A first start is pointed at the Veldalin stand-in; the OPC host is typed on the settings screen.
CONFIG_DIR="${XDG_CONFIG_HOME:-$HOME/.config}/Privotia/OpcCymeRel"
if [ ! -f "$CONFIG_DIR/UserConfig.json" ]; then
  mkdir -p "$CONFIG_DIR"
  echo '{ "VeldalinLoginHost": "localhost:8443", "VeldalinApiHost": "localhost:8443" }' > "$CONFIG_DIR/UserConfig.json"
fi

export PATH="$ROOT/stubs/bin:$PATH" FONTCONFIG_FILE="$ROOT/scripts/fonts.conf"
cd "$ROOT/src/bin/Debug/net48"
if [ -z "$DISPLAY" ]; then
  exec xvfb-run -a -s "-screen 0 1024x768x24" mono CymeRel.exe "$@"
fi
exec mono CymeRel.exe "$@"
