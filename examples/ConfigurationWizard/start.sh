#!/usr/bin/env bash
# Starts the example host: builds, starts the SQL Server stand-in on 127.0.0.1 with a fresh copy
# of the sample data and the login of stubs/GSC.log, runs the wizard with mono, and stops the
# stand-in when the wizard closes.
set -euo pipefail
root=$(cd "$(dirname "$0")/../.." && pwd)
port=14330
dotnet build "$root/GP_GOConnector.sln" -v q -nologo
data=$(mktemp -d)
dotnet "$root/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll" --port $port --user gpadmin --password GPsample1 --data "$data" &
server=$!
trap 'kill $server 2>/dev/null; rm -rf "$data"' EXIT
for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
mono "$root/examples/ConfigurationWizard/bin/Debug/net48/ConfigurationWizard.exe"
