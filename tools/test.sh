#!/usr/bin/env bash
# The README's test command: starts the Samba AD DC when it is not running, builds and starts the
# service for the client tests, runs the tests, and stops the service again.
set -euo pipefail
cd "$(dirname "$0")/.."
bash tools/samba-dc.sh
source tools/env.sh
# The tests' service: fresh settings, key store and event log in run/test/; its caller is
# Administrator (in Domain Admins, the shipped admin role; the seed lets it read and reset CLI01).
rm -rf run/test && mkdir -p run/test
ADMPWD_PDS_SETTINGS="$PWD/run/test/AdmPwd.PDS.Settings.xml" ADMPWD_EVENT_LOG="$PWD/run/test/events.log" \
  ADMPWD_CALLER='ADMPWD\Administrator' bash tools/start-service.sh
pid=$(cat run/pds/pds.lock)
trap 'kill $pid; while kill -0 $pid 2>/dev/null; do sleep 1; done' EXIT
# The client finds it in the registry's PDSList (Mono keeps HKLM in MONO_REGISTRY_PATH) or, without
# one, by DNS: in namespaces of their own the tests see the domain name admpwd.test (AutodiscoverClient
# searches its SRV record there) and resolve host names (PDS1.admpwd.test) with Samba's DNS.
export MONO_REGISTRY_PATH="$PWD/run/test/registry"
csharp -e 'Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft Services\AdmPwd", "PDSList", new string[] { "localhost:61184" }, Microsoft.Win32.RegistryValueKind.MultiString);'
echo "nameserver $ADMPWD_DNS_SERVER" > run/test/resolv.conf
unshare -um sh -c 'mount --bind run/test/resolv.conf /etc/resolv.conf && domainname "$ADMPWD_DNS_DOMAIN" &&
  exec dotnet test AdmPwd.slnx --no-build "$@"' sh "$@"
