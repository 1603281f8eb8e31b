#!/bin/sh
# Stand-in for the publisher's update server: a plain static file server (python3 -m http.server) on 127.0.0.1.
# Usage: serve.sh FOLDER [PORT]. FOLDER holds, for each software id, {id}/update.txt and the files that it lists;
# PORT (8765 by default) must match the UpdateUrl setting in ItemConverter.exe.config.
cd "$1" && exec python3 -m http.server "${2:-8765}" --bind 127.0.0.1
