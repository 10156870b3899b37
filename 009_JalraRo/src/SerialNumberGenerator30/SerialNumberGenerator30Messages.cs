namespace JalraRo.SerialNumberGenerator30 {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfString", Namespace="http://www.microarea.it/", ItemName="string")]
    public class ArrayOfString : System.Collections.Generic.List<string> {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAndStoreSerialNumberFromProductCodeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAndStoreSerialNumberFromProductCode", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetAndStoreSerialNumberFromProductCodeRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string productCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string rivend;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string rivendCountry;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAndStoreSerialNumberFromProductCodeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAndStoreSerialNumberFromProductCodeResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetAndStoreSerialNumberFromProductCodeResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetAndStoreSerialNumberFromProductCodeResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetSerialNumberFromProductCodeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSerialNumberFromProductCode", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetSerialNumberFromProductCodeRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string productCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string country;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetSerialNumberFromProductCodeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSerialNumberFromProductCodeResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetSerialNumberFromProductCodeResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetSerialNumberFromProductCodeResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetOldFormatSerialNumberFromProductCodeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetOldFormatSerialNumberFromProductCode", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetOldFormatSerialNumberFromProductCodeRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string code;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string country;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetOldFormatSerialNumberFromProductCodeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetOldFormatSerialNumberFromProductCodeResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetOldFormatSerialNumberFromProductCodeResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetOldFormatSerialNumberFromProductCodeResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetEncryptedSerialNumberAndPlainSerialNumberFromProductCode", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string productCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string country;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCode", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string productCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string country;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetProductCodeFromSerialNumberRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetProductCodeFromSerialNumber", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetProductCodeFromSerialNumberRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string serialNumber;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetProductCodeFromSerialNumberResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetProductCodeFromSerialNumberResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetProductCodeFromSerialNumberResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetProductCodeFromSerialNumberResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetProductCodeListFromSerialNumberListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetProductCodeListFromSerialNumberList", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetProductCodeListFromSerialNumberListRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public JalraRo.SerialNumberGenerator30.ArrayOfString serialNumberArray;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetProductCodeListFromSerialNumberListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetProductCodeListFromSerialNumberListResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetProductCodeListFromSerialNumberListResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public JalraRo.SerialNumberGenerator30.ArrayOfString GetProductCodeListFromSerialNumberListResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetSerialNumberListFromProductCodeListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSerialNumberListFromProductCodeList", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetSerialNumberListFromProductCodeListRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public JalraRo.SerialNumberGenerator30.ArrayOfString productCodeArray;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string country;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetSerialNumberListFromProductCodeListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSerialNumberListFromProductCodeListResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetSerialNumberListFromProductCodeListResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public JalraRo.SerialNumberGenerator30.ArrayOfString GetSerialNumberListFromProductCodeListResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetSerialNumberListForPartnersRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSerialNumberListForPartners", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetSerialNumberListForPartnersRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string rivendCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string solutionfileName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string dummyChars;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string country;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int orderedQty;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetSerialNumberListForPartnersResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSerialNumberListForPartnersResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetSerialNumberListForPartnersResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public JalraRo.SerialNumberGenerator30.ArrayOfString GetSerialNumberListForPartnersResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetSerialNumberListForPartnersInternalRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSerialNumberListForPartnersInternal", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetSerialNumberListForPartnersInternalRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string rivendCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string solutionfileName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string dummyChars;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string country;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int orderedQty;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetSerialNumberListForPartnersInternalResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSerialNumberListForPartnersInternalResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetSerialNumberListForPartnersInternalResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public JalraRo.SerialNumberGenerator30.ArrayOfString GetSerialNumberListForPartnersInternalResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetCriptedSerialNumberListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCriptedSerialNumberList", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetCriptedSerialNumberListRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string rivendCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string solutionfileName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string dummyChars;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string country;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int orderedQty;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetCriptedSerialNumberListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCriptedSerialNumberListResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetCriptedSerialNumberListResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public JalraRo.SerialNumberGenerator30.ArrayOfString GetCriptedSerialNumberListResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ExplainProductCodeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ExplainProductCode", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.ExplainProductCodeRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class ExplainProductCodeRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string code;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ExplainProductCodeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ExplainProductCodeResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.ExplainProductCodeResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class ExplainProductCodeResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ExplainProductCodeResult;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetSerialNumberListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSerialNumberList", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetSerialNumberListRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetSerialNumberListRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string m_userName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string m_password;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string m_company;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string m_pXML;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetSerialNumberListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSerialNumberListResponse", Namespace="http://www.microarea.it/", Order=0)]
        public JalraRo.SerialNumberGenerator30.GetSerialNumberListResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.microarea.it/")]
    public partial class GetSerialNumberListResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetSerialNumberListResult;
    }
}
