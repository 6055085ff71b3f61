#!/bin/bash
# Starts the stand-in for the Oracle server that BBSQL_CHK_for monitors: the database bbsql (tables
# v$session and v$sqltext, vsession.sql) in the PostgreSQL cluster of stubs/WebSqlService/start.sh,
# and a second WebSqlService in front of it for the ODP entries. Idempotent. Run as root.
# PostgreSQL: 127.0.0.1:5433, database bbsql; service: http://127.0.0.1:18081/ (log /tmp/websqlservice/bbsql.log)
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
WEB=$HERE/../WebSqlService
URL=http://127.0.0.1:18081/

bash "$WEB/start.sh" >/dev/null
PSQL="env PGOPTIONS=-cclient_min_messages=warning /usr/lib/postgresql/15/bin/psql -h 127.0.0.1 -p 5433 -U postgres -v ON_ERROR_STOP=1 -q"
if [ -z "$($PSQL -d postgres -tAc "select 1 from pg_database where datname='bbsql'")" ]; then
  $PSQL -d postgres -c "create database bbsql"
fi
$PSQL -d bbsql -f "$HERE/vsession.sql"

if ! curl -sf $URL >/dev/null; then
  dotnet build "$WEB/WebSqlService.csproj" -v q -nologo >/dev/null
  setsid nohup dotnet "$WEB/bin/WebSqlService.dll" "Host=127.0.0.1;Port=5433;Username=postgres;Database=bbsql" $URL >/tmp/websqlservice/bbsql.log 2>&1 < /dev/null &
  for i in $(seq 50); do curl -sf $URL >/dev/null && break; sleep 0.2; done
fi
curl -sf $URL; echo
