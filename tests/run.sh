#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono on a virtual X display.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/ExcelCsvToVCard.Tests -c Release -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export XDG_CONFIG_HOME=$(mktemp -d)
set +e
xvfb-run -a mono "$runner" tests/ExcelCsvToVCard.Tests/bin/Release/net48/ExcelCsvToVCard.Tests.dll -parallel none | tee "$XDG_CONFIG_HOME/out.txt"
status=${PIPESTATUS[0]}
set -e
grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*' "$XDG_CONFIG_HOME/out.txt" | tail -1 \
  | awk -F'[:,] *' '{ print $2 - $4 - $6 " passed, " $4 + $6 " failed" }'
exit "$status"
