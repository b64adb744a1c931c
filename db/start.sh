#!/usr/bin/env bash
# Starts a local PostgreSQL (in place of SQL Server) on 127.0.0.1 and loads master, hxerp and the tests'
# hxerp_test (from hxerp.sql) the first time. Running it again, or with a server already up there, does no harm.
set -eu
cd "$(dirname "$0")"
BIN=/usr/lib/postgresql/15/bin
DATA="$(pwd)/data"
mkdir -p "$DATA" && chown postgres "$DATA" && chmod 700 "$DATA"
runuser -u postgres -- test -w "$DATA" || { DATA=/tmp/hxerp-pgdata; mkdir -p "$DATA"; chown postgres "$DATA"; chmod 700 "$DATA"; }
as_pg() { runuser -u postgres -- "$@"; }
[ -f "$DATA/PG_VERSION" ] || as_pg "$BIN/initdb" -A trust -E UTF8 --locale=C.UTF-8 -D "$DATA" >/dev/null
pg_isready -h 127.0.0.1 -q || as_pg "$BIN/pg_ctl" start -w -D "$DATA" -l "$DATA/log" -o "-h 127.0.0.1 -k /tmp" >/dev/null
sql() { psql -h 127.0.0.1 -U postgres -v ON_ERROR_STOP=1 -q "$@"; }
for DB in master hxerp hxerp_test; do
  if [ -z "$(sql -d postgres -tAc "select 1 from pg_database where datname='$DB'")" ]; then
    sql -d postgres -c "create database $DB"
    sql -d $DB -f ${DB%_test}.sql
    sql -d postgres -c "alter database $DB set search_path = dbo"
  fi
done
