#!/bin/bash
# Builds, tests and starts the two parts; see README.md.
set -e
cd "$(dirname "$0")"
ROOT=$PWD

build() {
	for project in 001_WebSetUpComponent/example; do
		dotnet build -nologo -v q "$project"
	done
}

case "$1" in
	build) build ;;
	test) build; python3 tests/test.py ;;
	setup)
		build
		mkdir -p "$HOME/Desktop"
		MONO_IOMAP=all PATH="$ROOT/stubs:$PATH" mono 001_WebSetUpComponent/example/bin/SetUpExample.exe "/VDIR=${2:-tryGrid}" ;;
	*) echo "usage: $0 build|test|setup [VDIR]" >&2; exit 2 ;;
esac
