#!/usr/bin/env bash
# Installs on Debian what building and running Elude Extinction need (see README.md).
set -euo pipefail
sudo=""; [ "$(id -u)" = 0 ] || sudo=sudo
$sudo apt-get update
$sudo env DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends \
    xvfb xauth libsdl2-2.0-0 libopenal-dev libfreeimage-dev ffmpeg fonts-dejavu-core libgl1-mesa-dri
# the content builder looks ffmpeg and ffprobe up under these names
$sudo ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
$sudo ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
