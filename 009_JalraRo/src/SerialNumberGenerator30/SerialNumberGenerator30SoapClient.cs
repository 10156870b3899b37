namespace JalraRo.SerialNumberGenerator30 {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SerialNumberGenerator30SoapClient : System.ServiceModel.ClientBase<SerialNumberGenerator30Soap>, SerialNumberGenerator30Soap {
        
        public SerialNumberGenerator30SoapClient() {
        }
        
#if NETFRAMEWORK
        // endpoint configuration by name (app.config) exists only in WCF on .NET Framework
        public SerialNumberGenerator30SoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SerialNumberGenerator30SoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SerialNumberGenerator30SoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
#endif
        public SerialNumberGenerator30SoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeResponse SerialNumberGenerator30Soap.GetAndStoreSerialNumberFromProductCode(JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeRequest request) {
            return base.Channel.GetAndStoreSerialNumberFromProductCode(request);
        }
        
        public string GetAndStoreSerialNumberFromProductCode(string productCode, string rivend, string rivendCountry) {
            JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeRequestBody();
            inValue.Body.productCode = productCode;
            inValue.Body.rivend = rivend;
            inValue.Body.rivendCountry = rivendCountry;
            JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetAndStoreSerialNumberFromProductCode(inValue);
            return retVal.Body.GetAndStoreSerialNumberFromProductCodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetAndStoreSerialNumberFromProductCodeAsync(JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeRequest request) {
            return base.Channel.GetAndStoreSerialNumberFromProductCodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeResponse> GetAndStoreSerialNumberFromProductCodeAsync(string productCode, string rivend, string rivendCountry) {
            JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetAndStoreSerialNumberFromProductCodeRequestBody();
            inValue.Body.productCode = productCode;
            inValue.Body.rivend = rivend;
            inValue.Body.rivendCountry = rivendCountry;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetAndStoreSerialNumberFromProductCodeAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeResponse SerialNumberGenerator30Soap.GetSerialNumberFromProductCode(JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeRequest request) {
            return base.Channel.GetSerialNumberFromProductCode(request);
        }
        
        public string GetSerialNumberFromProductCode(string productCode, string country) {
            JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeRequestBody();
            inValue.Body.productCode = productCode;
            inValue.Body.country = country;
            JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetSerialNumberFromProductCode(inValue);
            return retVal.Body.GetSerialNumberFromProductCodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetSerialNumberFromProductCodeAsync(JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeRequest request) {
            return base.Channel.GetSerialNumberFromProductCodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeResponse> GetSerialNumberFromProductCodeAsync(string productCode, string country) {
            JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetSerialNumberFromProductCodeRequestBody();
            inValue.Body.productCode = productCode;
            inValue.Body.country = country;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetSerialNumberFromProductCodeAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeResponse SerialNumberGenerator30Soap.GetOldFormatSerialNumberFromProductCode(JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeRequest request) {
            return base.Channel.GetOldFormatSerialNumberFromProductCode(request);
        }
        
        public string GetOldFormatSerialNumberFromProductCode(string code, string country) {
            JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeRequestBody();
            inValue.Body.code = code;
            inValue.Body.country = country;
            JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetOldFormatSerialNumberFromProductCode(inValue);
            return retVal.Body.GetOldFormatSerialNumberFromProductCodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetOldFormatSerialNumberFromProductCodeAsync(JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeRequest request) {
            return base.Channel.GetOldFormatSerialNumberFromProductCodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeResponse> GetOldFormatSerialNumberFromProductCodeAsync(string code, string country) {
            JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetOldFormatSerialNumberFromProductCodeRequestBody();
            inValue.Body.code = code;
            inValue.Body.country = country;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetOldFormatSerialNumberFromProductCodeAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse SerialNumberGenerator30Soap.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCode(JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest request) {
            return base.Channel.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCode(request);
        }
        
        public string GetEncryptedSerialNumberAndPlainSerialNumberFromProductCode(string productCode, string country) {
            JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequestBody();
            inValue.Body.productCode = productCode;
            inValue.Body.country = country;
            JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetEncryptedSerialNumberAndPlainSerialNumberFromProductCode(inValue);
            return retVal.Body.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeAsync(JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest request) {
            return base.Channel.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse> GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeAsync(string productCode, string country) {
            JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequestBody();
            inValue.Body.productCode = productCode;
            inValue.Body.country = country;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse SerialNumberGenerator30Soap.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCode(JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest request) {
            return base.Channel.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCode(request);
        }
        
        public string GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCode(string productCode, string country) {
            JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequestBody();
            inValue.Body.productCode = productCode;
            inValue.Body.country = country;
            JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCode(inValue);
            return retVal.Body.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeAsync(JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest request) {
            return base.Channel.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse> GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeAsync(string productCode, string country) {
            JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequestBody();
            inValue.Body.productCode = productCode;
            inValue.Body.country = country;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberResponse SerialNumberGenerator30Soap.GetProductCodeFromSerialNumber(JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberRequest request) {
            return base.Channel.GetProductCodeFromSerialNumber(request);
        }
        
        public string GetProductCodeFromSerialNumber(string serialNumber) {
            JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberRequest inValue = new JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberRequestBody();
            inValue.Body.serialNumber = serialNumber;
            JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetProductCodeFromSerialNumber(inValue);
            return retVal.Body.GetProductCodeFromSerialNumberResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetProductCodeFromSerialNumberAsync(JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberRequest request) {
            return base.Channel.GetProductCodeFromSerialNumberAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberResponse> GetProductCodeFromSerialNumberAsync(string serialNumber) {
            JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberRequest inValue = new JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetProductCodeFromSerialNumberRequestBody();
            inValue.Body.serialNumber = serialNumber;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetProductCodeFromSerialNumberAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListResponse SerialNumberGenerator30Soap.GetProductCodeListFromSerialNumberList(JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListRequest request) {
            return base.Channel.GetProductCodeListFromSerialNumberList(request);
        }
        
        public JalraRo.SerialNumberGenerator30.ArrayOfString GetProductCodeListFromSerialNumberList(JalraRo.SerialNumberGenerator30.ArrayOfString serialNumberArray) {
            JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListRequest inValue = new JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListRequestBody();
            inValue.Body.serialNumberArray = serialNumberArray;
            JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetProductCodeListFromSerialNumberList(inValue);
            return retVal.Body.GetProductCodeListFromSerialNumberListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetProductCodeListFromSerialNumberListAsync(JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListRequest request) {
            return base.Channel.GetProductCodeListFromSerialNumberListAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListResponse> GetProductCodeListFromSerialNumberListAsync(JalraRo.SerialNumberGenerator30.ArrayOfString serialNumberArray) {
            JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListRequest inValue = new JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetProductCodeListFromSerialNumberListRequestBody();
            inValue.Body.serialNumberArray = serialNumberArray;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetProductCodeListFromSerialNumberListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListResponse SerialNumberGenerator30Soap.GetSerialNumberListFromProductCodeList(JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListRequest request) {
            return base.Channel.GetSerialNumberListFromProductCodeList(request);
        }
        
        public JalraRo.SerialNumberGenerator30.ArrayOfString GetSerialNumberListFromProductCodeList(JalraRo.SerialNumberGenerator30.ArrayOfString productCodeArray, string country) {
            JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListRequest inValue = new JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListRequestBody();
            inValue.Body.productCodeArray = productCodeArray;
            inValue.Body.country = country;
            JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetSerialNumberListFromProductCodeList(inValue);
            return retVal.Body.GetSerialNumberListFromProductCodeListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetSerialNumberListFromProductCodeListAsync(JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListRequest request) {
            return base.Channel.GetSerialNumberListFromProductCodeListAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListResponse> GetSerialNumberListFromProductCodeListAsync(JalraRo.SerialNumberGenerator30.ArrayOfString productCodeArray, string country) {
            JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListRequest inValue = new JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetSerialNumberListFromProductCodeListRequestBody();
            inValue.Body.productCodeArray = productCodeArray;
            inValue.Body.country = country;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetSerialNumberListFromProductCodeListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersResponse SerialNumberGenerator30Soap.GetSerialNumberListForPartners(JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersRequest request) {
            return base.Channel.GetSerialNumberListForPartners(request);
        }
        
        public JalraRo.SerialNumberGenerator30.ArrayOfString GetSerialNumberListForPartners(string rivendCode, string solutionfileName, string dummyChars, string country, int orderedQty) {
            JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersRequest inValue = new JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersRequestBody();
            inValue.Body.rivendCode = rivendCode;
            inValue.Body.solutionfileName = solutionfileName;
            inValue.Body.dummyChars = dummyChars;
            inValue.Body.country = country;
            inValue.Body.orderedQty = orderedQty;
            JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetSerialNumberListForPartners(inValue);
            return retVal.Body.GetSerialNumberListForPartnersResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetSerialNumberListForPartnersAsync(JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersRequest request) {
            return base.Channel.GetSerialNumberListForPartnersAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersResponse> GetSerialNumberListForPartnersAsync(string rivendCode, string solutionfileName, string dummyChars, string country, int orderedQty) {
            JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersRequest inValue = new JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersRequestBody();
            inValue.Body.rivendCode = rivendCode;
            inValue.Body.solutionfileName = solutionfileName;
            inValue.Body.dummyChars = dummyChars;
            inValue.Body.country = country;
            inValue.Body.orderedQty = orderedQty;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetSerialNumberListForPartnersAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalResponse SerialNumberGenerator30Soap.GetSerialNumberListForPartnersInternal(JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalRequest request) {
            return base.Channel.GetSerialNumberListForPartnersInternal(request);
        }
        
        public JalraRo.SerialNumberGenerator30.ArrayOfString GetSerialNumberListForPartnersInternal(string rivendCode, string solutionfileName, string dummyChars, string country, int orderedQty) {
            JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalRequest inValue = new JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalRequestBody();
            inValue.Body.rivendCode = rivendCode;
            inValue.Body.solutionfileName = solutionfileName;
            inValue.Body.dummyChars = dummyChars;
            inValue.Body.country = country;
            inValue.Body.orderedQty = orderedQty;
            JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetSerialNumberListForPartnersInternal(inValue);
            return retVal.Body.GetSerialNumberListForPartnersInternalResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetSerialNumberListForPartnersInternalAsync(JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalRequest request) {
            return base.Channel.GetSerialNumberListForPartnersInternalAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalResponse> GetSerialNumberListForPartnersInternalAsync(string rivendCode, string solutionfileName, string dummyChars, string country, int orderedQty) {
            JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalRequest inValue = new JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetSerialNumberListForPartnersInternalRequestBody();
            inValue.Body.rivendCode = rivendCode;
            inValue.Body.solutionfileName = solutionfileName;
            inValue.Body.dummyChars = dummyChars;
            inValue.Body.country = country;
            inValue.Body.orderedQty = orderedQty;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetSerialNumberListForPartnersInternalAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListResponse SerialNumberGenerator30Soap.GetCriptedSerialNumberList(JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListRequest request) {
            return base.Channel.GetCriptedSerialNumberList(request);
        }
        
        public JalraRo.SerialNumberGenerator30.ArrayOfString GetCriptedSerialNumberList(string rivendCode, string solutionfileName, string dummyChars, string country, int orderedQty) {
            JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListRequest inValue = new JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListRequestBody();
            inValue.Body.rivendCode = rivendCode;
            inValue.Body.solutionfileName = solutionfileName;
            inValue.Body.dummyChars = dummyChars;
            inValue.Body.country = country;
            inValue.Body.orderedQty = orderedQty;
            JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetCriptedSerialNumberList(inValue);
            return retVal.Body.GetCriptedSerialNumberListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetCriptedSerialNumberListAsync(JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListRequest request) {
            return base.Channel.GetCriptedSerialNumberListAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListResponse> GetCriptedSerialNumberListAsync(string rivendCode, string solutionfileName, string dummyChars, string country, int orderedQty) {
            JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListRequest inValue = new JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetCriptedSerialNumberListRequestBody();
            inValue.Body.rivendCode = rivendCode;
            inValue.Body.solutionfileName = solutionfileName;
            inValue.Body.dummyChars = dummyChars;
            inValue.Body.country = country;
            inValue.Body.orderedQty = orderedQty;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetCriptedSerialNumberListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.ExplainProductCodeResponse SerialNumberGenerator30Soap.ExplainProductCode(JalraRo.SerialNumberGenerator30.ExplainProductCodeRequest request) {
            return base.Channel.ExplainProductCode(request);
        }
        
        public string ExplainProductCode(string code) {
            JalraRo.SerialNumberGenerator30.ExplainProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.ExplainProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.ExplainProductCodeRequestBody();
            inValue.Body.code = code;
            JalraRo.SerialNumberGenerator30.ExplainProductCodeResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).ExplainProductCode(inValue);
            return retVal.Body.ExplainProductCodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.ExplainProductCodeResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.ExplainProductCodeAsync(JalraRo.SerialNumberGenerator30.ExplainProductCodeRequest request) {
            return base.Channel.ExplainProductCodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.ExplainProductCodeResponse> ExplainProductCodeAsync(string code) {
            JalraRo.SerialNumberGenerator30.ExplainProductCodeRequest inValue = new JalraRo.SerialNumberGenerator30.ExplainProductCodeRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.ExplainProductCodeRequestBody();
            inValue.Body.code = code;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).ExplainProductCodeAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalraRo.SerialNumberGenerator30.GetSerialNumberListResponse SerialNumberGenerator30Soap.GetSerialNumberList(JalraRo.SerialNumberGenerator30.GetSerialNumberListRequest request) {
            return base.Channel.GetSerialNumberList(request);
        }
        
        public string GetSerialNumberList(string m_userName, string m_password, string m_company, string m_pXML) {
            JalraRo.SerialNumberGenerator30.GetSerialNumberListRequest inValue = new JalraRo.SerialNumberGenerator30.GetSerialNumberListRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetSerialNumberListRequestBody();
            inValue.Body.m_userName = m_userName;
            inValue.Body.m_password = m_password;
            inValue.Body.m_company = m_company;
            inValue.Body.m_pXML = m_pXML;
            JalraRo.SerialNumberGenerator30.GetSerialNumberListResponse retVal = ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetSerialNumberList(inValue);
            return retVal.Body.GetSerialNumberListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetSerialNumberListResponse> JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap.GetSerialNumberListAsync(JalraRo.SerialNumberGenerator30.GetSerialNumberListRequest request) {
            return base.Channel.GetSerialNumberListAsync(request);
        }
        
        public System.Threading.Tasks.Task<JalraRo.SerialNumberGenerator30.GetSerialNumberListResponse> GetSerialNumberListAsync(string m_userName, string m_password, string m_company, string m_pXML) {
            JalraRo.SerialNumberGenerator30.GetSerialNumberListRequest inValue = new JalraRo.SerialNumberGenerator30.GetSerialNumberListRequest();
            inValue.Body = new JalraRo.SerialNumberGenerator30.GetSerialNumberListRequestBody();
            inValue.Body.m_userName = m_userName;
            inValue.Body.m_password = m_password;
            inValue.Body.m_company = m_company;
            inValue.Body.m_pXML = m_pXML;
            return ((JalraRo.SerialNumberGenerator30.SerialNumberGenerator30Soap)(this)).GetSerialNumberListAsync(inValue);
        }
    }
}
