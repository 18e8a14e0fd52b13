#!/bin/bash
# Builds the site, makes its database from the schema when it is missing, and serves it on http://127.0.0.1:8080 until stopped.
cd "$(dirname "$0")" && set -e
dotnet build src -nologo -v q
db=src/App_Data/obtavex.db
[ -f $db ] || sqlite3 $db < src/App_Data/schema.sql
mkdir -p run
trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT
trap exit INT TERM
fastcgi-mono-server4 /applications=/:$PWD/src /socket=tcp:127.0.0.1:9000 > run/mono.log 2>&1 &
python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 > run/smtp.log 2>&1 &
nginx -p "$PWD/" -c nginx.conf -e run/nginx.log &
echo "serving http://127.0.0.1:8080/"
wait
