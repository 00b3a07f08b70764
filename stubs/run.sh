#!/usr/bin/env bash
# Starts the stand-in for the kintone REST API on https://localhost:8443 (see Program.cs).
# Makes a localhost certificate once (localhost.crt/.key, not committed) and trusts it for Mono;
# its subject differs each time, since cert-sync would drop a new certificate named like an old one.
set -e
cd "$(dirname "$0")"
if [ ! -f localhost.crt ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost/OU=stand-in $(date +%s)" \
    -addext subjectAltName=DNS:localhost -keyout localhost.key -out localhost.crt
fi
cert-sync --user localhost.crt
dotnet build -c Release -o bin/stub
exec dotnet bin/stub/KintoneStub.dll --urls https://localhost:8443 \
  --Kestrel:Certificates:Default:Path=localhost.crt --Kestrel:Certificates:Default:KeyPath=localhost.key
