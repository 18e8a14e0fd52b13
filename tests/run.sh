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
r() { c "$@" -o /dev/null -w %{redirect_url}; }
check() { if eval "$2"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }

q() { sqlite3 $db "$1"; }
q "INSERT INTO properties (uid, timeadded, price, purpose, city, pimage) VALUES (9, '2026-01-01', 700, 'To Rent', 'Quetta', 'data:,')"
check "home lists every property" 'c a $u/ | grep -q "Quetta"'

r a -d 'uname=ann&email=ann@x&pwd=pw&cell=1' $u/Home/addUser > /dev/null
check "sign-up adds a user and says so" '[ "$(q "SELECT role FROM users")" = user ] && c a $u/ | grep -q "Sign-up succeeded"'
check "wrong password logs nobody in" '[ "$(r w -d "email=ann@x&pwd=no" $u/Home/verifyUser)" = $u/ ] && ! c w $u/ | grep -q "Logged in"'
check "user logs in on the home page" '[ "$(r a -d "email=ann@x&pwd=pw" $u/Home/verifyUser)" = $u/ ] && c a $u/ | grep -q "Logged in as ann"'

printf 'GIF89a' > $t/i.gif
add() { r a -F file=@$t/i.gif -F des=$1 -F city=$2 -F purpose="$3" -F type=$4 -F beds=$5 -F price=$6 "${@:7}"; }
check "a property is listed with its image" '[ "$(add Nice Lahore "To Rent" House 3 5000 $u/Home/addProperty)" = $u/Home/landlords ] && [ "$(q "SELECT uid, pimage FROM properties WHERE city = \"Lahore\"")" = "1|data:image/gif;base64,R0lGODlh" ]'
add Big Karachi "For Sale" Flat 2 90000 $u/Home/addProperty > /dev/null
s() { c a "$u/Home/search?purpose=$1&city=$2&type=$3&beds=$4&minprice=$5&maxprice=$6" | grep -c "ViewProperty"; }
check "search with type and beds" '[ $(s 2 lahore house 3) = 1 ] && [ $(s 2 lahore house 4) = 0 ]'
check "search with beds, no type" '[ $(s 2 LAHORE "" 3) = 1 ] && [ $(s 2 lahore "" 2) = 0 ]'
check "search with type, no beds" '[ $(s 1 karachi flat "") = 1 ] && [ $(s 1 karachi house "") = 0 ]'
check "search on purpose and city alone" '[ $(s 1 karachi "" "") = 1 ] && [ $(s 2 karachi "" "") = 0 ]'
check "search price bounds leave out both ends" '[ $(s 2 lahore "" "" 4999 5001) = 1 ] && [ $(s 2 lahore "" "" 5000 "") = 0 ] && [ $(s 2 lahore "" "" "" 5000) = 0 ]'
check "to rent and for sale" 'c a $u/Home/rent | grep -q Lahore && ! c a $u/Home/rent | grep -q Karachi && c a $u/Home/Forsale | grep -q Karachi'
id=$(q "SELECT Id FROM properties WHERE city = 'Karachi'")
check "a property's page" 'c a $u/Home/ViewProperty/$id | grep -q "Big"'
check "my properties" '[ $(c a $u/Home/myproperty | grep -c "updatep/") = 2 ]'
check "my properties needs a log-in" '[ "$(r n $u/Home/myproperty)" = $u/ ]'
check "edit form shows the current values" 'c a $u/Home/updatep/$id | grep -q "value=\"Karachi\""'
r a -d "pid=$id&city=Multan&purpose=For+Sale&price=80000&des=Big" $u/Home/updateProperty > /dev/null
check "edit saves the new values" '[ "$(q "SELECT city, price FROM properties WHERE Id = $id")" = "Multan|80000" ]'
r a $u/Home/deletep?pid=$id > /dev/null
check "delete removes the property" '[ -z "$(q "SELECT Id FROM properties WHERE Id = $id")" ]'
check "mobile form lists for its uid" '[ "$(add Mob Sukkur "To Rent" Flat 1 100 -F uid=7 $u/Home/addPropertyMobile)" = $u/Home/Mobileform/7 ] && [ "$(q "SELECT uid FROM properties WHERE city = \"Sukkur\"")" = 7 ] && c a $u/Home/Mobileform/7 | grep -q "value=\"7\""'
check "about and ceo texts" 'c a $u/Home/About | grep -q "About us." && c a $u/Home/Ceo | grep -q "from our CEO."'
check "staff and jobs pages" 'c a $u/Home/staff | grep -q "staff" && c a $u/Home/Jobs | grep -q "Jobs"'
check "contact mail reaches the SMTP server" '[ "$(r a -d "fname=Zed&email=z@x&message=Hello+$t" $u/Home/contatemail)" = $u/Home/Contact ] && sleep 1 && grep "Zed, with emailz@x" run/smtp.log | grep -q "Hello $t"'
r a $u/Home/Logout > /dev/null
check "logout" '! c a $u/ | grep -q "Logged in"'

r b -d 'uname=bob&email=bob@x&pwd=pw&cell=2' $u/Home/addUser > /dev/null
r c -d 'uname=cat&email=cat@x&pwd=pw&cell=3' $u/Home/addUser > /dev/null
q "UPDATE users SET role = 'admin' WHERE uname = 'bob'"
r c -d "email=cat@x&pwd=pw" $u/Home/verifyUser > /dev/null
lid=$(q "SELECT Id FROM properties WHERE city = 'Lahore'")
r c -d "pid=$lid&city=Gone&purpose=For+Sale&price=1" $u/Home/updateProperty > /dev/null; r c $u/Home/deletep?pid=$lid > /dev/null
check "another member can't edit or delete one's property" '[ "$(q "SELECT uid, city FROM properties WHERE Id = $lid")" = "1|Lahore" ]'
r c -d "ceo=Cat" $u/admin/updatePage > /dev/null; r n $u/admin/deleteuser/1 > /dev/null
check "only the admin reaches the admin's pages" '[ "$(q "SELECT description FROM pages WHERE pname = \"Ceo\"")" = "A message from our CEO." ] && [ "$(q "SELECT uname FROM users WHERE Id = 1")" = ann ] && [ "$(r c $u/admin/users)" = $u/ ]'
check "admin logs in on /admin" '[ "$(r b -d "email=bob@x&pwd=pw" $u/Home/verifyUser)" = $u/admin ] && c b $u/admin | grep -q "from our CEO."'
texts() { r b -d "ceo=Ceo+$1" $u/admin/updatePage > /dev/null; r b -d "about=About+$1" $u/admin/updatePageAbout > /dev/null
  c b $u/admin | grep -q "Ceo $1" && c b $u/admin | grep -q "About $1" && c b $u/Home/Ceo | grep -q "Ceo $1" && c b $u/Home/About | grep -q "About $1"; }
check "admin edits the CEO and About texts" 'texts one && [ $(q "SELECT count(*) FROM pages") = 2 ]'
q "DELETE FROM pages"
check "about and ceo before the admin writes them" 'c n -f $u/Home/About > /dev/null && c n -f $u/Home/Ceo > /dev/null'
check "admin creates missing texts" 'texts two && [ $(q "SELECT count(*) FROM pages") = 2 ]'
check "admin lists the users" 'c b $u/admin/users | grep -q ann && c b $u/admin/users | grep -q cat && ! c b $u/admin/users | grep -q bob@x'
r b $u/admin/deleteuser/$(q "SELECT Id FROM users WHERE uname = 'cat'") > /dev/null
check "admin deletes a user" '[ "$(q "SELECT uname FROM users WHERE role = \"user\"")" = ann ]'
check "admin lists the properties" '[ $(c b $u/admin/properties | grep -o deleteprp/ | wc -l) = 3 ]'
r b $u/admin/deleteprp/$(q "SELECT Id FROM properties WHERE city = 'Sukkur'") > /dev/null
check "admin deletes a property" '[ "$(q "SELECT city FROM properties ORDER BY Id")" = "$(printf "Quetta\nLahore")" ]'

echo "$pass passed, $fail failed"
[ $fail = 0 ]
