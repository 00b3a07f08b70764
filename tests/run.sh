#!/usr/bin/env bash
# Builds everything, starts the stand-in for the kintone REST API, runs the tests and stops it.
set -e
cd "$(dirname "$0")/.."
dotnet build tests
bash stubs/run.sh > stubs/stub.log 2>&1 &
stub=$!
trap 'kill $stub' EXIT
for i in $(seq 120); do
  (exec 3<>/dev/tcp/127.0.0.1/8443) 2>/dev/null && break
  kill -0 $stub || { cat stubs/stub.log; exit 1; }
  sleep 1
done
TZ=Asia/Tokyo dotnet test tests --no-build
