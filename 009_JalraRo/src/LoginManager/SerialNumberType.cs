namespace JalraRo.LoginManager {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://microarea.it/LoginManager/")]
    public enum SerialNumberType {
        
        /// <remarks/>
        Normal,
        
        /// <remarks/>
        Development,
        
        /// <remarks/>
        Reseller,
        
        /// <remarks/>
        Distributor,
        
        /// <remarks/>
        Demo,
        
        /// <remarks/>
        DevelopmentIU,
        
        /// <remarks/>
        Multi,
        
        /// <remarks/>
        StandAlone,
        
        /// <remarks/>
        Backup,
        
        /// <remarks/>
        Test,
        
        /// <remarks/>
        PersonalPlusK,
        
        /// <remarks/>
        DevelopmentPlusK,
        
        /// <remarks/>
        DevelopmentPlusUser,
        
        /// <remarks/>
        PersonalPlusUser,
        
        /// <remarks/>
        UNDEFINED,
    }
}
