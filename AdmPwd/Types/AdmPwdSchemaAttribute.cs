using System;

namespace AdmPwd.Types
{
    /// <summary>
    /// One schema attribute of this product as Get-AdmPwdADSchema reports it: its name and the
    /// schemaIDGuid the forest schema holds for it.
    /// </summary>
    public class AdmPwdSchemaAttribute
    {
        public string AttributeName { get; set; }
        public Guid SchemaIDGuid { get; set; }
    }
}
