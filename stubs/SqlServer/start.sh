#!/bin/bash
# Starts the SQL Server stand-in: PostgreSQL 15 (installed if missing) with the databases milelio and efactura,
# then the stand-in on 127.0.0.1:1433 in the background. `start.sh stop` stops the stand-in; `start.sh keep`
# (re)starts it on the databases as they are, without recreating them.
# Settings: PORT (1433), PGUSER/PGPASSWORD (postgres/postgres).
set -e
here=$(cd "$(dirname "$0")" && pwd); root=$(cd "$here/../.." && pwd)
port=${PORT:-1433}; out=/tmp/milelio-sqlserver; pidf=/tmp/milelio-sqlserver.pid; log=/tmp/milelio-sqlserver.log

stop() { if [ -f "$pidf" ] && kill -0 "$(cat "$pidf")" 2>/dev/null; then kill "$(cat "$pidf")"; sleep 0.5; fi; rm -f "$pidf"; }
if [ "$1" = stop ]; then stop; exit 0; fi

as_pg() { if [ "$(id -u)" = 0 ]; then su postgres -c "$*"; else sudo -u postgres sh -c "$*"; fi; }
sudo_() { if [ "$(id -u)" = 0 ]; then "$@"; else sudo "$@"; fi; }

# PostgreSQL 15, cluster main
if ! command -v pg_ctlcluster >/dev/null || [ ! -x /usr/lib/postgresql/15/bin/postgres ]; then
  sudo_ apt-get update -qq >/dev/null
  sudo_ env DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
pg_lsclusters -h | grep -q '^15 *main ' || sudo_ pg_createcluster 15 main >/dev/null
pg_lsclusters -h | grep -q '^15 *main .*online' || sudo_ pg_ctlcluster 15 main start
for i in $(seq 30); do as_pg "psql -qAtc 'SELECT 1'" >/dev/null 2>&1 && break; sleep 1; done
as_pg "psql -qc \"ALTER USER postgres PASSWORD 'postgres'\""

# the databases: stand-in helpers, then the project's scripts
export PGHOST=127.0.0.1 PGUSER=${PGUSER:-postgres} PGPASSWORD=${PGPASSWORD:-postgres} PGOPTIONS='-c client_min_messages=warning'
stop
[ "$1" = keep ] || for db in milelio efactura; do
  psql -q -d postgres -c "DROP DATABASE IF EXISTS $db WITH (FORCE)" -c "CREATE DATABASE $db"
  psql -q -v ON_ERROR_STOP=1 -d $db -f "$here/helpers.sql"
  if [ -f "$root/database/$db.sql" ]; then psql -q -v ON_ERROR_STOP=1 -d $db -f "$root/database/$db.sql" >/dev/null; fi
done

# build and start the stand-in
dotnet build "$here" -o "$out" -v q -nologo > /tmp/milelio-sqlserver-build.log || { cat /tmp/milelio-sqlserver-build.log; exit 1; }
nohup mono "$out/SqlServer.exe" "$port" > "$log" 2>&1 &
echo $! > "$pidf"
for i in $(seq 60); do
  if (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; then exit 0; fi
  kill -0 "$(cat "$pidf")" 2>/dev/null || break
  sleep 0.5
done
echo "SQL Server stand-in did not start; see $log" >&2; exit 1
