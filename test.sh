#!/bin/bash
# Builds everything and runs the tests under Mono (the UI's tests under Xvfb).
set -o pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
mkdir -p out && cc -shared -fPIC -O2 -o out/libkernel32.so stubs/kernel32/kernel32.c || exit 1
dotnet build TSA.slnx -c Debug -nologo -v quiet || exit 1
# The tests get a registry (Mono's file-backed one) and a home of their own, fresh each run.
# The temporary folder too (service databases, emitted test services), so nothing of another run reaches this one.
rm -rf out/testenv out/TestResults.xml && mkdir -p out/testenv/home out/testenv/tmp
export MONO_REGISTRY_PATH="$PWD/out/testenv/registry" TMPDIR="$PWD/out/testenv/tmp"
RUNNER="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -1)"
# A hang must not hold CI for its 90 minutes: after 20 (the suite takes about 2) the run is killed and counts as failed.
HOME="$PWD/out/testenv/home" timeout -k 30 20m xvfb-run -a mono "$RUNNER" out/Brimeto.IS.Tests.dll -noshadow -parallel none -xml out/TestResults.xml 2>&1 | tee out/test.log
rc=$?
[ $rc -eq 124 ] || [ $rc -eq 137 ] && echo "Test run killed after 20 minutes (hang)."
# A service the tests started (TTSA, a test service) that a killed run left running ends here: each is recorded
# in its service database as "<pid> <start time> <state>" (stubs/ServiceDatabase.cs).
for f in out/testenv/tmp/*/*.process; do
	[ -f "$f" ] || continue
	read -r pid start state < "$f"
	[ "$(sed 's/.*) //' "/proc/$pid/stat" 2>/dev/null | cut -d' ' -f20)" = "$start" ] && kill -KILL "$pid" && echo "Killed left-over service $f"
done
python3 - "$rc" <<'PY'
import sys, xml.etree.ElementTree as E
try:
	r = E.parse("out/TestResults.xml").getroot().find("assembly")
	print("%s passed, %s failed, %s skipped" % (r.get("passed"), int(r.get("failed")) + int(r.get("errors") or 0), r.get("skipped")))
except Exception:
	# No results (the run was killed or crashed): count what the log shows, and the run itself as one failure.
	log = open("out/test.log", errors="replace").read()
	print("%d passed, %d failed, 0 skipped" % (0, log.count("[FAIL]") + 1))
PY
exit $rc
