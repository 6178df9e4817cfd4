#!/usr/bin/env bash
# Starts the PostgreSQL server that WMstLogics uses, on this machine only (localhost:54329),
# with the database wmstlogics loaded from db/schema.sql. Installs PostgreSQL from Debian's
# packages when it is missing. Safe to run twice: a running server and a loaded database stay.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=54329
data=/var/tmp/wmstlogics-pg

if ! ls /usr/lib/postgresql/*/bin/initdb >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
bin=$(dirname "$(ls /usr/lib/postgresql/*/bin/initdb | sort -V | tail -n 1)")
as_pg() { runuser -u postgres -- "$@"; }

if [ ! -s "$data/PG_VERSION" ]; then
    mkdir -p "$data"
    chown postgres:postgres "$data"
    as_pg "$bin/initdb" -D "$data" -U postgres --auth=trust >/dev/null
fi
if ! as_pg "$bin/pg_ctl" -D "$data" status >/dev/null 2>&1; then
    as_pg "$bin/pg_ctl" -D "$data" -l "$data/server.log" -w \
        -o "-c listen_addresses=localhost -p $port -k /tmp" start >/dev/null
fi

psql="$bin/psql -h localhost -p $port -U postgres -v ON_ERROR_STOP=1 -q"
if [ -z "$($psql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = 'wmstlogics'")" ]; then
    $psql -d postgres -c "CREATE DATABASE wmstlogics"
    $psql -d wmstlogics -f "$here/schema.sql"
fi
echo "PostgreSQL is up on localhost:$port, database wmstlogics"
