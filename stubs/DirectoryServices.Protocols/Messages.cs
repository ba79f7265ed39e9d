// Stand-in for System.DirectoryServices.Protocols (see LdapConnection.cs): requests, responses,
// attributes and controls. Controls are encoded as the real LDAP controls the server understands.
// Only the members the project calls are here.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using Novell.Directory.Ldap.Asn1;

namespace System.DirectoryServices.Protocols
{
    public enum SearchScope { Base = 0, OneLevel = 1, Subtree = 2 }

    public enum DirectoryAttributeOperation { Add = 0, Delete = 1, Replace = 2 }

    // LDAP result codes (RFC 4511), as the server sends them.
    public enum ResultCode
    {
        /// <summary>
        /// Only some of the real enum's result codes are named here, so a code from the server
        /// outside this list still converts to a ResultCode value, just one without a name.
        /// </summary>
        Success = 0, OperationsError = 1, ProtocolError = 2, TimeLimitExceeded = 3, SizeLimitExceeded = 4,
        NoSuchAttribute = 16, UndefinedAttributeType = 17, ConstraintViolation = 19, AttributeOrValueExists = 20,
        NoSuchObject = 32, InvalidDNSyntax = 34, InappropriateAuthentication = 48, InvalidCredentials = 49,
        InsufficientAccessRights = 50, Busy = 51, Unavailable = 52, UnwillingToPerform = 53,
        ObjectClassViolation = 65, EntryAlreadyExists = 68, Other = 80
    }

    public enum SearchOption { DomainScope = 1 }

    public enum ExtendedDNFlag { StandardString = 1 }

    [Flags]
    public enum SecurityMasks { Owner = 1, Group = 2, Dacl = 4, Sacl = 8 }

    public class DirectoryControl
    {
        private readonly byte[] value;

        /// <summary>
        /// The serverSide argument is ignored and this stub has no ServerSide property, unlike the
        /// real DirectoryControl, which keeps the flag and lets callers read and set it.
        /// </summary>
        public DirectoryControl(string type, byte[] value, bool isCritical, bool serverSide)
        {
            Type = type;
            this.value = value;
            IsCritical = isCritical;
        }

        public string Type { get; }
        public bool IsCritical { get; set; }

        public virtual byte[] GetValue()
        {
            return value;
        }

        // BER SEQUENCE of INTEGERs and OCTET STRINGs, the value form of the controls below.
        internal static byte[] Sequence(params object[] items)
        {
            var seq = new Asn1Sequence();
            foreach (var item in items)
                seq.add(item is int ? (Asn1Object)new Asn1Integer((int)item) : new Asn1OctetString(LdapConnection.ToSbytes((byte[])item)));
            return LdapConnection.ToBytes(seq.getEncoding(new LBEREncoder()));
        }
    }

    public class PageResultRequestControl : DirectoryControl
    {
        public PageResultRequestControl(int pageSize) : base("1.2.840.113556.1.4.319", null, true, true)
        {
            PageSize = pageSize;
        }

        public int PageSize { get; set; }
        public byte[] Cookie { get; set; } = new byte[0];

        public override byte[] GetValue()
        {
            return Sequence(PageSize, Cookie);
        }
    }

    public class PageResultResponseControl : DirectoryControl
    {
        internal PageResultResponseControl(byte[] value, bool critical) : base("1.2.840.113556.1.4.319", value, critical, true)
        {
            var seq = (Asn1Sequence)new LBERDecoder().decode(LdapConnection.ToSbytes(value));
            TotalCount = ((Asn1Integer)seq.get_Renamed(0)).intValue();
            Cookie = LdapConnection.ToBytes(((Asn1OctetString)seq.get_Renamed(1)).byteValue());
        }

        public byte[] Cookie { get; }
        public int TotalCount { get; }
    }

    public class SearchOptionsControl : DirectoryControl
    {
        public SearchOptionsControl(SearchOption flags) : base("1.2.840.113556.1.4.1340", Sequence((int)flags), true, true) { }
    }

    public class ExtendedDNControl : DirectoryControl
    {
        public ExtendedDNControl(ExtendedDNFlag flag) : base("1.2.840.113556.1.4.529", Sequence((int)flag), true, true) { }
    }

    public class SecurityDescriptorFlagControl : DirectoryControl
    {
        public SecurityDescriptorFlagControl(SecurityMasks masks) : base("1.2.840.113556.1.4.801", Sequence((int)masks), true, true) { }
    }

    public class ShowDeletedControl : DirectoryControl
    {
        public ShowDeletedControl() : base("1.2.840.113556.1.4.417", null, true, true) { }
    }

    public class DirectoryControlCollection : Collection<DirectoryControl> { }

    public abstract class DirectoryRequest
    {
        public DirectoryControlCollection Controls { get; } = new DirectoryControlCollection();
    }

    public class SearchRequest : DirectoryRequest
    {
        public SearchRequest() { }

        public SearchRequest(string distinguishedName, string ldapFilter, SearchScope searchScope, params string[] attributeList)
        {
            DistinguishedName = distinguishedName;
            Filter = ldapFilter;
            Scope = searchScope;
            if (attributeList != null)
                Attributes.AddRange(attributeList);
        }

        public string DistinguishedName { get; set; }
        public string Filter { get; set; }
        public SearchScope Scope { get; set; } = SearchScope.Subtree;
        public StringCollection Attributes { get; } = new StringCollection();
        public TimeSpan TimeLimit { get; set; }
    }

    public class ModifyRequest : DirectoryRequest
    {
        public ModifyRequest(string distinguishedName, DirectoryAttributeOperation operation, string attributeName, params object[] values)
        {
            DistinguishedName = distinguishedName;
            var mod = new DirectoryAttributeModification { Name = attributeName, Operation = operation };
            foreach (var v in values ?? new object[0])
                mod.values.Add(v);
            Modifications.Add(mod);
        }

        public ModifyRequest(string distinguishedName, params DirectoryAttributeModification[] modifications)
        {
            DistinguishedName = distinguishedName;
            Modifications.AddRange(modifications);
        }

        public string DistinguishedName { get; set; }
        public List<DirectoryAttributeModification> Modifications { get; } = new List<DirectoryAttributeModification>();
    }

    public class DirectoryAttribute
    {
        internal readonly List<object> values = new List<object>();

        public string Name { get; set; }

        public int Add(string value) { values.Add(value); return values.Count - 1; }

        public int Add(byte[] value) { values.Add(value); return values.Count - 1; }

        // string[] or byte[][], as the real class returns.
        public object[] GetValues(Type valuesType)
        {
            if (valuesType == typeof(string))
                return values.Select(v => v as string ?? Encoding.UTF8.GetString((byte[])v)).ToArray();
            if (valuesType == typeof(byte[]))
                return values.Select(v => v as byte[] ?? Encoding.UTF8.GetBytes((string)v)).ToArray();
            throw new ArgumentException("valuesType");
        }
    }

    public class DirectoryAttributeModification : DirectoryAttribute
    {
        public DirectoryAttributeOperation Operation { get; set; } = DirectoryAttributeOperation.Replace;
    }

    public class SearchResultAttributeCollection
    {
        internal readonly Dictionary<string, DirectoryAttribute> attributes = new Dictionary<string, DirectoryAttribute>();

        // Names come lower-cased, as from the real class.
        public ICollection AttributeNames { get { return attributes.Keys; } }

        public DirectoryAttribute this[string attributeName]
        {
            get
            {
                DirectoryAttribute a;
                return attributes.TryGetValue(attributeName.ToLowerInvariant(), out a) ? a : null;
            }
        }
    }

    public class SearchResultEntry
    {
        public string DistinguishedName { get; internal set; }
        public SearchResultAttributeCollection Attributes { get; } = new SearchResultAttributeCollection();
    }

    public class SearchResultEntryCollection : ReadOnlyCollection<SearchResultEntry>
    {
        internal SearchResultEntryCollection(IList<SearchResultEntry> list) : base(list) { }
    }

    public class DirectoryResponse
    {
        public ResultCode ResultCode { get; internal set; }
        public string ErrorMessage { get; internal set; }
        public DirectoryControl[] Controls { get; internal set; } = new DirectoryControl[0];
    }

    public class SearchResponse : DirectoryResponse
    {
        public SearchResultEntryCollection Entries { get; internal set; }
    }

    public class ModifyResponse : DirectoryResponse { }

    public class DirectoryOperationException : Exception
    {
        public DirectoryOperationException(string message) : base(message) { }

        public DirectoryOperationException(DirectoryResponse response, string message) : base(message)
        {
            Response = response;
        }

        public DirectoryResponse Response { get; }
    }
}
