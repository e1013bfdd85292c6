#!/usr/bin/env bash
# Builds everything and runs every test assembly under Mono, with a virtual display for the
# tests that open windows.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build DradaTix.sln -nologo -v:q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" bin/*.Tests.dll -parallel none -noshadow
