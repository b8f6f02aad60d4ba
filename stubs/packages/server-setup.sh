#!/bin/sh
# Stand-in for the server component's installer package, which can't be had here.
# Takes its arguments as the real package does: /NAME=value settings, then /D=folder, the
# install folder, last and unquoted (it may hold spaces). Installs the component into that
# folder: writes server.txt, naming what it installed and with which settings.
dir=
settings=
for arg in "$@"; do
    if [ -n "$dir" ]; then
        dir="$dir $arg"
        continue
    fi
    case "$arg" in
        /D=*) dir=${arg#/D=} ;;
        /*) settings="$settings${arg#/}
" ;;
        *) echo "unknown argument: $arg" >&2; exit 2 ;;
    esac
done
if [ -z "$dir" ]; then
    echo "no install folder: /D= is missing" >&2
    exit 2
fi
mkdir -p "$dir" || exit 3
printf 'Installed: server component 1.0\n%s' "$settings" > "$dir/server.txt" || exit 3
exit 0
