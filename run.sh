#!/bin/bash
# Builds, tests and starts the two parts; see README.md.
set -e
cd "$(dirname "$0")"
ROOT=$PWD
PORT=${PORT:-80}
FCGI_PORT=${FCGI_PORT:-9000}

build() {
	for project in WebSetUpComponent/example tryGrid stubs/SqlServer; do
		dotnet build -nologo -v q "$project"
	done
}

stop() {
	if [ -f /tmp/tryGrid.pids ]; then kill $(cat /tmp/tryGrid.pids) 2>/dev/null || true; rm -f /tmp/tryGrid.pids; fi
	if [ -f /tmp/tryGrid-nginx.pid ]; then nginx -c /tmp/tryGrid-nginx.conf -s stop 2>/dev/null || true; fi
}

start() {
	stop
	mono stubs/SqlServer/bin/SqlServer.exe 1433 > /tmp/tryGrid-sql.log 2>&1 &
	echo $! >> /tmp/tryGrid.pids
	fastcgi-mono-server4 /applications=/tryGrid:"$ROOT/tryGrid" /socket=tcp:127.0.0.1:$FCGI_PORT > /tmp/tryGrid-site.log 2>&1 &
	echo $! >> /tmp/tryGrid.pids
	sed -e "s|@ROOT@|$ROOT|g; s|@PORT@|$PORT|g; s|@FCGI_PORT@|$FCGI_PORT|g" nginx.conf > /tmp/tryGrid-nginx.conf
	nginx -c /tmp/tryGrid-nginx.conf
	for i in $(seq 90); do
		curl -sf -o /dev/null "http://localhost:$PORT/tryGrid/WebForm9.aspx" && return
		sleep 1
	done
	echo "the site did not start: see /tmp/tryGrid-site.log" >&2
	return 1
}

case "$1" in
	build) build ;;
	start) build; start; echo "started: http://localhost:$PORT/tryGrid/index.htm" ;;
	stop) stop ;;
	test) build; start; trap stop EXIT; python3 tests/test.py ;;
	setup)
		build
		mkdir -p "$HOME/Desktop"
		MONO_IOMAP=all PATH="$ROOT/stubs:$PATH" mono WebSetUpComponent/example/bin/SetUpExample.exe "/VDIR=${2:-tryGrid}" ;;
	*) echo "usage: $0 build|start|stop|test|setup [VDIR]" >&2; exit 2 ;;
esac
