namespace JalraRo.LoginManager {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Login", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class LoginRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public string userName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=1)]
        public string companyName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=2)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=3)]
        public string askingProcess;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=4)]
        public bool overWriteLogin;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=5)]
        public bool onlycheck;
        
        public LoginRequest() {
        }
        
        public LoginRequest(string userName, string companyName, string password, string askingProcess, bool overWriteLogin, bool onlycheck) {
            this.userName = userName;
            this.companyName = companyName;
            this.password = password;
            this.askingProcess = askingProcess;
            this.overWriteLogin = overWriteLogin;
            this.onlycheck = onlycheck;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoginResponse", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class LoginResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public int LoginResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=1)]
        public string userName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=2)]
        public string companyName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=3)]
        public bool admin;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=4)]
        public string authenticationToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=5)]
        public int companyId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=6)]
        public string dbName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=7)]
        public string dbServer;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=8)]
        public int providerId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=9)]
        public bool security;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=10)]
        public bool auditing;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=11)]
        public bool useKeyedUpdate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=12)]
        public bool transactionUse;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=13)]
        public string preferredLanguage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=14)]
        public string applicationLanguage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=15)]
        public string providerName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=16)]
        public string providerDescription;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=17)]
        public bool useConstParameter;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=18)]
        public bool stripTrailingSpaces;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=19)]
        public string providerCompanyConnectionString;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=20)]
        public string nonProviderCompanyConnectionString;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=21)]
        public string dbUser;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=22)]
        public string activationDB;
        
        public LoginResponse() {
        }
        
        public LoginResponse(int LoginResult, string userName, string companyName, bool admin, string authenticationToken, int companyId, string dbName, string dbServer, int providerId, bool security, bool auditing, bool useKeyedUpdate, bool transactionUse, string preferredLanguage, string applicationLanguage, string providerName, string providerDescription, bool useConstParameter, bool stripTrailingSpaces, string providerCompanyConnectionString, string nonProviderCompanyConnectionString, string dbUser, string activationDB) {
            this.LoginResult = LoginResult;
            this.userName = userName;
            this.companyName = companyName;
            this.admin = admin;
            this.authenticationToken = authenticationToken;
            this.companyId = companyId;
            this.dbName = dbName;
            this.dbServer = dbServer;
            this.providerId = providerId;
            this.security = security;
            this.auditing = auditing;
            this.useKeyedUpdate = useKeyedUpdate;
            this.transactionUse = transactionUse;
            this.preferredLanguage = preferredLanguage;
            this.applicationLanguage = applicationLanguage;
            this.providerName = providerName;
            this.providerDescription = providerDescription;
            this.useConstParameter = useConstParameter;
            this.stripTrailingSpaces = stripTrailingSpaces;
            this.providerCompanyConnectionString = providerCompanyConnectionString;
            this.nonProviderCompanyConnectionString = nonProviderCompanyConnectionString;
            this.dbUser = dbUser;
            this.activationDB = activationDB;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Login2", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class Login2Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public string userName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=1)]
        public string companyName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=2)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=3)]
        public string askingProcess;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=4)]
        public string macIp;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=5)]
        public bool overWriteLogin;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=6)]
        public bool onlycheck;
        
        public Login2Request() {
        }
        
        public Login2Request(string userName, string companyName, string password, string askingProcess, string macIp, bool overWriteLogin, bool onlycheck) {
            this.userName = userName;
            this.companyName = companyName;
            this.password = password;
            this.askingProcess = askingProcess;
            this.macIp = macIp;
            this.overWriteLogin = overWriteLogin;
            this.onlycheck = onlycheck;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Login2Response", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class Login2Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public int Login2Result;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=1)]
        public string userName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=2)]
        public string companyName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=3)]
        public bool admin;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=4)]
        public string authenticationToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=5)]
        public int companyId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=6)]
        public string dbName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=7)]
        public string dbServer;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=8)]
        public int providerId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=9)]
        public bool security;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=10)]
        public bool auditing;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=11)]
        public bool useKeyedUpdate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=12)]
        public bool transactionUse;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=13)]
        public string preferredLanguage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=14)]
        public string applicationLanguage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=15)]
        public string providerName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=16)]
        public string providerDescription;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=17)]
        public bool useConstParameter;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=18)]
        public bool stripTrailingSpaces;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=19)]
        public string providerCompanyConnectionString;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=20)]
        public string nonProviderCompanyConnectionString;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=21)]
        public string dbUser;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=22)]
        public string activationDB;
        
        public Login2Response() {
        }
        
        public Login2Response(int Login2Result, string userName, string companyName, bool admin, string authenticationToken, int companyId, string dbName, string dbServer, int providerId, bool security, bool auditing, bool useKeyedUpdate, bool transactionUse, string preferredLanguage, string applicationLanguage, string providerName, string providerDescription, bool useConstParameter, bool stripTrailingSpaces, string providerCompanyConnectionString, string nonProviderCompanyConnectionString, string dbUser, string activationDB) {
            this.Login2Result = Login2Result;
            this.userName = userName;
            this.companyName = companyName;
            this.admin = admin;
            this.authenticationToken = authenticationToken;
            this.companyId = companyId;
            this.dbName = dbName;
            this.dbServer = dbServer;
            this.providerId = providerId;
            this.security = security;
            this.auditing = auditing;
            this.useKeyedUpdate = useKeyedUpdate;
            this.transactionUse = transactionUse;
            this.preferredLanguage = preferredLanguage;
            this.applicationLanguage = applicationLanguage;
            this.providerName = providerName;
            this.providerDescription = providerDescription;
            this.useConstParameter = useConstParameter;
            this.stripTrailingSpaces = stripTrailingSpaces;
            this.providerCompanyConnectionString = providerCompanyConnectionString;
            this.nonProviderCompanyConnectionString = nonProviderCompanyConnectionString;
            this.dbUser = dbUser;
            this.activationDB = activationDB;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoginTOTP", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class LoginTOTPRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public string userName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=1)]
        public string companyName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=2)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=3)]
        public string askingProcess;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=4)]
        public string macIp;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=5)]
        public bool overWriteLogin;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=6)]
        public string totp;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=7)]
        public bool onlycheck;
        
        public LoginTOTPRequest() {
        }
        
        public LoginTOTPRequest(string userName, string companyName, string password, string askingProcess, string macIp, bool overWriteLogin, string totp, bool onlycheck) {
            this.userName = userName;
            this.companyName = companyName;
            this.password = password;
            this.askingProcess = askingProcess;
            this.macIp = macIp;
            this.overWriteLogin = overWriteLogin;
            this.totp = totp;
            this.onlycheck = onlycheck;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoginTOTPResponse", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class LoginTOTPResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public int LoginTOTPResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=1)]
        public string userName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=2)]
        public string companyName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=3)]
        public bool admin;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=4)]
        public string authenticationToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=5)]
        public int companyId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=6)]
        public string dbName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=7)]
        public string dbServer;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=8)]
        public int providerId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=9)]
        public bool security;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=10)]
        public bool auditing;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=11)]
        public bool useKeyedUpdate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=12)]
        public bool transactionUse;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=13)]
        public string preferredLanguage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=14)]
        public string applicationLanguage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=15)]
        public string providerName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=16)]
        public string providerDescription;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=17)]
        public bool useConstParameter;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=18)]
        public bool stripTrailingSpaces;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=19)]
        public string providerCompanyConnectionString;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=20)]
        public string nonProviderCompanyConnectionString;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=21)]
        public string dbUser;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=22)]
        public string activationDB;
        
        public LoginTOTPResponse() {
        }
        
        public LoginTOTPResponse(int LoginTOTPResult, string userName, string companyName, bool admin, string authenticationToken, int companyId, string dbName, string dbServer, int providerId, bool security, bool auditing, bool useKeyedUpdate, bool transactionUse, string preferredLanguage, string applicationLanguage, string providerName, string providerDescription, bool useConstParameter, bool stripTrailingSpaces, string providerCompanyConnectionString, string nonProviderCompanyConnectionString, string dbUser, string activationDB) {
            this.LoginTOTPResult = LoginTOTPResult;
            this.userName = userName;
            this.companyName = companyName;
            this.admin = admin;
            this.authenticationToken = authenticationToken;
            this.companyId = companyId;
            this.dbName = dbName;
            this.dbServer = dbServer;
            this.providerId = providerId;
            this.security = security;
            this.auditing = auditing;
            this.useKeyedUpdate = useKeyedUpdate;
            this.transactionUse = transactionUse;
            this.preferredLanguage = preferredLanguage;
            this.applicationLanguage = applicationLanguage;
            this.providerName = providerName;
            this.providerDescription = providerDescription;
            this.useConstParameter = useConstParameter;
            this.stripTrailingSpaces = stripTrailingSpaces;
            this.providerCompanyConnectionString = providerCompanyConnectionString;
            this.nonProviderCompanyConnectionString = nonProviderCompanyConnectionString;
            this.dbUser = dbUser;
            this.activationDB = activationDB;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLoginInformation", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class GetLoginInformationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public string authenticationToken;
        
        public GetLoginInformationRequest() {
        }
        
        public GetLoginInformationRequest(string authenticationToken) {
            this.authenticationToken = authenticationToken;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLoginInformationResponse", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class GetLoginInformationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public bool GetLoginInformationResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=1)]
        public string userName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=2)]
        public int loginId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=3)]
        public string companyName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=4)]
        public int companyId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=5)]
        public bool admin;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=6)]
        public string dbName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=7)]
        public string dbServer;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=8)]
        public int providerId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=9)]
        public bool security;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=10)]
        public bool auditing;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=11)]
        public bool useKeyedUpdate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=12)]
        public bool transactionUse;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=13)]
        public bool useUnicode;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=14)]
        public string preferredLanguage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=15)]
        public string applicationLanguage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=16)]
        public string providerName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=17)]
        public string providerDescription;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=18)]
        public bool useConstParameter;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=19)]
        public bool stripTrailingSpaces;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=20)]
        public string providerCompanyConnectionString;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=21)]
        public string nonProviderCompanyConnectionString;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=22)]
        public string dbUser;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=23)]
        public string processName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=24)]
        public string userDescription;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=25)]
        public string email;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=26)]
        public bool easyBuilderDeveloper;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=27)]
        public bool rowSecurity;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=28)]
        public bool dataSynchro;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=29)]
        public bool cgm;
        
        public GetLoginInformationResponse() {
        }
        
        public GetLoginInformationResponse(bool GetLoginInformationResult, string userName, int loginId, string companyName, int companyId, bool admin, string dbName, string dbServer, int providerId, bool security, bool auditing, bool useKeyedUpdate, bool transactionUse, bool useUnicode, string preferredLanguage, string applicationLanguage, string providerName, string providerDescription, bool useConstParameter, bool stripTrailingSpaces, string providerCompanyConnectionString, string nonProviderCompanyConnectionString, string dbUser, string processName, string userDescription, string email, bool easyBuilderDeveloper, bool rowSecurity, bool dataSynchro, bool cgm) {
            this.GetLoginInformationResult = GetLoginInformationResult;
            this.userName = userName;
            this.loginId = loginId;
            this.companyName = companyName;
            this.companyId = companyId;
            this.admin = admin;
            this.dbName = dbName;
            this.dbServer = dbServer;
            this.providerId = providerId;
            this.security = security;
            this.auditing = auditing;
            this.useKeyedUpdate = useKeyedUpdate;
            this.transactionUse = transactionUse;
            this.useUnicode = useUnicode;
            this.preferredLanguage = preferredLanguage;
            this.applicationLanguage = applicationLanguage;
            this.providerName = providerName;
            this.providerDescription = providerDescription;
            this.useConstParameter = useConstParameter;
            this.stripTrailingSpaces = stripTrailingSpaces;
            this.providerCompanyConnectionString = providerCompanyConnectionString;
            this.nonProviderCompanyConnectionString = nonProviderCompanyConnectionString;
            this.dbUser = dbUser;
            this.processName = processName;
            this.userDescription = userDescription;
            this.email = email;
            this.easyBuilderDeveloper = easyBuilderDeveloper;
            this.rowSecurity = rowSecurity;
            this.dataSynchro = dataSynchro;
            this.cgm = cgm;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsFloatingUser", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class IsFloatingUserRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public string loginName;
        
        public IsFloatingUserRequest() {
        }
        
        public IsFloatingUserRequest(string loginName) {
            this.loginName = loginName;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsFloatingUserResponse", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class IsFloatingUserResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public bool IsFloatingUserResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=1)]
        public bool floating;
        
        public IsFloatingUserResponse() {
        }
        
        public IsFloatingUserResponse(bool IsFloatingUserResult, bool floating) {
            this.IsFloatingUserResult = IsFloatingUserResult;
            this.floating = floating;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsWebUser", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class IsWebUserRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public string loginName;
        
        public IsWebUserRequest() {
        }
        
        public IsWebUserRequest(string loginName) {
            this.loginName = loginName;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsWebUserResponse", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class IsWebUserResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public bool IsWebUserResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=1)]
        public bool web;
        
        public IsWebUserResponse() {
        }
        
        public IsWebUserResponse(bool IsWebUserResult, bool web) {
            this.IsWebUserResult = IsWebUserResult;
            this.web = web;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAuthenticationInformations", WrapperNamespace="http://microarea.it/LoginManager/", IsWrapped=true)]
    public partial class GetAuthenticationInformationsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://microarea.it/LoginManager/", Order=0)]
        public string authenticationToken;
        
        public GetAuthenticationInformationsRequest() {
        }
        
        public GetAuthenticationInformationsRequest(string authenticationToken) {
            this.authenticationToken = authenticationToken;
        }
    }
}
