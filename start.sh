#!/usr/bin/env bash
# Starts the game server stand-in on the port the game's settings point at
# (Resources/Config/AppSettings.json), then the Player, which reads commands on standard input.
# Options are passed on to the server (--playerless: new accounts have no player). The server stops
# when the Player ends.
set -e
cd "$(dirname "$0")"
port=$(grep -o '"serverURL": *"http://127.0.0.1:[0-9]*' Resources/Config/AppSettings.json | grep -o '[0-9]*$')
out=$(dotnet build Game.slnx -nologo -v q 2>&1) || { echo "$out"; exit 1; }
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" "$@" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 100); do (echo > "/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
dotnet stubs/Player/bin/Debug/net10.0/Player.dll
