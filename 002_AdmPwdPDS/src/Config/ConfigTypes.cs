namespace AdmPwd.PDS.Config
{
    /// <summary>
    /// No explicit values, so member order fixes the numbers: CryptoAPI is 0 and CNG is 1. The XML
    /// holds the member name, because XmlEnum is given no name.
    /// </summary>
    public enum CryptoType {
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        CryptoAPI,
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        CNG,
    }
    
    /// <summary>
    /// Numbering starts at 1, so 0 is not a defined member. Complexity and
    /// AdmPwd.Utils.PasswordComplexity use the same names for 1 to 4; keep all three aligned if
    /// values are converted by number.
    /// </summary>
    public enum PasswordComplexity {
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        Large = 1,
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        LargeSmall = 2,
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        LargeSmallNum = 3,
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        LargeSmallNumSpec = 4,
    }
    
    public enum PathType {
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        Relative,
        
        [System.Xml.Serialization.XmlEnumAttribute()]
        Absolute,
    }
}
