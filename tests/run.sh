#!/bin/bash
# Builds FirmVerUp, its stand-ins and its tests with Mono and runs the tests under Xvfb.
# Run from the project's root as root (it installs Debian's packages): bash tests/run.sh
set -e
cd "$(dirname "$0")/.."
if ! command -v xbuild >/dev/null || ! command -v nunit-console >/dev/null || ! command -v xwininfo >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel mono-xbuild libgdiplus libnunit-cil-dev nunit-console xvfb xauth x11-utils
fi
xbuild /nologo /verbosity:quiet FirmVerUp.sln
rc=0
xvfb-run -a nunit-console -nologo -noshadow bin/tests/FirmVerUp.Tests.dll ${NUNIT_ARGS:-} -xml=bin/tests/TestResult.xml || rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
r = ET.parse("bin/tests/TestResult.xml").getroot()
total, failed = int(r.get("total")), int(r.get("failures")) + int(r.get("errors"))
print("%d passed, %d failed" % (total - failed - int(r.get("not-run")), failed))
PY
exit $rc
