/*
 * Serves the licence-configuration requests of RemoteConfig against the configuration database.
 * GetSerials first reads the keys and module list of the request XML node, and one of the
 * GetConfigurationCode methods turns them into a configuration code with its limits. The Fill
 * methods then merge the stored informations, modules, hosts and companies into that same XML
 * node, and the Update, Ping and Verify methods write back or check what the request carries.
 * Every command runs on the caller's open SqlConnection through Rows and Execute, and most public
 * methods log their exceptions and report failure as an empty string, false or null instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;

using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;

using K2Data;

namespace K2_ServerAPI
{
    /// <summary>
    /// The configuration database work of RemoteConfig, in plain parameterized T-SQL over the
    /// connection it is handed: the configuration code of a licence (web subscription, desktop
    /// configuration key or older serials), the fill of the request with the stored modules,
    /// informations, hosts and companies, their update and ping, and the mail informations. Stored
    /// rows count while their DisableDate is unset (NULL or 1799-12-31).
    /// </summary>
    public static class K2Configuration
    {
        /// <summary>
        /// FillUserInfo and Complete only look at the mode when a request value differs from the
        /// stored one, so both modes add missing values in the same way.
        /// </summary>
        public enum FillType
        {
            /// <summary>Adds what the request lacks and notes in old* attributes where it differs from the stored values.</summary>
            All,
            /// <summary>Adds only what the request lacks; the values it sends stay.</summary>
            OnlyMissing
        }

        /// <summary>
        /// Marks an unset DisableDate and also means "no release limit"; new rows are written with
        /// it as DisableDate so they count as enabled.
        /// </summary>
        private static readonly DateTime m_NoDate = new DateTime(1799, 12, 31);
        private const string m_Enabled = "([DisableDate] IS NULL OR [DisableDate]=@NoDate)";

        #region Licence
        /// <summary>
        /// Reads the licence sources of the request: the desktop key (info CONFIGURATIONKEY), the web
        /// subscription and instance (infos SUBSCRIPTIONKEY, INSTANCEKEY), the modules (Modules/Module
        /// name, app) and the add-on flag (attribute NFS). False when the request has no attributes.
        /// </summary>
        public static bool GetSerials(ref XmlNode Configuration, out List<K2ModuleFragment>? ModuleFragments, out string AddonsWebSerial, out string AddonsWebKey, out string AddonsDeskKey, out bool ForAddOn)
        {
            // All out values are set before the attribute check, so a false result still leaves an
            // empty list, empty keys and ForAddOn false.
            ModuleFragments = new List<K2ModuleFragment>();
            AddonsWebSerial = AddonsWebKey = AddonsDeskKey = string.Empty;
            ForAddOn = false;
            if (Configuration.Attributes == null)
            {
                return false;
            }
            XmlAttribute? oNFS = Configuration.Attributes["NFS"];
            if (oNFS != null)
            {
                // TryParse writes false when the text is not True or False in some casing, so an
                // unreadable NFS means no add-on.
                bool.TryParse(oNFS.Value, out ForAddOn);
            }
            foreach (XmlNode oInfo in Nodes(Configuration, "User/Info"))
            {
                // Names are compared upper-cased, so ConfigurationKey and CONFIGURATIONKEY both
                // count; when a name repeats, the last Info wins.
                switch (Attribute(oInfo, "name").ToUpperInvariant())
                {
                    case "CONFIGURATIONKEY": AddonsDeskKey = Attribute(oInfo, "value"); break;
                    case "SUBSCRIPTIONKEY": AddonsWebKey = Attribute(oInfo, "value"); break;
                    case "INSTANCEKEY": AddonsWebSerial = Attribute(oInfo, "value"); break;
                }
            }
            // The XPath union reads both Module and Fragment elements, in document order.
            foreach (XmlNode oModule in Nodes(Configuration, "Modules/Module | Modules/Fragment"))
            {
                string sName = Attribute(oModule, "name");
                // Blank names are dropped, and duplicates compared without case keep the first, so
                // a Module named A followed by a Fragment named a gives one fragment A.
                if (!string.IsNullOrWhiteSpace(sName) && !ModuleFragments.Any(f => string.Compare(f.name, sName, true) == 0))
                {
                    ModuleFragments.Add(new K2ModuleFragment() { name = sName, application = Attribute(oModule, "app") });
                }
            }
            // True for any node that has an attribute collection, even when no key or module was
            // found.
            return true;
        }

        /// <summary>
        /// The configuration of the web subscription (and instance when given), else of the
        /// subscriptions table; the stored instance and subscription are handed back. Empty when none.
        /// </summary>
        public static string GetConfigurationCodeFromWebSubscription(ref string AddonsWebSerial, ref string AddonsWebKey, out bool ForAddOn, out short MaxHosts, out short MaxCompanies, out DateTime MaxRelease, out bool Disabled, out string DisableReason, SqlConnection Connection, ILogger? Logger)
        {
            ConfigurationRow? oRow = null;
            try
            {
                // The first lookup is on the configuration table itself; an empty instance matches
                // any instance, and only the first matching row is used.
                oRow = ReadConfiguration("[WebSubscription]=@Subscription AND (@Instance='' OR [WebInstance]=@Instance)", Connection, "@Subscription", AddonsWebKey, "@Instance", AddonsWebSerial ?? string.Empty);
                if (oRow == null)
                {
                    // Fallback through the subscriptions table, where the first row's
                    // ConfigurationGUID is then read as a configuration code.
                    List<object?[]> oSubscriptions = Rows("SELECT [ConfigurationGUID] FROM [DorreDorSubscriptions] WHERE [AuxSubscription]=@Subscription AND (@Instance='' OR [AuxInstance]=@Instance)", Connection, "@Subscription", AddonsWebKey, "@Instance", AddonsWebSerial ?? string.Empty);
                    if (oSubscriptions.Count > 0)
                    {
                        oRow = ReadConfiguration("[ConfigurationGUID]=@Code", Connection, "@Code", Text(oSubscriptions[0][0]));
                    }
                }
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(GetConfigurationCodeFromWebSubscription), Exception);
                // A failed lookup is treated like a missing configuration, so Licence gives an
                // empty code with zero limits.
                oRow = null;
            }
            if (oRow != null)
            {
                // The caller's keys are replaced by the stored ones, so an empty instance in the
                // request comes back filled with the stored instance, and the subscription comes
                // back as stored.
                AddonsWebSerial = oRow.WebInstance;
                AddonsWebKey = oRow.WebSubscription;
            }
            // Web is true here, so MaxRelease is the configuration's web release limit.
            return Licence(oRow, true, out ForAddOn, out MaxHosts, out MaxCompanies, out MaxRelease, out Disabled, out DisableReason);
        }

        /// <summary>
        /// The configuration of the desktop configuration key. Empty when none.
        /// </summary>
        public static string GetConfigurationCodeFromConfigurationKey(string AddonsDeskKey, out bool ForAddOn, out short MaxHosts, out short MaxCompanies, out DateTime MaxRelease, out bool Disabled, out string DisableReason, SqlConnection Connection, ILogger? Logger)
        {
            ConfigurationRow? oRow = null;
            try
            {
                // Exact key match; an exception is logged and leaves oRow null, which gives an
                // empty code.
                oRow = ReadConfiguration("[DeskConfiguration]=@Key", Connection, "@Key", AddonsDeskKey);
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(GetConfigurationCodeFromConfigurationKey), Exception);
            }
            // Web false selects the desktop release limit, and the key passed in is left
            // unchanged.
            return Licence(oRow, false, out ForAddOn, out MaxHosts, out MaxCompanies, out MaxRelease, out Disabled, out DisableReason);
        }

        /// <summary>
        /// Older installations list their serial numbers as modules: every one must be a known
        /// serial (EB_Serials). Serials not yet bound to a configuration make a new configuration
        /// (one host, companies 3 for add-ons else 1); serials bound to two configurations, or an
        /// unknown serial, give no code.
        /// </summary>
        public static string oldGetConfigurationCodeFromSerials(List<K2ModuleFragment> ModuleFragments, bool ForAddOn, out bool NewConfiguration, out short MaxHosts, out short MaxCompanies, out bool Disabled, out string DisableReason, SqlConnection Connection, ILogger? Logger)
        {
            NewConfiguration = false;
            MaxHosts = MaxCompanies = 0;
            Disabled = false;
            DisableReason = string.Empty;
            try
            {
                // One entry per serial, empty while the serial is not bound; only the first
                // EB_Serials row of a serial is used.
                List<string> oCodes = new List<string>();
                foreach (K2ModuleFragment oSerial in ModuleFragments)
                {
                    List<object?[]> oRows = Rows("SELECT [ConfigurationGUID] FROM [EB_Serials] WHERE [Serial]=@Serial", Connection, "@Serial", oSerial.name);
                    if (oRows.Count == 0)
                    {
                        // One unknown serial ends the lookup with no code and NewConfiguration
                        // still false.
                        return string.Empty;
                    }
                    oCodes.Add(Text(oRows[0][0]));
                }
                // Distinct bound codes compared without case: serials bound to X, to x and one
                // unbound give the single code X.
                List<string> oBound = oCodes.Where(c => !string.IsNullOrWhiteSpace(c)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                // When every serial is known and none is bound, the caller is told to create a
                // configuration, while the returned code stays empty. An empty serial list reaches
                // neither branch.
                if (oBound.Count == 0 && oCodes.Count > 0)
                {
                    NewConfiguration = true;
                    MaxHosts = 1;
                    MaxCompanies = (short)(ForAddOn ? 3 : 1);
                }
                else if (oBound.Count == 1)
                {
                    // Exactly one configuration wins even if some serials are still unbound.
                    // ReadConfiguration and Licence then supply its code and limits. Two or more
                    // bound codes fall through to an empty result.
                    return Licence(ReadConfiguration("[ConfigurationGUID]=@Code", Connection, "@Code", oBound[0]), false, out _, out MaxHosts, out MaxCompanies, out _, out Disabled, out DisableReason);
                }
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(oldGetConfigurationCodeFromSerials), Exception);
            }
            return string.Empty;
        }
        #endregion

        #region Fill
        /// <summary>
        /// Fills User/Info from the stored informations (see FillType). ChangedCustomerInfo tells
        /// whether one of the CustomerUserInfo names differs from the stored one, or is sent and not
        /// stored. With AddPrivacyStatements the two privacy statements come in oldvalue, else
        /// they are removed. The language is the customers' default of the mail texts.
        /// </summary>
        public static void FillUserInfo(string ConfigurationCode, FillType Fill, ref XmlNode Configuration, SqlConnection Connection, ILogger? Logger, out bool ChangedCustomerInfo, StringCollection? CustomerUserInfo, bool AddPrivacyStatements, K2eMailActivations? EmailActivations, bool GetCustomerLanguage, out string CustomerLanguage)
        {
            ChangedCustomerInfo = false;
            // The language comes from the mail settings' default customer language, whatever the
            // stored informations hold; CustomerLanguage is filled only when asked for.
            string sLanguage = EmailActivations?.defaultcustomerslanguage ?? string.Empty;
            CustomerLanguage = GetCustomerLanguage ? sLanguage : string.Empty;
            // Creates User when the request lacks it, so the Find and Add calls below always have
            // a parent.
            XmlElement oUser = Child(Configuration, "User");
            try
            {
                // Without a code no stored informations are read, but the customer-name check and
                // the privacy statements below still run.
                if (!string.IsNullOrWhiteSpace(ConfigurationCode))
                {
                    foreach (object?[] oRow in Rows("SELECT [Name], [Value] FROM [DorreDorInformations] WHERE [ConfigurationGUID]=@Code AND " + m_Enabled, Connection, "@Code", ConfigurationCode, "@NoDate", m_NoDate))
                    {
                        string sName = Text(oRow[0]), sValue = Text(oRow[1]);
                        if (string.IsNullOrWhiteSpace(sName))
                        {
                            continue;
                        }
                        // Matched by name without case; only the first matching Info is
                        // considered.
                        XmlElement? oInfo = Find(oUser, "Info", e => string.Compare(Attribute(e, "name"), sName, true) == 0);
                        if (oInfo == null)
                        {
                            // A stored value missing from the request is added as a new Info, and
                            // this does not count as a customer change.
                            oInfo = Add(oUser, "Info", "name", sName, "value", sValue);
                        }
                        else if (Fill == FillType.All && Attribute(oInfo, "value") != sValue)
                        {
                            // The request's value stays and the stored one goes to oldvalue: NAME
                            // sent as B but stored as A gives oldvalue A, and ChangedCustomerInfo
                            // when NAME is listed. This only happens under FillType.All.
                            oInfo.SetAttribute("oldvalue", sValue);
                            if (CustomerUserInfo != null && CustomerUserInfo.Contains(sName))
                            {
                                ChangedCustomerInfo = true;
                            }
                        }
                        if (CustomerUserInfo != null)
                        {
                            // Each stored name is taken out of the caller's collection, so
                            // afterwards it holds only the listed names that have no stored row;
                            // the caller sees this change.
                            CustomerUserInfo.Remove(sName);
                        }
                    }
                }
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(FillUserInfo), Exception);
            }
            // names the customer sends that have no stored value
            if (CustomerUserInfo != null)
            {
                // Runs even after a logged read failure; then no names were removed, and every
                // listed name that the request sends counts as a change.
                foreach (string? sName in CustomerUserInfo)
                {
                    if (Find(oUser, "Info", e => string.Compare(Attribute(e, "name"), sName, true) == 0) != null)
                    {
                        ChangedCustomerInfo = true;
                    }
                }
            }
            // Both statements are handled on every call: filled when asked and mail settings
            // exist, otherwise taken out of the request.
            foreach (string sStatement in new string[] { "PRIVACYREQUIREDSTATEMENT", "PRIVACYOPTIONALSTATEMENT" })
            {
                XmlElement? oInfo = Find(oUser, "Info", e => string.Compare(Attribute(e, "name"), sStatement, true) == 0);
                if (AddPrivacyStatements && EmailActivations != null)
                {
                    if (oInfo == null)
                    {
                        oInfo = Add(oUser, "Info", "name", sStatement);
                    }
                    // The text goes into oldvalue, not value, as returned by Translate for the
                    // default customer language; a missing text gives an empty oldvalue.
                    K2String? oText = sStatement == "PRIVACYREQUIREDSTATEMENT" ? EmailActivations.object_privacyrequiredstatement : EmailActivations.object_privacyoptionalstatement;
                    oInfo.SetAttribute("oldvalue", oText?.Translate(sLanguage) ?? string.Empty);
                }
                else if (oInfo != null)
                {
                    // Without the flag or the mail settings, a statement the request carries is
                    // removed.
                    oUser.RemoveChild(oInfo);
                }
            }
        }

        /// <summary>
        /// Modules of a web subscription: see FillModules.
        /// </summary>
        public static void FillWebFragments(string ConfigurationCode, bool AddModulesFragments, bool AddOptions, bool CheckOptions, out bool BadOptions, string Version, DateTime MaxRelease, out bool BadVersion, ref XmlNode Configuration, ref List<K2ModuleFragment>? ModuleFragments, SqlConnection Connection, ILogger? Logger)
        {
            // Web true selects the web fragment table, WebDealer and the "W " version prefix
            // inside FillModules.
            FillModules(true, ConfigurationCode, AddModulesFragments, AddOptions, CheckOptions, out BadOptions, Version, MaxRelease, out BadVersion, Configuration, ref ModuleFragments, Connection, Logger);
        }

        /// <summary>
        /// Modules of a desktop configuration key: see FillModules.
        /// </summary>
        public static void FillDeskModules(string ConfigurationCode, bool AddModulesFragments, bool AddOptions, bool CheckOptions, out bool BadOptions, string Version, DateTime MaxRelease, out bool BadVersion, ref XmlNode Configuration, ref List<K2ModuleFragment>? ModuleFragments, SqlConnection Connection, ILogger? Logger)
        {
            // Web false selects the desktop module table, DeskDealer and the "4 " version prefix.
            FillModules(false, ConfigurationCode, AddModulesFragments, AddOptions, CheckOptions, out BadOptions, Version, MaxRelease, out BadVersion, Configuration, ref ModuleFragments, Connection, Logger);
        }

        /// <summary>
        /// Fills Hosts/Address (ID, name, MAC, M4host, M4instance, IP, DNSsuffix) from the stored
        /// hosts, matched on name and MAC. With RemoveMultipleCurrent, once a current address is
        /// stored the current addresses that are not are dropped.
        /// </summary>
        public static void FillHostAddresses(string ConfigurationCode, FillType Fill, bool RemoveMultipleCurrent, ref XmlNode Configuration, SqlConnection Connection, ILogger? Logger)
        {
            // Creates Hosts when the request lacks it.
            XmlElement oHosts = Child(Configuration, "Hosts");
            List<XmlElement> oStoredCurrent = new List<XmlElement>();
            try
            {
                // Only enabled host rows of this configuration are read; a failure partway through
                // leaves the hosts merged so far.
                foreach (object?[] oRow in Rows("SELECT [HostName], [MACAddress], [HostGUID], [M4GOHost], [M4GOInstance], [IPAddress], [DNSSuffix] FROM [DorreDorHosts] WHERE [ConfigurationGUID]=@Code AND " + m_Enabled, Connection, "@Code", ConfigurationCode, "@NoDate", m_NoDate))
                {
                    string sName = Text(oRow[0]), sMAC = Text(oRow[1]);
                    // A stored host needs both name and MAC, since that pair matches it to a
                    // request Address.
                    if (string.IsNullOrWhiteSpace(sName) || string.IsNullOrWhiteSpace(sMAC))
                    {
                        continue;
                    }
                    XmlElement? oAddress = Find(oHosts, "Address", e => string.Compare(Attribute(e, "name"), sName, true) == 0 && string.Compare(Attribute(e, "MAC"), sMAC, true) == 0);
                    if (oAddress == null)
                    {
                        // A stored host absent from the request is appended without a current
                        // attribute, so the Update and Verify methods and RemoveMultipleCurrent
                        // never treat it as current.
                        Add(oHosts, "Address", "ID", Text(oRow[2]), "name", sName, "MAC", sMAC, "M4host", Text(oRow[3]), "M4instance", Text(oRow[4]), "IP", Text(oRow[5]), "DNSsuffix", Text(oRow[6]));
                        continue;
                    }
                    // Only current addresses that match a stored host are remembered as stored
                    // current.
                    if (IsCurrent(oAddress))
                    {
                        oStoredCurrent.Add(oAddress);
                    }
                    // ID and the other stored fields fill empty attributes; name and MAC already
                    // match.
                    Complete(oAddress, Fill, "ID", Text(oRow[2]), "M4host", Text(oRow[3]), "M4instance", Text(oRow[4]), "IP", Text(oRow[5]), "DNSsuffix", Text(oRow[6]));
                }
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(FillHostAddresses), Exception);
            }
            // Example: current addresses A (stored) and B (not stored) leave only A. When no
            // current address is stored, all current ones stay.
            if (RemoveMultipleCurrent && oStoredCurrent.Count > 0)
            {
                foreach (XmlElement oAddress in oHosts.ChildNodes.OfType<XmlElement>().Where(e => IsCurrent(e) && !oStoredCurrent.Contains(e)).ToList())
                {
                    oHosts.RemoveChild(oAddress);
                }
            }
        }

        /// <summary>
        /// Fills Companies/Database (ID, server, company, name, companyname, taxidnumber, fiscalcode)
        /// from the stored companies, matched on server and company.
        /// </summary>
        public static void FillCompanyDatabases(string ConfigurationCode, FillType Fill, ref XmlNode Configuration, SqlConnection Connection, ILogger? Logger)
        {
            // Creates Companies when the request lacks it.
            XmlElement oCompanies = Child(Configuration, "Companies");
            try
            {
                foreach (object?[] oRow in Rows("SELECT [DBServer], [Name], [CompanyGUID], [DBName], [CompanyName], [TaxIdNumber], [FiscalCode] FROM [DorreDorCompanies] WHERE [ConfigurationGUID]=@Code AND " + m_Enabled, Connection, "@Code", ConfigurationCode, "@NoDate", m_NoDate))
                {
                    string sServer = Text(oRow[0]), sCompany = Text(oRow[1]);
                    // Server and company name form the match key, so rows missing either are
                    // skipped.
                    if (string.IsNullOrWhiteSpace(sServer) || string.IsNullOrWhiteSpace(sCompany))
                    {
                        continue;
                    }
                    XmlElement? oDatabase = Find(oCompanies, "Database", e => string.Compare(Attribute(e, "server"), sServer, true) == 0 && string.Compare(Attribute(e, "company"), sCompany, true) == 0);
                    if (oDatabase == null)
                    {
                        // A stored company absent from the request is appended without a current
                        // attribute.
                        Add(oCompanies, "Database", "ID", Text(oRow[2]), "server", sServer, "company", sCompany, "name", Text(oRow[3]), "companyname", Text(oRow[4]), "taxidnumber", Text(oRow[5]), "fiscalcode", Text(oRow[6]));
                    }
                    else
                    {
                        // Only empty attributes take the stored values; differing ones get old*
                        // copies under FillType.All.
                        Complete(oDatabase, Fill, "ID", Text(oRow[2]), "name", Text(oRow[3]), "companyname", Text(oRow[4]), "taxidnumber", Text(oRow[5]), "fiscalcode", Text(oRow[6]));
                    }
                }
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(FillCompanyDatabases), Exception);
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Pings the web fragments of the list (options, which stand in other configurations, are
        /// left out): each must be an enabled fragment of the configuration.
        /// </summary>
        public static bool PingWebFragments(string ConfigurationCode, bool ForAddOn, bool Activation, DateTime Now, List<K2ModuleFragment>? ModuleFragments, SqlConnection Connection, ILogger? Logger)
        {
            // ForAddOn and Activation do not change the pinging; only the table and column differ
            // from PingDeskModules.
            return PingModules("[DorreDorWebFragments]", "[WebFragment]", ConfigurationCode, Now, ModuleFragments, Connection, Logger);
        }

        /// <summary>
        /// Pings the desktop modules of the list, as PingWebFragments.
        /// </summary>
        public static bool PingDeskModules(string ConfigurationCode, bool ForAddOn, bool Activation, DateTime Now, List<K2ModuleFragment>? ModuleFragments, SqlConnection Connection, ILogger? Logger)
        {
            return PingModules("[DorreDorDeskModules]", "[DeskModule]", ConfigurationCode, Now, ModuleFragments, Connection, Logger);
        }

        /// <summary>
        /// Binds the serials (module names) to the configuration and pings them; false when one is
        /// unknown or bound to another configuration.
        /// </summary>
        public static bool UpdateSerials(string ConfigurationCode, DateTime Now, List<K2ModuleFragment>? ModuleFragments, SqlConnection Connection, ILogger? Logger)
        {
            // A serial is bound only when it is unbound (NULL or empty) or already bound to this
            // code. A serial bound elsewhere updates no row and the call returns false, while
            // earlier serials of the list stay updated.
            return Serials("UPDATE [EB_Serials] SET [ConfigurationGUID]=@Code, [Activated]='1', [PingDate]=@Now, [TBModified]=@Now, [TBModifiedID]=-1 WHERE [Serial]=@Serial AND ([ConfigurationGUID] IS NULL OR [ConfigurationGUID]='' OR [ConfigurationGUID]=@Code)", nameof(UpdateSerials), ConfigurationCode, Now, ModuleFragments, Connection, Logger);
        }

        /// <summary>
        /// Pings the serials (module names) of the configuration; false when one is not bound to it.
        /// </summary>
        public static bool PingSerials(string ConfigurationCode, DateTime Now, List<K2ModuleFragment>? ModuleFragments, SqlConnection Connection, ILogger? Logger)
        {
            // Only the ping date changes, and only for serials already bound to this code.
            return Serials("UPDATE [EB_Serials] SET [PingDate]=@Now WHERE [Serial]=@Serial AND [ConfigurationGUID]=@Code", nameof(PingSerials), ConfigurationCode, Now, ModuleFragments, Connection, Logger);
        }

        /// <summary>
        /// Stores the informations of the request (value and ping date; a new name makes a new row).
        /// The privacy statements are texts of the mail settings and are not stored.
        /// </summary>
        public static bool UpdateUserInfo(string ConfigurationCode, DateTime Now, XmlNodeList? UserInfo, SqlConnection Connection, ILogger? Logger)
        {
            try
            {
                // A null list stores nothing and returns true.
                foreach (XmlNode oInfo in UserInfo?.OfType<XmlNode>() ?? Enumerable.Empty<XmlNode>())
                {
                    // Names are stored upper-cased; GetMailInfo depends on this, since it compares
                    // names with exact case.
                    string sName = Attribute(oInfo, "name").ToUpperInvariant();
                    if (string.IsNullOrWhiteSpace(sName) || sName == "PRIVACYREQUIREDSTATEMENT" || sName == "PRIVACYOPTIONALSTATEMENT")
                    {
                        continue;
                    }
                    object?[] oValues = { "@Code", ConfigurationCode, "@Name", sName, "@Value", Attribute(oInfo, "value"), "@Now", Now, "@NoDate", m_NoDate };
                    // Update first, and insert only when no enabled row matched. A new name
                    // updates 0 rows, and the insert must then write exactly 1. An update that
                    // touches several enabled rows with the same name also counts as success.
                    if (Execute("UPDATE [DorreDorInformations] SET [Value]=@Value, [PingDate]=@Now, [TBModified]=@Now, [TBModifiedID]=-1 WHERE [ConfigurationGUID]=@Code AND [Name]=@Name AND " + m_Enabled, Connection, oValues) == 0 &&
                        Execute("INSERT INTO [DorreDorInformations] ([ConfigurationGUID], [Name], [EnableDate], [Value], [PingDate], [DisableDate], [TBCreated], [TBModified], [TBCreatedID], [TBModifiedID]) VALUES (@Code, @Name, @Now, @Value, @Now, @NoDate, @Now, @Now, -1, -1)", Connection, oValues) != 1)
                    {
                        // Stops at the first failed row; this method opens no transaction, so
                        // earlier informations stay written.
                        return false;
                    }
                }
                return true;
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(UpdateUserInfo), Exception);
            }
            return false;
        }

        /// <summary>
        /// Stores the current addresses (current="True") as hosts of the configuration, all under
        /// one host ID: the one they carry, else the stored one, else a new one; CurrentHost gives
        /// it back. False when no address is current or a row is not written.
        /// </summary>
        public static bool UpdateHostAddresses(string ConfigurationCode, DateTime Now, XmlNodeList? HostAddresses, out string CurrentHost, SqlConnection Connection, ILogger? Logger)
        {
            CurrentHost = string.Empty;
            try
            {
                // Only addresses whose current attribute is True in some casing are stored.
                List<XmlNode> oCurrent = (HostAddresses?.OfType<XmlNode>() ?? Enumerable.Empty<XmlNode>()).Where(IsCurrent).ToList();
                // The first non-blank ID carried by any current address is used for all of them.
                CurrentHost = oCurrent.Select(a => Attribute(a, "ID")).FirstOrDefault(s => !string.IsNullOrWhiteSpace(s)) ?? string.Empty;
                foreach (XmlNode oAddress in oCurrent)
                {
                    // With no carried ID, the stored HostGUID of the first current address found
                    // by name and MAC is taken; once one is found, the remaining lookups are
                    // skipped.
                    if (string.IsNullOrWhiteSpace(CurrentHost))
                    {
                        CurrentHost = Rows("SELECT [HostGUID] FROM [DorreDorHosts] WHERE [ConfigurationGUID]=@Code AND [HostName]=@Name AND [MACAddress]=@MAC AND " + m_Enabled, Connection, "@Code", ConfigurationCode, "@Name", Attribute(oAddress, "name"), "@MAC", Attribute(oAddress, "MAC"), "@NoDate", m_NoDate).Select(r => Text(r[0])).FirstOrDefault(s => !string.IsNullOrWhiteSpace(s)) ?? string.Empty;
                    }
                }
                // Checked after the lookups; with no current address nothing is written and
                // CurrentHost stays empty.
                if (oCurrent.Count == 0)
                {
                    return false;
                }
                if (string.IsNullOrWhiteSpace(CurrentHost))
                {
                    // A fresh upper-case GUID when neither the request nor the database holds a
                    // host ID.
                    CurrentHost = Guid.NewGuid().ToString().ToUpper();
                }
                foreach (XmlNode oAddress in oCurrent)
                {
                    object?[] oValues = { "@Code", ConfigurationCode, "@Name", Attribute(oAddress, "name"), "@MAC", Attribute(oAddress, "MAC"), "@ID", CurrentHost, "@M4host", Attribute(oAddress, "M4host"), "@M4instance", Attribute(oAddress, "M4instance"), "@IP", Attribute(oAddress, "IP"), "@DNSsuffix", Attribute(oAddress, "DNSsuffix"), "@Now", Now, "@NoDate", m_NoDate };
                    // Each address is updated by configuration, name and MAC, or else inserted,
                    // always under the same HostGUID; two current network cards of one machine end
                    // as two rows sharing one ID.
                    if (Execute("UPDATE [DorreDorHosts] SET [HostGUID]=@ID, [M4GOHost]=@M4host, [M4GOInstance]=@M4instance, [IPAddress]=@IP, [DNSSuffix]=@DNSsuffix, [PingDate]=@Now, [TBModified]=@Now, [TBModifiedID]=-1 WHERE [ConfigurationGUID]=@Code AND [HostName]=@Name AND [MACAddress]=@MAC AND " + m_Enabled, Connection, oValues) == 0 &&
                        Execute("INSERT INTO [DorreDorHosts] ([ConfigurationGUID], [HostName], [MACAddress], [EnableDate], [HostGUID], [M4GOHost], [M4GOInstance], [IPAddress], [DNSSuffix], [PingDate], [DisableDate], [TBCreated], [TBModified], [TBCreatedID], [TBModifiedID]) VALUES (@Code, @Name, @MAC, @Now, @ID, @M4host, @M4instance, @IP, @DNSsuffix, @Now, @NoDate, @Now, @Now, -1, -1)", Connection, oValues) != 1)
                    {
                        // A row neither updated nor inserted stops the method, and rows already
                        // written stay.
                        return false;
                    }
                }
                return true;
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(UpdateHostAddresses), Exception);
            }
            return false;
        }

        /// <summary>
        /// Stores the current databases as companies of the configuration, each under the ID it
        /// carries, else the stored one, else a new one; CurrentCompany gives back the first.
        /// </summary>
        public static bool UpdateCompanyDatabases(string ConfigurationCode, DateTime Now, XmlNodeList? CompanyDatabases, out string CurrentCompany, SqlConnection Connection, ILogger? Logger)
        {
            CurrentCompany = string.Empty;
            try
            {
                // Unlike hosts, each current database keeps its own ID.
                List<XmlNode> oCurrent = (CompanyDatabases?.OfType<XmlNode>() ?? Enumerable.Empty<XmlNode>()).Where(IsCurrent).ToList();
                foreach (XmlNode oDatabase in oCurrent)
                {
                    string sID = Attribute(oDatabase, "ID");
                    if (string.IsNullOrWhiteSpace(sID))
                    {
                        // The carried ID, else the first stored CompanyGUID by server and company,
                        // else a new upper-case GUID.
                        sID = Rows("SELECT [CompanyGUID] FROM [DorreDorCompanies] WHERE [ConfigurationGUID]=@Code AND [DBServer]=@Server AND [Name]=@Company AND " + m_Enabled, Connection, "@Code", ConfigurationCode, "@Server", Attribute(oDatabase, "server"), "@Company", Attribute(oDatabase, "company"), "@NoDate", m_NoDate).Select(r => Text(r[0])).FirstOrDefault(s => !string.IsNullOrWhiteSpace(s)) ?? Guid.NewGuid().ToString().ToUpper();
                    }
                    if (string.IsNullOrWhiteSpace(CurrentCompany))
                    {
                        // CurrentCompany is the ID of the first current database in request order.
                        CurrentCompany = sID;
                    }
                    object?[] oValues = { "@Code", ConfigurationCode, "@Server", Attribute(oDatabase, "server"), "@Company", Attribute(oDatabase, "company"), "@ID", sID, "@DBName", Attribute(oDatabase, "name"), "@CompanyName", Attribute(oDatabase, "companyname"), "@TaxIdNumber", Attribute(oDatabase, "taxidnumber"), "@FiscalCode", Attribute(oDatabase, "fiscalcode"), "@Now", Now, "@NoDate", m_NoDate };
                    // The same update-then-insert pattern as UpdateUserInfo, keyed by
                    // configuration, server and company.
                    if (Execute("UPDATE [DorreDorCompanies] SET [CompanyGUID]=@ID, [DBName]=@DBName, [CompanyName]=@CompanyName, [TaxIdNumber]=@TaxIdNumber, [FiscalCode]=@FiscalCode, [PingDate]=@Now, [TBModified]=@Now, [TBModifiedID]=-1 WHERE [ConfigurationGUID]=@Code AND [DBServer]=@Server AND [Name]=@Company AND " + m_Enabled, Connection, oValues) == 0 &&
                        Execute("INSERT INTO [DorreDorCompanies] ([ConfigurationGUID], [DBServer], [Name], [EnableDate], [CompanyGUID], [DBName], [CompanyName], [TaxIdNumber], [FiscalCode], [PingDate], [DisableDate], [TBCreated], [TBModified], [TBCreatedID], [TBModifiedID]) VALUES (@Code, @Server, @Company, @Now, @ID, @DBName, @CompanyName, @TaxIdNumber, @FiscalCode, @Now, @NoDate, @Now, @Now, -1, -1)", Connection, oValues) != 1)
                    {
                        return false;
                    }
                }
                // False when no database is current, even though nothing failed.
                return oCurrent.Count > 0;
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(UpdateCompanyDatabases), Exception);
            }
            return false;
        }
        #endregion

        #region Verify
        /// <summary>
        /// Each current address must be a stored host of the configuration (name and MAC) with the
        /// host ID it carries; they are pinged. Empty when so, else the reason.
        /// </summary>
        public static string VerifyHostAddresses(string ConfigurationCode, DateTime Now, XmlNodeList? HostAddresses, SqlConnection Connection, ILogger? Logger)
        {
            try
            {
                // Only current addresses are checked; the others are not looked at.
                List<XmlNode> oCurrent = (HostAddresses?.OfType<XmlNode>() ?? Enumerable.Empty<XmlNode>()).Where(IsCurrent).ToList();
                if (oCurrent.Count == 0)
                {
                    return "No current host in configuration '" + ConfigurationCode + "'!";
                }
                foreach (XmlNode oAddress in oCurrent)
                {
                    object?[] oValues = { "@Code", ConfigurationCode, "@Name", Attribute(oAddress, "name"), "@MAC", Attribute(oAddress, "MAC"), "@Now", Now, "@NoDate", m_NoDate };
                    List<object?[]> oRows = Rows("SELECT [HostGUID] FROM [DorreDorHosts] WHERE [ConfigurationGUID]=@Code AND [HostName]=@Name AND [MACAddress]=@MAC AND " + m_Enabled, Connection, oValues);
                    // SameID accepts a blank ID on either side, so an address sent without ID
                    // passes on name and MAC alone; only the first stored row is compared.
                    if (oRows.Count == 0 || !SameID(Attribute(oAddress, "ID"), Text(oRows[0][0])))
                    {
                        // The first failing address ends the check, and the addresses before it
                        // have already been pinged.
                        return "Host '" + Attribute(oAddress, "name") + "' (" + Attribute(oAddress, "MAC") + ") is not in configuration '" + ConfigurationCode + "'!";
                    }
                    // The ping's row count is not checked.
                    Execute("UPDATE [DorreDorHosts] SET [PingDate]=@Now WHERE [ConfigurationGUID]=@Code AND [HostName]=@Name AND [MACAddress]=@MAC AND " + m_Enabled, Connection, oValues);
                }
                return string.Empty;
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(VerifyHostAddresses), Exception);
            }
            // After a logged exception the result is null, which differs both from the empty
            // success value and from a reason text.
            return null!;
        }

        /// <summary>
        /// Each current database must be a stored company of the configuration (server and company)
        /// with the ID it carries; they are pinged. Empty when so, else the reason.
        /// </summary>
        public static string VerifyCompanyDatabases(string ConfigurationCode, DateTime Now, XmlNodeList? CompanyDatabases, SqlConnection Connection, ILogger? Logger)
        {
            try
            {
                List<XmlNode> oCurrent = (CompanyDatabases?.OfType<XmlNode>() ?? Enumerable.Empty<XmlNode>()).Where(IsCurrent).ToList();
                if (oCurrent.Count == 0)
                {
                    return "No current company in configuration '" + ConfigurationCode + "'!";
                }
                foreach (XmlNode oDatabase in oCurrent)
                {
                    object?[] oValues = { "@Code", ConfigurationCode, "@Server", Attribute(oDatabase, "server"), "@Company", Attribute(oDatabase, "company"), "@Now", Now, "@NoDate", m_NoDate };
                    List<object?[]> oRows = Rows("SELECT [CompanyGUID] FROM [DorreDorCompanies] WHERE [ConfigurationGUID]=@Code AND [DBServer]=@Server AND [Name]=@Company AND " + m_Enabled, Connection, oValues);
                    // The same rule as for hosts: a blank ID on either side passes on server and
                    // company alone.
                    if (oRows.Count == 0 || !SameID(Attribute(oDatabase, "ID"), Text(oRows[0][0])))
                    {
                        return "Company '" + Attribute(oDatabase, "company") + "' on '" + Attribute(oDatabase, "server") + "' is not in configuration '" + ConfigurationCode + "'!";
                    }
                    Execute("UPDATE [DorreDorCompanies] SET [PingDate]=@Now WHERE [ConfigurationGUID]=@Code AND [DBServer]=@Server AND [Name]=@Company AND " + m_Enabled, Connection, oValues);
                }
                return string.Empty;
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(VerifyCompanyDatabases), Exception);
            }
            // Null after a logged exception, as in VerifyHostAddresses.
            return null!;
        }

        /// <summary>
        /// The next expiry: now plus a whole number of hours between the validity bounds, so that
        /// the checks of many installations spread.
        /// </summary>
        public static DateTime GetNewExpiry(short ValidityMinH, short ValidityMaxH)
        {
            // Only the milliseconds are cut off; seconds stay.
            DateTime oNow = DateTime.Now;
            // The bounds may come in either order and the upper one is inclusive: 24 and 12 give
            // Next(12, 25), so 12 to 24 hours from now; equal bounds give exactly that many hours.
            return oNow.AddMilliseconds(-oNow.Millisecond).AddHours(Random.Shared.Next(Math.Min(ValidityMinH, ValidityMaxH), Math.Max(ValidityMinH, ValidityMaxH) + 1));
        }
        #endregion

        #region Mail
        /// <summary>
        /// The mail informations of the configuration, from its stored informations: the customer
        /// (NAME, COMPANY, EMAIL), the dealer's address (DEALEREMAIL), whether each is written to
        /// and with the XML (EMAIL*/DEALEREMAIL* for interactive or background checks; interactive
        /// mails the customer with the decrypted XML by default), the privacy grants (PRIVACYREQUIRED
        /// true and PRIVACYOPTIONAL false by default), web (SUBSCRIPTIONKEY or INSTANCEKEY) and the
        /// older desktop product (no CONFIGURATIONKEY).
        /// </summary>
        public static void GetMailInfo(string ConfigurationCode, bool Background, SqlConnection Connection, ILogger? Logger, out string Name, out string Company, out string EmailAddress, out string? DealerEmailAddress, out bool Email, out bool EmailXml, out bool EmailXmlDecrypt, out bool DealerEmail, out bool PrivacyRequired, out bool PrivacyOptional, out bool Web, out bool OldDesk)
        {
            // These defaults stand when no row sets a value or the read fails before reaching it.
            Name = Company = EmailAddress = string.Empty;
            DealerEmailAddress = string.Empty;
            Email = !Background;
            EmailXml = false;
            EmailXmlDecrypt = !Background;
            DealerEmail = false;
            PrivacyRequired = true;
            PrivacyOptional = false;
            Web = false;
            OldDesk = true;
            try
            {
                foreach (object?[] oRow in Rows("SELECT [Name], [Value] FROM [DorreDorInformations] WHERE [ConfigurationGUID]=@Code AND " + m_Enabled, Connection, "@Code", ConfigurationCode, "@NoDate", m_NoDate))
                {
                    string sValue = Text(oRow[1]);
                    // Names are compared with exact case, which matches the upper-cased names that
                    // UpdateUserInfo stores.
                    switch (Text(oRow[0]))
                    {
                        case "SUBSCRIPTIONKEY":
                        case "INSTANCEKEY": Web = true; break;
                        case "CONFIGURATIONKEY": OldDesk = false; break;
                        case "NAME": Name = sValue; break;
                        case "COMPANY": Company = sValue; break;
                        case "EMAIL": EmailAddress = sValue; break;
                        // Each interactive/background pair writes the same out value, chosen by
                        // Background. A value TryParse cannot read sets it to false instead of
                        // keeping the default.
                        case "EMAILINTERACTIVE": if (!Background) bool.TryParse(sValue, out Email); break;
                        case "EMAILINTERACTIVEXML": if (!Background) bool.TryParse(sValue, out EmailXml); break;
                        case "EMAILINTERACTIVEXMLDECRYPT": if (!Background) bool.TryParse(sValue, out EmailXmlDecrypt); break;
                        case "EMAILBACKGROUND": if (Background) bool.TryParse(sValue, out Email); break;
                        case "EMAILBACKGROUNDXML": if (Background) bool.TryParse(sValue, out EmailXml); break;
                        case "EMAILBACKGROUNDXMLDECRYPT": if (Background) bool.TryParse(sValue, out EmailXmlDecrypt); break;
                        case "DEALEREMAIL": DealerEmailAddress = sValue; break;
                        case "DEALEREMAILINTERACTIVE": if (!Background) bool.TryParse(sValue, out DealerEmail); break;
                        case "DEALEREMAILBACKGROUND": if (Background) bool.TryParse(sValue, out DealerEmail); break;
                        // Unreadable text turns PrivacyRequired false, as it does any other flag
                        // here.
                        case "PRIVACYREQUIRED": bool.TryParse(sValue, out PrivacyRequired); break;
                        case "PRIVACYOPTIONAL": bool.TryParse(sValue, out PrivacyOptional); break;
                    }
                }
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), nameof(GetMailInfo), Exception);
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Converted values of one DorreDor row, built by ReadConfiguration and turned into out
        /// values by Licence.
        /// </summary>
        private class ConfigurationRow
        {
            public string Code = string.Empty, DisableReason = string.Empty, WebInstance = string.Empty, WebSubscription = string.Empty;
            public bool NFS, Disabled;
            public short MaxHosts, MaxCompanies;
            public DateTime WebMaxRelease, DeskMaxRelease;
        }

        /// <summary>
        /// The first configuration of the condition; limits default to one host and to one company
        /// (three for add-ons); a 1799-12-31 release is no release limit.
        /// </summary>
        private static ConfigurationRow? ReadConfiguration(string Where, SqlConnection Connection, params object?[] Parameters)
        {
            // Where is spliced into the query text, so it must be a fixed condition whose values
            // go through Parameters.
            List<object?[]> oRows = Rows("SELECT [ConfigurationGUID], [NFS], [MaxHosts], [MaxCompanies], [IsDisabled], [DisableReason], [WebMaxRelease], [DeskMaxRelease], [WebInstance], [WebSubscription] FROM [DorreDor] WHERE " + Where, Connection, Parameters);
            if (oRows.Count == 0)
            {
                return null;
            }
            // Only the first row is used; the query has no ORDER BY, so with several matches the
            // server decides which one comes first.
            object?[] oRow = oRows[0];
            ConfigurationRow oCfg = new ConfigurationRow() { Code = Text(oRow[0]), NFS = Flag(oRow[1]), Disabled = Flag(oRow[4]), DisableReason = Text(oRow[5]), WebInstance = Text(oRow[8]), WebSubscription = Text(oRow[9]) };
            // NULL limits get defaults; a value outside the short range makes Convert.ToInt16
            // throw, and the caller's catch handles it.
            oCfg.MaxHosts = oRow[2] != null ? Convert.ToInt16(oRow[2]) : (short)1;
            // NFS is already read here, so a NULL MaxCompanies with NFS '1' gives 3.
            oCfg.MaxCompanies = oRow[3] != null ? Convert.ToInt16(oRow[3]) : (short)(oCfg.NFS ? 3 : 1);
            oCfg.WebMaxRelease = Release(oRow[6]);
            oCfg.DeskMaxRelease = Release(oRow[7]);
            return oCfg;
        }

        private static DateTime Release(object? Value)
        {
            // A NULL or non-date column becomes DateTime.MinValue, which the rest of the code
            // reads as no limit.
            DateTime oRelease = Value is DateTime ? (DateTime)Value : DateTime.MinValue;
            // Only the date part is compared, so any time on the m_NoDate day also means no limit.
            return oRelease.Date == m_NoDate ? DateTime.MinValue : oRelease;
        }

        private static string Licence(ConfigurationRow? Row, bool Web, out bool ForAddOn, out short MaxHosts, out short MaxCompanies, out DateTime MaxRelease, out bool Disabled, out string DisableReason)
        {
            // A null row gives an empty code, zero limits, a MinValue release and not disabled.
            ForAddOn = Row != null && Row.NFS;
            MaxHosts = Row != null ? Row.MaxHosts : (short)0;
            MaxCompanies = Row != null ? Row.MaxCompanies : (short)0;
            MaxRelease = Row == null ? DateTime.MinValue : Web ? Row.WebMaxRelease : Row.DeskMaxRelease;
            Disabled = Row != null && Row.Disabled;
            DisableReason = Row != null ? Row.DisableReason : string.Empty;
            return Row != null ? Row.Code : string.Empty;
        }

        /// <summary>
        /// The modules of the configuration (web fragments or desktop modules), as the engine's
        /// plug-in builds them: with AddModulesFragments the list becomes the enabled stored modules
        /// (maxusers, allow, deny); for add-on configurations of a dealer, options are the modules
        /// of the dealer's other configurations for the same products (AddOptions adds them,
        /// CheckOptions flags any module that is neither an option nor NOTFORSALE as a bad option);
        /// BadVersion when the release of the version is after the configuration's maximum
        /// release (a version first seen gets today's release). The Modules element follows the list.
        /// </summary>
        private static void FillModules(bool Web, string ConfigurationCode, bool AddModulesFragments, bool AddOptions, bool CheckOptions, out bool BadOptions, string Version, DateTime MaxRelease, out bool BadVersion, XmlNode Configuration, ref List<K2ModuleFragment>? ModuleFragments, SqlConnection Connection, ILogger? Logger)
        {
            BadOptions = BadVersion = false;
            string sTable = Web ? "[DorreDorWebFragments]" : "[DorreDorDeskModules]";
            string sModule = Web ? "[WebFragment]" : "[DeskModule]";
            string sDealer = Web ? "[WebDealer]" : "[DeskDealer]";
            // A null list is replaced and handed back, so the caller always has a list after this
            // call.
            List<K2ModuleFragment> oFragments = ModuleFragments ?? new List<K2ModuleFragment>();
            ModuleFragments = oFragments;
            try
            {
                if (AddModulesFragments)
                {
                    // Every incoming fragment is first marked for removal, and stored modules and
                    // options clear the mark. The list thus ends as the stored modules plus
                    // options.
                    oFragments.ForEach(f => f.ToBeDeleted = true);
                    foreach (object?[] oRow in Rows("SELECT " + sModule + ", [MaxUsers], [DefaultAllow], [DefaultDeny] FROM " + sTable + " WHERE [ConfigurationGUID]=@Code AND " + m_Enabled, Connection, "@Code", ConfigurationCode, "@NoDate", m_NoDate))
                    {
                        string sName = Text(oRow[0]);
                        if (string.IsNullOrWhiteSpace(sName))
                        {
                            continue;
                        }
                        // A NULL MaxUsers stays null.
                        short? iMaxUsers = oRow[1] != null ? Convert.ToInt16(oRow[1]) : (short?)null;
                        K2ModuleFragment? oFragment = oFragments.FirstOrDefault(f => string.Compare(f.name, sName, true) == 0);
                        if (oFragment != null)
                        {
                            // A fragment already listed loses any limit when the stored MaxUsers
                            // is NULL or not positive, and loses its option flag; its allow and
                            // deny are not touched.
                            oFragment.maxusers = iMaxUsers > 0 ? iMaxUsers : null;
                            oFragment.option = null;
                            oFragment.ToBeDeleted = false;
                        }
                        else
                        {
                            oFragment = new K2ModuleFragment() { name = sName };
                            // A new fragment gets a limit for any non-zero MaxUsers, then allow,
                            // else deny, from the stored defaults: MaxUsers 5 with DefaultAllow
                            // '1' gives maxusers 5 and allow.
                            if (iMaxUsers != null && iMaxUsers != 0)
                            {
                                oFragment.maxusers = iMaxUsers;
                                if (Flag(oRow[2])) oFragment.allow = true;
                                else if (Flag(oRow[3])) oFragment.deny = true;
                            }
                            oFragments.Add(oFragment);
                        }
                    }
                }
                if (AddOptions || CheckOptions)
                {
                    // Options are modules of the dealer's other, non-add-on configurations that
                    // are neither server nor add-on modules, and whose product is a product of one
                    // of this configuration's modules. The query returns nothing unless this
                    // configuration has NFS '1' and a non-empty dealer.
                    string sOptions = "SELECT DISTINCT F." + sModule + " FROM [DorreDor] N " +
                        "INNER JOIN [DorreDor] C ON C." + sDealer + "=N." + sDealer + " " +
                        "INNER JOIN " + sTable + " F ON F.[ConfigurationGUID]=C.[ConfigurationGUID] " +
                        "INNER JOIN [EB_ProductsModules] M ON M.[MAModule]=F." + sModule + " " +
                        "WHERE N.[ConfigurationGUID]=@Code AND N.[NFS]='1' AND N." + sDealer + "<>'' AND (C.[NFS] IS NULL OR C.[NFS]<>'1') " +
                        "AND (M.[IsServer] IS NULL OR M.[IsServer]<>'1') AND (M.[IsNFS] IS NULL OR M.[IsNFS]<>'1') " +
                        "AND M.[Code] IN (SELECT P.[Code] FROM " + sTable + " NF INNER JOIN [EB_ProductsModules] P ON P.[MAModule]=NF." + sModule + " WHERE NF.[ConfigurationGUID]=@Code)";
                    foreach (object?[] oRow in Rows(sOptions, Connection, "@Code", ConfigurationCode))
                    {
                        string sName = Text(oRow[0]);
                        K2ModuleFragment? oFragment = oFragments.FirstOrDefault(f => string.Compare(f.name, sName, true) == 0);
                        // An option not yet listed is added only with both AddModulesFragments and
                        // AddOptions; with CheckOptions alone, listed fragments are only flagged.
                        if (oFragment == null && AddModulesFragments && AddOptions)
                        {
                            oFragment = new K2ModuleFragment() { name = sName };
                            oFragments.Add(oFragment);
                        }
                        if (oFragment != null)
                        {
                            oFragment.option = true;
                            oFragment.ToBeDeleted = false;
                        }
                    }
                }
                // Drops what neither the stored modules nor the options confirmed; fragments never
                // marked stay.
                oFragments.RemoveAll(f => f.ToBeDeleted);
                // Walks the list from the end and stops at the first problem, so at most one of
                // BadOptions and BadVersion is set. A BadOptions stop also skips the version
                // checks of the fragments not yet visited.
                for (int i = oFragments.Count - 1; i >= 0; i--)
                {
                    K2ModuleFragment oFragment = oFragments[i];
                    // Options and unnamed fragments are exempt from both checks.
                    if (oFragment.name == null || oFragment.option == true)
                    {
                        continue;
                    }
                    // With CheckOptions, every non-option must end in NOTFORSALE, compared without
                    // case: XNOTFORSALE passes, while X gives BadOptions.
                    if (CheckOptions && !oFragment.name.EndsWith("NOTFORSALE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        BadOptions = true;
                        break;
                    }
                    DateTime oRelease = DateTime.MinValue;
                    if (!string.IsNullOrWhiteSpace(Version))
                    {
                        // Stored versions carry "W " for web or "4 " for desktop, so Version 2.1
                        // on desktop is looked up as "4 2.1".
                        string sVersion = (Web ? "W " : "4 ") + Version;
                        // The release date of this module's product at that version; the first row
                        // is used.
                        object? oKnown = Rows("SELECT V.[ReleaseDate] FROM [EB_ProductsVersions] V INNER JOIN [EB_ProductsModules] M ON M.[Code]=V.[Code] WHERE M.[MAModule]=@Module AND V.[Version]=@Version", Connection, "@Module", oFragment.name, "@Version", sVersion).Select(r => r[0]).FirstOrDefault();
                        if (oKnown is DateTime)
                        {
                            oRelease = (DateTime)oKnown;
                        }
                        else
                        {
                            // An unknown version gets now as its release and is inserted for the
                            // module's product so later calls find it. When the module has no
                            // product, nothing is written and now is still used.
                            oRelease = DateTime.Now;
                            string sProduct = Rows("SELECT [Code] FROM [EB_ProductsModules] WHERE [MAModule]=@Module", Connection, "@Module", oFragment.name).Select(r => Text(r[0])).FirstOrDefault() ?? string.Empty;
                            if (!string.IsNullOrWhiteSpace(sProduct) && Execute("INSERT INTO [EB_ProductsVersions] ([Code], [Version], [ReleaseDate], [TBCreated], [TBModified], [TBCreatedID], [TBModifiedID]) VALUES (@Product, @Version, @Release, @Release, @Release, -1, -1)", Connection, "@Product", sProduct, "@Version", sVersion, "@Release", oRelease) != 1)
                            {
                                // A failed insert leaves MinValue, which makes the version bad
                                // whenever a release limit exists.
                                oRelease = DateTime.MinValue;
                            }
                        }
                    }
                    // Checked only with a release limit; then a missing Version, an unknown
                    // release or a release after the limit is bad. A limit at one month's end with
                    // a release in the next month gives BadVersion.
                    if (MaxRelease > DateTime.MinValue && (string.IsNullOrWhiteSpace(Version) || oRelease == DateTime.MinValue || oRelease > MaxRelease))
                    {
                        BadVersion = true;
                        break;
                    }
                }
            }
            catch (Exception Exception)
            {
                // The XML below is still synced after a logged failure, from whatever the list
                // holds.
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), Web ? nameof(FillWebFragments) : nameof(FillDeskModules), Exception);
            }
            XmlElement oModules = Child(Configuration, "Modules");
            // With AddModulesFragments, every child element of Modules (Module or Fragment) whose
            // name is not in the list is removed.
            foreach (XmlElement oModule in oModules.ChildNodes.OfType<XmlElement>().Where(e => AddModulesFragments && !oFragments.Any(f => string.Compare(f.name, Attribute(e, "name"), true) == 0)).ToList())
            {
                oModules.RemoveChild(oModule);
            }
            foreach (K2ModuleFragment oFragment in oFragments)
            {
                // An existing Module element is matched by name without case, else a new one is
                // appended.
                XmlElement oModule = Find(oModules, "Module", e => string.Compare(Attribute(e, "name"), oFragment.name, true) == 0) ?? Add(oModules, "Module", "name", oFragment.name);
                // Attributes are only set, never cleared, so a maxusers or allow already in the
                // request stays when the fragment has none.
                if (oFragment.maxusers != null) oModule.SetAttribute("maxusers", oFragment.maxusers.ToString());
                if (oFragment.allow == true) oModule.SetAttribute("allow", bool.TrueString);
                if (oFragment.deny == true) oModule.SetAttribute("deny", bool.TrueString);
                if (oFragment.option == true) oModule.SetAttribute("option", bool.TrueString);
            }
        }

        private static bool PingModules(string Table, string Module, string ConfigurationCode, DateTime Now, List<K2ModuleFragment>? ModuleFragments, SqlConnection Connection, ILogger? Logger)
        {
            try
            {
                // A null list pings nothing and returns true.
                foreach (K2ModuleFragment oFragment in ModuleFragments ?? new List<K2ModuleFragment>())
                {
                    // Options are skipped; a non-option with no enabled row in the configuration
                    // returns false at once, after the earlier ones were pinged.
                    if (oFragment.option != true && Execute("UPDATE " + Table + " SET [PingDate]=@Now, [TBModified]=@Now, [TBModifiedID]=-1 WHERE [ConfigurationGUID]=@Code AND " + Module + "=@Module AND " + m_Enabled, Connection, "@Code", ConfigurationCode, "@Module", oFragment.name, "@Now", Now, "@NoDate", m_NoDate) == 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception Exception)
            {
                // The log names the public method that matches the table passed in.
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), Table == "[DorreDorWebFragments]" ? nameof(PingWebFragments) : nameof(PingDeskModules), Exception);
            }
            return false;
        }

        private static bool Serials(string Query, string MethodName, string ConfigurationCode, DateTime Now, List<K2ModuleFragment>? ModuleFragments, SqlConnection Connection, ILogger? Logger)
        {
            try
            {
                foreach (K2ModuleFragment oSerial in ModuleFragments ?? new List<K2ModuleFragment>())
                {
                    // Each serial must touch exactly one row; a null list gives true.
                    if (Execute(Query, Connection, "@Code", ConfigurationCode, "@Serial", oSerial.name, "@Now", Now) != 1)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception Exception)
            {
                K2ServiceLog.LogException(null, Logger, nameof(K2Configuration), MethodName, Exception);
            }
            return false;
        }

        /// <summary>
        /// Command of the query with its parameters given as name, value pairs.
        /// </summary>
        private static SqlCommand Command(string Query, SqlConnection Connection, object?[] Parameters)
        {
            SqlCommand oSqlCommand = new SqlCommand(Query, Connection);
            // Parameters come as name, value pairs: a trailing name without a value is ignored,
            // and a null value goes as DBNull. AddWithValue infers each SQL type from the .NET
            // value.
            for (int i = 0; i + 1 < Parameters.Length; i += 2)
            {
                oSqlCommand.Parameters.AddWithValue((string)Parameters[i]!, Parameters[i + 1] ?? DBNull.Value);
            }
            return oSqlCommand;
        }

        /// <summary>
        /// All the rows of the query, read and closed (DBNull as null).
        /// </summary>
        private static List<object?[]> Rows(string Query, SqlConnection Connection, params object?[] Parameters)
        {
            List<object?[]> oRows = new List<object?[]>();
            // All rows are copied before the reader closes, which frees the shared connection for
            // the next command; without MARS a connection allows only one open reader.
            using (SqlCommand oSqlCommand = Command(Query, Connection, Parameters))
            using (SqlDataReader oReader = oSqlCommand.ExecuteReader())
            {
                while (oReader.Read())
                {
                    object?[] oRow = new object?[oReader.FieldCount];
                    for (int i = 0; i < oRow.Length; i++)
                    {
                        // DBNull becomes null, which Text turns into an empty string and
                        // ReadConfiguration detects for its defaults.
                        oRow[i] = oReader.IsDBNull(i) ? null : oReader.GetValue(i);
                    }
                    oRows.Add(oRow);
                }
            }
            return oRows;
        }

        private static int Execute(string Query, SqlConnection Connection, params object?[] Parameters)
        {
            using (SqlCommand oSqlCommand = Command(Query, Connection, Parameters))
            {
                // Returns the rows affected, which the Update, Ping and Serials methods compare
                // with 0 or 1.
                return oSqlCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Trimmed text, with null as empty, so padded nchar values compare as plain strings.
        /// </summary>
        private static string Text(object? Value) => Convert.ToString(Value)?.Trim() ?? string.Empty;

        /// <summary>
        /// Only "1" after trimming is true; "True" or "Y" are false.
        /// </summary>
        private static bool Flag(object? Value) => Text(Value) == "1";

        /// <summary>
        /// A blank on either side counts as the same ID; otherwise the IDs are compared without
        /// case.
        /// </summary>
        private static bool SameID(string Sent, string Stored) => string.IsNullOrWhiteSpace(Sent) || string.IsNullOrWhiteSpace(Stored) || string.Compare(Sent, Stored, true) == 0;

        private static string Attribute(XmlNode Node, string Name) => Node.Attributes?[Name]?.Value ?? string.Empty;

        /// <summary>
        /// The current attribute must be True in some casing; absent or any other text means not
        /// current.
        /// </summary>
        private static bool IsCurrent(XmlNode Node) => string.Compare(Attribute(Node, "current"), bool.TrueString, true) == 0;

        /// <summary>
        /// A null result of SelectNodes becomes an empty sequence.
        /// </summary>
        private static IEnumerable<XmlNode> Nodes(XmlNode Node, string XPath) => Node.SelectNodes(XPath)?.OfType<XmlNode>() ?? Enumerable.Empty<XmlNode>();

        /// <summary>
        /// The child element of the name, made when missing.
        /// </summary>
        private static XmlElement Child(XmlNode Node, string Name)
        {
            // The XPath is relative, so only a direct child with that name is found.
            XmlElement? oChild = Node.SelectSingleNode(Name) as XmlElement;
            if (oChild == null)
            {
                // OwnerDocument is dereferenced, so Node must belong to a document.
                oChild = Node.OwnerDocument!.CreateElement(Name);
                Node.AppendChild(oChild);
            }
            return oChild;
        }

        /// <summary>
        /// Only direct children with that name are searched; the first match, or null.
        /// </summary>
        private static XmlElement? Find(XmlNode Parent, string Name, Func<XmlElement, bool> Match) => Parent.SelectNodes(Name)?.OfType<XmlElement>().FirstOrDefault(Match);

        /// <summary>
        /// A new child element with the attributes given as name, value pairs.
        /// </summary>
        private static XmlElement Add(XmlNode Parent, string Name, params string[] Attributes)
        {
            XmlElement oElement = Parent.OwnerDocument!.CreateElement(Name);
            // Pairs of name and value; a trailing name without a value is ignored.
            for (int i = 0; i + 1 < Attributes.Length; i += 2)
            {
                oElement.SetAttribute(Attributes[i], Attributes[i + 1]);
            }
            Parent.AppendChild(oElement);
            return oElement;
        }

        /// <summary>
        /// Sets the attributes the element lacks to the stored values; with FillType.All a differing
        /// one keeps its value and gets the stored value in old&lt;name&gt;.
        /// </summary>
        private static void Complete(XmlElement Element, FillType Fill, params string[] Attributes)
        {
            for (int i = 0; i + 1 < Attributes.Length; i += 2)
            {
                string sValue = Element.GetAttribute(Attributes[i]);
                // A missing or empty attribute counts as lacking and takes the stored value, even
                // an empty one.
                if (string.IsNullOrEmpty(sValue))
                {
                    Element.SetAttribute(Attributes[i], Attributes[i + 1]);
                }
                else if (Fill == FillType.All && sValue != Attributes[i + 1])
                {
                    // With FillType.All, an ID of A against a stored B gives oldID B; under
                    // OnlyMissing nothing changes.
                    Element.SetAttribute("old" + Attributes[i], Attributes[i + 1]);
                }
            }
        }
        #endregion
    }
}
