#!/usr/bin/python3
"""Extends the schema of the DC started by tools/samba-dc.sh with the attributes and control access
rights named in AdmPwd/Utils/Constants.cs, and loads the seed data, once.

Talks LDAP to ADMPWD_LDAP_SERVER as ADMPWD_LDAP_USER (tools/env.sh). Stored values use the formats
of AdmPwd.Types.RawPasswordInfo and RawPasswordHistoryInfo (AdmPwd/Types/RawPasswordInfo.cs):
password "<keyId>:<ciphertext>", expiration as FILETIME, history "<validSince FILETIME>:<keyId>:<ciphertext>".
"""
import base64, datetime, os, re, subprocess
import ldb
from samba.samdb import SamDB
from samba.param import LoadParm
from samba.credentials import Credentials, DONT_USE_KERBEROS
from samba.dcerpc import security
from samba.ndr import ndr_pack, ndr_unpack

root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
with open(os.path.join(root, 'AdmPwd/Utils/Constants.cs')) as f:
    C = dict(re.findall(r'const string (\w+) = "([^"]*)"', f.read()))
USER_CLASS = 'bf967aba-0de6-11d0-a285-00aa003049e2'
USER_PASSWORD = 'PdsTest-User1'
SEEDED = 'AdmPwd test data, seed 4'  # change it when the seed changes, so that a running DC gets the change

lp = LoadParm()
creds = Credentials()
creds.guess(lp)
creds.set_kerberos_state(DONT_USE_KERBEROS)
creds.set_username(os.environ['ADMPWD_LDAP_USER'])
creds.set_password(os.environ['ADMPWD_LDAP_PASSWORD'])
db = SamDB(url='ldap://' + os.environ['ADMPWD_LDAP_SERVER'], credentials=creds, lp=lp)
domain_dn = str(db.domain_dn())
schema_dn = str(db.get_schema_basedn())
config_dn = str(db.get_config_basedn())
top = 'OU=PDS Test,' + domain_dn


def exists(dn, deleted=False):
    try:
        return len(db.search(dn, scope=ldb.SCOPE_BASE, attrs=['description'],
                             controls=['show_deleted:1'] if deleted else [])) > 0
    except ldb.LdbError:
        return False


if exists(top) and str(db.search(top, scope=ldb.SCOPE_BASE, attrs=['description'])[0].get('description', '')) == SEEDED:
    print('samba-seed: already loaded')
    raise SystemExit(0)


def update_schema():
    m = ldb.Message(ldb.Dn(db, ''))
    m['schemaUpdateNow'] = ldb.MessageElement('1', ldb.FLAG_MOD_ADD, 'schemaUpdateNow')
    db.modify(m)


# Schema: three attributes on users (so on computers too), two control access rights.
# searchFlags: 8 keeps the value on a deleted object, 128 makes it confidential.
oid = '1.2.840.113556.1.8000.2554.19054.57930.57346.17201.37178.1352609.11028917.1.'
attrs = [('PDS-Managed-Password', C['PasswordAttributeName'], '1', 'TRUE', '136', '2.5.5.12', '64'),
         ('PDS-Managed-Password-Expiry', C['TimestampAttributeName'], '2', 'TRUE', '8', '2.5.5.16', '65'),
         ('PDS-Managed-Password-History', C['PasswordHistoryAttributeName'], '3', 'FALSE', '136', '2.5.5.12', '64')]
if not db.search(schema_dn, expression='(lDAPDisplayName=%s)' % C['PasswordAttributeName'], attrs=['cn']):
    for cn, name, n, single, flags, syntax, om in attrs:
        db.add({'dn': 'CN=%s,%s' % (cn, schema_dn), 'objectClass': 'attributeSchema', 'cn': cn,
                'lDAPDisplayName': name, 'attributeID': oid + n, 'isSingleValued': single,
                'searchFlags': flags, 'attributeSyntax': syntax, 'oMSyntax': om})
    update_schema()
    m = ldb.Message(ldb.Dn(db, 'CN=User,' + schema_dn))
    m['mayContain'] = ldb.MessageElement([a[1] for a in attrs], ldb.FLAG_MOD_ADD, 'mayContain')
    db.modify(m)
    update_schema()
for cn, guid, text in [('PDS-Read-Managed-Password', C['ReadPasswordPermissionID'], 'Read managed password'),
                       ('PDS-Reset-Managed-Password', C['ResetPasswordPermissionID'], 'Reset managed password')]:
    dn = 'CN=%s,CN=Extended-Rights,%s' % (cn, config_dn)
    if not exists(dn):
        db.add({'dn': dn, 'objectClass': 'controlAccessRight', 'rightsGuid': guid, 'displayName': text,
                'appliesTo': [C['ComputerSchemaGuid'], USER_CLASS], 'validAccesses': '256'})

# The generated passwords of managed accounts need not meet Windows complexity.
m = ldb.Message(ldb.Dn(db, domain_dn))
m['pwdProperties'] = ldb.MessageElement('0', ldb.FLAG_MOD_REPLACE, 'pwdProperties')
db.modify(m)


def filetime(y, mo, d):
    return str(int((datetime.datetime(y, mo, d) - datetime.datetime(1601, 1, 1)).total_seconds()) * 10000000)


def cipher(text):
    return base64.b64encode(text.encode()).decode()


def add(dn, **attrs):
    if not exists(dn):
        attrs['dn'] = dn
        db.add(attrs)
    return dn


def sid(dn):
    return str(ndr_unpack(security.dom_sid, db.search(dn, scope=ldb.SCOPE_BASE, attrs=['objectSid'])[0]['objectSid'][0]))


def stored(password, expiry, history):
    # password: (keyId, ciphertext); history: [(validSince, keyId, ciphertext)], newest (the current one) first.
    v = {C['TimestampAttributeName']: expiry}
    if password:
        v[C['PasswordAttributeName']] = '%d:%s' % password
    if history:
        v[C['PasswordHistoryAttributeName']] = ['%s:%d:%s' % h for h in history]
    return v


def computer(cn, ou, sam=None, **attrs):
    return add('CN=%s,%s' % (cn, ou), objectClass='computer', sAMAccountName=(sam or cn) + '$',
               userAccountControl='4096', **attrs)


def user(name, ou, **attrs):
    if exists('CN=%s,%s' % (name, ou)):
        return 'CN=%s,%s' % (name, ou)
    dn = add('CN=%s,%s' % (name, ou), objectClass='user', sAMAccountName=name,
             userPrincipalName='%s@%s' % (name, os.environ['ADMPWD_DNS_DOMAIN']), **attrs)
    db.setpassword('(sAMAccountName=%s)' % name, USER_PASSWORD, force_change_at_next_login=False)
    return dn


def group(name, ou, members, local=False):
    # -2147483646: global security group; -2147483644: domain local security group.
    if exists('CN=%s,%s' % (name, ou)):
        return 'CN=%s,%s' % (name, ou)
    dn = add('CN=%s,%s' % (name, ou), objectClass='group', sAMAccountName=name,
             groupType='-2147483644' if local else '-2147483646')
    db.add_remove_group_members(name, members, add_members_operation=True)
    return dn


def ace(dn, sddl):
    res = db.search(dn, scope=ldb.SCOPE_BASE, attrs=['nTSecurityDescriptor'], controls=['sd_flags:1:4'])
    desc = ndr_unpack(security.descriptor, res[0]['nTSecurityDescriptor'][0])
    sid = security.dom_sid(db.get_domain_sid())
    if sddl not in desc.as_sddl(sid):
        for a in security.descriptor.from_sddl('D:' + sddl, sid).dacl.aces:
            desc.dacl_add(a)
        m = ldb.Message(ldb.Dn(db, dn))
        m['nTSecurityDescriptor'] = ldb.MessageElement(ndr_pack(desc), ldb.FLAG_MOD_REPLACE, 'nTSecurityDescriptor')
        db.modify(m, controls=['sd_flags:1:4'])


add(top, objectClass='organizationalUnit')
wks = add('OU=Workstations,' + top, objectClass='organizationalUnit')
srv = add('OU=Servers,' + top, objectClass='organizationalUnit')
acc = add('OU=Managed Accounts,' + top, objectClass='organizationalUnit')
people = add('OU=People,' + top, objectClass='organizationalUnit')

for name in ['alice', 'bob', 'carol', 'dave', 'pdsadmin']:
    user(name, people)
readers = group('PDS-Readers', people, ['alice', 'carol'])
resetters = group('PDS-Resetters', people, ['bob'])
local_readers = group('PDS-Local-Readers', people, ['dave'], local=True)
group('PDS-Admins', people, ['pdsadmin'])

# Computers: WKS01 with a stored password and history, WKS02 without, SHARED01 twice (two OUs),
# WKS03..WKS05 plain, SCRATCH01/02 for tests that write, PDS1 the machine the service runs on.
wks01 = computer('WKS01', wks, **stored((1, cipher('WKS01 current')), filetime(2030, 1, 1),
                                       [(filetime(2024, 6, 1), 1, cipher('WKS01 current')),
                                        (filetime(2024, 5, 1), 1, cipher('WKS01 older')),
                                        (filetime(2024, 4, 1), 1, cipher('WKS01 oldest'))]))
wks02 = computer('WKS02', wks)
for name in ['WKS03', 'WKS04', 'WKS05', 'SCRATCH01', 'SCRATCH02']:
    computer(name, wks)
computer('SHARED01', wks)
computer('SHARED01', srv, sam='SHARED01-SRV')
computer(os.environ['ADMPWD_COMPUTER_NAME'], srv)
if not db.search(domain_dn, expression='(sAMAccountName=OLDPC01$)', attrs=['cn'], controls=['show_deleted:1']):
    db.delete(computer('OLDPC01', wks, **stored((1, cipher('OLDPC01 last')), filetime(2025, 1, 1),
                                                 [(filetime(2024, 12, 1), 1, cipher('OLDPC01 last'))])))

# Managed domain accounts: svc-app1 never set (expired), svc-app2 set until 2030, svc-app3 expired,
# svc-scratch for tests that write.
user('svc-app1', acc)
user('svc-scratch', acc)
user('svc-app2', acc, **stored((1, cipher('svc-app2 current')), filetime(2030, 1, 1),
                               [(filetime(2024, 6, 1), 1, cipher('svc-app2 current')),
                                (filetime(2024, 5, 1), 1, cipher('svc-app2 older'))]))
user('svc-app3', acc, **stored((1, cipher('svc-app3 current')), filetime(2020, 1, 1), []))

# Background worker tests (tests/AdmPwd.Tests/WorkerTests.cs), which reset these before each test:
# wrk-rotate and wrk-nohist expire, wrk-valid and wrk-fresh are set until 2030; WRK-PC01 is counted.
wt = add('OU=Worker Tests,' + top, objectClass='organizationalUnit')
for name in ['Rotate', 'No History', 'Nothing Expired']:
    add('OU=%s,%s' % (name, wt), objectClass='organizationalUnit')
user('wrk-rotate', 'OU=Rotate,' + wt)
user('wrk-valid', 'OU=Rotate,' + wt, **stored((1, cipher('wrk-valid current')), filetime(2030, 1, 1), []))
user('wrk-nohist', 'OU=No History,' + wt)
user('wrk-fresh', 'OU=Nothing Expired,' + wt, **stored((1, cipher('wrk-fresh current')), filetime(2030, 1, 1), []))
computer('WRK-PC01', wt, **stored((1, cipher('WRK-PC01 current')), filetime(2030, 1, 1), []))

# Rights: readers may read and resetters may reset every password below OU=PDS Test (inherited);
# carol is denied read on WKS01; on WKS02 the domain-local PDS-Local-Readers may read and
# PDS-Resetters are denied reset.
read, reset = C['ReadPasswordPermissionID'], C['ResetPasswordPermissionID']
ace(top, '(OA;CIIO;CR;%s;;%s)(OA;CIIO;CR;%s;;%s)' % (read, sid(readers), reset, sid(resetters)))
ace(wks01, '(OD;;CR;%s;;%s)' % (read, sid('CN=carol,' + people)))
ace(wks02, '(OA;;CR;%s;;%s)(OD;;CR;%s;;%s)' % (read, sid(local_readers), reset, sid(resetters)))
# CLI01: the client and cmdlet tests (run as Administrator, tools/test.sh) read and reset its password.
admin = sid('CN=Administrator,CN=Users,' + domain_dn)
ace(computer('CLI01', wks), '(OA;;CR;%s;;%s)(OA;;CR;%s;;%s)' % (read, admin, reset, admin))

# Host names of the DC and of this machine in Samba's DNS.
for host in ['dc1', os.environ['ADMPWD_COMPUTER_NAME'].lower()]:
    subprocess.run(['samba-tool', 'dns', 'add', '127.0.0.1', os.environ['ADMPWD_DNS_DOMAIN'], host, 'A', '127.0.0.1',
                    '-U', '%s%%%s' % (os.environ['ADMPWD_LDAP_USER'], os.environ['ADMPWD_LDAP_PASSWORD'])],
                   stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL)

m = ldb.Message(ldb.Dn(db, top))
m['description'] = ldb.MessageElement(SEEDED, ldb.FLAG_MOD_REPLACE, 'description')
db.modify(m)
print('samba-seed: loaded')
