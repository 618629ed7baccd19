#!/usr/bin/env bash
# Stand-in for the Windows PC: runs bin/DtsOkuGuncelle.exe in the folder PC (made if missing), with
# stubs/update_server.py on stubs/updates as its proxy, PC/Desktop as its desktop and stubs/browser as its browser.
# Usage: stubs/start.sh PC [PORT]
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
port=${2:-8123}
mkdir -p "$1/http:/www.updates.example/download"
ln -sf "$stubs/browser" "$1/http:/www.updates.example/download/DtsOku.zip"
python3 "$stubs/update_server.py" "$stubs/updates" "$port" &
trap "kill $!" EXIT
cd "$1"
http_proxy=http://127.0.0.1:$port XDG_DESKTOP_DIR="$PWD/Desktop" mono "$stubs/../bin/DtsOkuGuncelle.exe"
