/*
 * Handles a configuration update or verify request. UpdateConfiguration runs the refusal rules on
 * the envelope; if none fails, it loads the stored configuration row and lets
 * PingModulesFragments, WriteInformations, WriteHosts and WriteCompanies stage changes in one
 * DorreDorDbContext, which is saved once and only when no host or company is refused. Every row
 * touched carries the same second-truncated time and user id -1. No row is removed: a changed
 * information is disabled and added again, and the module, fragment, information, host and company
 * queries read only active rows. The outcome goes back onto the request objects, and SendMail
 * builds the customer and dealer mail from texts in the customer's language.
 */
using ESPEngine.BaseLibrary;
using ESPEngine.Services;
using DorreDor.DorreDor.Dbl;
using DorreDor.Schema;
using K2Data;
using MagoServices.DAL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace K2ServerRemote.Plugins
{
    public partial class K2ServerRemoteMMP
    {
        #region Update
        /// <summary>
        /// Texts of the customer mails in EB_ParametersTexts (eMailText). The values follow the order of the
        /// emailactivations texts: the privacy statements are the ones
        /// UpdateInformations reads.
        /// </summary>
        private enum eMailTexts
        {
            /// <summary>
            /// Addons4 takes the fixed starting value and each later member the next integer, so a
            /// member's value depends on its position. Moving, adding or removing a member shifts
            /// every text id after it. SendMail looks each text up by this value written as a
            /// string.
            /// </summary>
            Addons4 = 2108424192, AddonsWeb,
            SubjectUpdateConfiguration, SubjectUpdateNFS, SubjectPingConfiguration, SubjectPingNFS, SubjectPingFailed,
            Dear, UpdateConfiguration, UpdateNFS, PingConfiguration, PingNFS, PingFailed,
            Eula4, EulaWeb, XmlDecrypt, XmlEncrypt,
            Privacy, PrivacyRequiredStatement, PrivacyOptionalStatement, PrivacyKO, PrivacyOK,
            Sincerely, Disclaim
        }

        /// <summary>
        /// Writes the configuration filled by the earlier steps (update) or checks it against the stored one
        /// (verify: eRPObject.OtherObj is the answer, which gets verified, expiry and disabled). An unknown,
        /// disabled, bad version/options or over the hosts/companies limit configuration is refused and nothing
        /// is written; a verify also refuses a customer who changed his company informations and a host or
        /// company not in the configuration. Update writes only the current host and company (onlyCurrent).
        /// The customer is mailed after a done update and after any verify of a known configuration.
        /// </summary>
        private bool UpdateConfiguration(ref ERPObject eRPObject, bool verify, MagoEntities db)
        {
            // eRPObject.Object must hold a K2ConfigurationEnvelope; any other type leaves eCfg
            // null and the next line throws.
            K2ConfigurationEnvelope eCfg = eRPObject.Object as K2ConfigurationEnvelope;
            K2Configuration cfg = eCfg!.Configuration;
            // In verify mode the answer falls back to the request configuration when OtherObj is
            // not a K2Configuration, so the result flags land on cfg itself. In update mode vCfg
            // is null and only the verify branches read it.
            K2Configuration vCfg = verify ? (eRPObject.OtherObj as K2Configuration ?? cfg) : null!;
            // The fractions of a second are cut off, so every row touched by one call carries the same time.
            DateTime dtNow = DateTime.Now;
            // This removes the sub-second ticks; for example, 10:15:30.750 becomes 10:15:30.000.
            dtNow = dtNow.AddTicks(-(dtNow.Ticks % TimeSpan.TicksPerSecond));
            // A configuration is known when it has an id and, on verify, the answer carries the
            // same id. A blank id, or a verify answer for another id, makes it unknown, and it is
            // then neither written nor mailed.
            bool bKnown = !string.IsNullOrWhiteSpace(cfg.id) && (!verify || vCfg.id == cfg.id);
            // Verify checks the hosts and companies of the answer, while update uses those of the
            // request. Either way a null list counts as empty.
            IEnumerable<K2ConfigurationHost> hosts = (verify ? vCfg.Hosts : cfg.Hosts) ?? Enumerable.Empty<K2ConfigurationHost>();
            IEnumerable<K2ConfigurationCompany> companies = (verify ? vCfg.Companies : cfg.Companies) ?? Enumerable.Empty<K2ConfigurationCompany>();
            string? sRefused = null;
            // Only the first failing rule gives the reason, so the order decides the message: an
            // unknown configuration reports not found before anything else. The limit checks
            // always count cfg's lists, and a negative limit turns them off; for example, maxHosts
            // 2 with three hosts is refused.
            if (!bKnown)
                sRefused = $"Configuration '{(verify ? vCfg.id : cfg.key)}' not found!";
            else if (eCfg.IsDisabled || eCfg.BadVersion || eCfg.BadOptions)
                sRefused = DisabledText(eCfg);
            else if (cfg.Hosts != null && cfg.maxHosts >= 0 && cfg.Hosts.Count() > cfg.maxHosts)
                sRefused = $"Too many hosts (max {cfg.maxHosts}) for configuration '{cfg.id}'!";
            else if (cfg.Companies != null && cfg.maxCompanies >= 0 && cfg.Companies.Count() > cfg.maxCompanies)
                sRefused = $"Too many companies (max {cfg.maxCompanies}) for configuration '{cfg.id}'!";
            else if (verify && eCfg.ChangedCustomerInfo)
                sRefused = $"Customer informations changed for configuration '{cfg.id}'!";
            else if (!verify && eCfg.onlyCurrent && !hosts.Any(h => h.current == true))
                sRefused = $"No current host for configuration '{cfg.id}'!";

            DateTime? dtExpiry = null;
            using (DorreDorDbContext cntx = this.Engine.DBProxy.CreateCustomDB<DorreDorDbContext>())
            {
                // The context is opened even for a refused request, but then nothing is read or
                // written.
                if (sRefused == null)
                {
                    // First needs a stored row with this GUID; with none it throws, and nothing in
                    // this method catches it.
                    DorreDor.DorreDor.Dbl.DorreDor dd = cntx.DorreDor.First(c => c.ConfigurationGUID == cfg.id);
                    dd.TbModified = dtNow;
                    dd.TbModifiedId = -1;
                    dd.PingService = "ESP";
                    // The version is stored only on update. It goes to the web or the desktop
                    // column depending on whether WebSubscription is non-blank, the same test
                    // PingModulesFragments uses.
                    if (!verify && !string.IsNullOrWhiteSpace(cfg.version))
                    {
                        if (!string.IsNullOrWhiteSpace(eCfg.WebSubscription)) dd.WebVersion = cfg.version; // Web Mago4
                        else dd.DeskVersion = cfg.version; // Desktop Mago4
                    }
                    // These pings and information rows are only staged; they reach the database
                    // with the same SaveChanges as the hosts and companies.
                    PingModulesFragments(cntx, eCfg, dtNow);
                    WriteInformations(cntx, cfg, dtNow);
                    // Companies are written only when no host was refused. A refusal from either
                    // skips SaveChanges, so nothing staged in this context is stored.
                    sRefused = WriteHosts(cntx, cfg.id, hosts, verify, !verify && eCfg.onlyCurrent, dtNow)
                        ?? WriteCompanies(cntx, cfg.id, companies, verify, !verify && eCfg.onlyCurrent, dtNow);
                    if (sRefused == null)
                    {
                        cntx.SaveChanges();
                        // The expiry is set only after a successful save; a refused request leaves
                        // it null.
                        dtExpiry = GetNewExpiry(dd.ConfigurationValidityMinH, dd.ConfigurationValidityMaxH, dtNow);
                    }
                }
            }
            if (sRefused != null) LogService.Warning(sRefused);

            if (verify)
            {
                // verified is true only when no rule refused the request. disabled holds a reason
                // only for a known configuration that is disabled or has a bad version or options;
                // other refusals show up only as verified false.
                vCfg.verified = sRefused == null;
                vCfg.expiry = dtExpiry;
                vCfg.disabled = (bKnown && (eCfg.IsDisabled || eCfg.BadVersion || eCfg.BadOptions)) ? DisabledText(eCfg) : null!;
            }
            else if (sRefused != null)
                cfg.disabled = sRefused;

            if (bKnown && (verify || sRefused == null))
                SendMail(eCfg, verify, sRefused == null, db);
            return sRefused == null;
        }

        /// <summary>
        /// The reason shown for a configuration that cannot be used: bad version, bad options, the stored
        /// reason, the generic text.
        /// </summary>
        private static string DisabledText(K2ConfigurationEnvelope eCfg)
        {
            // The checks run in precedence order: a configuration that is both disabled and of a
            // bad version reports the version text.
            if (eCfg.BadVersion)
                return $"Version '{eCfg.Configuration.version}' is invalid for configuration '{eCfg.Configuration.id}'!";
            if (eCfg.BadOptions)
                return $"Invalid options for configuration '{eCfg.Configuration.id}'!";
            if (!string.IsNullOrWhiteSpace(eCfg.DisableReason))
                return eCfg.DisableReason;
            return $"Configuration '{eCfg.Configuration.id}' is disabled!";
        }

        /// <summary>
        /// The next check is due between the configuration's validity bounds (hours), so the checks of many
        /// installations spread; without both bounds it is due at once.
        /// </summary>
        private static DateTime GetNewExpiry(short? MinH, short? MaxH, DateTime dtNow)
        {
            // With a bound missing, the expiry is dtNow itself.
            if (MinH == null || MaxH == null)
                return dtNow;
            // Random.Next excludes its upper bound, hence the +1, and Min/Max accept the bounds in
            // either order. For example, 48 and 24 give Next(24, 49), a whole number of hours from
            // 24 to 48; 12 and 12 give exactly 12.
            return dtNow.AddHours(Random.Shared.Next(Math.Min(MinH.Value, MaxH.Value), Math.Max(MinH.Value, MaxH.Value) + 1));
        }

        /// <summary>
        /// Pings the enabled modules (desktop) or fragments (web) of the configuration that the list names.
        /// </summary>
        private void PingModulesFragments(DorreDorDbContext cntx, K2ConfigurationEnvelope eCfg, DateTime dtNow)
        {
            string id = eCfg.Configuration.id;
            // Entries marked as options, or with a blank name, are left out, so optional modules
            // and fragments are never pinged. The set ignores case, and duplicates collapse into
            // one.
            HashSet<string> names = new HashSet<string>((eCfg.Configuration.ModulesFragments ?? Enumerable.Empty<K2ModuleFragment>())
                .Where(f => f.option != true && !string.IsNullOrWhiteSpace(f.name)).Select(f => f.name), StringComparer.OrdinalIgnoreCase);
            // Only active rows are read (no DisableDate, or the fixed DisableDate compared in the
            // query), and only those named in the set get the new PingDate.
            if (!string.IsNullOrWhiteSpace(eCfg.WebSubscription))
            {
                // Web Mago4
                foreach (DorreDorWebFragments f in cntx.DorreDorWebFragments.Where(f => f.ConfigurationGUID == id
                    && (f.DisableDate.HasValue == false || f.DisableDate == new DateTime(1799, 12, 31))).ToList())
                    if (names.Contains(f.WebFragment)) f.PingDate = dtNow;
            }
            else
            {
                // Desktop Mago4
                foreach (DorreDorDeskModules m in cntx.DorreDorDeskModules.Where(m => m.ConfigurationGUID == id
                    && (m.DisableDate.HasValue == false || m.DisableDate == new DateTime(1799, 12, 31))).ToList())
                    if (names.Contains(m.DeskModule)) m.PingDate = dtNow;
            }
        }

        /// <summary>
        /// An information with the stored value is pinged; a new or changed one gets a new row, the old row
        /// is disabled and kept.
        /// </summary>
        private void WriteInformations(DorreDorDbContext cntx, K2Configuration cfg, DateTime dtNow)
        {
            List<DorreDorInformations> rows = cntx.DorreDorInformations.Where(i => i.ConfigurationGUID == cfg.id
                && (i.DisableDate.HasValue == false || i.DisableDate == new DateTime(1799, 12, 31))).ToList();
            // An information with a blank name or a null value is skipped and leaves its stored
            // row untouched.
            foreach (K2Info info in (cfg.Infos ?? Enumerable.Empty<K2Info>()).Where(i => !string.IsNullOrWhiteSpace(i.name) && i.value != null))
            {
                DorreDorInformations? row = rows.FirstOrDefault(r => string.Compare(r.Name, info.name, true) == 0);
                // Names are matched ignoring case, but values are compared with ==, which is
                // case-sensitive. For example, a stored "Abc" against an incoming "abc" counts as
                // changed.
                if (row != null && row.Value == info.value)
                {
                    row.PingDate = dtNow;
                    continue;
                }
                // Setting DisableDate drops the old row out of the active filter on later calls,
                // while the row stays in the table.
                if (row != null) row.DisableDate = dtNow;
                cntx.DorreDorInformations.Add(new DorreDorInformations
                {
                    ConfigurationGUID = cfg.id, Name = info.name, Value = info.value, EnableDate = dtNow, PingDate = dtNow,
                    TbCreated = dtNow, TbModified = dtNow, TbCreatedId = -1, TbModifiedId = -1
                });
            }
        }

        /// <summary>
        /// Update adds the hosts not stored yet and refreshes the others; verify refuses a host not in the
        /// configuration. Each host written gets its id; returns the refusal or null.
        /// </summary>
        private string? WriteHosts(DorreDorDbContext cntx, string id, IEnumerable<K2ConfigurationHost> hosts, bool verify, bool onlyCurrent, DateTime dtNow)
        {
            List<DorreDorHosts> rows = cntx.DorreDorHosts.Where(h => h.ConfigurationGUID == id
                && (h.DisableDate.HasValue == false || h.DisableDate == new DateTime(1799, 12, 31))).ToList();
            // A host needs both a name and a MAC to count. When onlyCurrent is set, only the host
            // flagged current is written.
            foreach (K2ConfigurationHost h in hosts.Where(h => !string.IsNullOrWhiteSpace(h.name) && !string.IsNullOrWhiteSpace(h.MAC) && (!onlyCurrent || h.current == true)))
            {
                // A host is identified by name and MAC together, both compared ignoring case.
                DorreDorHosts? row = rows.FirstOrDefault(r => string.Compare(r.HostName, h.name, true) == 0 && string.Compare(r.MACAddress, h.MAC, true) == 0);
                if (row == null)
                {
                    // Verify stops at the first unknown host; the hosts after it are not checked,
                    // and the caller saves nothing.
                    if (verify)
                        return $"Host '{h.name}' ({h.MAC}) is not in configuration '{id}'!";
                    row = new DorreDorHosts
                    {
                        ConfigurationGUID = id, HostName = h.name, MACAddress = h.MAC, EnableDate = dtNow,
                        HostGUID = Guid.NewGuid().ToString().ToUpper(), TbCreated = dtNow, TbCreatedId = -1
                    };
                    cntx.DorreDorHosts.Add(row);
                    // Adding the new row to the list means a host repeated in the same request
                    // matches it instead of creating a second row.
                    rows.Add(row);
                }
                // Details are written only on update, and only non-null values overwrite, so a
                // null field keeps its stored value.
                if (!verify)
                {
                    if (h.M4GOhost != null) row.M4GOHost = h.M4GOhost;
                    if (h.M4GOinstance != null) row.M4GOInstance = h.M4GOinstance;
                    if (h.IP != null) row.IPAddress = h.IP;
                    if (h.DNSsuffix != null) row.DNSSuffix = h.DNSsuffix;
                }
                row.PingDate = row.TbModified = dtNow;
                row.TbModifiedId = -1;
                // The stored GUID is written back onto the host object; on verify these are the
                // answer's hosts, so the reply carries their ids.
                h.id = row.HostGUID!;
            }
            return null;
        }

        /// <summary>
        /// As WriteHosts, for the company databases (DBServer and company name).
        /// </summary>
        private string? WriteCompanies(DorreDorDbContext cntx, string id, IEnumerable<K2ConfigurationCompany> companies, bool verify, bool onlyCurrent, DateTime dtNow)
        {
            List<DorreDorCompanies> rows = cntx.DorreDorCompanies.Where(c => c.ConfigurationGUID == id
                && (c.DisableDate.HasValue == false || c.DisableDate == new DateTime(1799, 12, 31))).ToList();
            // A company needs both a DBServer and a company name, and is matched on the pair
            // ignoring case.
            foreach (K2ConfigurationCompany c in companies.Where(c => !string.IsNullOrWhiteSpace(c.DBServer) && !string.IsNullOrWhiteSpace(c.Company) && (!onlyCurrent || c.current == true)))
            {
                DorreDorCompanies? row = rows.FirstOrDefault(r => string.Compare(r.DBServer, c.DBServer, true) == 0 && string.Compare(r.Name, c.Company, true) == 0);
                if (row == null)
                {
                    if (verify)
                        return $"Company '{c.Company}' ({c.DBServer}) is not in configuration '{id}'!";
                    row = new DorreDorCompanies
                    {
                        ConfigurationGUID = id, DBServer = c.DBServer, Name = c.Company, EnableDate = dtNow,
                        CompanyGUID = Guid.NewGuid().ToString().ToUpper(), TbCreated = dtNow, TbCreatedId = -1
                    };
                    cntx.DorreDorCompanies.Add(row);
                    rows.Add(row);
                }
                if (!verify)
                {
                    if (c.DBName != null) row.DBName = c.DBName;
                    if (c.CompanyName != null) row.CompanyName = c.CompanyName;
                    if (c.TaxIdNumber != null) row.TaxIdNumber = c.TaxIdNumber;
                    if (c.FiscalCode != null) row.FiscalCode = c.FiscalCode;
                }
                row.PingDate = row.TbModified = dtNow;
                row.TbModifiedId = -1;
                // As with hosts, the stored GUID is written back onto the request or answer
                // company.
                c.id = row.CompanyGUID;
            }
            return null;
        }

        /// <summary>
        /// Mails the customer and/or the dealer as GetMailInfo says, with the texts in the customer language.
        /// The mail server comes from the "email" settings of DLLs/K2ServerRemote.json (K2 settings file):
        /// without them no mail is sent. A failure is only logged.
        /// </summary>
        private void SendMail(K2ConfigurationEnvelope eCfg, bool verify, bool done, MagoEntities db)
        {
            try
            {
                // The settings file is found relative to the application's base directory.
                string sFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DLLs", "K2ServerRemote.json");
                // A missing file, JSON that deserializes to null, or settings without email all
                // end the method here without a log entry. A parse error goes to the catch below.
                K2eMail? email = File.Exists(sFile) ? JsonConvert.DeserializeObject<K2ContainerSettingsAPI>(File.ReadAllText(sFile))?.settings?.email : null;
                if (email == null)
                    return;
                K2Configuration cfg = eCfg.Configuration;
                GetMailInfo(cfg.id, verify, db, out string Name, out string Company, out string eMailAddress,
                    out string DealereMailAddress, out bool eMail, out bool eMailXml, out bool eMailXmlDecrypt,
                    out bool DealereMail, out bool PrivacyRequired, out bool PrivacyOptional, out bool MagoWeb, out _);
                // The flags come from GetMailInfo. With neither the customer nor the dealer flag
                // set, no mail is built.
                if (!eMail && !DealereMail)
                    return;
                // Each text is looked up by its enum value and the customer's language. Any result
                // that is not a string becomes empty, so a missing text leaves a gap in the mail
                // rather than failing it.
                string T(eMailTexts t) => GetGen("eMailText", ESPObject.CreateIds(((int)t).ToString(), eCfg.CustomerLanguage), db) as string ?? string.Empty;
                bool bNFS = cfg.nfs == true;
                // The add-on and EULA texts follow GetMailInfo's MagoWeb flag, not the envelope's
                // WebSubscription.
                string sAddons = T(MagoWeb ? eMailTexts.AddonsWeb : eMailTexts.Addons4);

                StringBuilder subject = new StringBuilder(200);
                // A failed verify puts the ping-failed text before the usual subject.
                if (verify && !done)
                    subject.Append(T(eMailTexts.SubjectPingFailed) + " ");
                // The subject text receives the add-on text as argument 0 and the configuration id
                // as argument 1.
                subject.AppendFormat(T(verify ? (bNFS ? eMailTexts.SubjectPingNFS : eMailTexts.SubjectPingConfiguration)
                    : (bNFS ? eMailTexts.SubjectUpdateNFS : eMailTexts.SubjectUpdateConfiguration)), sAddons, cfg.id);
                StringBuilder body = new StringBuilder(200);
                // The greeting uses the contact name, or the company when the name is blank.
                body.AppendFormat(T(eMailTexts.Dear), string.IsNullOrWhiteSpace(Name) ? Company : Name);
                body.AppendLine();
                body.AppendFormat(T(verify ? (bNFS ? eMailTexts.PingNFS : eMailTexts.PingConfiguration)
                    : (bNFS ? eMailTexts.UpdateNFS : eMailTexts.UpdateConfiguration)), sAddons);
                if (verify && !done)
                    body.AppendLine().Append(T(eMailTexts.PingFailed));
                body.AppendLine();
                body.AppendLine(T(MagoWeb ? eMailTexts.EulaWeb : eMailTexts.Eula4));
                if (eMailXml)
                    body.AppendLine(T(eMailXmlDecrypt ? eMailTexts.XmlDecrypt : eMailTexts.XmlEncrypt));
                body.AppendLine();
                body.AppendLine(T(eMailTexts.Privacy));
                body.AppendLine("1. '" + T(eMailTexts.PrivacyRequiredStatement) + "'");
                // The number passed fills the placeholder of the OK or KO text, tying it to the
                // numbered statement above.
                body.AppendFormat(T(PrivacyRequired ? eMailTexts.PrivacyOK : eMailTexts.PrivacyKO), "1");
                body.AppendLine();
                body.AppendLine("2. '" + T(eMailTexts.PrivacyOptionalStatement) + "'");
                body.AppendFormat(T(PrivacyOptional ? eMailTexts.PrivacyOK : eMailTexts.PrivacyKO), "2");
                body.AppendLine();
                body.AppendLine();
                body.AppendLine(T(eMailTexts.Sincerely));
                body.AppendLine();
                body.AppendLine();
                body.AppendLine(T(eMailTexts.Disclaim));

                email.ClearAttachments();
                if (eMailXml)
                {
                    string sJson = JsonConvert.SerializeObject(cfg, Formatting.Indented);
                    // The "s" format with '-' and ':' removed gives a name such as
                    // CfgyyyyMMddTHHmmss.
                    string sFileName = "Cfg" + DateTime.Now.ToString("s", DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "");
                    // When the flag asks for it, the configuration goes out as readable JSON;
                    // otherwise it is encrypted and sent as a .dat file with an Enc prefix.
                    if (eMailXmlDecrypt) email.AddAttachment(sJson, sFileName + ".json");
                    else email.AddAttachment(K2Crypt.EncryptConfigValue(sJson), "Enc" + sFileName + ".dat");
                }
                // The customer address goes in the first recipient list and the dealer address in
                // the second, each only when its flag is set.
                var oEmail = email.Send((eMail ? new string[] { eMailAddress } : null!), (DealereMail ? new string[] { DealereMailAddress } : null!),
                    null!, null!, null!, null!, subject.ToString(), body.ToString());
                // Waiting here holds the method until the send ends, so the success entry is
                // logged after it.
                oEmail.Wait();
                LogService.Information($"Mail for configuration '{cfg.id}' sent");
            }
            catch (Exception ex)
            {
                // A failed mail is only logged as a warning; the update or verify result is
                // unchanged.
                LogService.Warning(ex, $"Mail for configuration '{eCfg.Configuration.id}' failed: {ex.Message}");
            }
        }
        #endregion
    }
}
