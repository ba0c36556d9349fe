#!/usr/bin/env bash
# Stand-in for the serial cable to the detector: links a pty named DEV (default /dev/ttyUSB0) to the
# detector stand-in at 127.0.0.1:PORT (default 7001).  Usage: stubs/serial-line.sh [DEV] [PORT]
# Runs in the foreground until socat ends or it gets SIGTERM/SIGINT, then stops socat and the holder
# and removes DEV. From a script: `stubs/serial-line.sh & line=$!` ... `kill $line` (not kill -9).
# A background `sleep` holds the pty's slave side open, so socat does not quit (EIO) when the
# program closes the port between probes. Open the port with LD_PRELOAD=stubs/ptyshim/libptyshim.so.
dev=${1:-/dev/ttyUSB0}
port=${2:-7001}
socat_pid= holder_pid=
trap 'kill $holder_pid $socat_pid 2>/dev/null; wait; exit 0' TERM INT
socat PTY,link="$dev",raw,echo=0 TCP:127.0.0.1:"$port",retry=50,interval=0.2 &
socat_pid=$!
for _ in $(seq 100); do [ -e "$dev" ] && break; sleep 0.1; done
sleep infinity <>"$dev" &
holder_pid=$!
echo "serial line $dev <-> 127.0.0.1:$port (socat $socat_pid, holder $holder_pid)"
wait $socat_pid
kill $holder_pid 2>/dev/null
