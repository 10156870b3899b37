/*
 * Provides two concrete K2Server flavours, each passing its MAGO4 flag to the shared base
 * constructor and answering IsM4GO to match. The MAGO4 flavour reads user info, either from an ESP
 * endpoint with authorization headers or from the local API, whose answer it decrypts, and it
 * refuses configuration checks. The web flavour has no user info. Its CheckConfiguration rebuilds
 * the stored configuration into a request listing code, users, app fragments, local IPv4 addresses
 * and company, verifies it against the remote API server and writes the outcome onto the original
 * Code element. Failures surface through LastErrorMsg and null or empty returns.
 */
namespace K2Data {
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using System.Linq;
    using Newtonsoft.Json;
    using System.Xml;
    using System.Net.Http.Formatting;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Xml.Linq;
    using System.Globalization;
    using System.IO;

    public class K2Server_MAGO4 : K2Server {

        public override bool IsM4GO() { return true; }

        /// <summary>
        /// Passes true as the base's third argument, the counterpart of the false passed by
        /// K2Server_MAGOweb.
        /// </summary>
        public K2Server_MAGO4(string MAGOHost, string MAGOInstance, Uri ESPUrl, int TimeoutMinutes) : base(MAGOHost, MAGOInstance, true, ESPUrl, TimeoutMinutes) { }

        /// <summary>
        /// LastErrorMsg is reset first so that after a null return it holds only this call's
        /// messages; localESP, when set, takes precedence over localAPI for the base address, the
        /// headers and the endpoint.
        /// </summary>
        public override async Task<IEnumerable<K2Info>> GetInfo(string Token, string AuthorizationToken, string Subsription, string Login) {
            LastErrorMsg = string.Empty;
            HttpClient client = new HttpClient();
            if (localESP != null) {
                client.BaseAddress = localESP;
            } else {
                client.BaseAddress = localAPI; }
            client.Timeout = Timeout;
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The Authorization, SubscriptionKey and User headers go only to the ESP, and since
            // IsM4GO returns true here the last two are always added with it;
            // TryAddWithoutValidation adds the caller's strings without parsing them as typed
            // header values.
            if (localESP != null) {
                client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", AuthorizationToken);
                if (IsM4GO()) {
                    client.DefaultRequestHeaders.TryAddWithoutValidation("SubscriptionKey", Subsription);
                    client.DefaultRequestHeaders.TryAddWithoutValidation("User", Login);
                }
            }
            try {
                HttpResponseMessage response;
                // The ESP is called with a POST that has no body and the local API with a GET;
                // both answers are deserialized as a JSON array of K2Info.
                if (localESP != null) {
                    response = await client.PostAsync("api/K2Server/Instance/info", null).ConfigureAwait(false);
                } else {
                    response = await client.GetAsync("api/LocalConfig/user").ConfigureAwait(false);
                }
                if (response.IsSuccessStatusCode) {
                    IEnumerable<K2Info> info = JsonConvert.DeserializeObject<IEnumerable<K2Info>>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                    // Only entries from the local API are decrypted, with Token as the key, while
                    // ESP entries are returned as received; a decrypt failure throws into the
                    // catch below and the method returns null.
                    if (localESP == null) {
                        foreach (K2Info i in info)
                            K2Info.Decrypt(i, Token); }

                    return info; }
                // The message is the base address, then the endpoint path, then the status name,
                // for example ending in api/LocalConfig/user not completed with status: NotFound!
                // followed by a line break.
                LastErrorMsg += client.BaseAddress.ToString() + (localESP != null ? "api/K2Server/Instance/info" : "api/LocalConfig/user") + " not completed with status: " + response.StatusCode.ToString() + "!\r\n";
            } catch (Exception ex) {
                // The inner exception message is appended as well, because HttpRequestException
                // usually carries the underlying network reason there.
                LastErrorMsg += ex.Message + "\r\n";
                if (ex.InnerException != null)
                    LastErrorMsg += ex.InnerException.Message + "\r\n"; }
            return null; }

        public override async Task<string> CheckConfiguration(
                string ConfigurationXml,
                string UserXml,
                string ApplicationsFolder,
                string AuthorizationToken,
                string Subsription,
                string Login,
                string ServerName
            ) {
            // Always fails for MAGO4 with a fixed message and a null result, so callers should
            // read null as not checked.
            LastErrorMsg = "MAGO4 verify configurations using a windows servcie!";
            return null; }
    }

    public class K2Server_MAGOweb : K2Server {

        public override bool IsM4GO() { return false; }

        public K2Server_MAGOweb(string MAGOHost, string MAGOInstance, Uri ESPurl, int TimeoutMinutes) : base(MAGOHost, MAGOInstance, false, ESPurl, TimeoutMinutes) { }

        /// <summary>
        /// Completes synchronously with a null result and a fixed message, returning an already
        /// completed task through Task.FromResult.
        /// </summary>
        public override Task<IEnumerable<K2Info>> GetInfo(string Token, string AuthorizationToken, string Subsription, string Login) {
            LastErrorMsg = "MAGO web/cloud has no user info configuration file!";
            return Task.FromResult<IEnumerable<K2Info>>(null); }

        private XmlDocument GetConfigurationToBeChecked(
                string Configuration,
                string User,
                string ApplicationsFolder,
                string Token,
                string AuthorizationToken,
                string Subsription,
                string Login,
                string ServerName,
                out K2AppServer APIServer) {
            // Returns null whenever ServerName is blank, no remote API server is found, or the
            // root lacks Code, Host and Company children with non-blank Value attributes.
            // APIServer is assigned as soon as a server is found, even if the document check then
            // fails.
            APIServer = null;
            if (!string.IsNullOrWhiteSpace(ServerName)) {
                IEnumerable<K2AppServer> info = GetRemoteAPIServers(ServerName, Token, AuthorizationToken, Subsription, Login);
                if (info != null && info.Count() > 0) {
                    // Only the first server returned is used; its app list and remote URL drive
                    // the rest of the check.
                    APIServer = info.First();
                    // get original configuration
                    XmlDocument Conf = new XmlDocument();
                    // LoadXml throws XmlException on malformed input, and the exception propagates
                    // to CheckConfiguration's caller.
                    Conf.LoadXml(Configuration);
                    // Expiry is never changed from DateTime.MinValue, so the expiry attribute
                    // written below always carries that minimum value.
                    DateTime Expiry = DateTime.MinValue;
                    XmlNode codeNode = Conf.SelectSingleNode("Configuration/Code");
                    XmlNode hostNode = Conf.SelectSingleNode("Configuration/Host");
                    XmlNode dbNode = Conf.SelectSingleNode("Configuration/Company");
                    if (codeNode != null && hostNode != null && dbNode != null) {
                        // sanify configuration attributes
                        for (int k = Conf.DocumentElement.ChildNodes.Count - 1; k >= 0; k--) {
                            // The loop runs backwards so that removing a text or CDATA child does
                            // not shift the indexes still to be visited; element children stay.
                            XmlNode n = Conf.DocumentElement.ChildNodes[k];
                            if (n.NodeType == XmlNodeType.Text || n.NodeType == XmlNodeType.CDATA)
                                Conf.DocumentElement.RemoveChild(n); }
                        // <code>
                        if (codeNode.Attributes["Value"] != null && !string.IsNullOrWhiteSpace(codeNode.Attributes["Value"].Value) &&
                            // <host>
                            hostNode.Attributes["Value"] != null && !string.IsNullOrWhiteSpace(hostNode.Attributes["Value"].Value) &&
                            // <company>
                            dbNode.Attributes["Value"] != null && !string.IsNullOrWhiteSpace(dbNode.Attributes["Value"].Value)) {
                            // <code> attributes
                            DateTime LastExpiry = Expiry;
                            // Every value needed later is copied into locals here because
                            // RemoveAll below strips the root's children and attributes; optional
                            // attributes that are missing become string.Empty.
                            string Code = codeNode.Attributes["Value"].Value;
                            string Version = string.Empty;
                            if (codeNode.Attributes["Version"] != null) {
                                Version = codeNode.Attributes["Version"].Value; }
                            // <host> attributes
                            string HostID = hostNode.Attributes["Value"].Value;
                            string M4GOhost = string.Empty;
                            string M4GOinstance = string.Empty;
                            if (hostNode.Attributes["M4GOhost"] != null)
                                M4GOhost = hostNode.Attributes["M4GOhost"].Value;
                            if (hostNode.Attributes["M4GOinstance"] != null)
                                M4GOinstance = hostNode.Attributes["M4GOinstance"].Value;
                            // <company> attributes
                            string CompanyID = dbNode.Attributes["Value"].Value;
                            string DBInstance = string.Empty;
                            string Company = string.Empty;
                            string DBName = string.Empty;
                            string CompanyName = string.Empty;
                            string TaxIdNumber = string.Empty;
                            string FiscalCode = string.Empty;
                            if (dbNode.Attributes["DBServer"] != null)
                                DBInstance = dbNode.Attributes["DBServer"].Value;
                            if (dbNode.Attributes["Company"] != null)
                                Company = dbNode.Attributes["Company"].Value;
                            if (dbNode.Attributes["DBName"] != null)
                                DBName = dbNode.Attributes["DBName"].Value;
                            if (dbNode.Attributes["CompanyName"] != null)
                                CompanyName = dbNode.Attributes["CompanyName"].Value;
                            if (dbNode.Attributes["TaxIdNumber"] != null)
                                TaxIdNumber = dbNode.Attributes["TaxIdNumber"].Value;
                            if (dbNode.Attributes["FiscalCode"] != null)
                                FiscalCode = dbNode.Attributes["FiscalCode"].Value;

                            // clear old configuration
                            Conf.DocumentElement.RemoveAll();

                            // <code> attributes
                            XmlAttribute configurationIDAttribute = Conf.CreateAttribute("ID");
                            // RemoveAll has just cleared the root, so the document is rebuilt in a
                            // fixed order: root attributes, then users, Modules, Hosts and
                            // Companies.
                            Conf.DocumentElement.Attributes.Append(configurationIDAttribute);
                            configurationIDAttribute.Value = Code;
                            XmlAttribute versionAttribute = Conf.CreateAttribute("version");
                            Conf.DocumentElement.Attributes.Append(versionAttribute);
                            versionAttribute.Value = Version;
                            XmlAttribute expiryAttribute = Conf.CreateAttribute("expiry");
                            Conf.DocumentElement.Attributes.Append(expiryAttribute);
                            // With LastExpiry still DateTime.MinValue, this writes the invariant
                            // sortable text of that minimum value.
                            expiryAttribute.Value = LastExpiry.ToString("s", DateTimeFormatInfo.InvariantInfo);

                            // Users
                            XmlDocumentFragment fragment = Conf.CreateDocumentFragment();
                            // User is inserted as raw XML, so it must be a well-formed fragment,
                            // though it may hold several top-level elements; an invalid string
                            // throws XmlException.
                            fragment.InnerXml = User;
                            Conf.DocumentElement.AppendChild(fragment);

                            // CompanyFragmentFiles
                            // <CompanyFragmentFiles>
                            // <Modules>
                            XmlElement ModulesNode = Conf.CreateElement("Modules");
                            Conf.DocumentElement.AppendChild(ModulesNode);
                            // An app counts only when both appid/Application.config and
                            // appid/Fragments exist under ApplicationsFolder; every *.xml directly
                            // in that folder becomes one Fragment element, so an app with an empty
                            // Fragments folder adds nothing.
                            foreach (string appid in APIServer.GetAppList()) {
                                string FragmentFolder = Path.Combine(ApplicationsFolder, appid, "Fragments");
                                // check it is a real EasyLook app
                                if (File.Exists(Path.Combine(ApplicationsFolder, appid, "Application.config")) && Directory.Exists(FragmentFolder)) {
                                    foreach (string afile in Directory.EnumerateFiles(FragmentFolder, "*.xml")) {
                                        XmlNode fragNode = Conf.CreateElement("Fragment");
                                        ModulesNode.AppendChild(fragNode);
                                        XmlAttribute fragAttrib = Conf.CreateAttribute("name");
                                        // The name is the file name without its extension in upper
                                        // case, so Sales.xml gives SALES; the app attribute keeps
                                        // the app name's original case.
                                        fragAttrib.Value = Path.GetFileNameWithoutExtension(afile).ToUpper();
                                        if (fragNode.Attributes != null)
                                            fragNode.Attributes.Append(fragAttrib);
                                        XmlAttribute appAttrib = Conf.CreateAttribute("app");
                                        appAttrib.Value = appid;
                                        if (fragNode.Attributes != null)
                                            fragNode.Attributes.Append(appAttrib); } } }
                            // </Modules>
                            // </CompanyFragmentFiles>

                            // Hosts
                            // <Hosts>
                            // <Address>
                            XmlElement hostsNode = Conf.CreateElement("Hosts");
                            Conf.DocumentElement.AppendChild(hostsNode);
                            // One Address element is added per IPv4 unicast address on each
                            // interface that is up and not loopback, so an interface with two IPv4
                            // addresses yields two entries and an IPv6-only one yields none; all
                            // entries share HostID, M4GOhost, M4GOinstance and the machine name.
                            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces()) {
                                if (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback && networkInterface.OperationalStatus == OperationalStatus.Up) {
                                    IPInterfaceProperties iP_Properties = networkInterface.GetIPProperties();
                                    foreach (UnicastIPAddressInformation unicastIPAddressInformation in iP_Properties.UnicastAddresses) {
                                        if (unicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork) {
                                            XmlElement addressNode = Conf.CreateElement("Address");
                                            hostsNode.AppendChild(addressNode);
                                            XmlAttribute idHostAttrib = Conf.CreateAttribute("ID");
                                            addressNode.Attributes.Append(idHostAttrib);
                                            idHostAttrib.Value = HostID;
                                            XmlAttribute nameHostAttrib = Conf.CreateAttribute("name");
                                            addressNode.Attributes.Append(nameHostAttrib);
                                            nameHostAttrib.Value = Dns.GetHostName().ToUpper();
                                            XmlAttribute macHostAttrib = Conf.CreateAttribute("MAC");
                                            addressNode.Attributes.Append(macHostAttrib);
                                            // PhysicalAddress.ToString gives hex digits without
                                            // separators, so the MAC reads like 001A2B3C4D5E; an
                                            // interface without a hardware address gives an empty
                                            // string.
                                            macHostAttrib.Value = networkInterface.GetPhysicalAddress().ToString().ToUpper();
                                            XmlAttribute currentHostAttrib = Conf.CreateAttribute("current");
                                            addressNode.Attributes.Append(currentHostAttrib);
                                            // bool.TrueString writes the text True, so every
                                            // listed address is marked current.
                                            currentHostAttrib.Value = bool.TrueString;
                                            XmlAttribute m4host = Conf.CreateAttribute("M4host");
                                            addressNode.Attributes.Append(m4host);
                                            m4host.Value = M4GOhost;
                                            XmlAttribute m4instance = Conf.CreateAttribute("M4instance");
                                            addressNode.Attributes.Append(m4instance);
                                            m4instance.Value = M4GOinstance;
                                            XmlAttribute ipAttrib = Conf.CreateAttribute("IP");
                                            addressNode.Attributes.Append(ipAttrib);
                                            ipAttrib.Value = unicastIPAddressInformation.Address.ToString().ToUpper();
                                            XmlAttribute dnsSuffixAttrib = Conf.CreateAttribute("DNSsuffix");
                                            addressNode.Attributes.Append(dnsSuffixAttrib);
                                            // DnsSuffix belongs to the interface, so two addresses
                                            // on the same interface carry the same upper-cased
                                            // suffix.
                                            dnsSuffixAttrib.Value = iP_Properties.DnsSuffix.ToUpper(); } } } }
                                            // </Address>
                            // </Hosts>

                            // Companies
                            // <Companies>
                            // <Database>
                            XmlElement companiesNode = Conf.CreateElement("Companies");
                            // Exactly one Database element is written, from the values captured
                            // off the Company element, and it is always marked current.
                            Conf.DocumentElement.AppendChild(companiesNode);
                            XmlElement companyNode = Conf.CreateElement("Database");
                            companiesNode.AppendChild(companyNode);
                            XmlAttribute idDBAttrib = Conf.CreateAttribute("ID");
                            companyNode.Attributes.Append(idDBAttrib);
                            idDBAttrib.Value = CompanyID;
                            XmlAttribute serverDBAttrib = Conf.CreateAttribute("server");
                            companyNode.Attributes.Append(serverDBAttrib);
                            serverDBAttrib.Value = DBInstance;
                            XmlAttribute companyDBAttrib = Conf.CreateAttribute("company");
                            companyNode.Attributes.Append(companyDBAttrib);
                            companyDBAttrib.Value = Company;
                            XmlAttribute currentDBAttrib = Conf.CreateAttribute("current");
                            companyNode.Attributes.Append(currentDBAttrib);
                            currentDBAttrib.Value = bool.TrueString;
                            XmlAttribute nameDBAttrib = Conf.CreateAttribute("name");
                            companyNode.Attributes.Append(nameDBAttrib);
                            nameDBAttrib.Value = DBName;
                            XmlAttribute companyNameDBAttrib = Conf.CreateAttribute("companyname");
                            companyNode.Attributes.Append(companyNameDBAttrib);
                            companyNameDBAttrib.Value = CompanyName;
                            XmlAttribute taxidnumberDBAttrib = Conf.CreateAttribute("taxidnumber");
                            companyNode.Attributes.Append(taxidnumberDBAttrib);
                            taxidnumberDBAttrib.Value = TaxIdNumber;
                            XmlAttribute fiscalcodeDBAttrib = Conf.CreateAttribute("fiscalcode");
                            companyNode.Attributes.Append(fiscalcodeDBAttrib);
                            fiscalcodeDBAttrib.Value = FiscalCode;
                            // </Database>
                            // </Companies>

                            return Conf; } } } }
            // Reached when any of the preconditions above fails.
            return null; }

        public override async Task<string> CheckConfiguration(
                string ConfigurationXml,
                string UserXml,
                string ApplicationsFolder,
                string AuthorizationToken,
                string Subsription,
                string Login,
                string ServerName
            ) {
            // Returns the stored configuration XML with verification results written onto its Code
            // element. Returns an empty string when no local token is available or the request
            // document cannot be built.
            bool Verified = false;
            // oldGetLocalToken comes from the base class; its token is passed on as the Token
            // argument of GetRemoteAPIServers, and a blank one skips the whole check.
            string ESPToken = oldGetLocalToken();
            if (!string.IsNullOrWhiteSpace(ESPToken)) {
                K2AppServer apiServer;
                XmlDocument Data = GetConfigurationToBeChecked(ConfigurationXml, UserXml, ApplicationsFolder, ESPToken, AuthorizationToken, Subsription, Login, ServerName, out apiServer);
                if (Data != null) {
                    // The remote base URL is apiServer.remote and the timeout is fixed at ten
                    // minutes. VerifyConfiguration gets a fresh K2WebService with the same two
                    // values, while RemoteAPI itself is kept for building OffLineURLS below.
                    K2WebService RemoteAPI = new K2WebService();
                    RemoteAPI.baseurl = apiServer.remote;
                    RemoteAPI.timeoutminutes = 10;
                    var verify = await VerifyConfiguration(Data, new K2WebService() { baseurl = RemoteAPI.baseurl, timeoutminutes = RemoteAPI.timeoutminutes }).ConfigureAwait(false);
                    bool offLine = false;
                    DateTime expiry = DateTime.MinValue;
                    string disabled = string.Empty;
                    // A non-null reply supplies Verified, Expiry and Disabled, each optional, and
                    // a failed TryParse resets its target to false or DateTime.MinValue. A null
                    // reply sets offLine and leaves Verified false.
                    if (verify != null) {
                        if (verify.Attribute("Verified") != null)
                            bool.TryParse(verify.Attribute("Verified").Value, out Verified);
                        if (verify.Attribute("Expiry") != null)
                            DateTime.TryParse(verify.Attribute("Expiry").Value, out expiry);
                        if (verify.Attribute("Disabled") != null)
                            disabled = verify.Attribute("Disabled").Value; } else {
                        offLine = true; }
                    XmlDocument OriginalConfiguration = new XmlDocument();
                    // The stored text is parsed again, unaffected by the rebuilt request, so only
                    // the Code element's result attributes change and everything else is returned
                    // as stored.
                    OriginalConfiguration.LoadXml(ConfigurationXml);
                    if (OriginalConfiguration != null) {
                        XmlNode codeNode = OriginalConfiguration.SelectSingleNode("Configuration/Code");
                        if (codeNode != null) {
                            // Verified is always written, as True or False from bool.ToString.
                            if (codeNode.Attributes["Verified"] == null)
                                codeNode.Attributes.Append(OriginalConfiguration.CreateAttribute("Verified"));
                            if (codeNode.Attributes["Verified"] != null)
                                codeNode.Attributes["Verified"].Value = Verified.ToString();
                            // Disabled follows the reply: it is set when the reply gives a
                            // non-blank value and removed otherwise, including when the reply is
                            // null.
                            if (!string.IsNullOrWhiteSpace(disabled)) {
                                if (codeNode.Attributes["Disabled"] == null)
                                    codeNode.Attributes.Append(OriginalConfiguration.CreateAttribute("Disabled"));
                                if (codeNode.Attributes["Disabled"] != null)
                                    codeNode.Attributes["Disabled"].Value = disabled;
                            } else {
                                if (codeNode.Attributes["Disabled"] != null)
                                    codeNode.Attributes.Remove(codeNode.Attributes["Disabled"]); }
                            // The year check filters out the DateTime.MinValue left by a missing
                            // or unparsable Expiry and removes the attribute; any other value is
                            // stored in the invariant sortable form yyyy-MM-ddTHH:mm:ss.
                            if (expiry.Year >= 1900) {
                                if (codeNode.Attributes["Expiry"] == null)
                                    codeNode.Attributes.Append(OriginalConfiguration.CreateAttribute("Expiry"));
                                if (codeNode.Attributes["Expiry"] != null)
                                    codeNode.Attributes["Expiry"].Value = expiry.ToString("s", DateTimeFormatInfo.InvariantInfo);
                            } else {
                                if (codeNode.Attributes["Expiry"] != null)
                                    codeNode.Attributes.Remove(codeNode.Attributes["Expiry"]); }
                            // An offline result records OffLine=True and the remote URL in
                            // OffLineURLS, and leaves any ClientToken, EscapeTo and ServerToken in
                            // place.
                            if (offLine) {
                                if (codeNode.Attributes["OffLine"] == null)
                                    codeNode.Attributes.Append(OriginalConfiguration.CreateAttribute("OffLine"));
                                if (codeNode.Attributes["OffLine"] != null)
                                    codeNode.Attributes["OffLine"].Value = offLine.ToString();
                                if (codeNode.Attributes["OffLineURLS"] == null)
                                    codeNode.Attributes.Append(OriginalConfiguration.CreateAttribute("OffLineURLS"));
                                if (codeNode.Attributes["OffLineURLS"] != null)
                                    codeNode.Attributes["OffLineURLS"].Value = RemoteAPI.Url().ToString();
                            } else {
                                // clear offline attributes ...
                                if (codeNode.Attributes["OffLine"] != null)
                                    codeNode.Attributes.Remove(codeNode.Attributes["OffLine"]);
                                if (codeNode.Attributes["OffLineURLS"] != null)
                                    codeNode.Attributes.Remove(codeNode.Attributes["OffLineURLS"]);
                                // ... and escape attributes
                                if (Verified) {
                                    // Reached only when the result is online and verified; an
                                    // online but unverified reply keeps ClientToken, EscapeTo and
                                    // ServerToken.
                                    if (codeNode.Attributes["ClientToken"] != null)
                                        codeNode.Attributes.Remove(codeNode.Attributes["ClientToken"]);
                                    if (codeNode.Attributes["EscapeTo"] != null)
                                        codeNode.Attributes.Remove(codeNode.Attributes["EscapeTo"]);
                                    if (codeNode.Attributes["ServerToken"] != null)
                                        codeNode.Attributes.Remove(codeNode.Attributes["ServerToken"]); }
                                }
                            // Only the root element's XML is returned, so any XML declaration in
                            // the stored text is dropped.
                            return OriginalConfiguration.DocumentElement.OuterXml; } } } }
            // An empty string, not null, signals that no check ran, unlike the null returned by
            // the MAGO4 override.
            return ""; }
    }
}
