#!/usr/bin/env bash
# Builds and runs the setup tool with its stand-ins (see README).
#   ./run.sh test    installs what is missing, builds everything and runs the tests
#   ./run.sh start   builds, starts the detector, serial line, Bluetooth and update-server stand-ins, then the program
set -e
cd "$(dirname "$0")"
root=$(pwd)

build() {
  missing=
  for p in mono-devel libgdiplus xvfb xauth socat gcc; do dpkg -s $p >/dev/null 2>&1 || missing="$missing $p"; done
  if [ -n "$missing" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
  fi
  dotnet build Synobex.slnx -nologo -v q
  gcc -shared -fPIC -o stubs/ptyshim/libptyshim.so stubs/ptyshim/ptyshim.c -ldl
  gcc -shared -fPIC -o stubs/wininet/libwininet.so stubs/wininet/wininet.c
}

export LD_LIBRARY_PATH="$root/stubs/wininet${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"

case "$1" in
  test)
    build
    export XDG_CONFIG_HOME=$(mktemp -d)
    LD_PRELOAD="$root/stubs/ptyshim/libptyshim.so" xvfb-run -a -s "-screen 0 1280x1024x24" \
      dotnet test tests/Synobex.Tests.csproj --no-build -nologo
    ;;
  start)
    build
    bin=stubs/Detector/bin/Debug/net48
    mono $bin/DetectorStandIn.exe 7001 7002 & detector=$!
    stubs/serial-line.sh /dev/ttyUSB0 7001 & line=$!
    mkdir -p "${UPDATE_ROOT:=$root/stubs/update-root}/640/installer" "$UPDATE_ROOT/640/files"
    mono stubs/FtpServer/bin/Debug/net48/FtpServerStandIn.exe "$UPDATE_ROOT" 2121 & ftp=$!
    trap 'kill $detector $line $ftp 2>/dev/null' EXIT
    settings="${XDG_CONFIG_HOME:-$HOME/.config}/Synobex/Settings.txt"
    mkdir -p "$(dirname "$settings")"
    grep -q '^Update_Server=' "$settings" 2>/dev/null || echo "Update_Server=ftp://127.0.0.1:2121/640/" >> "$settings"
    export SYNOBEX_BLUETOOTH="${SYNOBEX_BLUETOOTH:-PELNELIO-SITE-01=127.0.0.1:7002}"
    run=(mono Synobex.PELNELIO/bin/Debug/net48/Synobex.PELNELIO.exe)
    [ -n "$DISPLAY" ] || run=(xvfb-run -a -s "-screen 0 1280x1024x24" "${run[@]}")
    LD_PRELOAD="$root/stubs/ptyshim/libptyshim.so" "${run[@]}"
    ;;
  *)
    echo "usage: $0 test|start"; exit 2 ;;
esac
