/*
 * XML-serializable access-control settings. SID mappings and mandatory groups are stored as arrays
 * of small records whose SIDs live in string attributes, and three boolean attributes switch
 * permission handling. The typed SecurityIdentifier views are computed from those strings on every
 * read and are excluded from XML, so only the strings are persisted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Security.Principal;
using System.ComponentModel;

namespace AdmPwd.PDS.Config
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    [Serializable()]
    public class PDSAccessControl
    {
        [XmlArrayItemAttribute("Mapping", IsNullable = false)]
        public PDSSidMapping[] SidMappings { get; set; }
        [XmlArrayItemAttribute("Group", IsNullable = false)]
        public PDSAccessControlMandatoryGroup[] MandatoryGroups { get; set; }
        [XmlAttribute()]
        public bool HonorFullControlPermission { get; set; }
        [XmlAttribute()]
        public bool HonorAllExtendedRightsPermission { get; set; }
        [XmlAttribute()]
        public bool HonorLocalGroupsFromRemoteComputerDomain { get; set; }

        /// <summary>
        /// Builds a fresh list on every read, one SecurityIdentifier per MandatoryGroups entry. It
        /// returns null only when the array is null, and a group with a blank SidString contributes
        /// a null entry.
        /// </summary>
        [XmlIgnore]
        public List<IdentityReference> MandatoryGroupsReference
        {
            get
            {
                if (MandatoryGroups != null)
                {
                    return new List<IdentityReference>(MandatoryGroups.Select(x => x.Sid));
                }
                return null;
            }
        }

        /// <summary>
        /// All three switches default to false, and both arrays start empty rather than null, so
        /// code enumerating them works on a new instance.
        /// </summary>
        public PDSAccessControl()
        {
            HonorAllExtendedRightsPermission = false;
            HonorFullControlPermission = false;
            HonorLocalGroupsFromRemoteComputerDomain = false;
            MandatoryGroups = new System.Collections.Generic.List<PDSAccessControlMandatoryGroup>().ToArray();
            SidMappings = new System.Collections.Generic.List<PDSSidMapping>().ToArray();
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    [Serializable()]
    public class PDSSidMapping
    {
        [XmlAttribute("PrimarySid")]
        public string PrimarySidString { get; set; }
        [XmlAttribute("MappedSid")]
        public string MappedSidString { get; set; }
        [XmlAttribute()]
        public string Description { get; set; }
        /// <summary>
        /// Parses PrimarySidString on each get and returns null for blank text. The setter stores
        /// value.Value, the SID's string form, which is what gets written to the PrimarySid
        /// attribute.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public SecurityIdentifier PrimarySid { get { if (!String.IsNullOrWhiteSpace(this.PrimarySidString)) return new SecurityIdentifier(this.PrimarySidString); else return null; } set { this.PrimarySidString = value.Value; } }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public SecurityIdentifier MappedSid { get { if (!String.IsNullOrWhiteSpace(this.MappedSidString)) return new SecurityIdentifier(this.MappedSidString); else return null; } set { this.MappedSidString = value.Value; } }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    [Serializable()]
    public class PDSAccessControlMandatoryGroup
    {
        [XmlAttribute("Sid")]
        public string SidString { get; set; }
        /// <summary>
        /// Same string-backed pattern as PDSSidMapping: only SidString is written to XML, as the
        /// Sid attribute.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public SecurityIdentifier Sid { get { if (!String.IsNullOrWhiteSpace(this.SidString)) return new SecurityIdentifier(this.SidString); else return null; } set { this.SidString = value.Value; } }
    }
}
