#!/usr/bin/env bash
# Runs the example against the stand-in server: builds both, starts the server on the localhost port
# that stubs/servers.xml names, puts that servers.xml into $APPDATA/I-Web/IWebClient/, runs the
# example under Mono with the arguments given here, and stops the server when the example ends.
# Usage: bash example/run.sh APP_ID USER PASSWORD SQL URL
set -eu
cd "$(dirname "$0")/.."
export MONO_IOMAP=all APPDATA="${APPDATA:-$HOME/.iwebclient}" USERPROFILE="${USERPROFILE:-$HOME}"

dotnet build example/IWebClient.Example.csproj -nologo -v q
dotnet build stubs/StandInServer.csproj -nologo -v q
mkdir -p "$APPDATA/I-Web/IWebClient"
cp stubs/servers.xml "$APPDATA/I-Web/IWebClient/servers.xml"

port=$(grep -o 'localhost:[0-9]*' stubs/servers.xml | head -n 1 | cut -d: -f2)
mono stubs/bin/Debug/net48/StandInServer.exe "$port" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do
    (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
    sleep 0.2
done

mono example/bin/Debug/net48/IWebClient.Example.exe "$@"
