namespace JalraRo.LoginManager {

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://microarea.it/LoginManager/")]
    public enum ActivationState {
        Demo = 0,
        DemoWarning = 1,
        SilentWarning = 2,
        Warning = 3,
        Activated = 4,
        NoActivated = 5,
        Disabled = 6,
        Undefined = 7,
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://microarea.it/LoginManager/")]
    public enum DBMSType {
        UNKNOWN = 0,
        SQLSERVER = 1,
        ORACLE = 2,
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://microarea.it/LoginManager/")]
    public enum DBNetworkType {
        Undefined = 0,
        Large = 1,
        Small = 2,
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://microarea.it/LoginManager/")]
    public enum GrantType {
        Execute = 0,
        Edit = 1,
        New = 2,
        Delete = 3,
        Browse = 4,
        CustomizeForm = 5,
        EditQuery = 6,
        Import = 7,
        Export = 8,
        SilentMode = 9,
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://microarea.it/LoginManager/")]
    public enum LoginSlotType {
        Invalid = 0,
        Gdi = 1,
        MagicDocument = 2,
        EasyLook = 3,
        ThirdPart = 4,
        Mobile = 5,
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://microarea.it/LoginManager/")]
    public enum MessageSensation {
        Information = 0,
        ResultGreen = 1,
        Warning = 2,
        Error = 3,
        AccessDenied = 4,
        Help = 5,
    }
    
    [System.SerializableAttribute()]
    [System.FlagsAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://microarea.it/LoginManager/")]
    public enum MessageType {
        None = 1,
        Contract = 2,
        Advrtsm = 4,
        Updates = 8,
        PostaLite = 16,
        Default = 32,
        DataSynch = 64,
    }
}
