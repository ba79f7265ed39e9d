# Settings that point the service, the stand-ins and the tests at the Samba AD DC that
# tools/samba-dc.sh starts on this machine. Sourced by scripts: `source tools/env.sh`.
export ADMPWD_DNS_DOMAIN=admpwd.test          # the domain's DNS name (realm ADMPWD.TEST, NetBIOS ADMPWD)
export ADMPWD_LDAP_SERVER=127.0.0.1:389       # where every LDAP connection goes; the global catalog is on 3268
export ADMPWD_LDAP_USER=Administrator@admpwd.test   # the account the service process runs as
export ADMPWD_LDAP_PASSWORD='PdsTest-Admin1'
export ADMPWD_DNS_SERVER=127.0.0.1            # Samba's own DNS server
export ADMPWD_COMPUTER_NAME=PDS1              # this machine's name in the domain (computer object seeded)
