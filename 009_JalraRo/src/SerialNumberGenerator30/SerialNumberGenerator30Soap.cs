namespace JalraRo.SerialNumberGenerator30 {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.microarea.it/", ConfigurationName="SerialNumberGenerator30.SerialNumberGenerator30Soap")]
    public interface SerialNumberGenerator30Soap {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetAndStoreSerialNumberFromProductCode", ReplyAction="*")]

        GetAndStoreSerialNumberFromProductCodeResponse GetAndStoreSerialNumberFromProductCode(GetAndStoreSerialNumberFromProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetAndStoreSerialNumberFromProductCode", ReplyAction="*")]
        System.Threading.Tasks.Task<GetAndStoreSerialNumberFromProductCodeResponse> GetAndStoreSerialNumberFromProductCodeAsync(GetAndStoreSerialNumberFromProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetSerialNumberFromProductCode", ReplyAction="*")]

        GetSerialNumberFromProductCodeResponse GetSerialNumberFromProductCode(GetSerialNumberFromProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetSerialNumberFromProductCode", ReplyAction="*")]
        System.Threading.Tasks.Task<GetSerialNumberFromProductCodeResponse> GetSerialNumberFromProductCodeAsync(GetSerialNumberFromProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetOldFormatSerialNumberFromProductCode", ReplyAction="*")]

        GetOldFormatSerialNumberFromProductCodeResponse GetOldFormatSerialNumberFromProductCode(GetOldFormatSerialNumberFromProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetOldFormatSerialNumberFromProductCode", ReplyAction="*")]
        System.Threading.Tasks.Task<GetOldFormatSerialNumberFromProductCodeResponse> GetOldFormatSerialNumberFromProductCodeAsync(GetOldFormatSerialNumberFromProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetEncryptedSerialNumberAndPlainSerialNumberFromProductCode", ReplyAction="*")]

        GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse GetEncryptedSerialNumberAndPlainSerialNumberFromProductCode(GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetEncryptedSerialNumberAndPlainSerialNumberFromProductCode", ReplyAction="*")]
        System.Threading.Tasks.Task<GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse> GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeAsync(GetEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProduct" +
            "Code", ReplyAction="*")]

        GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCode(GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProduct" +
            "Code", ReplyAction="*")]
        System.Threading.Tasks.Task<GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeResponse> GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeAsync(GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetProductCodeFromSerialNumber", ReplyAction="*")]

        GetProductCodeFromSerialNumberResponse GetProductCodeFromSerialNumber(GetProductCodeFromSerialNumberRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetProductCodeFromSerialNumber", ReplyAction="*")]
        System.Threading.Tasks.Task<GetProductCodeFromSerialNumberResponse> GetProductCodeFromSerialNumberAsync(GetProductCodeFromSerialNumberRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetProductCodeListFromSerialNumberList", ReplyAction="*")]

        GetProductCodeListFromSerialNumberListResponse GetProductCodeListFromSerialNumberList(GetProductCodeListFromSerialNumberListRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetProductCodeListFromSerialNumberList", ReplyAction="*")]
        System.Threading.Tasks.Task<GetProductCodeListFromSerialNumberListResponse> GetProductCodeListFromSerialNumberListAsync(GetProductCodeListFromSerialNumberListRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetSerialNumberListFromProductCodeList", ReplyAction="*")]

        GetSerialNumberListFromProductCodeListResponse GetSerialNumberListFromProductCodeList(GetSerialNumberListFromProductCodeListRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetSerialNumberListFromProductCodeList", ReplyAction="*")]
        System.Threading.Tasks.Task<GetSerialNumberListFromProductCodeListResponse> GetSerialNumberListFromProductCodeListAsync(GetSerialNumberListFromProductCodeListRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetSerialNumberListForPartners", ReplyAction="*")]

        GetSerialNumberListForPartnersResponse GetSerialNumberListForPartners(GetSerialNumberListForPartnersRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetSerialNumberListForPartners", ReplyAction="*")]
        System.Threading.Tasks.Task<GetSerialNumberListForPartnersResponse> GetSerialNumberListForPartnersAsync(GetSerialNumberListForPartnersRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetSerialNumberListForPartnersInternal", ReplyAction="*")]

        GetSerialNumberListForPartnersInternalResponse GetSerialNumberListForPartnersInternal(GetSerialNumberListForPartnersInternalRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetSerialNumberListForPartnersInternal", ReplyAction="*")]
        System.Threading.Tasks.Task<GetSerialNumberListForPartnersInternalResponse> GetSerialNumberListForPartnersInternalAsync(GetSerialNumberListForPartnersInternalRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetCriptedSerialNumberList", ReplyAction="*")]

        GetCriptedSerialNumberListResponse GetCriptedSerialNumberList(GetCriptedSerialNumberListRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetCriptedSerialNumberList", ReplyAction="*")]
        System.Threading.Tasks.Task<GetCriptedSerialNumberListResponse> GetCriptedSerialNumberListAsync(GetCriptedSerialNumberListRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/ExplainProductCode", ReplyAction="*")]

        ExplainProductCodeResponse ExplainProductCode(ExplainProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/ExplainProductCode", ReplyAction="*")]
        System.Threading.Tasks.Task<ExplainProductCodeResponse> ExplainProductCodeAsync(ExplainProductCodeRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetSerialNumberList", ReplyAction="*")]

        GetSerialNumberListResponse GetSerialNumberList(GetSerialNumberListRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.microarea.it/GetSerialNumberList", ReplyAction="*")]
        System.Threading.Tasks.Task<GetSerialNumberListResponse> GetSerialNumberListAsync(GetSerialNumberListRequest request);
    }
}
