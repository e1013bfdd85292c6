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
for tests in bin/*.Tests.dll; do
  xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" "$tests" -parallel none -noshadow || failed=1
done
exit $failed
