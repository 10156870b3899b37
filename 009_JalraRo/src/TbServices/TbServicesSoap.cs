namespace JalraRo.TbServices {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.FlagsAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DiagnosticType", Namespace="http://microarea.it/TbServices/")]
    public enum DiagnosticType {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 1,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning = 2,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 4,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogInfo = 8,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Information = 16,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FatalError = 32,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Banner = 64,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogOnFile = 128,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        All = 256,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WCFBinding", Namespace="http://microarea.it/TbServices/")]
    public enum WCFBinding {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BasicHttp,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NetTcp,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://microarea.it/TbServices/", ConfigurationName="TbServices.TbServicesSoap")]
    public interface TbServicesSoap {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/Init", ReplyAction="*")]
        void Init();

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/Init", ReplyAction="*")]
        System.Threading.Tasks.Task InitAsync();

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/CloseTB", ReplyAction="*")]

        CloseTBResponse CloseTB(CloseTBRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/CloseTB", ReplyAction="*")]
        System.Threading.Tasks.Task<CloseTBResponse> CloseTBAsync(CloseTBRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/CreateTB", ReplyAction="*")]

        CreateTBResponse CreateTB(CreateTBRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/CreateTB", ReplyAction="*")]
        System.Threading.Tasks.Task<CreateTBResponse> CreateTBAsync(CreateTBRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/CreateTBEx", ReplyAction="*")]

        CreateTBExResponse CreateTBEx(CreateTBExRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/CreateTBEx", ReplyAction="*")]
        System.Threading.Tasks.Task<CreateTBExResponse> CreateTBExAsync(CreateTBExRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/CreateTBTagged", ReplyAction="*")]

        CreateTBTaggedResponse CreateTBTagged(CreateTBTaggedRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/CreateTBTagged", ReplyAction="*")]
        System.Threading.Tasks.Task<CreateTBTaggedResponse> CreateTBTaggedAsync(CreateTBTaggedRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/CreateTBTaggedEx", ReplyAction="*")]

        CreateTBTaggedExResponse CreateTBTaggedEx(CreateTBTaggedExRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/CreateTBTaggedEx", ReplyAction="*")]
        System.Threading.Tasks.Task<CreateTBTaggedExResponse> CreateTBTaggedExAsync(CreateTBTaggedExRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetWCFBinding", ReplyAction="*")]
        WCFBinding GetWCFBinding();

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetWCFBinding", ReplyAction="*")]
        System.Threading.Tasks.Task<WCFBinding> GetWCFBindingAsync();

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/ReleaseTB", ReplyAction="*")]

        ReleaseTBResponse ReleaseTB(ReleaseTBRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/ReleaseTB", ReplyAction="*")]
        System.Threading.Tasks.Task<ReleaseTBResponse> ReleaseTBAsync(ReleaseTBRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetTbLoaderInstantiatedListXML", ReplyAction="*")]

        GetTbLoaderInstantiatedListXMLResponse GetTbLoaderInstantiatedListXML(GetTbLoaderInstantiatedListXMLRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetTbLoaderInstantiatedListXML", ReplyAction="*")]
        System.Threading.Tasks.Task<GetTbLoaderInstantiatedListXMLResponse> GetTbLoaderInstantiatedListXMLAsync(GetTbLoaderInstantiatedListXMLRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/IsTbLoaderInstantiated", ReplyAction="*")]

        IsTbLoaderInstantiatedResponse IsTbLoaderInstantiated(IsTbLoaderInstantiatedRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/IsTbLoaderInstantiated", ReplyAction="*")]
        System.Threading.Tasks.Task<IsTbLoaderInstantiatedResponse> IsTbLoaderInstantiatedAsync(IsTbLoaderInstantiatedRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/KillThread", ReplyAction="*")]

        KillThreadResponse KillThread(KillThreadRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/KillThread", ReplyAction="*")]
        System.Threading.Tasks.Task<KillThreadResponse> KillThreadAsync(KillThreadRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/StopThread", ReplyAction="*")]

        StopThreadResponse StopThread(StopThreadRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/StopThread", ReplyAction="*")]
        System.Threading.Tasks.Task<StopThreadResponse> StopThreadAsync(StopThreadRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/KillProcess", ReplyAction="*")]

        KillProcessResponse KillProcess(KillProcessRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/KillProcess", ReplyAction="*")]
        System.Threading.Tasks.Task<KillProcessResponse> KillProcessAsync(KillProcessRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/KillTaggedProcesses", ReplyAction="*")]

        KillTaggedProcessesResponse KillTaggedProcesses(KillTaggedProcessesRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/KillTaggedProcesses", ReplyAction="*")]
        System.Threading.Tasks.Task<KillTaggedProcessesResponse> KillTaggedProcessesAsync(KillTaggedProcessesRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/StopProcess", ReplyAction="*")]

        StopProcessResponse StopProcess(StopProcessRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/StopProcess", ReplyAction="*")]
        System.Threading.Tasks.Task<StopProcessResponse> StopProcessAsync(StopProcessRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/SetForceApplicationDate", ReplyAction="*")]
        void SetForceApplicationDate(bool force);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/SetForceApplicationDate", ReplyAction="*")]
        System.Threading.Tasks.Task SetForceApplicationDateAsync(bool force);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/SetData", ReplyAction="*")]

        SetDataResponse SetData(SetDataRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/SetData", ReplyAction="*")]
        System.Threading.Tasks.Task<SetDataResponse> SetDataAsync(SetDataRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/SetDataTagged", ReplyAction="*")]

        SetDataTaggedResponse SetDataTagged(SetDataTaggedRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/SetDataTagged", ReplyAction="*")]
        System.Threading.Tasks.Task<SetDataTaggedResponse> SetDataTaggedAsync(SetDataTaggedRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetData", ReplyAction="*")]

        GetDataResponse GetData(GetDataRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetData", ReplyAction="*")]
        System.Threading.Tasks.Task<GetDataResponse> GetDataAsync(GetDataRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetDataTagged", ReplyAction="*")]

        GetDataTaggedResponse GetDataTagged(GetDataTaggedRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetDataTagged", ReplyAction="*")]
        System.Threading.Tasks.Task<GetDataTaggedResponse> GetDataTaggedAsync(GetDataTaggedRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/ExistData", ReplyAction="*")]

        ExistDataResponse ExistData(ExistDataRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/ExistData", ReplyAction="*")]
        System.Threading.Tasks.Task<ExistDataResponse> ExistDataAsync(ExistDataRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/XmlGetParameters", ReplyAction="*")]

        XmlGetParametersResponse XmlGetParameters(XmlGetParametersRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/XmlGetParameters", ReplyAction="*")]
        System.Threading.Tasks.Task<XmlGetParametersResponse> XmlGetParametersAsync(XmlGetParametersRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/XmlGetParametersTagged", ReplyAction="*")]

        XmlGetParametersTaggedResponse XmlGetParametersTagged(XmlGetParametersTaggedRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/XmlGetParametersTagged", ReplyAction="*")]
        System.Threading.Tasks.Task<XmlGetParametersTaggedResponse> XmlGetParametersTaggedAsync(XmlGetParametersTaggedRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetXMLHotLink", ReplyAction="*")]

        GetXMLHotLinkResponse GetXMLHotLink(GetXMLHotLinkRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetXMLHotLink", ReplyAction="*")]
        System.Threading.Tasks.Task<GetXMLHotLinkResponse> GetXMLHotLinkAsync(GetXMLHotLinkRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetDocumentSchema", ReplyAction="*")]

        GetDocumentSchemaResponse GetDocumentSchema(GetDocumentSchemaRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetDocumentSchema", ReplyAction="*")]
        System.Threading.Tasks.Task<GetDocumentSchemaResponse> GetDocumentSchemaAsync(GetDocumentSchemaRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetReportSchema", ReplyAction="*")]

        GetReportSchemaResponse GetReportSchema(GetReportSchemaRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetReportSchema", ReplyAction="*")]
        System.Threading.Tasks.Task<GetReportSchemaResponse> GetReportSchemaAsync(GetReportSchemaRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetXMLEnum", ReplyAction="*")]

        GetXMLEnumResponse GetXMLEnum(GetXMLEnumRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetXMLEnum", ReplyAction="*")]
        System.Threading.Tasks.Task<GetXMLEnumResponse> GetXMLEnumAsync(GetXMLEnumRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetEnumsXml", ReplyAction="*")]

        GetEnumsXmlResponse GetEnumsXml(GetEnumsXmlRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetEnumsXml", ReplyAction="*")]
        System.Threading.Tasks.Task<GetEnumsXmlResponse> GetEnumsXmlAsync(GetEnumsXmlRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetXMLHotLinkDef", ReplyAction="*")]

        GetXMLHotLinkDefResponse GetXMLHotLinkDef(GetXMLHotLinkDefRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetXMLHotLinkDef", ReplyAction="*")]
        System.Threading.Tasks.Task<GetXMLHotLinkDefResponse> GetXMLHotLinkDefAsync(GetXMLHotLinkDefRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/RunFunction", ReplyAction="*")]

        RunFunctionResponse RunFunction(RunFunctionRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/RunFunction", ReplyAction="*")]
        System.Threading.Tasks.Task<RunFunctionResponse> RunFunctionAsync(RunFunctionRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetCachedFile", ReplyAction="*")]

        GetCachedFileResponse GetCachedFile(GetCachedFileRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetCachedFile", ReplyAction="*")]
        System.Threading.Tasks.Task<GetCachedFileResponse> GetCachedFileAsync(GetCachedFileRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetFilePathFromNamespace", ReplyAction="*")]

        GetFilePathFromNamespaceResponse GetFilePathFromNamespace(GetFilePathFromNamespaceRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetFilePathFromNamespace", ReplyAction="*")]
        System.Threading.Tasks.Task<GetFilePathFromNamespaceResponse> GetFilePathFromNamespaceAsync(GetFilePathFromNamespaceRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetFileStream", ReplyAction="*")]

        GetFileStreamResponse GetFileStream(GetFileStreamRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetFileStream", ReplyAction="*")]
        System.Threading.Tasks.Task<GetFileStreamResponse> GetFileStreamAsync(GetFileStreamRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetFileStreamByFileName", ReplyAction="*")]

        GetFileStreamByFileNameResponse GetFileStreamByFileName(GetFileStreamByFileNameRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetFileStreamByFileName", ReplyAction="*")]
        System.Threading.Tasks.Task<GetFileStreamByFileNameResponse> GetFileStreamByFileNameAsync(GetFileStreamByFileNameRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/IsAlive", ReplyAction="*")]
        bool IsAlive();

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/IsAlive", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsAliveAsync();

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetDiagnosticItems", ReplyAction="*")]

        GetDiagnosticItemsResponse GetDiagnosticItems(GetDiagnosticItemsRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetDiagnosticItems", ReplyAction="*")]
        System.Threading.Tasks.Task<GetDiagnosticItemsResponse> GetDiagnosticItemsAsync(GetDiagnosticItemsRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetServerPrinterNames", ReplyAction="*")]

        GetServerPrinterNamesResponse GetServerPrinterNames(GetServerPrinterNamesRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetServerPrinterNames", ReplyAction="*")]
        System.Threading.Tasks.Task<GetServerPrinterNamesResponse> GetServerPrinterNamesAsync(GetServerPrinterNamesRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetInstalledCultures", ReplyAction="*")]

        GetInstalledCulturesResponse GetInstalledCultures(GetInstalledCulturesRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/GetInstalledCultures", ReplyAction="*")]
        System.Threading.Tasks.Task<GetInstalledCulturesResponse> GetInstalledCulturesAsync(GetInstalledCulturesRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/ResolvePath", ReplyAction="*")]

        ResolvePathResponse ResolvePath(ResolvePathRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/ResolvePath", ReplyAction="*")]
        System.Threading.Tasks.Task<ResolvePathResponse> ResolvePathAsync(ResolvePathRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/ResolvePathIMS", ReplyAction="*")]

        ResolvePathIMSResponse ResolvePathIMS(ResolvePathIMSRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/TbServices/ResolvePathIMS", ReplyAction="*")]
        System.Threading.Tasks.Task<ResolvePathIMSResponse> ResolvePathIMSAsync(ResolvePathIMSRequest request);
    }
}
