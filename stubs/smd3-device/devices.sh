#!/usr/bin/env bash
# Stands in for SMD3 devices on serial ports: runs stand-in devices (smd3_device.py) behind
# virtual serial ports made by socat, and builds the ioctl shim (serialshim.c) that Mono's
# SerialPort needs to open such a port.
#   devices.sh start [N]   start N devices (default 2) on /dev/ttyS_COM1../dev/ttyS_COMN
#   devices.sh stop        stop them
#   devices.sh shim        build the shim and print its path
#   devices.sh run CMD...  run CMD with the shim preloaded (the program, dotnet test)
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
bin=$here/bin
shim=$bin/serialshim.so
pids=$bin/devices.pids

build() {
    if [ ! "$shim" -nt "$here/serialshim.c" ]; then
        mkdir -p "$bin"
        gcc -shared -fPIC -O2 -o "$shim" "$here/serialshim.c" -ldl
    fi
}

stop() {
    [ -f "$pids" ] || return 0
    while read -r pid port; do
        grep -qs socat "/proc/$pid/cmdline" && kill "$pid"
        for _ in $(seq 50); do [ -e "$port" ] || break; sleep 0.1; done
        rm -f "$port"
    done < "$pids"
    rm -f "$pids"
}

case "${1:-}" in
    start)
        build
        stop
        for i in $(seq 1 "${2:-2}"); do
            port=/dev/ttyS_COM$i
            serial=$(printf '%05d-%03d' $((20000 + i)) "$i")
            setsid socat pty,link="$port",raw,echo=0 EXEC:"python3 $here/smd3_device.py $serial" \
                >"$bin/COM$i.log" 2>&1 < /dev/null &
            echo "$! $port" >> "$pids"
            for _ in $(seq 100); do [ -e "$port" ] && break; sleep 0.1; done
            [ -e "$port" ] || { echo "no $port, see $bin/COM$i.log" >&2; exit 1; }
            echo "$port serial $serial"
        done
        ;;
    stop) stop ;;
    shim) build; echo "$shim" ;;
    run)
        build
        shift
        LD_PRELOAD=$shim${LD_PRELOAD:+:$LD_PRELOAD} exec "$@"
        ;;
    *) sed -n '2,8p' "$0" >&2; exit 2 ;;
esac
