#!/bin/bash
# メーカーのデータベース Web サービスの代わりを起動する: 使い捨ての PostgreSQL クラスター (Oracle
# サーバーの代わり) と、その前に立つ WebSqlService。何度実行してもよい: 既に動いているものはそのまま。
# root で実行する。PostgreSQL: 127.0.0.1:5433、データベース orcl。サービス: http://127.0.0.1:18080/
# ファイル: /tmp/websqlservice (data, pg.log, websql.log)。
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
D=/tmp/websqlservice
PG=/usr/lib/postgresql/15/bin
URL=http://127.0.0.1:18080/

mkdir -p $D && chown postgres $D
if [ ! -f $D/data/PG_VERSION ]; then
  su postgres -c "$PG/initdb -D $D/data -U postgres -E UTF8 --locale=C.UTF-8 -A trust" >/dev/null
fi
if ! su postgres -c "$PG/pg_ctl -D $D/data status" >/dev/null; then
  su postgres -c "$PG/pg_ctl -D $D/data -l $D/pg.log -o '-p 5433 -k $D -c listen_addresses=127.0.0.1' -w start" >/dev/null
fi
PSQL="$PG/psql -h 127.0.0.1 -p 5433 -U postgres -v ON_ERROR_STOP=1 -q"
if [ -z "$($PSQL -d postgres -tAc "select 1 from pg_database where datname='orcl'")" ]; then
  $PSQL -d postgres -c "create database orcl"
fi
env PGOPTIONS=-cclient_min_messages=warning $PSQL -d orcl -f "$HERE/oracle.sql"

if ! curl -sf $URL >/dev/null; then
  dotnet build "$HERE/WebSqlService.csproj" -v q -nologo >/dev/null
  setsid nohup dotnet "$HERE/bin/WebSqlService.dll" "Host=127.0.0.1;Port=5433;Username=postgres;Database=orcl" $URL >$D/websql.log 2>&1 < /dev/null &
  for i in $(seq 50); do curl -sf $URL >/dev/null && break; sleep 0.2; done
fi
curl -sf $URL; echo
