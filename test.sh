#!/usr/bin/env bash
# Builds the whole solution and runs every test assembly under Mono; ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export MONO_EVENTLOG_TYPE="local:$PWD/.eventlog"
dotnet build Dravora.sln -nologo -v q || exit 1
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
# The eDental audit goes to the documents folder, which Mono takes from HOME.
HOME="$(mktemp -d)" timeout 1200 mono "$runner" $(ls ./*/tests/bin/Debug/*.Tests.dll) -parallel none -noshadow -noappdomain 2>&1 | tee "$log" | grep -v '^Retrieved '
status=${PIPESTATUS[0]}
python3 - "$log" <<'PY'
import re, sys
total = failed = 0
for m in re.finditer(r"Total: (\d+), Errors: (\d+), Failed: (\d+)", open(sys.argv[1]).read()):
    total += int(m.group(1)); failed += int(m.group(2)) + int(m.group(3))
print(f"{total - failed} passed, {failed} failed")
PY
rm -f "$log"
exit $status
