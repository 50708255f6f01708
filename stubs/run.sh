#!/usr/bin/env bash
# Starts JalviRa here, not on a board: builds it, starts what the board would have around it (an X display and window
# manager, a PulseAudio sink, the stand-in hosts of stubs/Hosts, the device files of stubs/device) and runs the program
# pointed at those stand-ins on loopback. Arguments go to the program (bash stubs/run.sh -ActionType OpenSetting).
# While one run is going, a second run only starts the program again: it hands its arguments to the running one and exits.
# The edition is chosen at build time: CLIENT_EDITION=Norverex bash stubs/run.sh (default: Default).
set -euo pipefail

root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
state=${XDG_RUNTIME_DIR:-/tmp}/jalvira-run
program_dir=$root/001_JalviRa/src/JalviRa/bin/Debug/net10.0
hosts_dir=$root/stubs/Hosts/bin/Debug/net10.0
mkdir -p "$state"

log() { echo "[run.sh] $*" >&2; }

# The environment that points the program at the stand-in hosts (README, "Stand-ins and replacements"); set only for
# the program, so that apt and the build reach the network as usual.
program_env() {
    export UDI_URL=http://127.0.0.1:17001
    export AI_SERVICE_URL=http://127.0.0.1:17004
    export HTTP_PROXY=http://127.0.0.1:17002 HTTPS_PROXY=http://127.0.0.1:17002
    export http_proxy=$HTTP_PROXY https_proxy=$HTTPS_PROXY
    export NO_PROXY=127.0.0.1,localhost,::1 no_proxy=127.0.0.1,localhost,::1
    export STANDIN_CA_BUNDLE=${STANDIN_CA_BUNDLE:-/tmp/jalvira-standin/ca-bundle.pem}
    export SSL_CERT_FILE=$STANDIN_CA_BUNDLE
}

# A run is going: start the program again, which hands its arguments to the running one (singleton forwarding).
if [[ -f $state/program.pid ]] && kill -0 "$(cat "$state/program.pid")" 2>/dev/null; then
    export DISPLAY=${DISPLAY:-$(cat "$state/display")}
    program_env
    exec dotnet "$program_dir/JalviRa.dll" "$@"
fi

# Debian packages the run needs, installed when missing and this is root.
# The desktop programs the tools open as a board's desktop has them: onboard (keyboard, over a D-Bus session bus),
# xdg-open and pcmanfm (the desktop folder and its files), lxsession with lxtask (the system monitor's map).
packages=(xvfb openbox x11-utils xdotool pulseaudio fonts-noto-cjk libusb-1.0-0 libsoundio2 x11-apps xterm
    dbus-daemon onboard xdg-utils pcmanfm lxsession lxtask)
missing=()
for package in "${packages[@]}"; do
    dpkg-query -W -f='${Status}' "$package" 2>/dev/null | grep -q "install ok installed" || missing+=("$package")
done
if ((${#missing[@]})); then
    if [[ $(id -u) == 0 ]] && command -v apt-get >/dev/null; then
        log "installing ${missing[*]}"
        export DEBIAN_FRONTEND=noninteractive
        apt-get install -qq -y --no-install-recommends "${missing[@]}" >"$state/apt.log" 2>&1 \
            || { apt-get update -qq >>"$state/apt.log" 2>&1 && apt-get install -qq -y --no-install-recommends "${missing[@]}" >>"$state/apt.log" 2>&1; } \
            || log "apt-get could not install them (see $state/apt.log)"
    else
        log "missing Debian packages (install them as root): ${missing[*]}"
    fi
fi

log "building (edition ${CLIENT_EDITION:-Default})"
dotnet build "$root/stubs/Hosts/Hosts.csproj" -v q -nologo >/dev/null
dotnet build "$root/001_JalviRa/src/JalviRa/JalviRa.csproj" -v q -nologo -p:ClientEdition="${CLIENT_EDITION:-Default}" >/dev/null

started=()
cleanup() {
    rm -f "$state/program.pid"
    [[ -n ${started_pulseaudio:-} ]] && pulseaudio --kill 2>/dev/null || true
    # The program runs in a process group of its own: its children (the observation server it starts) go with it.
    [[ -n ${program:-} ]] && kill -TERM -- "-$program" 2>/dev/null || true
    for ((i = ${#started[@]} - 1; i >= 0; i--)); do kill "${started[i]}" 2>/dev/null || true; done
}
trap cleanup EXIT
trap 'exit 130' INT TERM

# An X display: Xvfb only when there is none.
if [[ -z ${DISPLAY:-} ]]; then
    number=99
    while [[ -e /tmp/.X11-unix/X$number || -e /tmp/.X$number-lock ]]; do number=$((number + 1)); done
    Xvfb ":$number" -screen 0 1920x1080x24 -nolisten tcp >"$state/xvfb.log" 2>&1 &
    started+=($!)
    export DISPLAY=:$number
    for _ in $(seq 50); do xdpyinfo >/dev/null 2>&1 && break; sleep 0.1; done
    log "Xvfb on $DISPLAY (see it with: x11vnc -display $DISPLAY, or xwd -root -display $DISPLAY | convert xwd:- shot.png)"
fi
echo "$DISPLAY" >"$state/display"

# A window manager (EWMH), unless the display has one.
if ! xprop -root _NET_SUPPORTING_WM_CHECK 2>/dev/null | grep -q "window id"; then
    openbox >"$state/openbox.log" 2>&1 &
    started+=($!)
fi

# PulseAudio with a null sink, for the volume module and the microphone meter.
if command -v pulseaudio >/dev/null; then
    pactl info >/dev/null 2>&1 || { pulseaudio --start --exit-idle-time=-1 >/dev/null 2>&1 && started_pulseaudio=1; } || true
    if pactl info >/dev/null 2>&1 && ! pactl list short sinks | grep -q jalvira_null; then
        pactl load-module module-null-sink sink_name=jalvira_null >/dev/null
        pactl set-default-sink jalvira_null
    fi
fi

# A D-Bus session bus, unless there is one, for the keyboard (Fcitx5 over D-Bus, else onboard) and the session below.
if [[ -z ${DBUS_SESSION_BUS_ADDRESS:-} ]]; then
    rm -f "$state/bus"
    dbus-daemon --session --nofork --address="unix:path=$state/bus" >"$state/dbus.log" 2>&1 &
    started+=($!)
    export DBUS_SESSION_BUS_ADDRESS=unix:path=$state/bus
    for _ in $(seq 50); do [[ -S $state/bus ]] && break; sleep 0.1; done
fi

# A desktop session that the system monitor's map names (lxsession, whose monitor is lxtask), starting nothing else: no
# polkit agent (there is no login session here), no ssh-agent, no autostart. The user's Desktop folder, as on a board.
mkdir -p "$state/xdg/lxsession/JalviRa" "$HOME/Desktop"
printf '[Session]\npolkit/command=\nkeyring/command=\n' >"$state/xdg/lxsession/JalviRa/desktop.conf"
XDG_CONFIG_DIRS=$state/xdg lxsession -s JalviRa -a >"$state/lxsession.log" 2>&1 &
started+=($!)

# The device's files: mini-app ini files, the observation server's entry.
if cp -a "$root/stubs/device/." / 2>/dev/null; then
    echo "$hosts_dir/JalviRa.Hosts.dll" >/opt/apps/com.brightlane.easiobservation/files/hosts-dll
else
    log "cannot write /etc and /opt (run as root to lay out stubs/device): no mini-app ini files, no observation server"
fi

# The stand-in hosts; the program starts once the UDI stand-in answers.
program_env
(cd "$hosts_dir" && exec dotnet JalviRa.Hosts.dll) >"$state/hosts.log" 2>&1 &
started+=($!)
for _ in $(seq 100); do curl -s -o /dev/null --noproxy '*' "$UDI_URL/v1/device/product/model" && break; sleep 0.1; done

# The MQTT broker setting: Configs.coin's DebugConfiguration key MqttBrokerEndPoint, else the board's fixed address.
coin=${XDG_DATA_HOME:-$HOME/.local/share}/Fabrikam/JalviRa/Data/Configs.coin
mkdir -p "$(dirname "$coin")"
[[ -f $coin ]] || printf '> 配置文件\n> 版本 1.0\n>\n' >"$coin"
awk -v key=Debug.MqttBrokerEndPoint -v value=127.0.0.1:1883 '
    $0 == key { print; getline; print value; found = 1; next } { print }
    END { if (!found) printf "%s\n%s\n>\n", key, value }' "$coin" >"$coin.tmp" && mv "$coin.tmp" "$coin"

log "starting JalviRa $* (logs: $state)"
set -m
dotnet "$program_dir/JalviRa.dll" "$@" &
program=$!
set +m
started+=("$program")
echo "$program" >"$state/program.pid"
wait "$program"
