#!/usr/bin/env bash
# The README's start command: starts the Samba AD DC when it is not running, builds, and starts the
# service under mono-service with its settings, key store and event log in run/pds/.
# Stop it with: kill "$(cat run/pds/pds.lock)"
set -euo pipefail
cd "$(dirname "$0")/.."
bash tools/samba-dc.sh
source tools/env.sh
dotnet build AdmPwd.slnx -v q -nologo >/dev/null
mkdir -p run/pds
export ADMPWD_PDS_SETTINGS="${ADMPWD_PDS_SETTINGS:-$PWD/run/pds/AdmPwd.PDS.Settings.xml}"
[ -f "$ADMPWD_PDS_SETTINGS" ] || cp AdmPwd.PDS/AdmPwd.PDS.Settings.xml "$ADMPWD_PDS_SETTINGS"
export ADMPWD_EVENT_LOG="${ADMPWD_EVENT_LOG:-$PWD/run/pds/events.log}"
export ADMPWD_CALLER="${ADMPWD_CALLER:-ADMPWD\\pdsadmin}"
started=$(grep -c "event=100 " "$ADMPWD_EVENT_LOG" 2>/dev/null || true)
# A lock file left by a service that is gone would keep mono-service from starting.
[ -f run/pds/pds.lock ] && ! kill -0 "$(cat run/pds/pds.lock)" 2>/dev/null && rm -f run/pds/pds.lock
mono-service -l:"$PWD/run/pds/pds.lock" -d:"$PWD/AdmPwd.PDS/bin/Debug" "$PWD/AdmPwd.PDS/bin/Debug/AdmPwd.PDS.exe"
for i in $(seq 1 30); do
  [ "$(cat "$ADMPWD_EVENT_LOG" 2>/dev/null | grep -c "event=100 ")" -gt "${started:-0}" ] && break
  sleep 1
done
echo "service started (pid $(cat run/pds/pds.lock)); event log: $ADMPWD_EVENT_LOG"
