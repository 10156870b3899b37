/*
 * Serves a remote configuration API. Each POST action URL-decodes the request and decrypts it with
 * a token. It then resolves a configuration code from the web key, desk key or module serials in
 * the request, and works against the configuration SQL database through K2Configuration.
 * GetConfiguration fills the request node from storage and returns it annotated.
 * UpdateConfiguration inserts or updates the stored configuration and its add-ons, user info,
 * hosts and companies, then may email. VerifyConfiguration refreshes timestamps, checks limits and
 * returns a Verified element, then may email. Each response is a root element named after the
 * action, holding encrypted text and URL-encoded, or an empty string when the token is rejected.
 */
using Microsoft.AspNetCore.Mvc;

using System;
using System.Net.NetworkInformation;
using System.Xml;
using System.Threading.Tasks;
using System.Text;
using System.Collections.Generic;
using System.Net.Mail;
using System.Collections.Specialized;
using System.Globalization;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Data.SqlClient;
using Microsoft.AspNetCore.Builder;
using System.Globalization;
using System.Web;

using K2Data;

namespace K2_ServerAPI.Controllers
{
    /// <summary>
    /// The [controller] token becomes the class name, so the actions answer at
    /// api/RemoteConfig/token, api/RemoteConfig/getconfiguration,
    /// api/RemoteConfig/updateconfiguration and api/RemoteConfig/verifyconfiguration. The class
    /// declares no fields of its own. Every action reads m_Logger and m_Settings from the base
    /// class, and each POST action opens and closes its own SQL connection. Apart from
    /// m_Settings.email, which the two emailing actions lock before use, nothing here is carried
    /// between requests.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class RemoteConfig : K2ControllerBase
    {

        /// <summary>
        /// Hands the logger and the settings to the base class, where the actions read them as
        /// m_Logger and m_Settings. The POST actions still test m_Settings and its requests and
        /// RemoteConfig sections for null. When any of these is missing they return an empty
        /// string, so incomplete settings give empty responses from those actions.
        /// </summary>
        public RemoteConfig(Microsoft.Extensions.Logging.ILogger<ControllerBase> Logger, IOptions<K2SettingsAPI> Settings) : base(Logger, Settings) { }

        /// <summary>
        /// Answers GET api/RemoteConfig/token with a token built by the Tokens helper from the
        /// Tokens.token request settings. The POST actions instead work from the RemoteConfig
        /// request settings.
        /// </summary>
        [HttpGet("token")]
        public string GetToken(string Address)
        {
            // The warning is written on every call, before the token is produced, so each use of
            // this endpoint leaves a log entry.
            K2ServiceLog.LogWarning(null, m_Logger, GetType().Name, nameof(GetToken), "Call to an obsolete API to be removed!");
            // HttpContext?.Connection yields null instead of throwing when no HttpContext is
            // attached to the controller, and that null is what the Tokens helper then receives.
            return new Tokens(m_Logger, m_Settings).GetTokenFor(m_Settings.requests.Tokens.token, "Tokens.token", HttpContext?.Connection, true);
        }

        /// <summary>
        /// Returns the stored configuration matching the serials or keys in an encrypted request.
        /// The decrypted node is enriched in place by the Fill calls, gains the code, NFS,
        /// newConfiguration, maxHosts, maxCompanies and disabled attributes where they apply, and
        /// is encrypted back with the same token. Validation failures are logged as cfgInvalid, but
        /// the node is still encrypted and returned, just without a code. Only a decryption failure
        /// or a missing connection leaves the root element empty.
        /// </summary>
        [HttpPost("getconfiguration")]
        public string GetConfiguration(string Token, [FromBody] string Request)
        {
            // Stays empty, and is returned as such, when the settings sections are missing or the
            // token is rejected; every other path replaces it with the URL-encoded result
            // document.
            string sResult = string.Empty;
            if (m_Settings != null && m_Settings.requests != null && m_Settings.requests.RemoteConfig != null)
            {
                // With no token in the query, HasValid supplies the token from the
                // getconfiguration request settings; with one, IsValid checks it against the same
                // settings. Either way, an empty or whitespace Token afterwards means rejection.
                if (string.IsNullOrWhiteSpace(Token))
                {
                    Token = HasValid(m_Settings.requests.RemoteConfig.getconfiguration, "RemoteConfig.getconfiguration");
                }
                else if (!IsValid(Token, m_Settings.requests.RemoteConfig.getconfiguration, "RemoteConfig.getconfiguration"))
                {
                    // Blanking the token sends a rejected caller to the same empty-string response
                    // as a caller whose settings are missing, so the two cases look alike from
                    // outside and no decryption is attempted.
                    Token = string.Empty;
                }
                if (!string.IsNullOrWhiteSpace(Token))
                {
                    XmlDocument oResult = new XmlDocument();
                    if (oResult != null)
                    {
                        // The root element is named after the action and added before decryption,
                        // so even a request that cannot be decrypted gets a well-formed empty root
                        // back rather than an empty string.
                        oResult.AppendChild(oResult.CreateElement("RemoteConfig.getconfiguration"));
                        XmlNode? oConfiguration = null;
                        // The body arrives URL-encoded, matching the URL-encoding of the response
                        // at the end. A decryption exception is logged and swallowed, leaving
                        // oConfiguration null and the response as the bare root element.
                        try { oConfiguration = K2Crypt.DecryptRequest(HttpUtility.UrlDecode(Request), Token, null, m_Logger); }
                        catch (Exception Exception) { K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(GetConfiguration), Exception); }
                        if (oConfiguration != null)
                        {
                            // Attributes added to the request node must be created by the document
                            // that owns it, because XmlDocument rejects nodes created by another
                            // document. oRequest is kept for those CreateAttribute calls, while
                            // oResult only carries the encrypted text.
                            XmlDocument? oRequest = oConfiguration.OwnerDocument;
                            XmlAttributeCollection? oAttributeCollection = oConfiguration.Attributes;
                            if (oRequest != null && oAttributeCollection != null)
                            {
                                if (m_Settings.configsql != null)
                                {
                                    // Without configsql, or when no connection comes back, nothing
                                    // below runs and the response is again the bare root element.
                                    // The connection is opened right after this check and closed
                                    // only once every K2Configuration call that receives it has
                                    // finished.
                                    SqlConnection? oConnection = m_Settings.configsql.NewSQLConnection(null, m_Logger);
                                    if (oConnection != null)
                                    {
                                        oConnection.Open();

                                        // The version attribute is optional; when it is missing,
                                        // an empty string goes to the Fill calls and into the
                                        // bad-version message.
                                        string sRequestedVersion = string.Empty;
                                        XmlAttribute? oRequestedVersion = oAttributeCollection["version"];
                                        if (oRequestedVersion != null)
                                        {
                                            sRequestedVersion = oRequestedVersion.Value;
                                        }

                                        // These results start at their defaults so the attribute
                                        // stage after the connection closes can run even when
                                        // validation fails. With all defaults, no code, NFS,
                                        // newConfiguration, maxHosts, maxCompanies or disabled
                                        // attribute is added. The node is then returned as
                                        // decrypted, apart from anything GetSerials changed
                                        // through its ref parameter.
                                        bool bNewConfiguration = false;
                                        bool bBadVersion = false;
                                        bool bBadOption = false;
                                        bool bDisabled = false;
                                        short iMaxHosts = 0;
                                        short iMaxCompanies = 0;
                                        string sConfiguration = string.Empty;
                                        string sConfigurationDisabled = string.Empty;
                                        // A valid request needs at least one User/Info, one
                                        // Hosts/Address and one Companies/Database element. For
                                        // example, a request with users and hosts but no
                                        // Companies/Database child is logged as cfgInvalid and
                                        // returned without a code.
                                        XmlNodeList? oUserInfo = oConfiguration.SelectNodes("User/Info");
                                        XmlNodeList? oHostAddresses = oConfiguration.SelectNodes("Hosts/Address");
                                        XmlNodeList? oCompanyDatabases = oConfiguration.SelectNodes("Companies/Database");
                                        bool bForAddOn = false;
                                        if (oUserInfo != null && oUserInfo.Count > 0 && oHostAddresses != null && oHostAddresses.Count > 0 && oCompanyDatabases != null && oCompanyDatabases.Count > 0)
                                        {
                                            List<K2ModuleFragment>? oModuleFragments = null;
                                            string sAddonsWebSerial = string.Empty;
                                            string sAddonsWebKey = string.Empty;
                                            string sAddonsDeskKey = string.Empty;
                                            // GetSerials receives the node by ref and outputs the
                                            // module fragments, the web serial and key, the desk
                                            // key and the add-on flag. A false result is logged as
                                            // cfgInvalid like the other failed checks, so the log
                                            // message alone does not tell which check failed.
                                            if (K2Configuration.GetSerials(ref oConfiguration, out oModuleFragments, out sAddonsWebSerial, out sAddonsWebKey, out sAddonsDeskKey, out bForAddOn))
                                            {
                                                // At least one source must be present: a non-empty
                                                // fragment list, a desk key or a web key; otherwise
                                                // the configuration is logged as invalid.
                                                if ((oModuleFragments != null && oModuleFragments.Count > 0) || !string.IsNullOrWhiteSpace(sAddonsDeskKey) || !string.IsNullOrWhiteSpace(sAddonsWebKey))
                                                {
                                                    DateTime oConfigurationExpiry = DateTime.MinValue;
                                                    bool bAnnotated = false;

                                                    // The code is resolved from one source only, in a
                                                    // fixed priority: web key first, then desk key, then
                                                    // module fragments. A request carrying both a web
                                                    // key and fragments resolves through the web
                                                    // subscription alone. Only the fragment path can
                                                    // report a new configuration. The key paths leave
                                                    // bNewConfiguration false but supply the expiry and
                                                    // the limits.
                                                    if (!string.IsNullOrWhiteSpace(sAddonsWebKey))
                                                    {
                                                        sConfiguration = K2Configuration.GetConfigurationCodeFromWebSubscription(ref sAddonsWebSerial, ref sAddonsWebKey, out bForAddOn, out iMaxHosts, out iMaxCompanies, out oConfigurationExpiry, out bDisabled, out sConfigurationDisabled, oConnection, m_Logger);
                                                    }
                                                    else if (!string.IsNullOrWhiteSpace(sAddonsDeskKey))
                                                    {
                                                        sConfiguration = K2Configuration.GetConfigurationCodeFromConfigurationKey(sAddonsDeskKey, out bForAddOn, out iMaxHosts, out iMaxCompanies, out oConfigurationExpiry, out bDisabled, out sConfigurationDisabled, oConnection, m_Logger);
                                                    }
                                                    else if (oModuleFragments != null)
                                                    {
                                                        sConfiguration = K2Configuration.oldGetConfigurationCodeFromSerials(oModuleFragments, bForAddOn, out bNewConfiguration, out iMaxHosts, out iMaxCompanies, out bDisabled, out sConfigurationDisabled, oConnection, m_Logger);
                                                    }
                                                    // A new configuration goes on even without a code;
                                                    // otherwise an empty code means nothing matched and
                                                    // cfgInvalid is logged.
                                                    if (bNewConfiguration || !string.IsNullOrWhiteSpace(sConfiguration))
                                                    {
                                                        string sLocalEulaLang;
                                                        // FillType.All asks for the user data to be filled
                                                        // from storage. The changed-information flag it returns is not
                                                        // used further in this action.
                                                        K2Configuration.FillUserInfo(sConfiguration, K2Configuration.FillType.All, ref oConfiguration, oConnection, m_Logger, out bAnnotated, null, true, m_Settings.emailactivations, false, out sLocalEulaLang);
                                                        // Add-ons, hosts and companies are filled only for
                                                        // an existing configuration; a new one gets just the
                                                        // user info from the call above.
                                                        if (!bNewConfiguration)
                                                        {
                                                            // The add-on fill follows the key that is present:
                                                            // FillWebFragments for a web key, FillDeskModules
                                                            // for a desk key, neither on the fragment path. Both
                                                            // report a bad requested version and bad options
                                                            // through out flags.
                                                            if (!string.IsNullOrWhiteSpace(sAddonsWebKey))
                                                            {
                                                                K2Configuration.FillWebFragments(sConfiguration, true, bForAddOn, false, out bBadOption, sRequestedVersion, oConfigurationExpiry, out bBadVersion, ref oConfiguration, ref oModuleFragments, oConnection, m_Logger);
                                                            }
                                                            if (!string.IsNullOrWhiteSpace(sAddonsDeskKey))
                                                            {
                                                                K2Configuration.FillDeskModules(sConfiguration, true, bForAddOn, false, out bBadOption, sRequestedVersion, oConfigurationExpiry, out bBadVersion, ref oConfiguration, ref oModuleFragments, oConnection, m_Logger);
                                                            }
                                                            // Bad version and bad options are logged here and
                                                            // also turned into the disabled attribute below, so
                                                            // the client receives the same text that is logged.
                                                            if (bBadVersion)
                                                            {
                                                                K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(GetConfiguration), K2Translate.badVersion(sRequestedVersion, sConfiguration));
                                                            }
                                                            if (bBadOption)
                                                            {
                                                                K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(GetConfiguration), K2Translate.badOptions(sConfiguration));
                                                            }
                                                            // Hosts and companies are filled with FillType.All,
                                                            // as the user info was, after the add-on fill has
                                                            // run.
                                                            K2Configuration.FillHostAddresses(sConfiguration, K2Configuration.FillType.All, true, ref oConfiguration, oConnection, m_Logger);
                                                            K2Configuration.FillCompanyDatabases(sConfiguration, K2Configuration.FillType.All, ref oConfiguration, oConnection, m_Logger);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Reached when no code was resolved and the
                                                        // configuration is not new.
                                                        K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(GetConfiguration), K2Translate.cfgInvalid());
                                                    }
                                                }
                                                else
                                                {
                                                    // Reached when GetSerials succeeded but found no
                                                    // fragments and neither key.
                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(GetConfiguration), K2Translate.cfgInvalid());
                                                }
                                            }
                                            else
                                            {
                                                // Reached when GetSerials reports failure.
                                                K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(GetConfiguration), K2Translate.cfgInvalid());
                                            }
                                        }
                                        else
                                        {
                                            // Reached when any of the three required element lists
                                            // is missing or empty.
                                            K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(GetConfiguration), K2Translate.cfgInvalid());
                                        }

                                        // The connection is closed before the response attributes
                                        // are built, since those use only values already gathered.
                                        oConnection.Close();

                                        // Each attribute is appended only when its value differs
                                        // from the default, so a missing attribute means empty,
                                        // false or zero. For example, a stored maximum of 0 and an
                                        // unset maximum both produce no maxHosts attribute, while
                                        // a maximum of -1 is written as "-1".
                                        if (!string.IsNullOrWhiteSpace(sConfiguration))
                                        {
                                            XmlAttribute oConfigurationCode = oRequest.CreateAttribute("code");
                                            oConfigurationCode.Value = sConfiguration;
                                            oAttributeCollection.Append(oConfigurationCode);
                                        }
                                        if (bForAddOn)
                                        {
                                            XmlAttribute oConfigurationForNFS = oRequest.CreateAttribute("NFS");
                                            // bool.ToString gives "True", the same spelling used
                                            // for newConfiguration below.
                                            oConfigurationForNFS.Value = true.ToString();
                                            oAttributeCollection.Append(oConfigurationForNFS);
                                        }
                                        if (bNewConfiguration)
                                        {
                                            XmlAttribute oNewConfiguration = oRequest.CreateAttribute("newConfiguration");
                                            oNewConfiguration.Value = bNewConfiguration.ToString();
                                            oAttributeCollection.Append(oNewConfiguration);
                                        }
                                        if (iMaxHosts != 0)
                                        {
                                            XmlAttribute oMaxHosts = oRequest.CreateAttribute("maxHosts");
                                            oMaxHosts.Value = iMaxHosts.ToString();
                                            oAttributeCollection.Append(oMaxHosts);
                                        }
                                        if (iMaxCompanies != 0)
                                        {
                                            XmlAttribute oMaxCompanies = oRequest.CreateAttribute("maxCompanies");
                                            oMaxCompanies.Value = iMaxCompanies.ToString();
                                            oAttributeCollection.Append(oMaxCompanies);
                                        }
                                        // The disabled text follows a fixed precedence: a bad
                                        // version wins over bad options, which win over a plain
                                        // disabled flag. The stored disable reason is used only
                                        // when the configuration is disabled, the version and
                                        // options are fine and the reason is not blank. For
                                        // example, a disabled configuration with reason text and a
                                        // bad version yields the badVersion message, not the
                                        // reason. The non-short-circuit | operators evaluate every
                                        // operand, which has no effect here since none has side
                                        // effects.
                                        if ((bDisabled | bBadVersion | bBadOption))
                                        {
                                            XmlAttribute oConfigurationDisabled = oRequest.CreateAttribute("disabled");
                                            if (string.IsNullOrWhiteSpace(sConfigurationDisabled) | bBadVersion | bBadOption)
                                            {
                                                if (bBadVersion)
                                                {
                                                    oConfigurationDisabled.Value = K2Translate.badVersion(sRequestedVersion, sConfiguration);
                                                }
                                                else if (bBadOption)
                                                {
                                                    oConfigurationDisabled.Value = K2Translate.badOptions(sConfiguration);
                                                }
                                                else
                                                {
                                                    oConfigurationDisabled.Value = K2Translate.cfgDisabled(sConfiguration);
                                                }
                                            }
                                            else
                                            {
                                                oConfigurationDisabled.Value = sConfigurationDisabled;
                                            }
                                            oAttributeCollection.Append(oConfigurationDisabled);
                                        }
                                        // The whole request node, now carrying its attributes and
                                        // filled children, is encrypted with the caller's token
                                        // and becomes the root's text. An encryption exception is
                                        // logged and leaves the root empty.
                                        if (oResult.DocumentElement != null)
                                        {
                                            try { oResult.DocumentElement.InnerText = K2Crypt.EncryptNode(oConfiguration, Token, null, m_Logger); }
                                            catch (Exception Exception) { K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(GetConfiguration), Exception); }
                                        }
                                    }
                                }
                            }
                        }
                        // The outer XML is URL-encoded, so the caller URL-decodes it before
                        // reading the root element and decrypting its text.
                        sResult = HttpUtility.UrlEncode(oResult.OuterXml);
                    }
                }
            }
            return sResult;
        }

        /// <summary>
        /// Records a configuration reported by a client. After the same decryption and serial
        /// checks as GetConfiguration, it rejects disabled configurations and those over their host
        /// or company limits. It then inserts a row for a new configuration or updates the existing
        /// one, and updates add-ons, user info, hosts and companies in that order. Each step runs
        /// only if all earlier ones succeeded. Only full success produces an encrypted response,
        /// with version, code, host and company attributes, followed by an optional email.
        /// </summary>
        [HttpPost("updateconfiguration")]
        public string UpdateConfiguration(string Token, string Service, [FromBody] string Request)
        {
            string sResult = string.Empty;
            if (m_Settings != null && m_Settings.requests != null && m_Settings.requests.RemoteConfig != null)
            {
                // Service is the label stored in the PingService column. It defaults to "APIs",
                // gains " tk" when the caller passed a token and " sn" on the fragment path. For
                // example, no Service, a valid token and module serials give "APIs tk sn".
                if (string.IsNullOrWhiteSpace(Service))
                {
                    Service = "APIs";
                }
                if (string.IsNullOrWhiteSpace(Token))
                {
                    // Token handling matches GetConfiguration but uses the updateconfiguration
                    // request settings. The " tk" suffix is added only when a token was passed; if
                    // that token fails IsValid, the action ends with an empty string anyway.
                    Token = HasValid(m_Settings.requests.RemoteConfig.updateconfiguration, "RemoteConfig.updateconfiguration");
                }
                else
                {
                    Service += " tk";
                    if (!IsValid(Token, m_Settings.requests.RemoteConfig.updateconfiguration, "RemoteConfig.updateconfiguration"))
                    {
                        Token = string.Empty;
                    }
                }
                if (!string.IsNullOrWhiteSpace(Token))
                {
                    XmlDocument oResult = new XmlDocument();
                    if (oResult != null)
                    {
                        oResult.AppendChild(oResult.CreateElement("RemoteConfig.updateconfiguration"));
                        XmlNode? oConfiguration = null;
                        try { oConfiguration = K2Crypt.DecryptRequest(HttpUtility.UrlDecode(Request), Token, null, m_Logger); }
                        catch (Exception Exception) { K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), Exception); }
                        // Here a decryption failure and missing configsql are tested together;
                        // either one leaves the response as the bare root element.
                        if (oConfiguration != null && m_Settings.configsql != null)
                        {
                            XmlDocument? oRequest = oConfiguration.OwnerDocument;
                            XmlAttributeCollection? oAttributeCollection = oConfiguration.Attributes;
                            // The connection object is created before the null checks on the
                            // document and attributes, but it is opened only when all three are
                            // available.
                            SqlConnection? oConnection = m_Settings.configsql.NewSQLConnection(null, m_Logger);
                            if (oRequest != null && oAttributeCollection != null && oConnection != null)
                            {
                                oConnection.Open();

                                string sRequestedVersion = string.Empty;
                                XmlAttribute? oRequestedVersion = oAttributeCollection["version"];
                                if (oRequestedVersion != null)
                                {
                                    sRequestedVersion = oRequestedVersion.Value;
                                }

                                // sConfiguration is cleared by the limit checks below. sHost and
                                // sCompany are filled by UpdateHostAddresses and
                                // UpdateCompanyDatabases and echoed in the response.
                                string sConfiguration = string.Empty;
                                string sHost = string.Empty;
                                string sCompany = string.Empty;

                                XmlNodeList? oUserInfo = oConfiguration.SelectNodes("User/Info");
                                XmlNodeList? oHostAddresses = oConfiguration.SelectNodes("Hosts/Address");
                                XmlNodeList? oCompanyDatabases = oConfiguration.SelectNodes("Companies/Database");
                                // Same three required lists as GetConfiguration. Unlike there, a
                                // failure here leaves the response as the bare root element, since
                                // this action encrypts only after full success.
                                if (oUserInfo != null && oUserInfo.Count > 0 && oHostAddresses != null && oHostAddresses.Count > 0 && oCompanyDatabases != null && oCompanyDatabases.Count > 0)
                                {
                                    bool bForAddOn = false;
                                    List<K2ModuleFragment>? oModuleFragments = null;
                                    string sAddonsWebSerial = string.Empty;
                                    string sAddonsWebKey = string.Empty;
                                    string sAddonsDeskKey = string.Empty;
                                    if (K2Configuration.GetSerials(ref oConfiguration, out oModuleFragments, out sAddonsWebSerial, out sAddonsWebKey, out sAddonsDeskKey, out bForAddOn))
                                    {
                                        if ((oModuleFragments != null && oModuleFragments.Count > 0) || !string.IsNullOrWhiteSpace(sAddonsDeskKey) || !string.IsNullOrWhiteSpace(sAddonsWebKey))
                                        {
                                            bool bNewConfiguration = false;
                                            short iMaxHosts = 0;
                                            short iMaxCompanies = 0;
                                            bool bBadVersion = false;
                                            bool bBadOption = false;
                                            bool bDisabled = false;
                                            bool bAnnotated = false;
                                            DateTime oConfigurationExpiry = DateTime.MinValue;
                                            string sConfigurationDisabled = string.Empty;

                                            // Same priority as GetConfiguration: web key, then
                                            // desk key, then fragments. Only the fragment path
                                            // adds " sn" to the Service label, and only that path
                                            // can report a new configuration.
                                            if (!string.IsNullOrWhiteSpace(sAddonsWebKey))
                                            {
                                                sConfiguration = K2Configuration.GetConfigurationCodeFromWebSubscription(ref sAddonsWebSerial, ref sAddonsWebKey, out bForAddOn, out iMaxHosts, out iMaxCompanies, out oConfigurationExpiry, out bDisabled, out sConfigurationDisabled, oConnection, m_Logger);
                                            }
                                            else if (!string.IsNullOrWhiteSpace(sAddonsDeskKey))
                                            {
                                                sConfiguration = K2Configuration.GetConfigurationCodeFromConfigurationKey(sAddonsDeskKey, out bForAddOn, out iMaxHosts, out iMaxCompanies, out oConfigurationExpiry, out bDisabled, out sConfigurationDisabled, oConnection, m_Logger);
                                            }
                                            else if (oModuleFragments != null)
                                            {
                                                Service += " sn";
                                                sConfiguration = K2Configuration.oldGetConfigurationCodeFromSerials(oModuleFragments, bForAddOn, out bNewConfiguration, out iMaxHosts, out iMaxCompanies, out bDisabled, out sConfigurationDisabled, oConnection, m_Logger);
                                            }
                                            if (bNewConfiguration || !string.IsNullOrWhiteSpace(sConfiguration))
                                            {
                                                // Rejections run in order: disabled first, then too
                                                // many hosts, then too many companies. A negative
                                                // maximum turns its check off. Because at least one
                                                // host and one company are required above, a maximum
                                                // of 0 always rejects. For example, iMaxHosts 2 with
                                                // three Hosts/Address elements logs cfgMaxHost and
                                                // clears the code, so nothing is written and the
                                                // response stays the bare root element.
                                                if (bDisabled)
                                                {
                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.cfgDisabled(sConfiguration));
                                                    sConfiguration = string.Empty;
                                                }
                                                else if (oHostAddresses.Count > iMaxHosts && iMaxHosts >= 0)
                                                {
                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.cfgMaxHost(iMaxHosts, sConfiguration));
                                                    sConfiguration = string.Empty;
                                                }
                                                else if (oCompanyDatabases.Count > iMaxCompanies && iMaxCompanies >= 0)
                                                {
                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.cfgMaxCompany(iMaxCompanies, sConfiguration));
                                                    sConfiguration = string.Empty;
                                                }
                                                else
                                                {
                                                    // bUpdateVerified starts true, and each write step
                                                    // below runs only while it stays true. The first
                                                    // failure therefore stops the chain and suppresses
                                                    // both the response and the email.
                                                    bool bUpdateVerified = true;

                                                    // The EULA language comes from FillUserInfo. That
                                                    // call is skipped for a new configuration, so the
                                                    // email texts are then translated with an empty
                                                    // language.
                                                    string sLocalEulaLang = string.Empty;
                                                    // user info
                                                    if (!bNewConfiguration)
                                                    {
                                                        // The existing configuration's user info is filled
                                                        // with FillType.OnlyMissing, where the other two
                                                        // actions use FillType.All, and bAnnotated from it
                                                        // is not read in this action.
                                                        K2Configuration.FillUserInfo(sConfiguration, K2Configuration.FillType.OnlyMissing, ref oConfiguration, oConnection, m_Logger, out bAnnotated, null, false, m_Settings.emailactivations, true, out sLocalEulaLang);
                                                        // add-ons
                                                        if (!string.IsNullOrWhiteSpace(sAddonsWebKey))
                                                        {
                                                            // As in GetConfiguration, the add-on fill follows
                                                            // whichever key is present and reports a bad version
                                                            // and bad options through out flags.
                                                            K2Configuration.FillWebFragments(sConfiguration, true, false, bForAddOn, out bBadOption, sRequestedVersion, oConfigurationExpiry, out bBadVersion, ref oConfiguration, ref oModuleFragments, oConnection, m_Logger);
                                                        }
                                                        if (!string.IsNullOrWhiteSpace(sAddonsDeskKey))
                                                        {
                                                            K2Configuration.FillDeskModules(sConfiguration, true, false, bForAddOn, out bBadOption, sRequestedVersion, oConfigurationExpiry, out bBadVersion, ref oConfiguration, ref oModuleFragments, oConnection, m_Logger);
                                                        }
                                                        if (bBadVersion)
                                                        {
                                                            K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.badVersion(sRequestedVersion, sConfiguration));
                                                        }
                                                        if (bBadOption)
                                                        {
                                                            K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.badOptions(sConfiguration));
                                                        }
                                                        // Hosts and companies also use FillType.OnlyMissing;
                                                        // the host fill's third argument is false here and
                                                        // true in the other two actions.
                                                        K2Configuration.FillHostAddresses(sConfiguration, K2Configuration.FillType.OnlyMissing, false, ref oConfiguration, oConnection, m_Logger);
                                                        K2Configuration.FillCompanyDatabases(sConfiguration, K2Configuration.FillType.OnlyMissing, ref oConfiguration, oConnection, m_Logger);
                                                    }
                                                    // A bad version or bad options skips every write.
                                                    // The stored configuration is left untouched, the
                                                    // response is the bare root element, and the reason
                                                    // appears only in the log lines above.
                                                    if (!bBadVersion && !bBadOption)
                                                    {
                                                        // The three lists are queried again because the Fill
                                                        // calls may have changed the node, so the Update
                                                        // calls below receive the node's current children.
                                                        oUserInfo = oConfiguration.SelectNodes("User/Info");
                                                        oHostAddresses = oConfiguration.SelectNodes("Hosts/Address");
                                                        oCompanyDatabases = oConfiguration.SelectNodes("Companies/Database");

                                                        if (bNewConfiguration)
                                                        {
                                                            // A new configuration gets a fresh uppercased GUID
                                                            // as its code. It is inserted as ConfigurationGUID
                                                            // and returned in the code attribute, which is how
                                                            // the client learns it.
                                                            sConfiguration = Guid.NewGuid().ToString().ToUpper();
                                                        }

                                                        // Despite its name, this holds the current local
                                                        // time, used as the created and modified timestamps
                                                        // and passed to every Ping and Update call below.
                                                        // The millisecond part is subtracted, so
                                                        // 10:15:30.750 becomes 10:15:30.000; the "s" format
                                                        // used in the SQL text carries no fraction anyway.
                                                        DateTime oConfigurationExpiryDateTime = DateTime.Now;
                                                        oConfigurationExpiryDateTime = oConfigurationExpiryDateTime.AddMilliseconds(-oConfigurationExpiryDateTime.Millisecond);
                                                        // configuration
                                                        if (bNewConfiguration)
                                                        {
                                                            // The insert binds only the GUID and the Service
                                                            // label as parameters; all other values are built
                                                            // into the text. NFS is 1 or 0 from bForAddOn, and
                                                            // the maxima use invariant formatting. TBCreated and
                                                            // TBModified both get the same timestamp in the
                                                            // sortable yyyy-MM-ddTHH:mm:ss form, and both ID
                                                            // columns get -1. For example, an add-on
                                                            // configuration allowing 3 hosts and 2 companies
                                                            // starts its values with @ConfigurationGUID, 1, 3,
                                                            // 2.
                                                            string sConfigurationQuery = "INSERT INTO DorreDor (" +
                                                                "[ConfigurationGUID], [NFS], [MaxHosts], [MaxCompanies], [ConfigurationValidityMinH], [ConfigurationValidityMaxH], " +
                                                                "[TBCreated], [TBModified], [TBCreatedID], [TBModifiedID], [IsDisabled], [DisableReason], " +
                                                                "[WebInstance], [WebSubscription], [WebCustomer], [WebDealer], [WebVersion], [WebMaxRelease], " +
                                                                "[DeskConfiguration], [DeskCustomer], [DeskDealer], [DeskServerSerial], [DeskVersion], [DeskMaxRelease]" +
                                                                ", [PingService], [Annotations]" +
                                                                ") VALUES(@ConfigurationGUID, " +
                                                                (bForAddOn ? "1" : "0") + ", " +
                                                                iMaxHosts.ToString(NumberFormatInfo.InvariantInfo) + ", " +
                                                                iMaxCompanies.ToString(NumberFormatInfo.InvariantInfo) + ", " +
                                                                "150, 350, " +
                                                                "'" + oConfigurationExpiryDateTime.ToString("s", DateTimeFormatInfo.InvariantInfo) + "', " +
                                                                "'" + oConfigurationExpiryDateTime.ToString("s", DateTimeFormatInfo.InvariantInfo) + "', -1, -1, " +
                                                                "'0', '', '', '', '', '', '', '17991231', " +
                                                                "'', '', '', '', '', '17991231', " +
                                                                "@PingService, '')";
                                                            try
                                                            {
                                                                SqlCommand oSqlCommand = new SqlCommand(sConfigurationQuery, oConnection);
                                                                oSqlCommand.Parameters.AddWithValue("@ConfigurationGUID", sConfiguration);
                                                                oSqlCommand.Parameters.AddWithValue("@PingService", Service);
                                                                // Exactly one affected row counts as success. Any
                                                                // other count, or an exception, is logged and stops
                                                                // the remaining steps.
                                                                if (oSqlCommand.ExecuteNonQuery() != 1)
                                                                {
                                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.newCfgFailed(sConfiguration));
                                                                    bUpdateVerified = false;
                                                                }
                                                            }
                                                            catch (Exception Exception)
                                                            {
                                                                K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), Exception);
                                                                bUpdateVerified = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // The version column updated depends on the key in
                                                            // use: WebVersion for a web key, DeskVersion for a
                                                            // desk key, and none on the fragment path or when no
                                                            // version was requested. For example, a requested
                                                            // version with a desk key gives SET
                                                            // [TBModified]='…', [TBModifiedID]=-1,
                                                            // [PingService]=@PingService, [DeskVersion]=@Version
                                                            // WHERE [ConfigurationGUID]=@ConfigurationGUID. The
                                                            // space ending each branch keeps WHERE apart from
                                                            // the previous clause.
                                                            string sConfigurationQuery = "UPDATE [DorreDor] " +
                                                                "SET [TBModified]='" + oConfigurationExpiryDateTime.ToString("s", DateTimeFormatInfo.InvariantInfo) + "', [TBModifiedID]=-1, [PingService]=@PingService" +
                                                                (!string.IsNullOrWhiteSpace(sRequestedVersion) ?
                                                                (!string.IsNullOrWhiteSpace(sAddonsWebKey) ? ", [WebVersion]=@Version " :
                                                                (!string.IsNullOrWhiteSpace(sAddonsDeskKey) ? ", [DeskVersion]=@Version " :
                                                                " ")) :
                                                                " ") +
                                                                "WHERE [ConfigurationGUID]=@ConfigurationGUID";
                                                            try
                                                            {
                                                                SqlCommand oSqlCommand = new SqlCommand(sConfigurationQuery, oConnection);
                                                                oSqlCommand.Parameters.AddWithValue("@PingService", Service);
                                                                // @Version is bound on every path, including those
                                                                // whose query text does not reference it.
                                                                oSqlCommand.Parameters.AddWithValue("@Version", sRequestedVersion ?? string.Empty);
                                                                oSqlCommand.Parameters.AddWithValue("@ConfigurationGUID", sConfiguration);
                                                                if (oSqlCommand.ExecuteNonQuery() != 1)
                                                                {
                                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.updateCfgFailed(sConfiguration));
                                                                    bUpdateVerified = false;
                                                                }
                                                            }
                                                            catch (Exception Exception)
                                                            {
                                                                K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), Exception);
                                                                bUpdateVerified = false;
                                                            }
                                                        }
                                                        // add-ons
                                                        if (bUpdateVerified)
                                                        {
                                                            // Add-ons follow the key in use: PingWebFragments,
                                                            // PingDeskModules, or UpdateSerials on the fragment
                                                            // path. The result of UpdateSerials is not read, so
                                                            // that path leaves bUpdateVerified true. The third
                                                            // ping argument is true here and false in
                                                            // VerifyConfiguration.
                                                            if (!string.IsNullOrWhiteSpace(sAddonsWebKey))
                                                            {
                                                                bUpdateVerified = K2Configuration.PingWebFragments(sConfiguration, bForAddOn, true, oConfigurationExpiryDateTime, oModuleFragments, oConnection, m_Logger);
                                                                if (!bUpdateVerified)
                                                                {
                                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.pingFagmentsFailed());
                                                                }
                                                            }
                                                            else if (!string.IsNullOrWhiteSpace(sAddonsDeskKey))
                                                            {
                                                                bUpdateVerified = K2Configuration.PingDeskModules(sConfiguration, bForAddOn, true, oConfigurationExpiryDateTime, oModuleFragments, oConnection, m_Logger);
                                                                if (!bUpdateVerified)
                                                                {
                                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.pingModulesFailed());
                                                                }
                                                            }
                                                            else
                                                            {
                                                                K2Configuration.UpdateSerials(sConfiguration, oConfigurationExpiryDateTime, oModuleFragments, oConnection, m_Logger);
                                                            }
                                                        }
                                                        // user info
                                                        if (bUpdateVerified)
                                                        {
                                                            // User info is written from the re-queried User/Info
                                                            // list with the same timestamp as the configuration
                                                            // row.
                                                            bUpdateVerified = K2Configuration.UpdateUserInfo(sConfiguration, oConfigurationExpiryDateTime, oUserInfo, oConnection, m_Logger);
                                                            if (!bUpdateVerified)
                                                            {
                                                                K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.pingInfoFailed());
                                                            }
                                                        }
                                                        // hosts
                                                        if (bUpdateVerified)
                                                        {
                                                            // The host update also reports the current host
                                                            // through sHost. When it fails and no current host
                                                            // was found, a second error, noCurrentHost, is
                                                            // logged.
                                                            bUpdateVerified = K2Configuration.UpdateHostAddresses(sConfiguration, oConfigurationExpiryDateTime, oHostAddresses, out sHost, oConnection, m_Logger);
                                                            if (!bUpdateVerified)
                                                            {
                                                                K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.pingHostFailed());
                                                                if (string.IsNullOrWhiteSpace(sHost))
                                                                {
                                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.noCurrentHost());
                                                                }
                                                            }
                                                        }
                                                        // companies
                                                        if (bUpdateVerified)
                                                        {
                                                            // Same pattern for companies: sCompany carries the
                                                            // current company, and noCurrentCompany is logged
                                                            // when the update fails without one.
                                                            bUpdateVerified = K2Configuration.UpdateCompanyDatabases(sConfiguration, oConfigurationExpiryDateTime, oCompanyDatabases, out sCompany, oConnection, m_Logger);
                                                            if (!bUpdateVerified)
                                                            {
                                                                K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.pingCompanyFailed());
                                                                if (string.IsNullOrWhiteSpace(sCompany))
                                                                {
                                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.noCurrentCompany());
                                                                }
                                                            }
                                                        }
                                                        // sucess : elements within attributes to be inserted by order in the response
                                                        if (bUpdateVerified)
                                                        {
                                                            // The attributes are appended in the order version,
                                                            // code, host, company, each only when non-blank, to
                                                            // the request node that is then encrypted as the
                                                            // response.
                                                            if (!string.IsNullOrWhiteSpace(sRequestedVersion))
                                                            {
                                                                XmlAttribute oVersion = oRequest.CreateAttribute("version");
                                                                oVersion.Value = sRequestedVersion;
                                                                oAttributeCollection.Append(oVersion);
                                                            }
                                                            if (!string.IsNullOrWhiteSpace(sConfiguration))
                                                            {
                                                                XmlAttribute oConfigurationCode = oRequest.CreateAttribute("code");
                                                                oConfigurationCode.Value = sConfiguration;
                                                                oAttributeCollection.Append(oConfigurationCode);
                                                            }
                                                            if (!string.IsNullOrWhiteSpace(sHost))
                                                            {
                                                                XmlAttribute oCurrentHost = oRequest.CreateAttribute("host");
                                                                oCurrentHost.Value = sHost;
                                                                oAttributeCollection.Append(oCurrentHost);
                                                            }
                                                            if (!string.IsNullOrWhiteSpace(sCompany))
                                                            {
                                                                XmlAttribute oCurrentCompany = oRequest.CreateAttribute("company");
                                                                oCurrentCompany.Value = sCompany;
                                                                oAttributeCollection.Append(oCurrentCompany);
                                                            }
                                                            // Encryption happens only here, on full success; any
                                                            // earlier failure leaves the root element empty. An
                                                            // encryption exception is logged, leaves the root
                                                            // empty and does not stop the email below.
                                                            if (oResult.DocumentElement != null)
                                                            {
                                                                try { oResult.DocumentElement.InnerText = K2Crypt.EncryptNode(oConfiguration, Token, null, m_Logger); }
                                                                catch (Exception Exception) { K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), Exception); }
                                                            }

                                                            // email
                                                            if (m_Settings.email != null && m_Settings.emailactivations != null)
                                                            {
                                                                // GetMailInfo is asked, for this configuration, for
                                                                // the user, user name and email, the customer
                                                                // service address, and whether to inform each side.
                                                                // It also gives whether to embed the XML and in
                                                                // decrypted form, both privacy consents, and the
                                                                // flag choosing the web add-on texts; its last
                                                                // output is discarded. Its second argument is false
                                                                // here and true in VerifyConfiguration.
                                                                K2Configuration.GetMailInfo(sConfiguration, false, oConnection, m_Logger, out string sConfigurationUser, out string sConfigurationUserName, out string sConfigurationUserEmail, out string? sCustomerServiceEmail, out bool bInformCustomer, out bool bXmlEmbeded, out bool bXmlDescrypted, out bool bInformCustomerServices, out bool bPrivacyGranted, out bool bPrivacyGrantedExtended, out bool bAddonsWeb, out _);
                                                                // Nothing is sent unless the customer or customer
                                                                // services is to be informed.
                                                                if (bInformCustomer || bInformCustomerServices)
                                                                {
                                                                    StringBuilder subject = new StringBuilder(200);
                                                                    // The subject format is chosen by bForAddOn. It
                                                                    // receives the web or desk add-on label as its first
                                                                    // argument and the configuration code as its second,
                                                                    // and every settings text is passed through
                                                                    // Translate with the language from FillUserInfo.
                                                                    subject.AppendFormat((bForAddOn ?
                                                                        m_Settings.emailactivations.subject_updatenfs :
                                                                        m_Settings.emailactivations.subject_updateconfiguration).Translate(sLocalEulaLang),
                                                                        (bAddonsWeb ? m_Settings.emailactivations.addonsweb : m_Settings.emailactivations.addons4).Translate(sLocalEulaLang), sConfiguration);
                                                                    StringBuilder body = new StringBuilder(200);
                                                                    // The greeting uses the user's name, falling back to
                                                                    // the user identifier when the name is blank.
                                                                    body.AppendFormat(m_Settings.emailactivations.object_dear.Translate(sLocalEulaLang), (string.IsNullOrWhiteSpace(sConfigurationUserName) ? sConfigurationUser : sConfigurationUserName));
                                                                    body.AppendLine();
                                                                    body.AppendFormat((bForAddOn ? m_Settings.emailactivations.object_updatenfs : m_Settings.emailactivations.object_updateconfiguration).Translate(sLocalEulaLang), (bAddonsWeb ? m_Settings.emailactivations.addonsweb : m_Settings.emailactivations.addons4).Translate(sLocalEulaLang));
                                                                    body.AppendLine();
                                                                    if (bAddonsWeb)
                                                                    {
                                                                        body.AppendLine(m_Settings.emailactivations.object_eulaweb.Translate(sLocalEulaLang));
                                                                    }
                                                                    else
                                                                    {
                                                                        body.AppendLine(m_Settings.emailactivations.object_eula4.Translate(sLocalEulaLang));
                                                                    }
                                                                    // The XML note tells whether the attachment is
                                                                    // decrypted or encrypted, matching the branch taken
                                                                    // for the attachment inside the lock.
                                                                    if (bXmlEmbeded)
                                                                    {
                                                                        body.AppendLine(bXmlDescrypted ? m_Settings.emailactivations.object_xmldecrypt.Translate(sLocalEulaLang) : m_Settings.emailactivations.object_xmlencrypt.Translate(sLocalEulaLang));
                                                                    }
                                                                    body.AppendLine();
                                                                    body.AppendLine(m_Settings.emailactivations.object_privacy.Translate(sLocalEulaLang));
                                                                    // The two privacy statements are numbered 1 and 2,
                                                                    // and the ok or ko text for each consent is
                                                                    // formatted with that number.
                                                                    body.AppendLine("1. '" + m_Settings.emailactivations.object_privacyrequiredstatement.Translate(sLocalEulaLang) + "'");
                                                                    body.AppendFormat((bPrivacyGranted ? m_Settings.emailactivations.object_privacyok.Translate(sLocalEulaLang) : m_Settings.emailactivations.object_privacyko.Translate(sLocalEulaLang)), "1");
                                                                    body.AppendLine();
                                                                    body.AppendLine("2. '" + m_Settings.emailactivations.object_privacyoptionalstatement.Translate(sLocalEulaLang) + "'");
                                                                    body.AppendFormat((bPrivacyGrantedExtended ? m_Settings.emailactivations.object_privacyok.Translate(sLocalEulaLang) : m_Settings.emailactivations.object_privacyko.Translate(sLocalEulaLang)), "2");
                                                                    body.AppendLine();
                                                                    body.AppendLine();
                                                                    body.AppendLine(m_Settings.emailactivations.object_sincerely.Translate(sLocalEulaLang));
                                                                    body.AppendLine();
                                                                    body.AppendLine();
                                                                    body.AppendLine(m_Settings.emailactivations.object_disclaim.Translate(sLocalEulaLang));
                                                                    // The email object in the settings is one instance
                                                                    // that keeps attachments between calls. The clear,
                                                                    // attach and send steps therefore run under a lock
                                                                    // on it, so concurrent requests cannot mix
                                                                    // attachments or clear each other's before sending.
                                                                    lock (m_Settings.email)
                                                                    try
                                                                    {
                                                                        // Clearing first drops attachments left over from a
                                                                        // previous message on the shared object.
                                                                        m_Settings.email.ClearAttachments();
                                                                        if (bXmlEmbeded)
                                                                        {
                                                                            // The file name is Cfg followed by the current local
                                                                            // time in "s" format with dashes and colons removed,
                                                                            // giving the form CfgyyyyMMddTHHmmss.
                                                                            string sXmlFileName = "Cfg" + DateTime.Now.ToString("s", DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "");
                                                                            if (bXmlDescrypted)
                                                                            {
                                                                                // The decrypted form attaches the request node
                                                                                // itself, including the attributes appended above.
                                                                                m_Settings.email.AddAttachment(oConfiguration, sXmlFileName);
                                                                            }
                                                                            else
                                                                            {
                                                                                // The attachment is encrypted with the configuration-
                                                                                // value key, as the engine's mail does; its name
                                                                                // carries no key.
                                                                                sXmlFileName = "Enc" + sXmlFileName + ".dat";
                                                                                // If building the encrypted attachment throws, the
                                                                                // exception is logged and the email is still sent,
                                                                                // without an attachment.
                                                                                try { m_Settings.email.AddAttachment(K2Crypt.EncryptConfigValue(oConfiguration.OuterXml), sXmlFileName); }
                                                                                catch (Exception Exception) { K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), Exception); }
                                                                            }
                                                                        }

                                                                        // Each recipient list holds one address or is null,
                                                                        // following the inform flags from GetMailInfo.
                                                                        var oEmail = m_Settings.email.Send((bInformCustomer ? new string[] { sConfigurationUserEmail } : null), (bInformCustomerServices ? new string[] { sCustomerServiceEmail } : null), null, null, null, null, subject.ToString(), body.ToString(), null, m_Logger);
                                                                        oEmail.ConfigureAwait(false);
                                                                        // Wait blocks the request, while the lock is held,
                                                                        // until sending finishes. A non-blank result is the
                                                                        // sender's message and is logged as a warning. The
                                                                        // response document is already complete, so email
                                                                        // problems never change it.
                                                                        oEmail.Wait();
                                                                        if (!string.IsNullOrWhiteSpace(oEmail.Result))
                                                                        {
                                                                            K2ServiceLog.LogWarning(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), oEmail.Result);
                                                                        }
                                                                    }
                                                                    catch (Exception Exception)
                                                                    {
                                                                        // Exceptions from attaching or sending are logged
                                                                        // here, after which the lock is released.
                                                                        K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), Exception);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Reached when no code was resolved and the
                                                // configuration is not new; nothing is written.
                                                K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.cfgInvalid());
                                            }
                                        }
                                        else
                                        {
                                            // Reached when GetSerials succeeded but found no
                                            // fragments and neither key.
                                            K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.cfgInvalid());
                                        }
                                    }
                                    else
                                    {
                                        // Reached when GetSerials reports failure.
                                        K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.cfgInvalid());
                                    }
                                }
                                else
                                {
                                    // Reached when any of the three required element lists is
                                    // missing or empty.
                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(UpdateConfiguration), K2Translate.cfgInvalid());
                                }

                                // Closed after the writes and the email step, which both use this
                                // connection.
                                oConnection.Close();
                            }
                        }
                        // The URL-encoded result holds encrypted text only after full success;
                        // otherwise it is the empty root element.
                        sResult = HttpUtility.UrlEncode(oResult.OuterXml);
                    }
                }
            }
            return sResult;
        }

        /// <summary>
        /// Confirms a configuration the client already holds: the request's ID attribute must equal
        /// the code resolved from its serials or keys. On a match it refills the node, updates the
        /// modified timestamp and Service label, and pings add-ons. It also updates user info,
        /// verifies hosts and companies, and reads the validity range. It returns an encrypted
        /// Configuration element with Verified and either Expiry or Disabled, and may send an
        /// email. A mismatch, a new configuration or an earlier failure leaves the root element
        /// empty.
        /// </summary>
        [HttpPost("verifyconfiguration")]
        public string VerifyConfiguration(string Token, string Service, [FromBody] string Request)
        {
            string sResult = string.Empty;
            if (m_Settings != null && m_Settings.requests != null && m_Settings.requests.RemoteConfig != null)
            {
                // Same Service labelling as UpdateConfiguration: "APIs" by default, " tk" with a
                // token and " sn" on the fragment path. Here the label is stored by the timestamp
                // update.
                if (string.IsNullOrWhiteSpace(Service))
                {
                    Service = "APIs";
                }
                if (string.IsNullOrWhiteSpace(Token))
                {
                    Token = HasValid(m_Settings.requests.RemoteConfig.verifyconfiguration, "RemoteConfig.verifyconfiguration");
                }
                else
                {
                    Service += " tk";
                    if (!IsValid(Token, m_Settings.requests.RemoteConfig.verifyconfiguration, "RemoteConfig.verifyconfiguration"))
                    {
                        Token = string.Empty;
                    }
                }
                if (!string.IsNullOrWhiteSpace(Token))
                {
                    XmlDocument oResult = new XmlDocument();
                    if (oResult != null)
                    {
                        oResult.AppendChild(oResult.CreateElement("RemoteConfig.verifyconfiguration"));
                        XmlNode? oConfiguration = null;
                        try { oConfiguration = K2Crypt.DecryptRequest(HttpUtility.UrlDecode(Request), Token, null, m_Logger); }
                        catch (Exception Exception) { K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), Exception); }
                        if (oConfiguration != null)
                        {
                            XmlAttributeCollection? oAttributeCollection = oConfiguration.Attributes;
                            if (oAttributeCollection != null && m_Settings.configsql != null)
                            {
                                // The ID attribute carries the code the client presents. A missing
                                // or blank ID ends the action with the bare root element and no
                                // error logged by this method.
                                XmlAttribute? oConfigurationID = oAttributeCollection["ID"];
                                if (oConfigurationID != null && !string.IsNullOrWhiteSpace(oConfigurationID.Value))
                                {
                                    string sPresentedConfigurationCode = oConfigurationID.Value;

                                    XmlNodeList? oUserInfo = oConfiguration.SelectNodes("User/Info");
                                    XmlNodeList? oHostAddresses = oConfiguration.SelectNodes("Hosts/Address");
                                    XmlNodeList? oCompanyDatabases = oConfiguration.SelectNodes("Companies/Database");
                                    if (oUserInfo != null && oUserInfo.Count > 0 && oHostAddresses != null && oHostAddresses.Count > 0 && oCompanyDatabases != null && oCompanyDatabases.Count > 0)
                                    {
                                        bool bForAddOn = false;
                                        List<K2ModuleFragment>? oModuleFragments = null;
                                        string sAddonsWebSerial = string.Empty;
                                        string sAddonsWebKey = string.Empty;
                                        string sAddonsDeskKey = string.Empty;
                                        if (K2Configuration.GetSerials(ref oConfiguration, out oModuleFragments, out sAddonsWebSerial, out sAddonsWebKey, out sAddonsDeskKey, out bForAddOn))
                                        {
                                            if ((oModuleFragments != null && oModuleFragments.Count > 0) || !string.IsNullOrWhiteSpace(sAddonsDeskKey) || !string.IsNullOrWhiteSpace(sAddonsWebKey))
                                            {
                                                // Unlike in the other two POST actions, the
                                                // connection is created only after the request has
                                                // passed its structural and serial checks.
                                                SqlConnection? oConnection = m_Settings.configsql.NewSQLConnection(null, m_Logger);
                                                if (oConnection != null)
                                                {
                                                    oConnection.Open();

                                                    string sRequestedVersion = string.Empty;
                                                    XmlAttribute? oRequestedVersion = oAttributeCollection["version"];
                                                    if (oRequestedVersion != null)
                                                    {
                                                        sRequestedVersion = oRequestedVersion.Value;
                                                    }

                                                    short iMaxHosts = 0;
                                                    short iMaxCompanies = 0;
                                                    bool bNewConfiguration = false;
                                                    bool bBadVersion = false;
                                                    bool bBadOption = false;
                                                    bool bDisabled = false;
                                                    bool bAnnotated = false;
                                                    DateTime oConfigurationExpiry = DateTime.MinValue;
                                                    string sConfigurationDisabled = string.Empty;

                                                    string sConfigurationCode = string.Empty;
                                                    if (!string.IsNullOrWhiteSpace(sAddonsWebKey))
                                                    {
                                                        sConfigurationCode = K2Configuration.GetConfigurationCodeFromWebSubscription(ref sAddonsWebSerial, ref sAddonsWebKey, out bForAddOn, out iMaxHosts, out iMaxCompanies, out oConfigurationExpiry, out bDisabled, out sConfigurationDisabled, oConnection, m_Logger);
                                                    }
                                                    else if (!string.IsNullOrWhiteSpace(sAddonsDeskKey))
                                                    {
                                                        sConfigurationCode = K2Configuration.GetConfigurationCodeFromConfigurationKey(sAddonsDeskKey, out bForAddOn, out iMaxHosts, out iMaxCompanies, out oConfigurationExpiry, out bDisabled, out sConfigurationDisabled, oConnection, m_Logger);
                                                    }
                                                    else if (oModuleFragments != null)
                                                    {
                                                        // Service is marked with " sn" on the fragment path,
                                                        // as in UpdateConfiguration.
                                                        Service += " sn";
                                                        sConfigurationCode = K2Configuration.oldGetConfigurationCodeFromSerials(oModuleFragments, bForAddOn, out bNewConfiguration, out iMaxHosts, out iMaxCompanies, out bDisabled, out sConfigurationDisabled, oConnection, m_Logger);
                                                    }

                                                    // Only an existing configuration whose resolved code
                                                    // equals the presented ID is processed. For example,
                                                    // an ID of ABC resolving to XYZ skips everything up
                                                    // to the connection close and returns the bare root
                                                    // element. A fragment path that reports a new
                                                    // configuration does the same.
                                                    if (sConfigurationCode == sPresentedConfigurationCode && !bNewConfiguration)
                                                    {
                                                        // refresh - recalculate the standard set-ups from the configuration
                                                        if (!string.IsNullOrWhiteSpace(sAddonsWebKey))
                                                        {
                                                            // Here the add-on fill is exclusive, web key before
                                                            // desk key, and gets false as its second and third
                                                            // arguments where the writing actions pass true and
                                                            // false.
                                                            K2Configuration.FillWebFragments(sConfigurationCode, false, false, bForAddOn, out bBadOption, sRequestedVersion, oConfigurationExpiry, out bBadVersion, ref oConfiguration, ref oModuleFragments, oConnection, m_Logger);
                                                        }
                                                        else if (!string.IsNullOrWhiteSpace(sAddonsDeskKey))
                                                        {
                                                            K2Configuration.FillDeskModules(sConfigurationCode, false, false, bForAddOn, out bBadOption, sRequestedVersion, oConfigurationExpiry, out bBadVersion, ref oConfiguration, ref oModuleFragments, oConnection, m_Logger);
                                                        }
                                                        if (bBadVersion)
                                                        {
                                                            K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), K2Translate.badVersion(sRequestedVersion, sConfigurationCode));
                                                        }
                                                        if (bBadOption)
                                                        {
                                                            K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), K2Translate.badOptions(sConfigurationCode));
                                                        }

                                                        // refresh - recalculate the standard set-ups from the configuration
                                                        string sLocalEulaLang;
                                                        // The user info is refilled with FillType.All for
                                                        // the presented code, equal to the resolved one
                                                        // here, with a list of four field names as an extra
                                                        // argument. bAnnotated from this call decides below
                                                        // whether any write happens.
                                                        K2Configuration.FillUserInfo(sPresentedConfigurationCode, K2Configuration.FillType.All, ref oConfiguration, oConnection, m_Logger, out bAnnotated, new StringCollection { "COMPANY", "FISCALCODE", "VATNUMBER", "COUNTRY" }, false, m_Settings.emailactivations, true, out sLocalEulaLang);
                                                        K2Configuration.FillHostAddresses(sPresentedConfigurationCode, K2Configuration.FillType.All, true, ref oConfiguration, oConnection, m_Logger);
                                                        K2Configuration.FillCompanyDatabases(sPresentedConfigurationCode, K2Configuration.FillType.All, ref oConfiguration, oConnection, m_Logger);

                                                        // The lists are queried again so the updates and
                                                        // verifications below see the refilled node.
                                                        oUserInfo = oConfiguration.SelectNodes("User/Info");
                                                        oHostAddresses = oConfiguration.SelectNodes("Hosts/Address");
                                                        oCompanyDatabases = oConfiguration.SelectNodes("Companies/Database");

                                                        // update timestamps
                                                        bool bConfigurationPingedVerifiedFinally = (!bBadVersion && !bBadOption && !bDisabled);
                                                        // Verified starts true only when the version and
                                                        // options are good and the configuration is not
                                                        // disabled. Each later step can only clear it,
                                                        // through &= or a direct false, and never sets it
                                                        // again. The current time with milliseconds removed
                                                        // becomes both the write timestamp and the Expiry
                                                        // fallback.
                                                        DateTime oConfigurationExpiryDateTime = DateTime.Now;
                                                        oConfigurationExpiryDateTime = oConfigurationExpiryDateTime.AddMilliseconds(-oConfigurationExpiryDateTime.Millisecond);
                                                        // Expiry falls back to the current time; only the
                                                        // validity read further down replaces it.
                                                        oConfigurationExpiry = oConfigurationExpiryDateTime;
                                                        // An annotated or disabled configuration skips every
                                                        // write and validity read. Verified then stays at
                                                        // its initial value (False when disabled), with the
                                                        // expiry still set to the current time.
                                                        if (!bAnnotated && !bDisabled && oHostAddresses != null)
                                                        {
                                                            // The host test passes when the count is within the
                                                            // maximum or the maximum is negative. When it fails,
                                                            // as with a maximum of 2 and three hosts, every
                                                            // write, ping and verification is skipped without a
                                                            // log entry. Verified then keeps its initial value
                                                            // and Expiry stays at the current time.
                                                            if (!(oHostAddresses.Count > iMaxHosts) || !(iMaxHosts >= 0))
                                                            {
                                                                if (oCompanyDatabases != null)
                                                                {
                                                                    // Same test and same skipping effect for company
                                                                    // databases against iMaxCompanies.
                                                                    if (!(oCompanyDatabases.Count > iMaxCompanies) || !(iMaxCompanies >= 0))
                                                                    {
                                                                        // Only the modified timestamp, the modifier ID and
                                                                        // the Service label are updated; unlike in
                                                                        // UpdateConfiguration, no version column is written.
                                                                        string sConfigurationQuery = "UPDATE [DorreDor] " +
                                                                            "SET [TBModified]='" + oConfigurationExpiryDateTime.ToString("s", DateTimeFormatInfo.InvariantInfo) + "', [TBModifiedID]=-1, [PingService]=@PingService " +
                                                                            "WHERE [ConfigurationGUID]=@ConfigurationGUID";
                                                                        try
                                                                        {
                                                                            SqlCommand oSqlCommand = new SqlCommand(sConfigurationQuery, oConnection);
                                                                            oSqlCommand.Parameters.AddWithValue("@PingService", Service);
                                                                            oSqlCommand.Parameters.AddWithValue("@ConfigurationGUID", sConfigurationCode);
                                                                            // The &= folds the one-row check into Verified
                                                                            // without restoring it once false; an exception sets
                                                                            // it false directly.
                                                                            bConfigurationPingedVerifiedFinally &= oSqlCommand.ExecuteNonQuery() == 1;
                                                                        }
                                                                        catch (Exception Exception)
                                                                        {
                                                                            K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), Exception);
                                                                            bConfigurationPingedVerifiedFinally = false;
                                                                        }

                                                                        // add-ons
                                                                        if (!string.IsNullOrWhiteSpace(sAddonsWebKey))
                                                                        {
                                                                            // The add-on ping follows the key in use, with false
                                                                            // as its third argument where UpdateConfiguration
                                                                            // passes true. On the fragment path PingSerials is
                                                                            // used, and its result counts here. Each result is
                                                                            // folded into Verified, and the pings run even when
                                                                            // Verified is already false.
                                                                            bool bAddonsVerify = K2Configuration.PingWebFragments(sConfigurationCode, bForAddOn, false, oConfigurationExpiryDateTime, oModuleFragments, oConnection, m_Logger);
                                                                            if (!bAddonsVerify)
                                                                            {
                                                                                K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), K2Translate.pingFagmentsFailed());
                                                                            }
                                                                            bConfigurationPingedVerifiedFinally &= bAddonsVerify;
                                                                        }
                                                                        else if (!string.IsNullOrWhiteSpace(sAddonsDeskKey))
                                                                        {
                                                                            bool bAddonsVerify = K2Configuration.PingDeskModules(sConfigurationCode, bForAddOn, false, oConfigurationExpiryDateTime, oModuleFragments, oConnection, m_Logger);
                                                                            if (!bAddonsVerify)
                                                                            {
                                                                                K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), K2Translate.pingModulesFailed());
                                                                            }
                                                                            bConfigurationPingedVerifiedFinally &= bAddonsVerify;
                                                                        }
                                                                        else
                                                                        {
                                                                            bConfigurationPingedVerifiedFinally &= K2Configuration.PingSerials(sConfigurationCode, oConfigurationExpiryDateTime, oModuleFragments, oConnection, m_Logger);
                                                                        }
                                                                        // user info
                                                                        if (bConfigurationPingedVerifiedFinally)
                                                                        {
                                                                            // User info is updated only while Verified still
                                                                            // holds, and a failure clears it.
                                                                            bool bInfoVerify = K2Configuration.UpdateUserInfo(sConfigurationCode, oConfigurationExpiryDateTime, oUserInfo, oConnection, m_Logger);
                                                                            if (!bInfoVerify)
                                                                            {
                                                                                K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), K2Translate.pingInfoFailed());
                                                                            }
                                                                            bConfigurationPingedVerifiedFinally &= bInfoVerify;
                                                                        }
                                                                        if (bConfigurationPingedVerifiedFinally)
                                                                        {
                                                                            // VerifyHostAddresses returns an empty string on
                                                                            // success; null or any text means failure. Non-blank
                                                                            // text is also logged as the error message, while
                                                                            // null clears Verified without a log entry.
                                                                            string sHostIndexCheck = K2Configuration.VerifyHostAddresses(sConfigurationCode, oConfigurationExpiryDateTime, oHostAddresses, oConnection, m_Logger);
                                                                            if (sHostIndexCheck == null || sHostIndexCheck != string.Empty)
                                                                            {
                                                                                bConfigurationPingedVerifiedFinally = false;
                                                                                if (!string.IsNullOrWhiteSpace(sHostIndexCheck))
                                                                                {
                                                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), sHostIndexCheck);
                                                                                }
                                                                            }
                                                                        }
                                                                        if (bConfigurationPingedVerifiedFinally)
                                                                        {
                                                                            // Same contract for company databases: an empty
                                                                            // string passes, null or text fails, and non-blank
                                                                            // text is logged.
                                                                            string sCompanyIndexCheck = K2Configuration.VerifyCompanyDatabases(sConfigurationCode, oConfigurationExpiryDateTime, oCompanyDatabases, oConnection, m_Logger);
                                                                            if (sCompanyIndexCheck == null || sCompanyIndexCheck != string.Empty)
                                                                            {
                                                                                bConfigurationPingedVerifiedFinally = false;
                                                                                if (!string.IsNullOrWhiteSpace(sCompanyIndexCheck))
                                                                                {
                                                                                    K2ServiceLog.LogError(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), sCompanyIndexCheck);
                                                                                }
                                                                            }
                                                                        }

                                                                        // The validity range is read whatever Verified
                                                                        // holds. Both columns must be non-null, and GetInt16
                                                                        // needs 16-bit integer columns. GetNewExpiry turns
                                                                        // the two values into the Expiry date. With no row
                                                                        // or a null column, Expiry stays at the current
                                                                        // time, and a read error clears Verified.
                                                                        string sDatesValidityQuery = "SELECT [ConfigurationValidityMinH], [ConfigurationValidityMaxH] FROM [DorreDor] WHERE [ConfigurationGUID]=@ConfigurationGUID";
                                                                        SqlDataReader? oDatesValidity = null;
                                                                        try
                                                                        {
                                                                            SqlCommand oSqlCommand = new SqlCommand(sDatesValidityQuery, oConnection);
                                                                            oSqlCommand.Parameters.AddWithValue("@ConfigurationGUID", sConfigurationCode);
                                                                            oDatesValidity = oSqlCommand.ExecuteReader();
                                                                            if (oDatesValidity.Read() && !oDatesValidity.IsDBNull(0) && !oDatesValidity.IsDBNull(1))
                                                                            {
                                                                                oConfigurationExpiry = K2Configuration.GetNewExpiry(oDatesValidity.GetInt16(0), oDatesValidity.GetInt16(1));
                                                                            }
                                                                            // The reader is closed on both paths because the
                                                                            // connection is used again by GetMailInfo, and an
                                                                            // open reader would block further commands on it.
                                                                            oDatesValidity.Close();
                                                                        }
                                                                        catch (Exception Exception)
                                                                        {
                                                                            K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), Exception);
                                                                            if (oDatesValidity != null && !oDatesValidity.IsClosed)
                                                                            {
                                                                                oDatesValidity.Close();
                                                                            }
                                                                            bConfigurationPingedVerifiedFinally = false;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // The Configuration element is appended to the root
                                                        // only while it is built. The InnerText assignment
                                                        // below replaces the root's children with the
                                                        // encrypted text of this element, so on success the
                                                        // response holds only ciphertext. If encryption
                                                        // throws, the plain element stays in the root.
                                                        XmlElement oConfigurationPinged = oResult.CreateElement("Configuration");
                                                        if (oResult.DocumentElement != null)
                                                        {
                                                            oResult.DocumentElement.AppendChild(oConfigurationPinged);
                                                        }
                                                        // Verified is written as "True" or "False" by
                                                        // bool.ToString.
                                                        XmlAttribute oConfigurationExpires = oResult.CreateAttribute("Verified");
                                                        oConfigurationPinged.Attributes.Append(oConfigurationExpires);
                                                        oConfigurationExpires.Value = bConfigurationPingedVerifiedFinally.ToString();
                                                        // A verified configuration gets Expiry in sortable
                                                        // "s" form. Otherwise a Disabled attribute is added
                                                        // only when the configuration is disabled or the
                                                        // version or options are bad, so a failed ping or
                                                        // update gives Verified False with no reason.
                                                        if (bConfigurationPingedVerifiedFinally)
                                                        {
                                                            XmlAttribute oConfigurationExpiredOn = oResult.CreateAttribute("Expiry");
                                                            oConfigurationPinged.Attributes.Append(oConfigurationExpiredOn);
                                                            oConfigurationExpiredOn.Value = oConfigurationExpiry.ToString("s", DateTimeFormatInfo.InvariantInfo);
                                                        }
                                                        else if (bDisabled | bBadVersion | bBadOption)
                                                        {
                                                            // Same precedence as in GetConfiguration: bad
                                                            // version, then bad options, then the stored reason
                                                            // when not blank, else the cfgDisabled text.
                                                            XmlAttribute oConfigurationDisabled = oResult.CreateAttribute("Disabled");
                                                            oConfigurationPinged.Attributes.Append(oConfigurationDisabled);
                                                            if (string.IsNullOrWhiteSpace(sConfigurationDisabled) | bBadVersion | bBadOption)
                                                            {
                                                                if (bBadVersion)
                                                                {
                                                                    oConfigurationDisabled.Value = K2Translate.badVersion(sRequestedVersion, sConfigurationCode);
                                                                }
                                                                else if (bBadOption)
                                                                {
                                                                    oConfigurationDisabled.Value = K2Translate.badOptions(sConfigurationCode);
                                                                }
                                                                else
                                                                {
                                                                    oConfigurationDisabled.Value = K2Translate.cfgDisabled(sConfigurationCode);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                oConfigurationDisabled.Value = sConfigurationDisabled;
                                                            }
                                                        }
                                                        if (oResult.DocumentElement != null)
                                                        {
                                                            // Only the Configuration element is encrypted here,
                                                            // not the whole request node as in the other two
                                                            // actions.
                                                            try { oResult.DocumentElement.InnerText = K2Crypt.EncryptNode(oConfigurationPinged, Token, null, m_Logger); }
                                                            catch (Exception Exception) { K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), Exception); }
                                                        }

                                                        // email
                                                        if (m_Settings.email != null && m_Settings.emailactivations != null)
                                                        {
                                                            // The email is prepared whether or not verification
                                                            // succeeded, with GetMailInfo's second argument
                                                            // true; bFullAddons chooses the web or desk add-on
                                                            // texts.
                                                            K2Configuration.GetMailInfo(sConfigurationCode, true, oConnection, m_Logger, out string sConfigurationUser, out string sConfigurationUserName, out string sConfigurationUserEmail, out string? sCustomerServiceEmail, out bool bInformCustomer, out bool bXmlEmbeded, out bool bXmlDescrypted, out bool bInformCustomerServices, out bool bPrivacyGranted, out bool bPrivacyGrantedExtended, out bool bFullAddons, out _);
                                                            if (bInformCustomer || bInformCustomerServices)
                                                            {
                                                                StringBuilder subject = new StringBuilder(200);
                                                                // A failed verification prefixes the subject with
                                                                // the pingfailed text and a space.
                                                                if (!bConfigurationPingedVerifiedFinally)
                                                                {
                                                                    subject.Append(m_Settings.emailactivations.subject_pingfailed.Translate(sLocalEulaLang) + " ");
                                                                }
                                                                subject.AppendFormat((bForAddOn ?
                                                                    m_Settings.emailactivations.subject_pingnfs :
                                                                    m_Settings.emailactivations.subject_pingconfiguration).Translate(sLocalEulaLang),
                                                                    (bFullAddons ? m_Settings.emailactivations.addonsweb : m_Settings.emailactivations.addons4).Translate(sLocalEulaLang), sConfigurationCode);
                                                                StringBuilder body = new StringBuilder(200);
                                                                body.AppendFormat(m_Settings.emailactivations.object_dear.Translate(sLocalEulaLang), (string.IsNullOrWhiteSpace(sConfigurationUserName) ? sConfigurationUser : sConfigurationUserName));
                                                                body.AppendLine();
                                                                // AppendFormat adds no line break, so the pingfailed
                                                                // text, when present, follows the ping text on the
                                                                // same line.
                                                                body.AppendFormat((bForAddOn ? m_Settings.emailactivations.object_pingnfs : m_Settings.emailactivations.object_pingconfiguration).Translate(sLocalEulaLang), (bFullAddons ? m_Settings.emailactivations.addonsweb : m_Settings.emailactivations.addons4).Translate(sLocalEulaLang));
                                                                if (!bConfigurationPingedVerifiedFinally)
                                                                {
                                                                    body.AppendLine(m_Settings.emailactivations.object_pingfailed.Translate(sLocalEulaLang));
                                                                }
                                                                body.AppendLine();
                                                                if (bFullAddons)
                                                                {
                                                                    body.AppendLine(m_Settings.emailactivations.object_eulaweb.Translate(sLocalEulaLang));
                                                                }
                                                                else
                                                                {
                                                                    body.AppendLine(m_Settings.emailactivations.object_eula4.Translate(sLocalEulaLang));
                                                                }
                                                                if (bXmlEmbeded)
                                                                {
                                                                    body.AppendLine(bXmlDescrypted ? m_Settings.emailactivations.object_xmldecrypt.Translate(sLocalEulaLang) : m_Settings.emailactivations.object_xmlencrypt.Translate(sLocalEulaLang));
                                                                }
                                                                body.AppendLine();
                                                                body.AppendLine(m_Settings.emailactivations.object_privacy.Translate(sLocalEulaLang));
                                                                body.AppendLine("1. '" + m_Settings.emailactivations.object_privacyrequiredstatement.Translate(sLocalEulaLang) + "'");
                                                                body.AppendFormat((bPrivacyGranted ? m_Settings.emailactivations.object_privacyok.Translate(sLocalEulaLang) : m_Settings.emailactivations.object_privacyko.Translate(sLocalEulaLang)), "1");
                                                                body.AppendLine();
                                                                body.AppendLine("2. '" + m_Settings.emailactivations.object_privacyoptionalstatement.Translate(sLocalEulaLang) + "'");
                                                                body.AppendFormat((bPrivacyGrantedExtended ? m_Settings.emailactivations.object_privacyok.Translate(sLocalEulaLang) : m_Settings.emailactivations.object_privacyko.Translate(sLocalEulaLang)), "2");
                                                                body.AppendLine();
                                                                body.AppendLine();
                                                                body.AppendLine(m_Settings.emailactivations.object_sincerely.Translate(sLocalEulaLang));
                                                                body.AppendLine();
                                                                body.AppendLine();
                                                                body.AppendLine(m_Settings.emailactivations.object_disclaim.Translate(sLocalEulaLang));
                                                                // Same lock on the shared email object as in
                                                                // UpdateConfiguration, guarding the clear, attach
                                                                // and send sequence.
                                                                lock (m_Settings.email)
                                                                try
                                                                {
                                                                    m_Settings.email.ClearAttachments();
                                                                    if (bXmlEmbeded)
                                                                    {
                                                                        string sXmlFileName = "Cfg" + DateTime.Now.ToString("s", DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "");
                                                                        if (bXmlDescrypted)
                                                                        {
                                                                            m_Settings.email.AddAttachment(oConfiguration, sXmlFileName);
                                                                        }
                                                                        else
                                                                        {
                                                                            // The encrypted form gets an Enc prefix and a .dat
                                                                            // extension, giving names of the form
                                                                            // EncCfgyyyyMMddTHHmmss.dat.
                                                                            sXmlFileName = "Enc" + sXmlFileName + ".dat";
                                                                            try { m_Settings.email.AddAttachment(K2Crypt.EncryptConfigValue(oConfiguration.OuterXml), sXmlFileName); }
                                                                            catch (Exception Exception) { K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), Exception); }
                                                                        }
                                                                    }

                                                                    // Each recipient list holds one address or is null,
                                                                    // following the inform flags from GetMailInfo.
                                                                    var oEmail = m_Settings.email.Send((bInformCustomer ? new string[] { sConfigurationUserEmail } : null), (bInformCustomerServices ? new string[] { sCustomerServiceEmail } : null), null, null, null, null, subject.ToString(), body.ToString(), null, m_Logger);
                                                                    oEmail.ConfigureAwait(false);
                                                                    // Sending blocks the request while the lock is held.
                                                                    // A non-blank result is logged as a warning and
                                                                    // leaves the already built response unchanged.
                                                                    oEmail.Wait();
                                                                    if (!string.IsNullOrWhiteSpace(oEmail.Result))
                                                                    {
                                                                        K2ServiceLog.LogWarning(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), oEmail.Result);
                                                                    }
                                                                }
                                                                catch (Exception Exception)
                                                                {
                                                                    K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(VerifyConfiguration), Exception);
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // The connection is closed after the email step, and
                                                    // also when the presented ID did not match.
                                                    oConnection.Close();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The URL-encoded result holds the encrypted Configuration element on a
                        // match, or the empty root element otherwise.
                        sResult = HttpUtility.UrlEncode(oResult.OuterXml);
                    }
                }
            }
            return sResult;
        }
    }
}
