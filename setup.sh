#!/usr/bin/env bash
# Installs what these machines lack to build, test and run the three programs. Safe to run twice.
set -euo pipefail
# libfreetype-dev and libopenal-dev give the unversioned library names that the font builder and MonoGame look for on Arm.
pkgs="libsdl2-2.0-0 libopenal1 libopenal-dev libfreetype-dev libgl1-mesa-dri xvfb xauth mono-complete fonts-dejavu-core"
missing=""
for p in $pkgs; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  SUDO=""; [ "$(id -u)" -ne 0 ] && SUDO=sudo
  $SUDO apt-get update
  DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y --no-install-recommends $missing
fi
