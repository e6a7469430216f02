#!/usr/bin/env bash
# Builds the whole solution and runs every test under Mono (windows on a virtual display), one test class
# per process (the plug-ins' tests start the engine, which keeps static state and window message loops).
# Prints one line "N passed, N failed" and exits non-zero when the build breaks or a test fails.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build MiSuite.sln -c Debug -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
log=$(mktemp)
for class in $(grep -ho 'public class [A-Za-z0-9]*Tests\b' tests/Suite.Tests/*.cs | awk '{print $3}' | sort -u); do
    # A virtual display of its own: Xvfb picks a free number and writes it once it takes connections.
    dfile=$(mktemp); Xvfb -displayfd 3 -screen 0 1280x1024x24 -nolisten tcp 3>"$dfile" 2>/dev/null & xpid=$!
    for _ in $(seq 100); do [ -s "$dfile" ] && break; sleep 0.1; done
    out=$(DISPLAY=":$(cat "$dfile")" timeout 900 mono "$runner" bin/Debug/Suite.Tests.dll -parallel none -noshadow -class "Suite.Tests.$class" 2>&1)
    kill $xpid; wait $xpid 2>/dev/null; rm -f "$dfile"
    echo "$out"
    grep -q 'Total: [0-9]' <<< "$out" && echo "$out" >> "$log" || echo "Total: 1, Errors: 1 ($class did not finish)" >> "$log"
done
sum() { grep -Eo "$1: [0-9]+" "$log" | awk '{s += $2} END {print s + 0}'; }
total=$(sum Total); failed=$(( $(sum Failed) + $(sum Errors) )); skipped=$(sum Skipped)
rm -f "$log"
echo "$(( total - failed - skipped )) passed, $failed failed"
[ "$total" -gt 0 ] && [ "$failed" -eq 0 ]
