#!/usr/bin/env bash
# Builds the whole solution and runs all tests (net48 xunit under Mono, WinForms under Xvfb).
# Installs Debian's mono-devel and xvfb when they are missing.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v Xvfb >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel xvfb >/dev/null
fi
export DISPLAY=:99
if ! pgrep -x Xvfb >/dev/null; then
  Xvfb :99 -nolisten tcp >/dev/null 2>&1 &
  XVFB_PID=$!
  trap 'kill $XVFB_PID' EXIT
  sleep 1
fi
dotnet build OBMENO-Geo.sln
dotnet test OBMENO-Geo.sln --no-build
