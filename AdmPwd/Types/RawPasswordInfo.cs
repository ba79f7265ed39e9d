using System;

namespace AdmPwd.Types
{
    /// <summary>
    /// The stored password of a computer or managed account, as the directory holds it.
    /// Password attribute (Constants.PasswordAttributeName): "&lt;keyId&gt;:&lt;data&gt;", where data is the
    /// password encrypted with key pair keyId (as IKeyStore.Encrypt returns it), or the password
    /// itself when keyId is 0. Expiration attribute (Constants.TimestampAttributeName): the time the
    /// password expires, as a FILETIME (100 ns units since 1601-01-01 UTC) in decimal.
    /// </summary>
    public class RawPasswordInfo
    {
        public string RawPassword;
        public uint KeyId;
        public bool IsPasswordEncrypted;
        /// <summary>DateTime.MinValue when no expiration is stored.</summary>
        public DateTime ValidUntil = DateTime.MinValue;

        public RawPasswordInfo(string storedPassword, string storedExpiration)
        {
            if (storedExpiration != null)
                ValidUntil = DateTime.FromFileTimeUtc(long.Parse(storedExpiration));
            if (storedPassword != null)
                Parse(storedPassword, out KeyId, out RawPassword);
            IsPasswordEncrypted = KeyId != 0;
        }

        public static string Format(uint keyId, string password)
        {
            return keyId + ":" + password;
        }

        internal static void Parse(string stored, out uint keyId, out string password)
        {
            var i = stored.IndexOf(':');
            if (i < 0 || !uint.TryParse(stored.Substring(0, i), out keyId))
            {
                keyId = 0;
                password = stored;
                return;
            }
            password = stored.Substring(i + 1);
        }
    }

    /// <summary>
    /// One value of the history attribute (Constants.PasswordHistoryAttributeName):
    /// "&lt;validSince&gt;:&lt;keyId&gt;:&lt;data&gt;", validSince the time the password was set as a FILETIME in
    /// decimal, keyId and data as in RawPasswordInfo. The current password is the newest entry.
    /// Sorts newest first.
    /// </summary>
    public class RawPasswordHistoryInfo : IComparable<RawPasswordHistoryInfo>
    {
        public string RawData;
        public DateTime ValidSince;
        public string RawPassword;
        public uint KeyId;
        public bool IsPasswordEncrypted;

        public RawPasswordHistoryInfo(string rawData)
        {
            RawData = rawData;
            var i = rawData.IndexOf(':');
            ValidSince = DateTime.FromFileTimeUtc(long.Parse(rawData.Substring(0, i)));
            RawPasswordInfo.Parse(rawData.Substring(i + 1), out KeyId, out RawPassword);
            IsPasswordEncrypted = KeyId != 0;
        }

        public static string Format(DateTime validSince, uint keyId, string password)
        {
            return validSince.ToFileTimeUtc() + ":" + RawPasswordInfo.Format(keyId, password);
        }

        public int CompareTo(RawPasswordHistoryInfo other)
        {
            return other.ValidSince.CompareTo(ValidSince);
        }
    }

    public class RawComputerPasswordInfo : RawObjectPasswordInfo
    {
        public string ComputerName { get { return Name; } set { Name = value; } }
    }

    public class RawAccountPasswordInfo : RawObjectPasswordInfo
    {
        public string AccountName { get { return Name; } set { Name = value; } }
    }

    /// <summary>
    /// Outcome of DirectoryUtils.CleanPasswordHistory for one object.
    /// </summary>
    public class PasswordCleanupStatus
    {
        public string Name;
        public string DistinguishedName;
        public uint PasswordsPreserved;
        public uint PasswordsRemoved;

        public PasswordCleanupStatus(string dn)
        {
            DistinguishedName = dn;
        }
    }
}
