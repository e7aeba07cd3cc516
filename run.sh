#!/bin/bash
# Starts the stand-in server (stubs/skin_server.py) and the program from its output folder.
# Build first: dotnet build BiSkinTool.sln. Set LATEST to make the stand-in offer another version.
set -e
top=$(cd "$(dirname "$0")" && pwd)
python3 "$top/stubs/skin_server.py" --port 8089 --latest "${LATEST:-1.0.0.0}" --feedback-log "$top/stubs/feedback.log" &
server=$!
trap 'kill $server' EXIT
cd "$top/BiSkinTool/bin/Debug/net48"
http_proxy=http://127.0.0.1:8089 MONO_IOMAP=all mono BiSkinTool.exe
