/* Stand-in for Windows dnsapi.dll (DnsQuery_W, DnsRecordListFree, DnsAcquireContextHandle_W,
 * DnsReleaseContextHandle, DnsModifyRecordsInSet_W) and kernel32's GetComputerNameExW, which Linux
 * lacks; mapped onto this library with Mono <dllmap> (see AdmPwd.dll.config and dllmap.xml beside this file).
 * Queries and RFC 2136 updates go to ADMPWD_DNS_SERVER (host[:port], else the host's resolvers)
 * through libresolv. Names come from ADMPWD_COMPUTER_NAME / ADMPWD_DNS_DOMAIN, else the host's.
 * Strings are UTF-8, as Mono marshals the callers' strings on Linux (CharSet.Auto, VBByRefStr).
 * Errors are Win32 codes: DNS rcodes as 9000 + rcode, as dnsapi.dll returns them. */
#include <arpa/nameser.h>
#include <ctype.h>
#include <errno.h>
#include <netdb.h>
#include <netinet/in.h>
#include <resolv.h>
#include <stddef.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/random.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>

/* DNS_RECORD header with SRV data, laid out as the callers' structures. */
typedef struct DNS_RECORD {
    struct DNS_RECORD *pNext;
    char *pName;
    uint16_t wType, wDataLength;
    int32_t flags;
    uint32_t dwTtl;
    int32_t dwReserved;
    char *pNameTarget;
    uint16_t wPriority, wWeight, wPort, Pad;
} DNS_RECORD;

#define ERROR_INVALID_PARAMETER 87
#define ERROR_MORE_DATA 234
#define ERROR_TIMEOUT 1460
#define DNS_ERROR_RCODE 9000
#define DNS_INFO_NO_RECORDS 9501
#define DNSREC_ANSWER 1

/* A resolver pointed at ADMPWD_DNS_SERVER when it is set. */
static int open_resolver(res_state st)
{
    memset(st, 0, sizeof(*st));
    if (res_ninit(st) != 0)
        return -1;
    const char *env = getenv("ADMPWD_DNS_SERVER");
    if (env == NULL || *env == 0)
        return 0;
    char host[256];
    strncpy(host, env, sizeof(host) - 1);
    host[sizeof(host) - 1] = 0;
    const char *port = "53";
    char *colon = strchr(host, ':');
    if (colon != NULL) {
        *colon = 0;
        port = colon + 1;
    }
    struct addrinfo hints = { .ai_family = AF_INET, .ai_socktype = SOCK_DGRAM }, *ai;
    if (getaddrinfo(host, port, &hints, &ai) != 0)
        return -1;
    memcpy(&st->nsaddr_list[0], ai->ai_addr, sizeof(struct sockaddr_in));
    st->nscount = 1;
    freeaddrinfo(ai);
    return 0;
}

/* Sends an update over UDP to the first server. Not through res_nsend: it takes an answer with
 * neither AA nor RA set (as Samba answers updates) for a referral and drops it. */
static int send_update(res_state st, const unsigned char *msg, int len, unsigned char *ans, int anssize)
{
    int fd = socket(AF_INET, SOCK_DGRAM, 0), n = -1;
    struct timeval timeout = { .tv_sec = st->retrans };
    setsockopt(fd, SOL_SOCKET, SO_RCVTIMEO, &timeout, sizeof(timeout));
    if (connect(fd, (struct sockaddr *)&st->nsaddr_list[0], sizeof(struct sockaddr_in)) == 0)
        for (int i = 0; i < st->retry && n < 0; i++)
            if (send(fd, msg, len, 0) == len)
                while ((n = recv(fd, ans, anssize, 0)) >= 0 && (n < NS_HFIXEDSZ || memcmp(ans, msg, 2) != 0))
                    ;
    close(fd);
    return n;
}

/* Sends a message and parses the answer; returns 0 or a Win32 code. */
static int exchange(res_state st, const unsigned char *msg, int len, unsigned char *ans, int anssize, ns_msg *parsed)
{
    int n = ns_get16(msg + 2) >> 11 == ns_o_update ? send_update(st, msg, len, ans, anssize)
                                                   : res_nsend(st, msg, len, ans, anssize);
    if (n < 0)
        return ERROR_TIMEOUT;
    if (ns_initparse(ans, n, parsed) != 0)
        return DNS_ERROR_RCODE + ns_r_formerr;
    int rcode = ns_msg_getflag(*parsed, ns_f_rcode);
    return rcode == ns_r_noerror ? 0 : DNS_ERROR_RCODE + rcode;
}

static int query(res_state st, const char *name, int type, unsigned char *ans, int anssize, ns_msg *parsed)
{
    unsigned char q[NS_PACKETSZ];
    int len = res_nmkquery(st, ns_o_query, name, ns_c_in, type, NULL, 0, NULL, q, sizeof(q));
    if (len < 0)
        return ERROR_INVALID_PARAMETER;
    return exchange(st, q, len, ans, anssize, parsed);
}

void DnsRecordListFree(DNS_RECORD *list, int freeType)
{
    while (list != NULL) {
        DNS_RECORD *next = list->pNext;
        free(list->pName);
        free(list->pNameTarget);
        free(list);
        list = next;
    }
}

int DnsQuery_W(const char *name, int type, int options, int servers, DNS_RECORD **results, int reserved)
{
    struct __res_state st;
    unsigned char ans[65536];
    ns_msg msg;
    *results = NULL;
    if (open_resolver(&st) != 0)
        return ERROR_INVALID_PARAMETER;
    int status = query(&st, name, type, ans, sizeof(ans), &msg);
    res_nclose(&st);
    if (status != 0)
        return status;
    DNS_RECORD **tail = results;
    for (int i = 0; i < ns_msg_count(msg, ns_s_an); i++) {
        ns_rr rr;
        if (ns_parserr(&msg, ns_s_an, i, &rr) != 0)
            break;
        DNS_RECORD *rec = calloc(1, sizeof(DNS_RECORD));
        rec->pName = strdup(ns_rr_name(rr));
        rec->wType = ns_rr_type(rr);
        rec->flags = DNSREC_ANSWER;
        rec->dwTtl = ns_rr_ttl(rr);
        if (rec->wType == ns_t_srv && ns_rr_rdlen(rr) >= 7) {
            const unsigned char *rd = ns_rr_rdata(rr);
            char target[NS_MAXDNAME];
            rec->wPriority = ns_get16(rd);
            rec->wWeight = ns_get16(rd + 2);
            rec->wPort = ns_get16(rd + 4);
            if (ns_name_uncompress(ns_msg_base(msg), ns_msg_end(msg), rd + 6, target, sizeof(target)) < 0)
                target[0] = 0;
            rec->pNameTarget = strdup(target);
            rec->wDataLength = sizeof(DNS_RECORD) - offsetof(DNS_RECORD, pNameTarget);
        }
        *tail = rec;
        tail = &rec->pNext;
    }
    return *results == NULL ? DNS_INFO_NO_RECORDS : 0;
}

/* Updates are unsigned (the server allows nonsecure updates), so the context holds nothing. */
int DnsAcquireContextHandle_W(int credentialFlags, void *credentials, void **context)
{
    static int handle;
    *context = &handle;
    return 0;
}

/* The context holds nothing to release. */
void DnsReleaseContextHandle(void *context)
{
}

/* The zone holding name: the owner of the SOA record the server gives for it or a parent. */
static int find_zone(res_state st, const char *name, char *zone, size_t zonesize)
{
    unsigned char ans[4096];
    ns_msg msg;
    for (const char *n = name; n != NULL && *n; n = strchr(n, '.') ? strchr(n, '.') + 1 : NULL) {
        int status = query(st, n, ns_t_soa, ans, sizeof(ans), &msg);
        if (status == ERROR_TIMEOUT)
            return status;
        if (status != 0 && status != DNS_ERROR_RCODE + ns_r_nxdomain)
            continue;
        for (ns_sect sect = ns_s_an; sect <= ns_s_ns; sect++) {
            for (int i = 0; i < ns_msg_count(msg, sect); i++) {
                ns_rr rr;
                if (ns_parserr(&msg, sect, i, &rr) == 0 && ns_rr_type(rr) == ns_t_soa) {
                    strncpy(zone, ns_rr_name(rr), zonesize - 1);
                    zone[zonesize - 1] = 0;
                    return 0;
                }
            }
        }
    }
    return DNS_ERROR_RCODE + ns_r_notzone;
}

/* Appends one update RR (SRV rdata, target uncompressed as RFC 2782 asks). */
static int put_rr(unsigned char **p, unsigned char *end, unsigned char **dnptrs, const DNS_RECORD *rec, int klass, uint32_t ttl)
{
    if (rec->wType != ns_t_srv)
        return -1;
    int n = dn_comp(rec->pName, *p, end - *p, dnptrs, dnptrs + 20);
    if (n < 0 || end - (*p + n) < 16)
        return -1;
    *p += n;
    NS_PUT16(rec->wType, *p);
    NS_PUT16(klass, *p);
    NS_PUT32(ttl, *p);
    unsigned char *rdlen = *p;
    *p += 2;
    NS_PUT16(rec->wPriority, *p);
    NS_PUT16(rec->wWeight, *p);
    NS_PUT16(rec->wPort, *p);
    n = dn_comp(rec->pNameTarget, *p, end - *p, NULL, NULL);
    if (n < 0)
        return -1;
    *p += n;
    ns_put16(*p - rdlen - 2, rdlen);
    return 0;
}

/* One RFC 2136 update: the delete records (class NONE) first, then the add records. */
int DnsModifyRecordsInSet_W(DNS_RECORD *add, DNS_RECORD *del, int options, void *context, void *extra, void *reserved)
{
    const DNS_RECORD *first = del != NULL ? del : add;
    if (first == NULL)
        return 0;
    struct __res_state st;
    if (open_resolver(&st) != 0)
        return ERROR_INVALID_PARAMETER;
    char zone[NS_MAXDNAME];
    int status = find_zone(&st, first->pName, zone, sizeof(zone));
    unsigned char msg[4096], ans[4096], *p = msg + NS_HFIXEDSZ, *end = msg + sizeof(msg);
    unsigned char *dnptrs[20] = { msg };
    int count = 0;
    if (status == 0) {
        memset(msg, 0, NS_HFIXEDSZ);
        uint16_t id;
        getrandom(&id, sizeof(id), 0);
        ns_put16(id, msg);
        msg[2] = ns_o_update << 3;
        ns_put16(1, msg + 4);
        int n = dn_comp(zone, p, end - p, dnptrs, dnptrs + 20);
        p += n;
        NS_PUT16(ns_t_soa, p);
        NS_PUT16(ns_c_in, p);
        for (const DNS_RECORD *r = del; r != NULL && status == 0; r = r->pNext, count++)
            status = put_rr(&p, end, dnptrs, r, ns_c_none, 0) == 0 ? 0 : ERROR_INVALID_PARAMETER;
        for (const DNS_RECORD *r = add; r != NULL && status == 0; r = r->pNext, count++)
            status = put_rr(&p, end, dnptrs, r, ns_c_in, r->dwTtl) == 0 ? 0 : ERROR_INVALID_PARAMETER;
        ns_put16(count, msg + 8);
    }
    if (status == 0) {
        ns_msg parsed;
        status = exchange(&st, msg, p - msg, ans, sizeof(ans), &parsed);
    }
    res_nclose(&st);
    return status;
}

/* COMPUTER_NAME_FORMAT: NetBIOS, DnsHostname, DnsDomain, DnsFullyQualified, then the same four
 * as Physical*. The name is written as UTF-8; *size counts bytes, with the terminator when the
 * buffer is too small, without it on success. */
int GetComputerNameExW(int format, char *buffer, int *size)
{
    char host[NS_MAXDNAME] = "", domain[NS_MAXDNAME] = "", name[2 * NS_MAXDNAME + 2];
    if (format < 0 || format > 7) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    const char *env = getenv("ADMPWD_COMPUTER_NAME");
    if (env != NULL && *env)
        strncpy(host, env, sizeof(host) - 1);
    else
        gethostname(host, sizeof(host) - 1);
    char *dot = strchr(host, '.');
    if (dot != NULL) {
        *dot = 0;
        strncpy(domain, dot + 1, sizeof(domain) - 1);
    }
    env = getenv("ADMPWD_DNS_DOMAIN");
    if (env != NULL && *env) {
        strncpy(domain, env, sizeof(domain) - 1);
    } else if (domain[0] == 0) {
        struct addrinfo hints = { .ai_flags = AI_CANONNAME }, *ai;
        if (getaddrinfo(host, NULL, &hints, &ai) == 0) {
            if (ai->ai_canonname != NULL && (dot = strchr(ai->ai_canonname, '.')) != NULL)
                strncpy(domain, dot + 1, sizeof(domain) - 1);
            freeaddrinfo(ai);
        }
    }
    switch (format & 3) {
    case 0:
        strncpy(name, host, 15);
        name[15] = 0;
        for (char *c = name; *c; c++)
            *c = toupper((unsigned char)*c);
        break;
    case 1:
        strcpy(name, host);
        break;
    case 2:
        strcpy(name, domain);
        break;
    default:
        strcpy(name, host);
        if (domain[0]) {
            strcat(name, ".");
            strcat(name, domain);
        }
    }
    int len = strlen(name);
    if (buffer == NULL || *size <= len) {
        *size = len + 1;
        errno = ERROR_MORE_DATA;
        return 0;
    }
    memcpy(buffer, name, len + 1);
    *size = len;
    return 1;
}
