#!/bin/bash
# Builds LinkClip and drives LinkClip.exe over standard input and output, as its driving program does.
# Needs an X display: xvfb-run -a bash tests/run.sh
cd "$(dirname "$0")/.." && dotnet build -c Release -nologo -v q || exit 1
TAB=$'\t' pass=0 fail=0
start() { coproc LC { MONO_XSYNC=1 mono bin/Release/net48/LinkClip.exe; }; IFS= read -t 30 -r r <&"${LC[0]}"; }
ask() { printf '%s\n' "$1" >&"${LC[1]}"; IFS= read -t 30 -r r <&"${LC[0]}"; }
stop() { exec {LC[1]}>&-; wait "$LC_PID"; }
check() { if eval "$2"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAILED: $1 (got: $r)"; fi; }

start; check "prints ready" '[ "$r" = ready ]'
ask Q; q=$r; check "Q answers a number" '[[ $q =~ ^[0-9]+$ ]]'
ask S; check "S with no file-drop list answers the number alone" '[ "$r" = "$q" ]'
ask "P${TAB}/tmp/a${TAB}/tmp/b c"; p=$r; check "P answers a new number" '[[ $p =~ ^[0-9]+$ && $p != "$q" ]]'
ask Q; check "Q answers P's number" '[ "$r" = "$p" ]'
ask S; check "S answers P's number and its paths in order" '[ "$r" = "$p${TAB}/tmp/a${TAB}/tmp/b c" ]'
ask q; check "a lowercase q is unknown" '[ "$r" = "E${TAB}unknown command" ]'
ask P; check "P with no tab is unknown" '[ "$r" = "E${TAB}unknown command" ]'
ask Q; check "goes on after an unknown line" '[ "$r" = "$p" ]'
stop

DISPLAY= start
ask S; check "with no display S answers one error line" '[[ $r == E$TAB?* ]]'
ask Q; check "goes on after an error" '[[ $r =~ ^[0-9]+$ ]]'
stop

echo "$pass passed, $fail failed"
[ "$fail" = 0 ]
