/*
 * Answers the engine's manager calls for the K2 server provider: GetGen serves reads (held CAL
 * seats, company databases, this host, user infos, escape checks, API servers) and Set serves
 * writes (taking, freeing and resyncing seats, building and sending a configuration). Seats live
 * only in the m_LockedCAL list, which GetGen and Set share under a lock on that list. Settings are
 * reread from DLLs/K2Server.json on each use, so edits count at once. A configuration passes
 * through Set in two steps: Update fills it from the old XML file, this host, the user infos and
 * the modules, then Delete posts it for verification and writes the signed JSON file. Failures in
 * GetGen and Set go to the engine's exception proxy rather than to the caller.
 */
using ESBase.Enums;
using ESEngineCore.BaseLibrary;
using ESPEngine;
using ESPEngine.BaseLibrary;
using ESPEngine.BaseLibrary.ESPEngine.BaseLibrary;
using ESPEngine.Models;
using ESPEngine.Services;
using DorreDor.Framework.TbOleDb.Dbl;
using DorreDor.Schema;
using K2Data;
using K2Server.Controllers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace K2Server
{
    /// <summary>
    /// The manager named by K2ServerProvider: the CAL seats (kept in memory while the engine runs),
    /// the companies, the user infos and the API server of the installation's settings (read as
    /// K2_ServerAPI reads its own), the host it
    /// runs on, the escape check on the ERP plug-in's configuration files and the configuration
    /// check the K2CheckConfiguration task drives.
    /// </summary>
    internal class K2ServerManager :
            IESPManager,
            IESPParameters
    {
        #region PROPERTIES
        //-----------------------------------------------------------------------
        public EngineProxy EngineProxy { get; set; }
        //-----------------------------------------------------------------------
        public string ProviderCode { get; set; }
        //-----------------------------------------------------------------------
        public string Name { get; set; }
        //-----------------------------------------------------------------------
        public string Code { get; set; }
        #endregion

        /// <summary>
        /// One K2App per application, its users being the seats held (each lock lasts 4 hours
        /// unless renewed).
        /// </summary>
        private readonly List<K2App> m_LockedCAL = new List<K2App>();

        #region IMPLEMENT INTERFACE: IEspManager
        //-----------------------------------------------------------------------
        public void Start(bool autostart)
        {
            // Start and Stop pass this manager's Code to the provider proxy; IsRunning asks the
            // proxy without it.
            EngineProxy.ProviderProxy.StartMyConnectors(Code, autostart);
        }
        //-----------------------------------------------------------------------
        public void Stop()
        {
            EngineProxy.ProviderProxy.StopMyConnectors(Code);
        }
        //-----------------------------------------------------------------------
        public bool IsRunning()
        {
            return EngineProxy.ProviderProxy.MyConnectorsAreRunning();
        }
        //-----------------------------------------------------------------------
        public IEnumerable<ParameterInfoObject> GetParameters()
        {
            // The manager takes no parameters: callers get an empty sequence, not null.
            yield break;
        }
        //-----------------------------------------------------------------------
        public (bool, string) Test()
        {
            // The test always reports success with no message.
            return (true, null);
        }
        //-----------------------------------------------------------------------
        public ERPObject Get(string functionName, List<string> ids)
        {
            throw new NotImplementedException();
        }
        //-----------------------------------------------------------------------
        public ERPObject Get(string functionName, List<string> ids, int page, int pageSize)
        {
            throw new NotImplementedException();
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// LockedCAL: the applications with seats held. Companies (company, user, bad): the company
        /// databases of the settings, each blank filter matching all; bad "True"/"False" keeps only
        /// those with/without an error. Host: this machine. Info: the user infos. EscapeCheck
        /// (configuration, host, client token, escape date, server token): true only when a signed
        /// configuration file holds that escape for that host and its date has not passed.
        /// APIServers (name): the remote K2 server of the settings under that name, none without it.
        /// Failures go to the exception proxy and give null.
        /// </summary>
        public object GetGen(string functionName, List<string> ids)
        {
            // Stays null when a case throws before assigning it, so callers see null on failure.
            object result = null;
            try
            {
                switch (functionName)
                {
                    case "LockedCAL":
                        // Seats are read under the same lock that Set takes, and each listed
                        // application goes through the K2App copy constructor rather than being
                        // handed out as is; applications with no users left are skipped.
                        lock (m_LockedCAL)
                            result = m_LockedCAL.Where(a => a.users != null && a.users.Count > 0).Select(a => new K2App(a)).ToList();
                        break;
                    case "Companies":
                        // The settings are read once for this call and serve both the company list
                        // and the server-login lookup below.
                        K2SettingsAPI oSettings = Settings();
                        List<K2Company> aCompanies = new List<K2Company>();
                        // A settings file without compsql gives an empty list.
                        foreach (K2CompanySql oSql in oSettings.compsql ?? Enumerable.Empty<K2CompanySql>())
                        {
                            // ids[0] filters by company and ids[1] by user, both
                            // case-insensitively; a missing or blank id matches every entry. For
                            // example, ids {"", "sa"} keeps every company whose user is sa.
                            if (!string.IsNullOrWhiteSpace(ids.ElementAtOrDefault(0)) && string.Compare(oSql.company, ids[0], true) != 0) continue;
                            if (!string.IsNullOrWhiteSpace(ids.ElementAtOrDefault(1)) && string.Compare(oSql.user, ids[1], true) != 0) continue;
                            K2Company oCompany = new K2Company(oSql);
                            // A company without an owner login gets noDBOwnerLogin; one with a
                            // login but no password of its own and none in syssql for that server
                            // and login gets noDBServerLoginPassword; otherwise error stays as the
                            // constructor left it.
                            if (string.IsNullOrWhiteSpace(oCompany.login))
                                oCompany.error = (int)K2Company.K2Errors.noDBOwnerLogin;
                            else if (string.IsNullOrWhiteSpace(oCompany.password) && string.IsNullOrWhiteSpace(oSettings.syssql?.Get(oCompany.server, oCompany.login)?.password))
                                oCompany.error = (int)K2Company.K2Errors.noDBServerLoginPassword;
                            // ids[2] filters only when it parses as a bool: true keeps companies
                            // with an error, false those without one, and anything else keeps all.
                            // For example, "False" drops a company marked noDBOwnerLogin.
                            if (bool.TryParse(ids.ElementAtOrDefault(2), out bool bBad) && bBad != (oCompany.error != (int)K2Company.K2Errors.none)) continue;
                            aCompanies.Add(oCompany);
                        }
                        result = aCompanies;
                        break;
                    case "Host":
                        result = CurrentHost();
                        break;
                    case "Info":
                        result = UserInfos(Settings());
                        break;
                    case "EscapeCheck":
                        // The ERP plug-in's manager, named in appsettings.json, is asked for its
                        // configuration files with the id True; its answer is cast to envelopes,
                        // and a null answer counts as none.
                        IEnumerable<K2ConfigurationEnvelope> aEnvelopes = (IEnumerable<K2ConfigurationEnvelope>)EngineProxy.ManagersProxy.GetGen("ConfigurationFiles", ESPObject.CreateIds(bool.TrueString), ErpManagerCode());
                        // Every id must match one configuration: ids[0] its id, ids[1] one of its
                        // hosts, ids[2] its client token, ids[3] its escape date as ESPUtils
                        // formats it, ids[4] its server token. Blank tokens never match, and an
                        // escape date before today fails, so an escapeTo of yesterday gives false
                        // even when every id matches.
                        result = (aEnvelopes ?? Enumerable.Empty<K2ConfigurationEnvelope>()).Select(e => e.Configuration).Any(c => c != null && c.id == ids.ElementAtOrDefault(0) &&
                            c.Hosts != null && c.Hosts.Any(h => h.id == ids.ElementAtOrDefault(1)) &&
                            !string.IsNullOrWhiteSpace(c.clientToken) && c.clientToken == ids.ElementAtOrDefault(2) &&
                            c.escapeTo != null && ESPUtils.FormatDateToString(c.escapeTo.Value, false) == ids.ElementAtOrDefault(3) && c.escapeTo.Value.Date >= DateTime.Today &&
                            !string.IsNullOrWhiteSpace(c.serverToken) && c.serverToken == ids.ElementAtOrDefault(4));
                        break;
                    case "APIServers":
                        // K2_Server may be absent, in which case oRemote is null and the list
                        // stays empty.
                        K2WebService oRemote = Settings().K2_Server;
                        List<K2AppServer> aServers = new List<K2AppServer>();
                        // Both a name and a remote base URL are needed; the name comes back as
                        // given, with the applications found on disk.
                        if (!string.IsNullOrWhiteSpace(ids.ElementAtOrDefault(0)) && !string.IsNullOrWhiteSpace(oRemote?.baseurl))
                            aServers.Add(new K2AppServer() { name = ids[0], remote = oRemote.baseurl, apps = Applications() });
                        result = aServers;
                        break;
                    default:
                        // result already holds EngineBehaviour.Ignore() when ESException.Throw
                        // runs, so if that call throws, the catch logs it and that value, not
                        // null, is returned.
                        result = EngineBehaviour.Ignore();
                        ESException.Throw("Unknown function!");
                        break;
                }
            }
            catch (System.Exception e)
            {
                // The proxy gets the function name and flattened ids as context; result is then
                // returned as it stood, null when the failure came before it was set.
                EngineProxy.ESExceptionProxy.ManageException(e, $"functionName: '{functionName}', IDS: '{ESPObject.FlatIds(ids)}'");
            }
            return result;
        }
        //-----------------------------------------------------------------------
        public object GetGen(string functionName, List<string> ids, int page, int pageSize)
        {
            throw new NotImplementedException();
        }
        //-----------------------------------------------------------------------
        public object CallFunction(string functionName, List<object> parameters)
        {
            throw new NotImplementedException();
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// CALlock: Put takes a seat of App for User (a user already holding one renews it; a new
        /// one needs a free seat of MaxUsers, none when omitted), Delete frees the user's seats.
        /// Resync: Put keeps only the seats of the applications listed in MF. Configuration: Update
        /// makes the configuration to be sent from its file, this host and the modules of the API
        /// server's (OtherObj) applications and sets updated when it is complete; Delete sends it to
        /// the remote server's configuration check, writes the answer into the signed JSON file and
        /// deletes the old XML file. Failures go to the exception proxy.
        /// </summary>
        public void Set(OperationTypeEnum operationType, ref ERPObject eRPObject)
        {
            try
            {
                switch (eRPObject.FunctionName)
                {
                    case "CALlock":
                        // Every CALlock call needs a LocksResponse in OtherObj; its Done carries
                        // the outcome back.
                        LocksResponse oLocks = (LocksResponse)eRPObject.OtherObj;
                        switch (operationType)
                        {
                            case OperationTypeEnum.Put:
                                LockCALRequest oRequest = (LockCALRequest)eRPObject.Object;
                                // A request without user or application leaves Done untouched.
                                if (!string.IsNullOrWhiteSpace(oRequest?.User) && !string.IsNullOrWhiteSpace(oRequest.App))
                                {
                                    lock (m_LockedCAL)
                                    {
                                        // Applications are matched by name case-insensitively, and
                                        // the first request for an application adds its entry.
                                        K2App oApp = m_LockedCAL.FirstOrDefault(a => string.Compare(a.name, oRequest.App, true) == 0);
                                        if (oApp == null)
                                        {
                                            oApp = new K2App() { name = oRequest.App };
                                            m_LockedCAL.Add(oApp);
                                        }
                                        // K2App.User decides whether the seat is given; when
                                        // MaxUsers is omitted the limit passed is 0.
                                        oLocks.Done = oApp.User(oRequest.User, oRequest.MaxUsers ?? 0);
                                    }
                                }
                                break;
                            case OperationTypeEnum.Delete:
                                // For Delete, Object carries only the user name.
                                string sUser = (string)eRPObject.Object;
                                lock (m_LockedCAL)
                                {
                                    // Done is computed before removal: true only when some
                                    // application lists the user, matched exactly and
                                    // case-sensitively; the user is then removed from every
                                    // application.
                                    oLocks.Done = m_LockedCAL.Any(a => a.users != null && a.users.Any(u => u.name == sUser));
                                    m_LockedCAL.ForEach(a => a.Remove(sUser));
                                }
                                break;
                            default:
                                ESException.Throw("Invalid operation!");
                                break;
                        }
                        break;
                    case "Resync":
                        // Only Put is accepted; any other operation goes through ESException.Throw
                        // to the catch below.
                        if (operationType != OperationTypeEnum.Put)
                            ESException.Throw("Invalid operation!");
                        // A null request or MF gives an empty array, which drops every
                        // application. For example, MF {"SALES"} keeps the entry named sales and
                        // drops all the others.
                        string[] aMF = ((ResyncRequest)eRPObject.Object)?.MF ?? new string[0];
                        lock (m_LockedCAL)
                            m_LockedCAL.RemoveAll(a => !aMF.Contains(a.name, StringComparer.OrdinalIgnoreCase));
                        ((ResyncResponse)eRPObject.OtherObj).Done = true;
                        break;
                    case "Configuration":
                        K2ConfigurationEnvelope eCfg = (K2ConfigurationEnvelope)eRPObject.Object;
                        switch (operationType)
                        {
                            case OperationTypeEnum.Update:
                                // Update only reports completeness through updated; the envelope
                                // itself is changed in place for the Delete step.
                                eCfg.updated = UpdateConfiguration(eCfg, (K2AppServer)eRPObject.OtherObj);
                                break;
                            case OperationTypeEnum.Delete:
                                // WriteConfiguration writes to eCfg.jsonfile, which
                                // UpdateConfiguration sets when the configuration came from an old
                                // XML file, so in that case Update has to run first.
                                WriteConfiguration(eCfg, (K2WebService)eRPObject.OtherObj);
                                break;
                            default:
                                ESException.Throw("Invalid operation!");
                                break;
                        }
                        break;
                    default:
                        ESException.Throw("Unknown function!");
                        break;
                }
            }
            catch (Exception e)
            {
                // Failures are logged with the operation and object; the response objects keep
                // whatever was set before the failure.
                EngineProxy.ESExceptionProxy.ManageException(e, $"operationType: '{operationType}', '{eRPObject}'");
            }
        }
        //-----------------------------------------------------------------------
        public List<ERPObject> GetMulti(string functionName, List<string> ids, int page, int pageSize)
        {
            throw new NotImplementedException();
        }
        //-----------------------------------------------------------------------
        public ESPEvent Transcode(string payload, string routingKey, IDictionary<string, object> header)
        {
            throw new NotImplementedException();
        }
        //-----------------------------------------------------------------------
        public ESPEvent Transcode(string message, List<object> parameters, out string tag)
        {
            throw new NotImplementedException();
        }
        //-----------------------------------------------------------------------
        public string Serialize(ESPEvent eSPEvent)
        {
            throw new NotImplementedException();
        }
        //-----------------------------------------------------------------------
        public List<ERPObject> GetMassive(string functionName, int page, int pageSize)
        {
            throw new NotImplementedException();
        }
        #endregion

        //-----------------------------------------------------------------------
        public void Configure()
        {
        }
        //-----------------------------------------------------------------------
        public bool IsSWALive()
        {
            throw new NotImplementedException();
        }
        //-----------------------------------------------------------------------
        public void Dispose()
        {
            throw new NotImplementedException();
        }
        //-----------------------------------------------------------------------
        public string Info()
        {
            // No info text: null is returned.
            return null;
        }
        //-----------------------------------------------------------------------
        public List<ESPEvent> GetCacheRelatedEvents(ESPEvent eSPEvent)
        {
            throw new NotImplementedException();
        }
        //-----------------------------------------------------------------------
        public List<string> GetInstances()
        {
            return null;
        }
        //-----------------------------------------------------------------------
        public string GetFileFromNamespace(string nspace)
        {
            throw new NotImplementedException();
        }

        #region CONFIGURATION
        //-----------------------------------------------------------------------
        private static string P(string WindowsPath) { return WindowsPath.Replace('\\', Path.DirectorySeparatorChar); }
        //-----------------------------------------------------------------------
        /// <summary>
        /// The installation's settings: DLLs/K2Server.json (K2 settings file, "settings"), read on
        /// each call so an edit counts at once.
        /// </summary>
        private static K2SettingsAPI Settings()
        {
            // The path is fixed under the process's base directory. A missing file or a null
            // settings node gives empty default settings, while a malformed file throws to the
            // caller.
            string sFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DLLs", "K2Server.json");
            return (File.Exists(sFile) ? JsonConvert.DeserializeObject<K2ContainerSettingsAPI>(File.ReadAllText(sFile))?.settings : null) ?? new K2SettingsAPI();
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// The manager code the engine's settings give the ERP plug-ins (the one that reads the
        /// configuration files).
        /// </summary>
        private static string ErpManagerCode()
        {
            // The file is read on each call: a missing Engine or ERPManagerCode gives null, while
            // a missing file or bad JSON throws.
            return (string)JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json")))["Engine"]?["ERPManagerCode"];
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// Each element of appdatapath/UserInfo.config holding only text is one info: its name and text.
        /// </summary>
        private static List<K2Info> UserInfos(K2SettingsAPI settings)
        {
            List<K2Info> aInfos = new List<K2Info>();
            // A blank appdatapath or a missing file gives an empty list; unlike LocalConfig,
            // values stay plain and a load error goes to the caller.
            string sUserInfo = string.IsNullOrWhiteSpace(settings.appdatapath) ? null : Path.Combine(settings.appdatapath, "UserInfo.config");
            if (sUserInfo != null && File.Exists(sUserInfo))
            {
                XmlDocument oUserInfo = new XmlDocument();
                oUserInfo.Load(sUserInfo);
                // Uses the same leaf-element XPath as LocalConfig: nested groups flatten and the
                // root itself is skipped.
                foreach (XmlElement oElement in oUserInfo.DocumentElement.SelectNodes("descendant::*[not(*)]").OfType<XmlElement>())
                    aInfos.Add(new K2Info() { name = oElement.LocalName, value = oElement.InnerText });
            }
            return aInfos;
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// The applications of the installation: the folders beside the engine's own
        /// (Standard\Applications) that hold an Application.config.
        /// </summary>
        private static List<K2App> Applications()
        {
            // Only subfolders holding an Application.config count, ordered by full path; each
            // folder's name becomes the application name.
            return Directory.GetDirectories(ApplicationsFolder()).Where(d => File.Exists(Path.Combine(d, "Application.config"))).OrderBy(d => d)
                .Select(d => new K2App() { name = Path.GetFileName(d) }).ToList();
        }
        //-----------------------------------------------------------------------
        private static string ApplicationsFolder() { return AppDomain.CurrentDomain.BaseDirectory.Replace(P(@"\Applications\ERPServiceProvider\Backend\"), P(@"\Applications\")); }
        //-----------------------------------------------------------------------
        /// <summary>
        /// This machine: its name and the IPv4 addresses of its network interfaces that are up.
        /// </summary>
        private static K2Host CurrentHost()
        {
            List<K2HostIP> aIPs = new List<K2HostIP>();
            foreach (NetworkInterface oInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (oInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback || oInterface.OperationalStatus != OperationalStatus.Up) continue;
                IPInterfaceProperties oProperties = oInterface.GetIPProperties();
                // Only IPv4 unicast addresses are kept. An interface with several addresses gives
                // one entry for each, all sharing its uppercased MAC and DNS suffix.
                foreach (UnicastIPAddressInformation oAddress in oProperties.UnicastAddresses.Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork))
                    aIPs.Add(new K2HostIP() { mac = oInterface.GetPhysicalAddress().ToString().ToUpper(), dnssuffix = oProperties.DnsSuffix.ToUpper(), address = oAddress.Address.ToString() });
            }
            // The host name is uppercased like the MAC and the suffix.
            return new K2Host() { name = Dns.GetHostName().ToUpper(), ips = aIPs };
        }
        //-----------------------------------------------------------------------
        private static string A(XmlElement node, string name) { return node.HasAttribute(name) ? node.GetAttribute(name) : null; }
        //-----------------------------------------------------------------------
        /// <summary>
        /// An old XML file gives the configuration its code, host and company (and the JSON file it
        /// becomes); this machine's addresses become its hosts (current, under the configuration's host
        /// id, the old address kept for the same MAC); the key and the user infos go into Infos; the
        /// installed modules of the server's applications (those with an Application.config) become
        /// ModulesFragments: each Solutions/Modules/*.csm on premises, each Fragments/*.xml in cloud or
        /// web. True when the configuration has an id, a host and a company.
        /// </summary>
        private bool UpdateConfiguration(K2ConfigurationEnvelope eCfg, K2AppServer server)
        {
            // A missing configuration is created, so every later step works on the one object held
            // by the envelope.
            if (eCfg.Configuration == null) eCfg.Configuration = new K2Configuration();
            K2Configuration oCfg = eCfg.Configuration;
            // The old XML file is read only while the configuration has no hosts yet, so one
            // already filled keeps its values.
            if ((oCfg.Hosts == null || !oCfg.Hosts.Any()) && !string.IsNullOrWhiteSpace(eCfg.oldxmlfile))
            {
                XmlDocument aCfg = new XmlDocument();
                // In cloud or web the old file is a database row found by its full name; when none
                // matches, the document stays empty, the nodes below are null and nothing is
                // copied.
                if (EspConfiguration.IsCloudOrWeb())
                {
                    using (DorreDorDbContext ctx = EngineProxy.DBProxy.CreateCustomDB<DorreDorDbContext>())
                    {
                        TB_CustomTBFS aFS = ctx.TB_CustomTBFS.Where(f => f.CompleteFileName == eCfg.oldxmlfile).FirstOrDefault();
                        if (aFS != null) aCfg.LoadXml(aFS.FileTextContent);
                    }
                }
                else
                {
                    // On premises the name is a file path; a missing file throws up to Set's
                    // catch.
                    aCfg.Load(eCfg.oldxmlfile);
                }
                // The paths start from the document, so the root element must be named
                // Configuration.
                XmlElement xCode = aCfg.SelectSingleNode("Configuration/Code") as XmlElement;
                XmlElement xHost = aCfg.SelectSingleNode("Configuration/Host") as XmlElement;
                XmlElement xCompany = aCfg.SelectSingleNode("Configuration/Company") as XmlElement;
                // Code, Host and Company must all be present, or the XML is ignored and jsonfile
                // stays as it was.
                if (xCode != null && xHost != null && xCompany != null)
                {
                    // A missing attribute comes back null through A rather than as an empty
                    // string.
                    oCfg.id = A(xCode, "Value");
                    oCfg.version = A(xCode, "Version");
                    oCfg.disabled = A(xCode, "Disabled");
                    oCfg.clientToken = A(xCode, "ClientToken");
                    oCfg.serverToken = A(xCode, "ServerToken");
                    // Verified, Expiry and EscapeTo are kept only when they parse, dates in the
                    // invariant culture; otherwise the current values stay.
                    if (bool.TryParse(A(xCode, "Verified"), out bool bVerified)) oCfg.verified = bVerified;
                    if (DateTime.TryParse(A(xCode, "Expiry"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dtExpiry)) oCfg.expiry = dtExpiry;
                    if (DateTime.TryParse(A(xCode, "EscapeTo"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dtEscape)) oCfg.escapeTo = dtEscape;
                    // The old file yields exactly one host and one company, the company marked
                    // current.
                    oCfg.Hosts = new List<K2ConfigurationHost> { new K2ConfigurationHost() { id = A(xHost, "Value"), M4GOhost = A(xHost, "M4GOhost"), M4GOinstance = A(xHost, "M4GOinstance") } };
                    oCfg.Companies = new List<K2ConfigurationCompany> { new K2ConfigurationCompany() { id = A(xCompany, "Value"), DBServer = A(xCompany, "DBServer"), Company = A(xCompany, "Company"), current = true,
                        DBName = A(xCompany, "DBName"), CompanyName = A(xCompany, "CompanyName"), TaxIdNumber = A(xCompany, "TaxIdNumber"), FiscalCode = A(xCompany, "FiscalCode") } };
                    eCfg.jsonfile = Path.ChangeExtension(eCfg.oldxmlfile, "json");
                }
            }
            // Host identity comes from the first host; one entry per current IPv4 address then
            // replaces the whole list.
            K2ConfigurationHost oFirst = oCfg.Hosts?.FirstOrDefault();
            if (oFirst != null)
            {
                K2Host oHost = CurrentHost();
                List<K2ConfigurationHost> aHosts = new List<K2ConfigurationHost>();
                foreach (K2HostIP ip in oHost.ips)
                {
                    // A former host with the same MAC, compared in any case, supplies oldIP and
                    // oldDNSsuffix only when they differ: a MAC whose address moved from x to y
                    // gets IP y and oldIP x, while unchanged values leave the old fields null.
                    K2ConfigurationHost oSame = oCfg.Hosts.FirstOrDefault(h => string.Compare(h.MAC, ip.mac, true) == 0);
                    aHosts.Add(new K2ConfigurationHost() { id = oFirst.id, M4GOhost = oFirst.M4GOhost, M4GOinstance = oFirst.M4GOinstance, name = oHost.name, MAC = ip.mac, current = true,
                        IP = ip.address, oldIP = oSame != null && oSame.IP != ip.address ? oSame.IP : null, DNSsuffix = ip.dnssuffix, oldDNSsuffix = oSame != null && oSame.DNSsuffix != ip.dnssuffix ? oSame.DNSsuffix : null });
                }
                // A machine with no IPv4 address on an up, non-loopback interface leaves Hosts
                // empty, so the result below is false.
                oCfg.Hosts = aHosts;
            }
            // Existing infos are kept, and new ones are merged in by exact name.
            List<K2Info> aInfos = oCfg.Infos?.ToList() ?? new List<K2Info>();
            // User infos are uppercased in name and value before the merge, and the configuration
            // key, when set, goes first as CONFIGURATIONKEY.
            List<K2Info> aNew = UserInfos(Settings()).Select(i => new K2Info() { name = i.name.ToUpper(), value = i.value.ToUpper() }).ToList();
            if (!string.IsNullOrWhiteSpace(oCfg.key)) aNew.Insert(0, new K2Info() { name = "CONFIGURATIONKEY", value = oCfg.key });
            foreach (K2Info oInfo in aNew)
            {
                // A match with a different value moves the old value into oldvalue, an equal value
                // changes nothing, and infos no longer present are kept. For example, an old CITY
                // of ROMA and a new one of MILANO give value MILANO and oldvalue ROMA.
                K2Info oOld = aInfos.FirstOrDefault(i => i.name == oInfo.name);
                if (oOld == null) aInfos.Add(oInfo);
                else if (oOld.value != oInfo.value) { oOld.oldvalue = oOld.value; oOld.value = oInfo.value; }
            }
            oCfg.Infos = aInfos;
            bool bCloud = EspConfiguration.IsCloudOrWeb();
            string sModules = bCloud ? "Fragments" : P(@"Solutions\Modules");
            // Only applications named by the server that exist in the applications folder with an
            // Application.config and a modules folder count; each file gives one uppercased module
            // name, ordered by path within its application. A null server gives no modules.
            oCfg.ModulesFragments = (server?.GetAppList() ?? new string[0]).Select(a => Path.Combine(ApplicationsFolder(), a))
                .Where(d => File.Exists(Path.Combine(d, "Application.config")) && Directory.Exists(Path.Combine(d, sModules)))
                .SelectMany(d => Directory.EnumerateFiles(Path.Combine(d, sModules), bCloud ? "*.xml" : "*.csm").OrderBy(f => f)
                    .Select(f => new K2ModuleFragment() { name = Path.GetFileNameWithoutExtension(f).ToUpper(), application = Path.GetFileName(d) })).ToList();
            // Modules and infos do not affect the result.
            return !string.IsNullOrWhiteSpace(oCfg.id) && oCfg.Hosts != null && oCfg.Hosts.Any() && oCfg.Companies != null && oCfg.Companies.Any();
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// Posts the configuration to the remote server's api/K2ServerRemote/Configuration/verify
        /// and keeps its verified, expiry and disabled (a verified answer clears the escape; no
        /// answer marks it offline), then writes the JSON file signed as the ERP plug-in checks it
        /// (SHA-512 of the compact form without hash, through K2Crypt) and deletes the old XML file.
        /// </summary>
        private void WriteConfiguration(K2ConfigurationEnvelope eCfg, K2WebService service)
        {
            K2Configuration oCfg = eCfg.Configuration;
            // Nulls are left out both in what is posted and in what is hashed and written, so the
            // digest matches the stored file's fields apart from hash.
            JsonSerializerSettings oCompact = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
            K2Configuration oAnswer = null;
            try
            {
                using (HttpClient client = new HttpClient() { BaseAddress = service.Url(), Timeout = service.Timeout(10) })
                {
                    // The post blocks on Result. A failed status is logged, and any exception, a
                    // timeout included, is caught; both leave oAnswer null.
                    HttpResponseMessage response = client.PostAsync("api/K2ServerRemote/Configuration/verify", new StringContent(JsonConvert.SerializeObject(oCfg, oCompact), Encoding.UTF8, "application/json")).Result;
                    if (response.IsSuccessStatusCode)
                        oAnswer = JsonConvert.DeserializeObject<K2Configuration>(response.Content.ReadAsStringAsync().Result);
                    else
                        LogService.Warning($"{client.BaseAddress}api/K2ServerRemote/Configuration/verify not completed with status: {response.StatusCode}");
                }
            }
            catch (Exception e)
            {
                LogService.Warning(e, $"Configuration '{eCfg.name}' not sent to '{service.baseurl}'");
            }
            // offline is true without an answer and null otherwise, so the compact form drops it
            // after a successful exchange.
            oCfg.offline = oAnswer == null ? true : null;
            if (oAnswer != null)
            {
                // A null verified in the answer becomes false.
                oCfg.verified = oAnswer.verified == true;
                oCfg.expiry = oAnswer.expiry;
                oCfg.disabled = oAnswer.disabled;
                // Once verified, the tokens and the escape date are cleared, so EscapeCheck can no
                // longer succeed for this configuration.
                if (oCfg.verified == true) { oCfg.clientToken = null; oCfg.escapeTo = null; oCfg.serverToken = null; }
            }
            // hash is nulled first, so that with nulls ignored the digest covers every other field
            // but not the hash itself; the hex SHA-512 of that ASCII JSON then goes through
            // K2Crypt.EncryptConfigValue. A field changed after this point would no longer match
            // the hash.
            oCfg.hash = null;
            oCfg.hash = K2Crypt.EncryptConfigValue(Convert.ToHexString(SHA512.HashData(Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(oCfg, Newtonsoft.Json.Formatting.None, oCompact)))));
            // The written text is indented, while the hash was taken on the unindented form.
            string sJson = JsonConvert.SerializeObject(oCfg, Newtonsoft.Json.Formatting.Indented, oCompact);
            if (EspConfiguration.IsCloudOrWeb())
            {
                using (DorreDorDbContext ctx = EngineProxy.DBProxy.CreateCustomDB<DorreDorDbContext>())
                {
                    // In cloud or web both files are database rows found by their full names.
                    TB_CustomTBFS aXml = string.IsNullOrWhiteSpace(eCfg.oldxmlfile) ? null : ctx.TB_CustomTBFS.Where(f => f.CompleteFileName == eCfg.oldxmlfile).FirstOrDefault();
                    TB_CustomTBFS aFS = ctx.TB_CustomTBFS.Where(f => f.CompleteFileName == eCfg.jsonfile).FirstOrDefault();
                    // With no JSON row yet, the XML row is renamed in place; when both exist, the
                    // JSON row is updated and the XML row removed; with neither, nothing is
                    // written, though the save still runs.
                    if (aFS == null && aXml != null)
                    {
                        // the XML row becomes the JSON one
                        aFS = aXml;
                        aXml = null;
                        // The row keeps its identity but takes the JSON file's name, type and full
                        // name.
                        aFS.FileName = Path.GetFileName(eCfg.jsonfile);
                        aFS.FileType = ".json";
                        aFS.CompleteFileName = eCfg.jsonfile;
                    }
                    if (aFS != null)
                    {
                        // FileSize counts the characters of the text, not encoded bytes.
                        aFS.FileSize = sJson.Length;
                        aFS.FileTextContent = sJson;
                        aFS.LastWriteTime = DateTime.Now;
                    }
                    if (aXml != null) ctx.TB_CustomTBFS.Remove(aXml);
                    // One SaveChanges commits the rename or update together with the removal.
                    ctx.SaveChanges();
                }
            }
            else
            {
                // On premises the JSON file is created or overwritten, then the old XML file is
                // deleted when it exists.
                File.WriteAllText(eCfg.jsonfile, sJson);
                if (!string.IsNullOrWhiteSpace(eCfg.oldxmlfile) && File.Exists(eCfg.oldxmlfile)) File.Delete(eCfg.oldxmlfile);
            }
            // The log line shows the values kept after the exchange, offline empty when the server
            // answered.
            LogService.Information($"Configuration '{eCfg.jsonfile}' written: verified '{oCfg.verified}', expiry '{oCfg.expiry}', offline '{oCfg.offline}'");
        }
        #endregion
    }
}
