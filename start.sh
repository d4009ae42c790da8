#!/usr/bin/env bash
# Starts the program: builds it, then runs Mono's FastCGI server on the API folder and nginx in
# front of it on http://127.0.0.1:8080/, with the outside services' stand-in
# (stubs/ServiciosExternos) on http://127.0.0.1:8090/. Stays in the foreground; Ctrl+C or SIGTERM
# stops them all.
set -euo pipefail
cd "$(dirname "$0")"
root="$PWD"
dotnet build Fenberel.Wrapper.API/Fenberel.Wrapper.API.csproj --nologo -v q
dotnet build stubs/ServiciosExternos/ServiciosExternos.csproj --nologo -v q
mkdir -p .run

fastcgi-mono-server4 /applications=/:"$root/Fenberel.Wrapper.API" /socket=tcp:127.0.0.1:9000 /printlog=false &
fastcgi=$!
nginx -p "$root/" -c nginx.conf -e .run/nginx-error.log &
web=$!
mono stubs/ServiciosExternos/bin/Debug/net48/ServiciosExternos.exe 8090 &
externos=$!

trap 'kill $fastcgi $web $externos 2>/dev/null || true; wait 2>/dev/null || true' EXIT INT TERM
echo "Listening on http://127.0.0.1:8080/"
wait -n $fastcgi $web $externos
