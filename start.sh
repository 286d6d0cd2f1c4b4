#!/bin/sh
# Builds Galrevia.exe, lays its install folder at "/C:/Program Files (x86)/PRIBETOR-Voyager"
# (files the program wrote there before are kept) and starts it with / as its working
# directory, as the Windows program runs on C:.   Usage: ./start.sh [PAGE]
set -e
cd "$(dirname "$0")"
dotnet build src/Galrevia.csproj -c Release -v q -nologo >&2
INSTALL="/C:/Program Files (x86)/PRIBETOR-Voyager"
mkdir -p "$INSTALL/XML2" "$INSTALL/HTML" "$INSTALL/Bookmarks"
cp -rn install/. "$INSTALL/"
EXE="$PWD/src/bin/Release/net48/Galrevia.exe"
cd /
MONO_BROWSER_ENGINE=webkit exec mono "$EXE" "$@"
