#!/usr/bin/env bash
# Sets up and builds, then starts the SYS_IE import form (in Xvfb where no display is set).
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
if [ -n "${DISPLAY:-}" ]; then
  exec mono SYS_IE/bin/Release/net48/SYS_IE.exe
fi
exec xvfb-run -a -s "-screen 0 1024x768x24" mono SYS_IE/bin/Release/net48/SYS_IE.exe
