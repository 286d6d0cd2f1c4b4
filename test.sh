#!/bin/sh
# Builds the program and its tests, runs the tests under Mono and prints "N passed, N failed".
# Windows Forms needs a display: run under Xvfb, or with DISPLAY set (.ci/run starts one).
cd "$(dirname "$0")"
dotnet build tests/Galrevia.Tests/Galrevia.Tests.csproj -c Release -v q -nologo || exit 1
PACKAGES=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
OUT=tests/Galrevia.Tests/bin/Release/net48
# Mono's file dialogs keep their last folder in $HOME/.mono and fall back to $HOME/Desktop:
# the tests get a home of their own, so no dialog opens in a folder that is gone.
export HOME="$PWD/$OUT/home"
rm -rf "$HOME" && mkdir -p "$HOME/Desktop"
timeout 1200 mono --debug "$PACKAGES/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" "$OUT/Galrevia.Tests.dll" -xml "$OUT/results.xml"
STATUS=$?
sed -n 's/.*<assembly [^>]*total="\([0-9]*\)" passed="\([0-9]*\)" failed="\([0-9]*\)".*/\2 passed, \3 failed/p' "$OUT/results.xml"
exit $STATUS
