#!/bin/bash
# Starts the site the README's way on a fresh database, walks its jobs through it with curl, then stops it.
cd "$(dirname "$0")/.."
db=src/App_Data/obtavex.db t=$(mktemp -d) u=http://127.0.0.1:8080 pass=0 fail=0
[ -f $db ] && mv $db $t/keep
dotnet build src -nologo -v q > $t/build.log || { cat $t/build.log; echo "0 passed, 1 failed"; exit 1; }
./start.sh > $t/start.log 2>&1 &
trap 'kill $!; wait; rm -f $db; [ -f $t/keep ] && mv $t/keep $db' EXIT
for i in $(seq 120); do curl -sf -o /dev/null $u/ && break; sleep 1; done
c() { curl -s -b $t/$1 -c $t/$1 "${@:2}"; }
check() { if eval "$2"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }

sqlite3 $db "INSERT INTO properties (uid, timeadded, price, purpose, city, pimage) VALUES (1, '2026-01-01', 700, 'To Rent', 'Quetta', 'data:image/gif;base64,AAAA')"
check "home lists every property" 'c a $u/ | grep -q "Quetta"'

echo "$pass passed, $fail failed"
[ $fail = 0 ]
