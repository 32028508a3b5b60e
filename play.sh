#!/usr/bin/env bash
# Starts the game: the time server stand-in in the background, then the host, which reads typed
# commands from standard input. An argument names the scene to load (default SceneHeroTitle).
cd "$(dirname "$0")"
port=${HERO_TIME_PORT:-8642}
python3 stubs/TimeServer/time_server.py "$port" >/dev/null 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
export HERO_SERVER=${HERO_SERVER:-http://127.0.0.1:$port}
dotnet run --project host -- "$@"
