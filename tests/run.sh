#!/usr/bin/env bash
# Runs the built program as the README's start command does, each case in fresh temporary folders.
exe="$(cd "$(dirname "$0")/.." && pwd)/src/bin/Debug/net48/createshortcutfortvsu.exe"
link='Microsoft/Windows/Start Menu/Programs/Evritra/System Update.lnk'
passed=0; failed=0

# run SOURCES [EXISTING]: makes the given source shortcuts (and an existing target), runs the exe.
run()
{
    dir=$(mktemp -d)
    for f in $1; do echo "$f" > "$dir/$f"; done
    if [ -n "$2" ]; then mkdir -p "$dir/all/$(dirname "$link")"; echo "$2" > "$dir/all/$link"; fi
    (cd "$dir" && ALLUSERSPROFILE="$dir/all" MONO_IOMAP=all mono "$exe")
    code=$?
}

check()
{
    rm -rf "$dir"
    if [ "$2" = "$3" ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1: got '$2', wanted '$3'"; fi
}

run "tvsu_32.lnk tvsu_64.lnk"
check "new shortcut" "$code $(cat "$dir/all/$link")" "0 tvsu_64.lnk"

run "tvsu_32.lnk tvsu_64.lnk" old
check "existing shortcut" "$code $(cat "$dir/all/$link")" "0 old"

run ""
check "no source" "$code $([ -e "$dir/all/$link" ] && echo made)" "1 "

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
