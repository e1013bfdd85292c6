#!/usr/bin/env bash
# Builds everything and runs each test assembly in its own Mono process (WinForms under Mono
# does not survive a second test domain in one process), with a virtual display for the tests
# that open windows.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build DradaTix.sln -nologo -v:q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
failed=0
log=$(mktemp)
for tests in bin/*.Tests.dll; do
  xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" "$tests" -parallel none -noshadow | tee -a "$log" || failed=1
done
# one closing line for all assemblies: "N passed, N failed"
awk '/ Total: / { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t += $(i+1); if ($i == "Errors:" || $i == "Failed:") f += $(i+1) } }
     END { print t - f " passed, " f+0 " failed" }' "$log"
rm -f "$log"
exit $failed
