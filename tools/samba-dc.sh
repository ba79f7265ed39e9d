#!/usr/bin/env bash
# Starts the Samba AD DC that runs and tests use (DESIGN.md, "Active Directory for runs and tests"),
# then extends its schema and loads the seed data once (tools/samba-seed.py).
# The DC is shared by everyone on this machine: when something already answers on 127.0.0.1:389
# no second one is started. Installs nothing: .ci/run installs samba.
set -euo pipefail
cd "$(dirname "$0")/.."
source tools/env.sh
dir="$PWD/run/samba"
up() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
# A new DC answers on its ports a little before it takes binds (its winbind server starts later):
# bound binds as ADMPWD_LDAP_USER the way tools/samba-seed.py does.
bound() { /usr/bin/python3 -c 'import os; from samba import samdb, param, credentials as c
lp = param.LoadParm(); cr = c.Credentials(); cr.guess(lp); cr.set_kerberos_state(c.DONT_USE_KERBEROS)
cr.set_username(os.environ["ADMPWD_LDAP_USER"]); cr.set_password(os.environ["ADMPWD_LDAP_PASSWORD"])
samdb.SamDB(url="ldap://" + os.environ["ADMPWD_LDAP_SERVER"], credentials=cr, lp=lp)' 2>/dev/null; }

if ! up 389; then
  if [ ! -f "$dir/etc/smb.conf" ]; then
    rm -rf "$dir"; mkdir -p "$dir"
    samba-tool domain provision --quiet --targetdir="$dir" --server-role=dc \
      --realm="${ADMPWD_DNS_DOMAIN^^}" --domain=ADMPWD --host-name=dc1 --host-ip=127.0.0.1 \
      --dns-backend=SAMBA_INTERNAL --adminpass="$ADMPWD_LDAP_PASSWORD" \
      --option="interfaces=lo" --option="bind interfaces only=yes"
    # Simple binds over plain LDAP, schema updates over LDAP, DNS updates without signing, its own
    # pid file; no dns forwarder: nothing may be forwarded off this machine.
    sed -i -e '/dns forwarder/d' -e '/^\[global\]/a\
\tpid directory = '"$dir"'\
\tldap server require strong auth = no\
\tdsdb:schema update allowed = true\
\tallow dns updates = nonsecure' "$dir/etc/smb.conf"
  fi
  setsid samba -i -M single -s "$dir/etc/smb.conf" </dev/null >"$dir/samba.log" 2>&1 &
  for _ in $(seq 120); do up 389 && up 3268 && bound && break; kill -0 $! 2>/dev/null || break; sleep 1; done
  bound || { tail -20 "$dir/samba.log"; echo "samba-dc: the DC did not start" >&2; exit 1; }
fi
/usr/bin/python3 tools/samba-seed.py
