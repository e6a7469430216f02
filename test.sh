#!/usr/bin/env bash
# Builds the whole solution and runs every test under Mono (windows on a virtual display).
# Prints one line "N passed, N failed" and exits non-zero when the build breaks or a test fails.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build MiSuite.sln -c Debug -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
log=$(mktemp)
xvfb-run -a mono "$runner" bin/Debug/Suite.Tests.dll -parallel none -noshadow 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
total=$(grep -Eo 'Total: [0-9]+' "$log" | tail -1 | grep -Eo '[0-9]+')
failed=$(grep -Eo 'Failed: [0-9]+' "$log" | tail -1 | grep -Eo '[0-9]+')
errors=$(grep -Eo 'Errors: [0-9]+' "$log" | tail -1 | grep -Eo '[0-9]+')
skipped=$(grep -Eo 'Skipped: [0-9]+' "$log" | tail -1 | grep -Eo '[0-9]+')
total=${total:-0}; failed=$(( ${failed:-0} + ${errors:-0} )); skipped=${skipped:-0}
rm -f "$log"
echo "$(( total - failed - skipped )) passed, $failed failed"
[ "$rc" -eq 0 ] && [ "$total" -gt 0 ] && [ "$failed" -eq 0 ]
