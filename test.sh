#!/bin/bash
# Builds everything and runs the tests under Mono (the UI's tests under Xvfb).
set -o pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
mkdir -p out && cc -shared -fPIC -O2 -o out/libkernel32.so stubs/kernel32/kernel32.c || exit 1
dotnet build TSA.slnx -c Debug -nologo -v quiet || exit 1
# The tests get a registry (Mono's file-backed one) and a home of their own, fresh each run.
rm -rf out/testenv out/TestResults.xml && mkdir -p out/testenv/home
export MONO_REGISTRY_PATH="$PWD/out/testenv/registry"
RUNNER="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -1)"
HOME="$PWD/out/testenv/home" xvfb-run -a mono "$RUNNER" out/Brimeto.IS.Tests.dll -noshadow -parallel none -xml out/TestResults.xml 2>&1 | tee out/test.log
rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as E
r = E.parse("out/TestResults.xml").getroot().find("assembly")
print("%s passed, %s failed, %s skipped" % (r.get("passed"), int(r.get("failed")) + int(r.get("errors") or 0), r.get("skipped")))
PY
exit $rc
