#!/bin/bash
# Stand-in for the truck scale: a pseudo-terminal pair whose one end is the scale's serial port,
# and a loop writing a weight line ("  1520.50 kg\r\n") to the other end twice a second.
# Usage: bash scale.sh [<weight> [<port> [<weight file>]]]
#   port defaults to /dev/ttyUSB7, weight file to stubs/scale/weight.txt; the weight is read from
#   the file before every line, so it can be changed while this runs. Prints "scale on" when ready.
#   This process becomes socat: killing it (any signal) or its parent's end stops it all.
# Programs that open the port need LD_PRELOAD=<this folder>/libttyioctl.so (built here if missing).
set -e
here=$(cd "$(dirname "$0")" && pwd)
port=${2:-/dev/ttyUSB7}
wfile=${3:-$here/weight.txt}
end=/tmp/palmscale-scale-$(basename "$port")
[ -f "$here/libttyioctl.so" ] || gcc -shared -fPIC -o "$here/libttyioctl.so" "$here/ttyioctl.c" -ldl
if [ -n "$1" ]; then echo "$1" > "$wfile"; elif [ ! -f "$wfile" ]; then echo 1520.50 > "$wfile"; fi
parent=$PPID
alive() { local s; s=$(cut -d')' -f2 "/proc/$1/stat" 2>/dev/null) && [[ $s != " Z"* ]]; }
# True while a process other than socat has the port open: lines are written only then, so no
# old weights pile up in the pty for the next reader.
in_use() { local f; for f in /proc/[0-9]*/fd/*; do
  [[ $f != /proc/$$/* && $f -ef $pts ]] && return 0; done 2>/dev/null; return 1; }
( # the writer; $$ is socat once the exec below has run
  until [ -e "$port" ] && [ -e "$end" ]; do sleep 0.1; done
  pts=$(readlink "$port")
  echo "scale on $port, weight from $wfile"
  exec 3>"$end"
  while alive $$; do
    alive $parent || kill $$
    in_use && { LC_ALL=C printf '%9.2f kg\r\n' "$(cat "$wfile" 2>/dev/null)" >&3 2>/dev/null || true; }
    sleep 0.5
  done
  # socat killed hard leaves its links behind
  [ "$(readlink "$port")" != "$pts" ] || rm -f "$port" "$end"
) &
exec socat pty,raw,echo=0,link="$port" pty,raw,echo=0,link="$end"
