#!/usr/bin/env bash
# Builds and starts the example with what it needs: PostgreSQL, the SQL Server stand-in
# (stubs/SqlServer/start.sh) and the licence server stand-in, stopped at the end.
set -euo pipefail
cd "$(dirname "$0")/.."

bash stubs/SqlServer/start.sh

dotnet build example/Example.csproj -v q -nologo
dotnet build stubs/LicenceServer/LicenceServer.csproj -v q -nologo

# The licence server stand-in on the address of example/App.config.
mono stubs/LicenceServer/bin/Debug/net48/LicenceServer.exe http://127.0.0.1:18081/ &
licencias=$!
trap 'kill $licencias' EXIT
for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/18081) 2>/dev/null && break; sleep 0.2; done

cd example/bin/Debug/net48
status=0
mono MileLio.Example.exe || status=$?
echo "exit code: $status"
exit $status
