#!/bin/bash
# Starts the stand-in services of stubs/Services in the background (OPC and the Veldalin API on
# https://localhost:8443, the download site on https://www.privotia.com), unless they already run.
# The pid of the service goes to /tmp/cymerel-services.pid, next to its log.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
CERT_DIR=/usr/local/share/cymerel-stubs
if curl -s -o /dev/null https://localhost:8443/downloads/opc-cymerel/version.txt; then exit 0; fi
dotnet build -v q -nologo "$ROOT/stubs/Services/Services.csproj" >/dev/null
Kestrel__Certificates__Default__Path=$CERT_DIR/cert.pem Kestrel__Certificates__Default__KeyPath=$CERT_DIR/key.pem \
  nohup dotnet "$ROOT/stubs/Services/bin/Debug/net10.0/Services.dll" --urls "https://127.0.0.1:8443;https://127.0.0.1:443" \
  > /tmp/cymerel-services.log 2>&1 &
echo $! > /tmp/cymerel-services.pid
for i in $(seq 60); do
  curl -s -o /dev/null https://localhost:8443/downloads/opc-cymerel/version.txt && exit 0
  sleep 1
done
cat /tmp/cymerel-services.log
exit 1
