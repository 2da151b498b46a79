#!/usr/bin/env bash
# Sets up and builds, then runs the SYS_IE tests under Mono in Xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')
timeout 1200 xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Release/net48/SYS_IE.Tests.dll
