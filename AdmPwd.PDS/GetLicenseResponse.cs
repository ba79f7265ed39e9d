/*
 * Response derived from ServiceResponse describing a license: its file path, expiry time, licensed
 * forest name, and machine and managed-account counts as unsigned integers.
 */
using System;
using System.Runtime.Serialization;
using AdmPwd.PDS.Config;

namespace AdmPwd.PDS
{
    [DataContract]
    public class GetLicenseResponse : ServiceResponse
    {
        [DataMember]
        public string LicenseFilePath { get; set; }
        [DataMember]
        public DateTime ExpiresOn { get; set; }
        [DataMember]
        public string LicensedForest { get; set; }
        [DataMember]
        public uint LicensedMachines { get; set; }
        [DataMember]
        public uint LicensedManagedAccounts { get; set; }
    }
}
