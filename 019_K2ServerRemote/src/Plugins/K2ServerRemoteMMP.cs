/*
 * Exported through System.Composition as the engine's plugin, it fills a K2ConfigurationEnvelope
 * carried in an ERPObject with license data read from a custom database context created through
 * Engine.DBProxy, plus customer records from the db context passed in. Set dispatches on
 * FunctionName to one private Update method, and each opens its own context, queries by the GUID
 * in Configuration.id and merges rows into the envelope's collections. UpdateConfigurationID
 * resets and fills Configuration.id, which the other Update methods filter on, so it needs to run
 * before them. Merged entries keep a live field and an old field side by side, and fillType
 * decides which one a database value lands in. GetGen serves a localized text lookup that
 * UpdateInformations calls back into for the privacy statements, and exceptions in GetGen and Set
 * are passed to Engine.ESExceptionProxy.ManageException.
 */
using Microarea.ERP.CustomersSuppliers.Dbl;
using ESBase.Enums;
using ESEngineCore.BaseLibrary;
using ESPEngine;
using ESPEngine.BaseLibrary;
using ESPEngine.Models;
using ESPEngine.Services;
using DorreDor.EB_Activations.Dbl;
using DorreDor.DorreDor.Dbl;
using DorreDor.Schema;
using K2Data;
using MagoServices.DAL;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;

namespace K2ServerRemote.Plugins
{
    [Export(typeof(IESPMagoManagerPlugin))]
    public partial class K2ServerRemoteMMP : IESPMagoManagerPlugin
    {
        #region IESPMMP Interface
        /// <summary>
        /// Container of the engine's plugins
        /// </summary>
        public EngineProxy Engine { get; set; }

        #region Get
        /// <summary>
        /// Gets ERP Object from db(opened or not)
        /// </summary>
        /// <param name="functionName">Name of the function e.g. MasterData.GetXXX</param>
        /// <param name="ids">Full Ids structure</param>
        /// <param name="db">the db</param>
        /// <returns></returns>
        public ERPObject Get(string functionName, List<string> ids, MagoEntities db)
        {
            throw new NotImplementedException();
        }
        #endregion


        #region GetGen
        /// <summary>
        /// GetGen
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="ids"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public Object GetGen(string functionName, List<string> ids, MagoEntities db)
        {
            // vo is only assigned after the lookup finishes, so if an exception reaches the catch
            // block and ManageException returns, the method returns null rather than a text or the
            // Ignore value.
            Object vo = null;
            try
            {
                // Only "eMailText" is served: ids[0] must parse as the integer text id and ids[1]
                // is the language code. A list with fewer than two entries throws when ids[1] is
                // read, and that exception goes to the catch block below.
                switch (functionName)
                {
                    case "eMailText":
                        string Text = string.Empty;
                        // The context is created for this call and disposed by the using block.
                        // Text starts as an empty string, so an unparsable id or a text that
                        // exists in no language yields "" and never null.
                        using (DorreDorDbContext cntx = this.Engine.DBProxy.CreateCustomDB<DorreDorDbContext>())
                        {
                            int eText;
                            // A non-numeric ids[0] skips both queries entirely and returns the
                            // empty string.
                            if (int.TryParse(ids[0], out eText))
                            {
                                // First attempt: rows whose text id and exact Language both match
                                // the request.
                                string[] arr = (from t in cntx.EB_ParametersTexts
                                                where t.eMailText == eText && t.Language == ids[1]
                                                select t.TextValue).ToArray();
                                // The language-neutral rows (blank Language) are tried only when
                                // the exact match found nothing and a language was actually
                                // requested. Example: id 5 with language "it" and no "it" row, but
                                // a row with id 5 and an empty Language → that row's TextValue is
                                // returned.
                                if ((arr == null || !arr.Any()) && !string.IsNullOrWhiteSpace(ids[1]))
                                {
                                    arr = (from t in cntx.EB_ParametersTexts
                                           where t.eMailText == eText && string.IsNullOrWhiteSpace(t.Language)
                                           select t.TextValue).ToArray();
                                }
                                // When several rows match, First takes one from a query that has
                                // no OrderBy, so the database decides which of the duplicates
                                // wins.
                                if (arr != null && arr.Any())
                                {
                                    Text = arr.First();
                                }
                            }

                            vo = Text;
                        }
                        break;
                    default:
                        // Any other function name answers with the value returned by
                        // EngineBehaviour.Ignore() instead of a text.
                        vo = EngineBehaviour.Ignore();
                        break;
                }
            }
            catch (Exception ex)
            {
                Engine.ESExceptionProxy.ManageException(ex, $"functionName: '{functionName}', IDS: '{ESPObject.FlatIds(ids)}'");
            }
            return vo;
        }
        #endregion

        #region Set
        /// <summary>
        /// Finds the configuration row that matches the envelope's identity and copies its limits
        /// into eCfg. Every output field is reset first, so a miss leaves id empty, nfs, maxHosts
        /// and maxCompanies null, MaxVersionRelease at DateTime.MinValue and IsDisabled false.
        /// Identity comes from WebSubscription when it is set (web branch), otherwise from
        /// Configuration.key (desktop branch); with neither, no query runs. The method returns true
        /// whether or not a row was found, so callers detect a miss by the empty Configuration.id.
        /// </summary>
        private bool UpdateConfigurationID(ref ERPObject eRPObject)
        {
            // eRPObject.Object is expected to hold a K2ConfigurationEnvelope; for any other type
            // the as cast gives null.
            K2ConfigurationEnvelope eCfg = eRPObject.Object as K2ConfigurationEnvelope;
            // Configuration is created on demand because key is read from it below and id and the
            // limits are written into it.
            if (eCfg!.Configuration == null) eCfg.Configuration = new K2Configuration();
            // Resetting before the lookup means values left from an earlier call never survive
            // when no matching row is found.
            eCfg.Configuration.id = string.Empty;
            eCfg.Configuration.nfs = null;
            eCfg.Configuration.maxHosts = null;
            eCfg.Configuration.maxCompanies = null;
            eCfg.MaxVersionRelease = DateTime.MinValue;
            eCfg.IsDisabled = false;
            eCfg.DisableReason = string.Empty;
            using (DorreDorDbContext cntx = this.Engine.DBProxy.CreateCustomDB<DorreDorDbContext>())
            {
                // cfgs stays null when the envelope has neither a WebSubscription nor a key, and
                // the copy step below is then skipped.
                List<DorreDor.DorreDor.Dbl.DorreDor>? cfgs = null;
                // Web lookup: WebSubscription must match, and WebInstance must match too only when
                // the envelope gives one, so a blank WebInstance accepts any instance of the
                // subscription.
                if (!string.IsNullOrWhiteSpace(eCfg.WebSubscription))
                {
                    // Web Mago4
                    cfgs = (from cfg in cntx.DorreDor
                            where cfg.WebSubscription == eCfg.WebSubscription && (string.IsNullOrWhiteSpace(eCfg.WebInstance) || cfg.WebInstance == eCfg.WebInstance)
                            select cfg).ToList();
                    // With no direct hit, the subscription table is searched by AuxSubscription
                    // and, when given, AuxInstance. The ConfigurationGUID of its first match
                    // selects the configuration rows.
                    if (!cfgs.Any())
                    {
                        // Only with Subscription
                        List<DorreDorSubscriptions>? qSub = null;
                        if (string.IsNullOrWhiteSpace(eCfg.WebInstance))
                        {
                            qSub = (from sub in cntx.DorreDorSubscriptions
                                    where sub.AuxSubscription == eCfg.WebSubscription
                                    select sub).ToList();
                        }
                        else
                        {
                            qSub = (from sub in cntx.DorreDorSubscriptions
                                    where sub.AuxSubscription == eCfg.WebSubscription && sub.AuxInstance == eCfg.WebInstance
                                    select sub).ToList();
                        }
                        // If no subscription row matches, cfgs stays an empty list and the
                        // envelope keeps its reset values.
                        if (qSub.Any())
                        {
                            cfgs = (from cfg in cntx.DorreDor
                                    where cfg.ConfigurationGUID == qSub.First().ConfigurationGUID
                                    select cfg).ToList();
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(eCfg.Configuration.key))
                {
                    // Desktop Mago4
                    cfgs = (from cfg in cntx.DorreDor
                            where cfg.DeskConfiguration == eCfg.Configuration.key
                            select cfg).ToList();
                }
                // When several configuration rows match, only the first one is used.
                if (cfgs != null && cfgs.Any())
                {
                    DorreDor.DorreDor.Dbl.DorreDor cfg = cfgs.First();

                    if (eCfg.Configuration == null) eCfg.Configuration = new K2Configuration();
                    // This GUID is the filter that UpdateModulesFragments, UpdateInformations,
                    // UpdateHosts and UpdateCompanies use for their queries.
                    eCfg.Configuration.id = cfg.ConfigurationGUID;
                    // A null NFS column leaves nfs null, and that feeds the maxCompanies default
                    // below.
                    if (cfg.NFS.HasValue)
                    {
                        eCfg.Configuration.nfs = cfg.NFS.Value;
                    }
                    if (cfg.MaxHosts.HasValue)
                    {
                        eCfg.Configuration.maxHosts = cfg.MaxHosts.Value;
                    }
                    else
                    {
                        // A missing MaxHosts defaults to 1.
                        eCfg.Configuration.maxHosts = 1;
                    }
                    // A missing MaxCompanies defaults from nfs: 3 when nfs is true, otherwise 1,
                    // and that includes nfs being null. Example: NFS true with MaxCompanies null →
                    // 3; NFS null with MaxCompanies null → 1; MaxCompanies 7 → 7 whatever NFS is.
                    if (cfg.MaxCompanies.HasValue)
                    {
                        eCfg.Configuration.maxCompanies = cfg.MaxCompanies.Value;
                    }
                    else
                    {
                        if (eCfg.Configuration.nfs == true)
                        {
                            eCfg.Configuration.maxCompanies = 3;
                        }
                        else
                        {
                            eCfg.Configuration.maxCompanies = 1;
                        }
                    }
                    // A null IsDisabled column keeps the false set by the reset.
                    if (cfg.IsDisabled.HasValue)
                    {
                        eCfg.IsDisabled = cfg.IsDisabled.Value;
                    }
                    // DisableReason is copied as it is, so it can end up null even though the
                    // reset set it to an empty string.
                    eCfg.DisableReason = cfg.DisableReason;
                    // The branch follows the identity the envelope arrived with. A web
                    // configuration takes WebMaxRelease, and its WebInstance and WebSubscription
                    // are overwritten with the stored values, so a blank requested instance
                    // becomes the row's actual instance.
                    if (!string.IsNullOrWhiteSpace(eCfg.WebSubscription))
                    {
                        // Web Mago4
                        if (cfg.WebMaxRelease.HasValue)
                        {
                            eCfg.MaxVersionRelease = cfg.WebMaxRelease.Value;
                        }
                        eCfg.WebInstance = cfg.WebInstance;
                        eCfg.WebSubscription = cfg.WebSubscription;
                    }
                    else
                    {
                        // Desktop Mago4
                        if (cfg.DeskMaxRelease.HasValue)
                        {
                            // A desktop configuration takes DeskMaxRelease and nothing else about
                            // its identity is rewritten.
                            eCfg.MaxVersionRelease = cfg.DeskMaxRelease.Value;
                        }
                    }
                    // A release on the date tested here is turned into DateTime.MinValue, the
                    // value UpdateModulesFragments reads as "no maximum", so its version check is
                    // skipped.
                    if (eCfg.MaxVersionRelease.Year == 1799 && eCfg.MaxVersionRelease.Month == 12 && eCfg.MaxVersionRelease.Day == 31)
                    {
                        eCfg.MaxVersionRelease = DateTime.MinValue;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Rebuilds Configuration.ModulesFragments from the modules or fragments licensed to the
        /// configuration, adds option entries drawn from related configurations, then checks the
        /// non-option entries against the options and version rules. When addModulesFragments is
        /// set, the incoming entries are flagged ToBeDeleted up front and unflagged when the
        /// database confirms them, and whatever is still flagged is dropped before the checks.
        /// BadOptions and BadVersion carry the outcome, and the method returns true whenever it
        /// completes. It reads Configuration.id and needs Configuration to already exist.
        /// </summary>
        private bool UpdateModulesFragments(ref ERPObject eRPObject)
        {
            K2ConfigurationEnvelope eCfg = eRPObject.Object as K2ConfigurationEnvelope;
            // Both flags are cleared first so that they describe only this call's checks.
            eCfg!.BadOptions = eCfg.BadVersion = false;
            using DorreDorDbContext eDB = this.Engine.DBProxy.CreateCustomDB<DorreDorDbContext>();
            // Mark step: with addModulesFragments, every incoming entry is flagged for removal.
            // Matches from the database and from the options step clear the flag, and the filter
            // after the options step removes the rest.
            if (eCfg.Configuration.ModulesFragments != null && eCfg.addModulesFragments)
            {
                foreach (K2ModuleFragment fr in eCfg.Configuration.ModulesFragments)
                {
                    fr.ToBeDeleted = true;
                }
            }
            // A null collection becomes an empty sequence so that the Where and Append calls below
            // can run.
            if (eCfg.Configuration.ModulesFragments == null) eCfg.Configuration.ModulesFragments = Enumerable.Empty<K2ModuleFragment>();
            if (eCfg.addModulesFragments)
            {
                // ModulesFragments
                List<K2ModuleFragment>? mfList = null;
                // Web configurations read DorreDorWebFragments and desktop ones read
                // DorreDorDeskModules. Both are projected into the same K2ModuleFragment shape and
                // use the same DisableDate filter as the other tables.
                if (!string.IsNullOrWhiteSpace(eCfg.WebSubscription))
                {
                    // Web Mago4
                    mfList = (from f in eDB.DorreDorWebFragments
                              where f.ConfigurationGUID == eCfg.Configuration.id
                                  && (f.DisableDate.HasValue == false
                                      || f.DisableDate == new DateTime(1799, 12, 31))
                              select new K2ModuleFragment
                              {
                                  name = f.WebFragment,
                                  maxusers = f.MaxUsers,
                                  allow = f.DefaultAllow,
                                  deny = f.DefaultDeny
                              }).ToList();
                }
                else if (!string.IsNullOrWhiteSpace(eCfg.Configuration.key))
                {
                    // Desktop Mago4
                    mfList = (from m in eDB.DorreDorDeskModules
                              where m.ConfigurationGUID == eCfg.Configuration.id
                                  && (m.DisableDate.HasValue == false
                                      || m.DisableDate == new DateTime(1799, 12, 31))
                              select new K2ModuleFragment
                              {
                                  name = m.DeskModule,
                                  maxusers = m.MaxUsers,
                                  allow = m.DefaultAllow,
                                  deny = m.DefaultDeny
                              }).ToList();
                }
                // mfList is null only when the envelope has neither identity, and then no entries
                // are matched or added.
                if (mfList != null)
                {
                    foreach (var mf in mfList)
                    {
                        if (!string.IsNullOrWhiteSpace(mf.name))
                        {
                            K2ModuleFragment? fr = null;
                            // The name is compared case-insensitively. Where on an IEnumerable is
                            // lazy, so mfs is evaluated again on each Any and First call against
                            // the collection as it is at that moment.
                            var mfs = eCfg.Configuration.ModulesFragments.Where(f => string.Compare(f.name, mf.name, true) == 0);
                            if (mfs.Any())
                            {
                                fr = mfs.First();
                                // For an existing entry, maxusers is taken only when it is
                                // positive, otherwise it is cleared. allow and deny keep their
                                // incoming values, and option is reset so that only the options
                                // step can set it again.
                                if (mf.maxusers != null && mf.maxusers > 0)
                                {
                                    fr.maxusers = mf.maxusers;
                                }
                                else
                                {
                                    fr.maxusers = null;
                                }
                                fr.option = null;
                                fr.ToBeDeleted = false;
                            }
                            else
                            {
                                // For a new entry, maxusers, allow and deny are copied only when
                                // maxusers is non-null and non-zero. allow takes precedence: with
                                // both allow and deny true, only allow is set.
                                fr = new K2ModuleFragment
                                {
                                    name = mf.name,
                                    ToBeDeleted = false
                                };
                                if (mf.maxusers != null && mf.maxusers != 0)
                                {
                                    fr.maxusers = mf.maxusers;
                                    if (mf.allow == true) fr.allow = true;
                                    else if (mf.deny == true) fr.deny = true;
                                }
                                // Append returns a new lazy sequence, so the property is
                                // reassigned for later lookups to see the added entry.
                                eCfg.Configuration.ModulesFragments = eCfg.Configuration.ModulesFragments.Append(fr);
                            }
                        }
                    }
                }
            }
            // Options are gathered when the caller wants them added (addOptions) or only checked
            // (checkOptions).
            if (eCfg.addOptions || eCfg.checkOptions)
            {
                List<string>? Opts = new List<string>();
                // Web branch. optCfg holds the GUIDs of configurations that share this one's
                // non-blank WebDealer and have NFS null or false, and it is filled only if this
                // configuration itself has NFS true. A configuration that is not NFS therefore
                // gathers no options.
                if (!string.IsNullOrWhiteSpace(eCfg.WebSubscription))
                {
                    // Web Mago4
                    string[] optCfg = (from NfsCfg in eDB.DorreDor
                                       join Cfg in eDB.DorreDor on NfsCfg.WebDealer equals Cfg.WebDealer
                                       where NfsCfg.ConfigurationGUID == eCfg.Configuration.id && NfsCfg.NFS == true
                                           && !string.IsNullOrWhiteSpace(NfsCfg.WebDealer) && (Cfg.NFS == null || Cfg.NFS == false)
                                       select Cfg.ConfigurationGUID).Distinct().ToArray();

                    // optProds holds the product codes of this configuration's own fragments,
                    // found by joining WebFragment to EB_ProductsModules.MAModule.
                    string[] optProds = (from NfsCfg in eDB.DorreDor
                                         join CfgFrag in eDB.DorreDorWebFragments on NfsCfg.ConfigurationGUID equals CfgFrag.ConfigurationGUID
                                         join PrdMod in eDB.EB_ProductsModules on CfgFrag.WebFragment equals PrdMod.MAModule
                                         where NfsCfg.ConfigurationGUID == eCfg.Configuration.id && NfsCfg.NFS == true
                                             && !string.IsNullOrWhiteSpace(NfsCfg.WebDealer)
                                         select PrdMod.Code).Distinct().ToArray();

                    // For every related configuration and every product code, the related
                    // configuration's fragments of that product which are neither server nor NFS
                    // modules are collected. Example: two related configurations and three
                    // products → six queries. The union is deduplicated with Distinct, which
                    // compares names case-sensitively.
                    foreach (string sCfg in optCfg)
                    {
                        foreach (string sProd in optProds)
                        {
                            string[] tOpts = (from CfgFrag in eDB.DorreDorWebFragments
                                              join PrdMod in eDB.EB_ProductsModules on CfgFrag.WebFragment equals PrdMod.MAModule
                                              where CfgFrag.ConfigurationGUID == sCfg && PrdMod.Code == sProd && (PrdMod.IsServer == null || PrdMod.IsServer == false) && (PrdMod.IsNFS == null || PrdMod.IsNFS == false)
                                              select CfgFrag.WebFragment).ToList().ToArray();
                            if (tOpts.Any()) Opts = Opts.Concat(tOpts).ToList().Distinct().ToList();
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(eCfg.Configuration.key))
                {
                    // Desktop Mago4
                    string[] optCfg = (from NfsCfg in eDB.DorreDor
                                       join Cfg in eDB.DorreDor on NfsCfg.DeskDealer equals Cfg.DeskDealer
                                       where NfsCfg.ConfigurationGUID == eCfg.Configuration.id && NfsCfg.NFS == true
                                           && !string.IsNullOrWhiteSpace(NfsCfg.DeskDealer) && (Cfg.NFS == null || Cfg.NFS == false)
                                       select Cfg.ConfigurationGUID).Distinct().ToArray();
                    // Desktop branch: the same steps as the web branch, using DeskDealer,
                    // DorreDorDeskModules and DeskModule in place of the web columns.
                    string[] optProds = (from NfsCfg in eDB.DorreDor
                                         join CfgMod in eDB.DorreDorDeskModules on NfsCfg.ConfigurationGUID equals CfgMod.ConfigurationGUID
                                         join PrdMod in eDB.EB_ProductsModules on CfgMod.DeskModule equals PrdMod.MAModule
                                         where NfsCfg.ConfigurationGUID == eCfg.Configuration.id && NfsCfg.NFS == true
                                             && !string.IsNullOrWhiteSpace(NfsCfg.DeskDealer)
                                         select PrdMod.Code).Distinct().ToArray();

                    // Query count grows as related configurations times product codes, one round
                    // trip each.
                    foreach (string sCfg in optCfg)
                    {
                        foreach (string sProd in optProds)
                        {
                            string[] tOpts = (from CfgMod in eDB.DorreDorDeskModules
                                              join PrdMod in eDB.EB_ProductsModules on CfgMod.DeskModule equals PrdMod.MAModule
                                              where CfgMod.ConfigurationGUID == sCfg && PrdMod.Code == sProd && (PrdMod.IsServer == null || PrdMod.IsServer == false) && (PrdMod.IsNFS == null || PrdMod.IsNFS == false)
                                              select CfgMod.DeskModule).ToList().ToArray();
                            if (tOpts.Any()) Opts = Opts.Concat(tOpts).ToList().Distinct().ToList();
                        }
                    }
                }
                if (Opts != null)
                {
                    foreach (string Opt in Opts)
                    {
                        K2ModuleFragment? fr = null;
                        // An option already in the list is reused. A missing one is appended only
                        // when both addModulesFragments and addOptions are set, so with
                        // checkOptions alone absent options are not added.
                        var mfs = eCfg.Configuration.ModulesFragments.Where(f => string.Compare(f.name, Opt, true) == 0);
                        if (mfs.Any())
                        {
                            fr = mfs.First();
                        }
                        else if (eCfg.addModulesFragments && (fr != null || eCfg.addOptions))
                        {
                            fr = new K2ModuleFragment
                            {
                                name = Opt
                            };
                            eCfg.Configuration.ModulesFragments = eCfg.Configuration.ModulesFragments.Append(fr);
                        }
                        // The entry, found or newly added, is marked as an option and kept. This
                        // also clears a ToBeDeleted flag set during the mark step.
                        if (fr != null)
                        {
                            fr.option = true;
                            fr.ToBeDeleted = false;
                        }
                    }
                }
            }
            // Sweep step: every entry still flagged is removed. The checks below skip option
            // entries.
            eCfg.Configuration.ModulesFragments = eCfg.Configuration.ModulesFragments.Where(f => !f.ToBeDeleted);
            // Entries are walked in reverse order, and each failing check breaks out of the whole
            // loop, so at most one warning is logged and no later entry is examined after the
            // first failure.
            foreach (var fr in eCfg.Configuration.ModulesFragments.Reverse())
            {
                if (fr.name != null && (fr.option == null || fr.option == false))
                {
                    // With checkOptions, any non-option entry whose name does not end with
                    // NOTFORSALE (ignoring case) sets BadOptions and stops the loop before its
                    // version check. Example: entries ["XNOTFORSALE", "Y"] are visited in reverse,
                    // "Y" is checked first and fails.
                    if (eCfg.checkOptions && !fr.name.EndsWith("NOTFORSALE", StringComparison.InvariantCultureIgnoreCase))
                    { // NotForSale option
                        eCfg.BadOptions = true;
                        LogService.Warning("Invalid options for configuration '" + eCfg.Configuration.id + "'!");
                        break;
                    }
                    // DateTime.MinValue here means that no release date could be determined for
                    // the entry.
                    DateTime dtRelease = DateTime.MinValue; // Mago4 Ok
                    // With no version reported, no lookup runs and dtRelease stays MinValue, which
                    // fails the check below whenever a maximum release is set.
                    if (!string.IsNullOrWhiteSpace(eCfg.Configuration.version))
                    {
                        bool bRelease = false; // Mago4 Ok
                        List<DateTime?>? dtsRelease = null;
                        // The stored version string is the reported version prefixed with "W " for
                        // web or "4 " for desktop. It is joined through the product code to the
                        // module named by fr.name.
                        if (!string.IsNullOrWhiteSpace(eCfg.WebSubscription))
                        {
                            // Web Mago4
                            dtsRelease = (from PVer in eDB.EB_ProductsVersions
                                          join PMod in eDB.EB_ProductsModules on PVer.Code equals PMod.Code
                                          where PMod.MAModule == fr.name
                                              && PVer.Version == ("W " + eCfg.Configuration.version)
                                          select PVer.ReleaseDate).ToList();
                        }
                        else if (!string.IsNullOrWhiteSpace(eCfg.Configuration.key))
                        {
                            // Desktop Mago4
                            dtsRelease = (from PVer in eDB.EB_ProductsVersions
                                          join PMod in eDB.EB_ProductsModules on PVer.Code equals PMod.Code
                                          where PMod.MAModule == fr.name
                                              && PVer.Version == ("4 " + eCfg.Configuration.version)
                                          select PVer.ReleaseDate).ToList();
                        }
                        // Only a non-null first date counts; a null ReleaseDate is handled the
                        // same as an unknown version.
                        if (dtsRelease != null && dtsRelease.Any() && dtsRelease.First() != null)
                        {
                            dtRelease = dtsRelease.First()!.Value;
                            bRelease = true;
                        }
                        // Unknown version: a row is inserted for the module's product with today's
                        // timestamp as ReleaseDate, so later calls find the version. A module
                        // without a product code inserts nothing and keeps DateTime.Now as its
                        // release date.
                        if (!bRelease)
                        {
                            dtRelease = DateTime.Now;
                            // FirstOrDefault on the materialized list gives null when the module
                            // has no product row, and then the insert is skipped.
                            string prodCode = (from PMod in eDB.EB_ProductsModules
                                               where PMod.MAModule == fr.name
                                               select PMod.Code).ToList().FirstOrDefault()!;
                            if (!string.IsNullOrWhiteSpace(prodCode))
                            {
                                if (!string.IsNullOrWhiteSpace(eCfg.WebSubscription))
                                {
                                    // Web Mago4
                                    eDB.EB_ProductsVersions.Add(new EB_ProductsVersions
                                    {
                                        Code = prodCode,
                                        Version = ("W " + eCfg.Configuration.version),
                                        ReleaseDate = dtRelease
                                    });
                                }
                                else if (!string.IsNullOrWhiteSpace(eCfg.Configuration.key))
                                {
                                    // Desktop Mago4
                                    eDB.EB_ProductsVersions.Add(new EB_ProductsVersions
                                    {
                                        Code = prodCode,
                                        Version = ("4 " + eCfg.Configuration.version),
                                        ReleaseDate = dtRelease
                                    });
                                }
                                // SaveChanges returns the number of rows written. Any count other
                                // than one resets dtRelease to MinValue, which the check below
                                // treats as invalid when a maximum is set.
                                if (eDB.SaveChanges() != 1) dtRelease = DateTime.MinValue; // For any kind of multiuser operation
                            }
                        }
                    }
                    // The check applies only when a maximum exists (MaxVersionRelease above
                    // MinValue). It fails on a missing version, an undetermined release date, or a
                    // release later than the maximum. Example: a release one day after the maximum
                    // sets BadVersion, while a release equal to the maximum passes.
                    if (eCfg.MaxVersionRelease > DateTime.MinValue && (((string.IsNullOrWhiteSpace(eCfg.Configuration.version) || dtRelease == DateTime.MinValue) || dtRelease > eCfg.MaxVersionRelease)))
                    {
                        eCfg.BadVersion = true;
                        LogService.Warning("Version '" + eCfg.Configuration.version + "' is invalid for configuration '" + eCfg.Configuration.id + "'!");
                        break;
                    }
                }
            }
            // Returns true even when BadOptions or BadVersion was set, so callers read the flags
            // for the result.
            return true;
        }

        /// <summary>
        /// Merges the configuration's name/value information rows into Configuration.Infos
        /// according to fillType and detects whether names listed in customerUserInfo differ. When
        /// asked, it also resolves the customer language and fills the email and privacy statement
        /// entries. Configuration data comes from the custom context and customer records from
        /// MA_CustSupp in db. ChangedCustomerInfo and CustomerLanguage are reset first, and the
        /// method returns true whenever it completes.
        /// </summary>
        private bool UpdateInformations(ref ERPObject eRPObject, MagoEntities db)
        {
            K2ConfigurationEnvelope eCfg = eRPObject.Object as K2ConfigurationEnvelope;
            eCfg!.ChangedCustomerInfo = false;
            eCfg.CustomerLanguage = string.Empty;
            using (DorreDorDbContext cntx = this.Engine.DBProxy.CreateCustomDB<DorreDorDbContext>())
            {
                if (eCfg.Configuration.Infos == null) eCfg.Configuration.Infos = Enumerable.Empty<K2Info>();
                // With an empty id (no configuration found), no rows are merged, but the
                // customerUserInfo and language steps below still run.
                if (!string.IsNullOrWhiteSpace(eCfg.Configuration.id))
                {
                    // Only rows with no DisableDate, or with exactly the date tested here, are
                    // read. Hosts, companies, modules and fragments use the same filter.
                    var infos = (from i in cntx.DorreDorInformations
                                 where i.ConfigurationGUID == eCfg.Configuration.id
                                    && (i.DisableDate.HasValue == false
                                        || i.DisableDate == new DateTime(1799, 12, 31))
                                 select i).ToList();
                    foreach (var info in infos)
                    {
                        if (!string.IsNullOrWhiteSpace(info.Name))
                        {
                            string iVal = info.Value;
                            bool bNew = false;
                            var ifos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, info.Name, true) == 0);
                            // A row with no matching entry (name compared case-insensitively) is
                            // appended unless fillType is Update. With Update, only entries
                            // already present are touched.
                            if (!ifos.Any() && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Update)
                            { // Not Update
                                eCfg.Configuration.Infos = eCfg.Configuration.Infos.Append(new K2Info
                                {
                                    name = info.Name
                                });
                                ifos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, info.Name, true) == 0);
                                bNew = true;
                            }
                            // An existing entry is changed only when fillType is not Full; a new
                            // entry is always processed.
                            if (ifos.Any() && (bNew || eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full))
                            { // Not Full
                                string iValO = string.Empty;
                                if (ifos.First().value != null) iValO = ifos.First().value!;
                                // && binds tighter than ||, so an existing entry records a
                                // differing value only while its value or oldvalue is still null;
                                // an entry that already has both keeps them. Example: value "A",
                                // oldvalue null, database "B" → oldvalue becomes "B". A null value
                                // counts as "" in the comparison.
                                if (bNew || iValO != iVal && (ifos.First().value == null || ifos.First().oldvalue == null))
                                {
                                    // A new entry gets the database value as its current value,
                                    // except under Full, where it goes into oldvalue and value
                                    // stays null.
                                    if (bNew && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full)
                                    {
                                        ifos.First().value = iVal;
                                    }
                                    else
                                    {
                                        ifos.First().oldvalue = iVal;
                                        // Customer has updated his/her informations?
                                        if (eCfg.customerUserInfo != null && eCfg.customerUserInfo.Contains(info.Name))
                                        {
                                            // Only a difference on a name listed in
                                            // customerUserInfo raises ChangedCustomerInfo.
                                            eCfg.ChangedCustomerInfo = true;
                                        }
                                    }
                                }
                            }
                            // Every database name is removed from customerUserInfo whether it
                            // changed or not; List.Remove drops one occurrence. What remains
                            // afterwards are names with no information row in the database.
                            if (eCfg.customerUserInfo != null) eCfg.customerUserInfo.Remove(info.Name);
                        }
                    }
                }
                // Customer has updated his/her informations?
                if (eCfg.customerUserInfo != null)
                {
                    // A remaining name that is present in Infos counts as a change, because the
                    // database has no row for it, while names absent from Infos are discarded one
                    // at a time. The loop ends at the first hit, or when the list is empty, since
                    // each pass either sets the flag or removes an item.
                    while (!eCfg.ChangedCustomerInfo && eCfg.customerUserInfo.Count > 0)
                    {
                        var ifos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, eCfg.customerUserInfo[0], true) == 0);
                        if (ifos.Any())
                        {
                            eCfg.ChangedCustomerInfo = true;
                        }
                        else
                        {
                            eCfg.customerUserInfo.RemoveAt(0);
                        }
                    }
                }
                // The customer lookup runs for the privacy statements or when only the language is
                // needed.
                if (eCfg.addPrivacyStatements || eCfg.getCustomerLanguage)
                {
                    // The first parameters row supplies DefaultCustomersLanguage for every
                    // fallback below.
                    EB_Parameters? p = cntx.EB_Parameters.FirstOrDefault();
                    bool customer = false;
                    string WebCustomer = string.Empty;
                    string WebCustomerMail = string.Empty;
                    string WebDealer = string.Empty;
                    string WebDealerMail = string.Empty;
                    string DeskCustomer = string.Empty;
                    string DeskDealer = string.Empty;
                    List<DorreDor.DorreDor.Dbl.DorreDor> cfgs = (from c in cntx.DorreDor
                                                    where c.ConfigurationGUID == eCfg.Configuration.id
                                                    select c).ToList();
                    // When no configuration row matches, CustomerLanguage stays empty and both
                    // emails stay empty.
                    if (cfgs.Any())
                    {
                        if (!string.IsNullOrWhiteSpace(cfgs.First().WebCustomer)) WebCustomer = cfgs.First().WebCustomer;
                        if (!string.IsNullOrWhiteSpace(cfgs.First().WebDealer)) WebDealer = cfgs.First().WebDealer;
                        if (!string.IsNullOrWhiteSpace(cfgs.First().DeskCustomer)) DeskCustomer = cfgs.First().DeskCustomer;
                        if (!string.IsNullOrWhiteSpace(cfgs.First().DeskDealer)) DeskDealer = cfgs.First().DeskDealer;
                        // The language is resolved in a fixed order: web customer, web dealer,
                        // desktop customer, desktop dealer. The first party found in MA_CustSupp
                        // with the type code these queries filter on sets CustomerLanguage to its
                        // Language, or to the default when that is blank. If none is found, the
                        // default is used.
                        if (!string.IsNullOrWhiteSpace(WebCustomer))
                        {
                            List<qCustSupp> csCust = (from cs in db.MA_CustSupp
                                                      select new qCustSupp
                                                      {
                                                          CustSuppType = cs.CustSuppType,
                                                          CustSupp = cs.CustSupp,
                                                          EMail = cs.EMail,
                                                          Language = cs.Language
                                                      }
                                   ).Where(cs => cs.CustSuppType == 3211264 && cs.CustSupp == WebCustomer).ToList();
                            if (csCust.Any())
                            {
                                if (!string.IsNullOrWhiteSpace(csCust.First().EMail)) WebCustomerMail = csCust.First().EMail!;
                                customer = true;
                                if (!string.IsNullOrWhiteSpace(csCust.First().Language)) eCfg.CustomerLanguage = csCust.First().Language!;
                                else eCfg.CustomerLanguage = p!.DefaultCustomersLanguage;
                            }
                        }
                        // The web dealer's email is captured whenever the dealer is found, but its
                        // language is used only when the web customer did not resolve.
                        if (!string.IsNullOrWhiteSpace(WebDealer))
                        {
                            List<qCustSupp> csDeal = (from cs in db.MA_CustSupp
                                                      select new qCustSupp
                                                      {
                                                          CustSuppType = cs.CustSuppType,
                                                          CustSupp = cs.CustSupp,
                                                          EMail = cs.EMail,
                                                          Language = cs.Language
                                                      }
                                   ).Where(cs => cs.CustSuppType == 3211264 && cs.CustSupp == WebDealer).ToList();
                            if (csDeal.Any())
                            {
                                if (!string.IsNullOrWhiteSpace(csDeal.First().EMail)) WebDealerMail = csDeal.First().EMail!;
                                if (!customer)
                                {
                                    customer = true;
                                    if (!string.IsNullOrWhiteSpace(csDeal.First().Language)) eCfg.CustomerLanguage = csDeal.First().Language!;
                                    else eCfg.CustomerLanguage = p!.DefaultCustomersLanguage;
                                }
                            }
                        }
                        // Desktop parties are consulted only when no web party resolved, and their
                        // emails are not read.
                        if (!customer && !string.IsNullOrWhiteSpace(DeskCustomer))
                        {
                            List<qCustSupp> csCust = (from cs in db.MA_CustSupp
                                                      select new qCustSupp
                                                      {
                                                          CustSuppType = cs.CustSuppType,
                                                          CustSupp = cs.CustSupp,
                                                          EMail = cs.EMail,
                                                          Language = cs.Language
                                                      }
                                   ).Where(cs => cs.CustSuppType == 3211264 && cs.CustSupp == DeskCustomer).ToList();
                            if (csCust.Any())
                            {
                                customer = true;
                                if (!string.IsNullOrWhiteSpace(csCust.First().Language)) eCfg.CustomerLanguage = csCust.First().Language!;
                                else eCfg.CustomerLanguage = p!.DefaultCustomersLanguage;
                            }
                        }
                        if (!customer && !string.IsNullOrWhiteSpace(DeskDealer))
                        {
                            List<qCustSupp> csDeal = (from cs in db.MA_CustSupp
                                                      select new qCustSupp
                                                      {
                                                          CustSuppType = cs.CustSuppType,
                                                          CustSupp = cs.CustSupp,
                                                          EMail = cs.EMail,
                                                          Language = cs.Language
                                                      }
                                   ).Where(cs => cs.CustSuppType == 3211264 && cs.CustSupp == DeskDealer).ToList();
                            if (csDeal.Any())
                            {
                                customer = true;
                                if (!string.IsNullOrWhiteSpace(csDeal.First().Language)) eCfg.CustomerLanguage = csDeal.First().Language!;
                                else eCfg.CustomerLanguage = p!.DefaultCustomersLanguage;
                            }
                        }
                        if (!customer) eCfg.CustomerLanguage = p!.DefaultCustomersLanguage;
                    }
                    // With addPrivacyStatements, EMAIL, DEALEREMAIL and both privacy statement
                    // entries are filled. Otherwise the two statement entries are removed and the
                    // email entries are left alone.
                    if (eCfg.addPrivacyStatements)
                    {
                        // EMail + PRIVACYREQUIREDSTATEMENT + PRIVACYOPTIONALSTATEMENT
                        var ifos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, "EMAIL", true) == 0);
                        if (!string.IsNullOrWhiteSpace(WebCustomer))
                        {
                            // EMAIL is filled from the web customer's email only when the entry is
                            // missing or blank and that email is known, so an EMAIL entry is never
                            // created just to stay empty.
                            if (!ifos.Any() || string.IsNullOrWhiteSpace(ifos.First().value))
                            {
                                if (!string.IsNullOrWhiteSpace(WebCustomerMail))
                                {
                                    if (!ifos.Any())
                                    {
                                        eCfg.Configuration.Infos = eCfg.Configuration.Infos.Append(new K2Info
                                        {
                                            name = "EMAIL"
                                        });
                                        ifos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, "EMAIL", true) == 0);
                                    }
                                    if (ifos.Any()) ifos.First().value = WebCustomerMail;
                                }
                            }
                            // Copying value into oldvalue leaves the two equal after this step.
                            if (ifos.Any() && ifos.First().value != null) ifos.First().oldvalue = ifos.First().value;
                        }
                        ifos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, "DEALEREMAIL", true) == 0);
                        // DEALEREMAIL is created whenever a web customer or web dealer exists,
                        // even if it stays empty. Its value is overwritten with the dealer's email
                        // whenever both the dealer and its email are known.
                        if (!string.IsNullOrWhiteSpace(WebDealer) || !string.IsNullOrWhiteSpace(WebCustomer))
                        {
                            if (!ifos.Any() || string.IsNullOrWhiteSpace(ifos.First().value))
                            {
                                if (!ifos.Any())
                                {
                                    eCfg.Configuration.Infos = eCfg.Configuration.Infos.Append(new K2Info
                                    {
                                        name = "DEALEREMAIL"
                                    });
                                    ifos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, "DEALEREMAIL", true) == 0);
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(WebDealer) && !string.IsNullOrWhiteSpace(WebDealerMail))
                            {
                                if (ifos.Any()) ifos.First().value = WebDealerMail;
                            }
                            if (ifos.Any() && ifos.First().value != null) ifos.First().oldvalue = ifos.First().value;
                        }
                        // Both privacy entries always exist after this step. Their text goes into
                        // oldvalue, looked up by GetGen in CustomerLanguage with the
                        // language-neutral fallback GetGen applies.
                        ifos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, "PRIVACYREQUIREDSTATEMENT", true) == 0);
                        if (!ifos.Any())
                        {
                            eCfg.Configuration.Infos = eCfg.Configuration.Infos.Append(new K2Info
                            {
                                name = "PRIVACYREQUIREDSTATEMENT"
                            });
                            ifos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, "PRIVACYREQUIREDSTATEMENT", true) == 0);
                        }
                        // GetGen gives "" when no text exists in either language, and null only
                        // when its catch path is taken.
                        if (ifos.Any()) ifos.First().oldvalue = (string)GetGen("eMailText", ESPObject.CreateIds(((int)eMailTexts.PrivacyRequiredStatement).ToString(), eCfg.CustomerLanguage), db)!;
                        ifos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, "PRIVACYOPTIONALSTATEMENT", true) == 0);
                        if (!ifos.Any())
                        {
                            eCfg.Configuration.Infos = eCfg.Configuration.Infos.Append(new K2Info
                            {
                                name = "PRIVACYOPTIONALSTATEMENT"
                            });
                            ifos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, "PRIVACYOPTIONALSTATEMENT", true) == 0);
                        }
                        if (ifos.Any()) ifos.First().oldvalue = (string)GetGen("eMailText", ESPObject.CreateIds(((int)eMailTexts.PrivacyOptionalStatement).ToString(), eCfg.CustomerLanguage), db)!;
                    }
                    else
                    {
                        eCfg.Configuration.Infos = eCfg.Configuration.Infos.Where(i => string.Compare(i.name, "PRIVACYREQUIREDSTATEMENT", true) != 0 && string.Compare(i.name, "PRIVACYOPTIONALSTATEMENT", true) != 0);
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Merges the configuration's hosts, keyed by host name plus MAC address compared
        /// case-insensitively, into Configuration.Hosts. M4GOhost, M4GOinstance, IP and DNSsuffix
        /// each follow the same live/old rule as UpdateInformations, and rows missing a name or MAC
        /// are skipped. With removeMultipleCurrent, current hosts that the database does not
        /// confirm can be dropped at the end.
        /// </summary>
        private bool UpdateHosts(ref ERPObject eRPObject)
        {
            K2ConfigurationEnvelope eCfg = eRPObject.Object as K2ConfigurationEnvelope;
            if (eCfg!.Configuration.Hosts == null) eCfg.Configuration.Hosts = Enumerable.Empty<K2ConfigurationHost>();
            using (DorreDorDbContext cntx = this.Engine.DBProxy.CreateCustomDB<DorreDorDbContext>())
            {
                // doRemCur is set only when a matched host is current, so the removal filter runs
                // only then; otherwise the list is left as it is.
                bool doRemCur = false;
                var hosts = (from h in cntx.DorreDorHosts
                             where h.ConfigurationGUID == eCfg.Configuration.id
                                && (h.DisableDate.HasValue == false
                                    || h.DisableDate == new DateTime(1799, 12, 31))
                             select h).ToList();
                foreach (var host in hosts)
                {
                    string hostM4GOhost = string.Empty;
                    string hostM4GOinstance = string.Empty;
                    string hostIP = string.Empty;
                    string hostDNSsuffix = string.Empty;
                    if (!string.IsNullOrWhiteSpace(host.HostName) && !string.IsNullOrWhiteSpace(host.MACAddress))
                    {
                        if (!string.IsNullOrWhiteSpace(host.M4GOHost)) hostM4GOhost = host.M4GOHost;
                        if (!string.IsNullOrWhiteSpace(host.M4GOInstance)) hostM4GOinstance = host.M4GOInstance;
                        if (!string.IsNullOrWhiteSpace(host.IPAddress)) hostIP = host.IPAddress;
                        if (!string.IsNullOrWhiteSpace(host.DNSSuffix)) hostDNSsuffix = host.DNSSuffix;
                        bool bNew = false;
                        var hs = eCfg.Configuration.Hosts.Where(h => string.Compare(h.name, host.HostName, true) == 0 && string.Compare(h.MAC, host.MACAddress, true) == 0);
                        if (hs.Any())
                        {
                            // saved is cleared on every matched host and then set to true on a
                            // current one, marking it as confirmed for the removal filter.
                            hs.First().saved = null;
                            if (eCfg.removeMultipleCurrent)
                            {
                                if (hs.First().current == true)
                                {
                                    hs.First().saved = true;
                                    doRemCur = true;
                                }
                            }
                        }
                        // Under Update, hosts not already in the list are not added.
                        if (!hs.Any() && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Update)
                        { // Not Update
                            var mHost = new K2ConfigurationHost
                            {
                                name = host.HostName,
                                MAC = host.MACAddress
                            };
                            eCfg.Configuration.Hosts = eCfg.Configuration.Hosts.Append(mHost);
                            bNew = true;
                            hs = eCfg.Configuration.Hosts.Where(h => string.Compare(h.name, host.HostName, true) == 0 && string.Compare(h.MAC, host.MACAddress, true) == 0);
                        }
                        if (hs.Any() && (bNew || eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full))
                        { // Not Full
                            string hsM4GOhost = string.Empty;
                            if (!string.IsNullOrWhiteSpace(hs.First().M4GOhost)) hsM4GOhost = hs.First().M4GOhost!;
                            // The same rule is applied to each of the four fields: a new host gets
                            // the database value unless fillType is Full, and an existing host
                            // records a differing value in the old field only while the live or
                            // old field is still null. Blank database values compare as empty
                            // strings.
                            if (bNew || hsM4GOhost != hostM4GOhost && (hs.First().M4GOhost == null || hs.First().oldM4GOhost == null))
                            {
                                if (bNew && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full) hs.First().M4GOhost = hostM4GOhost;
                                else hs.First().oldM4GOhost = hostM4GOhost;
                            }
                            string hsM4GOinstance = string.Empty;
                            if (!string.IsNullOrWhiteSpace(hs.First().M4GOinstance)) hsM4GOinstance = hs.First().M4GOinstance!;
                            if (bNew || hsM4GOinstance != hostM4GOinstance && (hs.First().M4GOinstance == null || hs.First().oldM4GOinstance == null))
                            {
                                if (bNew && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full) hs.First().M4GOinstance = hostM4GOinstance;
                                else hs.First().oldM4GOinstance = hostM4GOinstance;
                            }
                            string hsIP = string.Empty;
                            if (!string.IsNullOrWhiteSpace(hs.First().IP)) hsIP = hs.First().IP!;
                            if (bNew || hsIP != hostIP && (hs.First().IP == null || hs.First().oldIP == null))
                            {
                                if (bNew && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full) hs.First().IP = hostIP;
                                else hs.First().oldIP = hostIP;
                            }
                            string hsDNSsuffix = string.Empty;
                            if (!string.IsNullOrWhiteSpace(hs.First().DNSsuffix)) hsDNSsuffix = hs.First().DNSsuffix!;
                            if (bNew || hsDNSsuffix != hostDNSsuffix && (hs.First().DNSsuffix == null || hs.First().oldDNSsuffix == null))
                            {
                                if (bNew && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full) hs.First().DNSsuffix = hostDNSsuffix;
                                else hs.First().oldDNSsuffix = hostDNSsuffix;
                            }
                        }
                    }
                }
                // The filter keeps non-current hosts and current hosts with saved true. Example:
                // H1 current and matched, H2 current and unmatched with saved not true, H3 not
                // current → H1 and H3 remain.
                if (eCfg.removeMultipleCurrent && doRemCur)
                {
                    // Remove temporany data for multiple current...
                    eCfg.Configuration.Hosts = eCfg.Configuration.Hosts.Where(h => (h.current == true && h.saved == true) || h.current != true);
                }
                return true;
            }
        }

        /// <summary>
        /// Merges company rows, keyed by DBServer plus Name compared case-insensitively, into
        /// Configuration.Companies. DBName, CompanyName, TaxIdNumber and FiscalCode follow the same
        /// live/old rule as hosts and informations. Rows without DBServer or Name are skipped, and
        /// list entries with no database row are not removed.
        /// </summary>
        private bool UpdateCompanies(ref ERPObject eRPObject)
        {
            K2ConfigurationEnvelope eCfg = eRPObject.Object as K2ConfigurationEnvelope;
            if (eCfg!.Configuration.Companies == null) eCfg.Configuration.Companies = Enumerable.Empty<K2ConfigurationCompany>();
            using (DorreDorDbContext cntx = this.Engine.DBProxy.CreateCustomDB<DorreDorDbContext>())
            {
                var components = (from c in cntx.DorreDorCompanies
                                  where c.ConfigurationGUID == eCfg.Configuration.id
                                     && (c.DisableDate.HasValue == false
                                         || c.DisableDate == new DateTime(1799, 12, 31))
                                  select c).ToList();
                foreach (var comp in components)
                {
                    string cDBName = string.Empty;
                    string cCompanyName = string.Empty;
                    string cTaxIdNum = string.Empty;
                    string cFiscCode = string.Empty;
                    if (!string.IsNullOrWhiteSpace(comp.DBServer) && !string.IsNullOrWhiteSpace(comp.Name))
                    {
                        if (!string.IsNullOrWhiteSpace(comp.DBName)) cDBName = comp.DBName;
                        if (!string.IsNullOrWhiteSpace(comp.CompanyName)) cCompanyName = comp.CompanyName;
                        if (!string.IsNullOrWhiteSpace(comp.TaxIdNumber)) cTaxIdNum = comp.TaxIdNumber;
                        if (!string.IsNullOrWhiteSpace(comp.FiscalCode)) cFiscCode = comp.FiscalCode;
                        bool bNew = false;
                        var cs = eCfg.Configuration.Companies.Where(c => string.Compare(c.DBServer, comp.DBServer, true) == 0 && string.Compare(c.Company, comp.Name, true) == 0);
                        // Under Update, only companies already in the list are touched.
                        if (!cs.Any() && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Update)
                        { // Not Update
                            var mCmp = new K2ConfigurationCompany
                            {
                                DBServer = comp.DBServer,
                                Company = comp.Name
                            };
                            eCfg.Configuration.Companies = eCfg.Configuration.Companies.Append(mCmp);
                            bNew = true;
                            cs = eCfg.Configuration.Companies.Where(c => string.Compare(c.DBServer, comp.DBServer, true) == 0 && string.Compare(c.Company, comp.Name, true) == 0);
                        }
                        if (cs.Any() && (bNew || eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full))
                        { // Not Full
                            string csDBName = string.Empty;
                            if (!string.IsNullOrWhiteSpace(cs.First().DBName)) csDBName = cs.First().DBName!;
                            // Example: DBName and oldDBName both null, database "X" → "" differs
                            // from "X" and DBName is null, so oldDBName becomes "X" and DBName
                            // stays null (not new, fillType not Full).
                            if (bNew || csDBName != cDBName && (cs.First().DBName == null || cs.First().oldDBName == null))
                            {
                                if (bNew && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full) cs.First().DBName = cDBName;
                                else cs.First().oldDBName = cDBName;
                            }
                            string csCompanyName = string.Empty;
                            if (!string.IsNullOrWhiteSpace(cs.First().CompanyName)) csCompanyName = cs.First().CompanyName!;
                            if (bNew || csCompanyName != cCompanyName && (cs.First().CompanyName == null || cs.First().oldCompanyName == null))
                            {
                                if (bNew && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full) cs.First().CompanyName = cCompanyName;
                                else cs.First().oldCompanyName = cCompanyName;
                            }
                            string csTaxIdNum = string.Empty;
                            if (!string.IsNullOrWhiteSpace(cs.First().TaxIdNumber)) csTaxIdNum = cs.First().TaxIdNumber!;
                            if (bNew || csTaxIdNum != cTaxIdNum && (cs.First().TaxIdNumber == null || cs.First().oldTaxIdNumber == null))
                            {
                                if (bNew && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full) cs.First().TaxIdNumber = cTaxIdNum;
                                else cs.First().oldTaxIdNumber = cTaxIdNum;
                            }
                            string csFiscCode = string.Empty;
                            if (!string.IsNullOrWhiteSpace(cs.First().FiscalCode)) csFiscCode = cs.First().FiscalCode!;
                            if (bNew || csFiscCode != cFiscCode && (cs.First().FiscalCode == null || cs.First().oldFiscalCode == null))
                            {
                                if (bNew && eCfg.fillType != K2ConfigurationEnvelope.K2FillType.Full) cs.First().FiscalCode = cFiscCode;
                                else cs.First().oldFiscalCode = cFiscCode;
                            }
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// GetMailInfo
        /// </summary>
        /// <param name="ConfigurationCode"></param>
        /// <param name="bBackground"></param>
        /// <param name="db"></param>
        /// <param name="Name"></param>
        /// <param name="Company"></param>
        /// <param name="eMailAddress"></param>
        /// <param name="DealereMailAddress"></param>
        /// <param name="eMail"></param>
        /// <param name="eMailXml"></param>
        /// <param name="eMailXmlDecrypt"></param>
        /// <param name="DealereMail"></param>
        /// <param name="PrivacyRequired"></param>
        /// <param name="PrivacyOptional"></param>
        /// <param name="MagoWeb"></param>
        /// <param name="Mago4old"></param>
        private void GetMailInfo(
            string ConfigurationCode, bool bBackground, MagoEntities db,
            out string Name, out string Company, out string eMailAddress,
            out string DealereMailAddress, out bool eMail, out bool eMailXml,
            out bool eMailXmlDecrypt, out bool DealereMail, out bool PrivacyRequired,
            out bool PrivacyOptional, out bool MagoWeb, out bool Mago4old)
        {
            // Defaults: an interactive call (bBackground false) starts with eMail and
            // eMailXmlDecrypt true, a background call with both false. PrivacyRequired starts
            // true, and Mago4old stays true until a CONFIGURATIONKEY row appears.
            Name = string.Empty;
            Company = string.Empty;
            eMailAddress = string.Empty;
            DealereMailAddress = string.Empty;
            eMail = !bBackground;
            eMailXml = false;
            eMailXmlDecrypt = !bBackground;
            DealereMail = false;
            PrivacyRequired = true;
            PrivacyOptional = false;
            MagoWeb = false;
            Mago4old = true;
            using (DorreDorDbContext cntx = this.Engine.DBProxy.CreateCustomDB<DorreDorDbContext>())
            {
                // The query is lazy and is enumerated once by the foreach. Rows with a null name
                // or value are ignored.
                var infos = from i in cntx.DorreDorInformations
                            where i.ConfigurationGUID == ConfigurationCode
                               && (i.DisableDate.HasValue == false
                                   || i.DisableDate == new DateTime(1799, 12, 31))
                            select i;
                foreach (var i in infos)
                {
                    if (i.Name != null && i.Value != null)
                    {
                        // Names are matched exactly and case-sensitively here, unlike the
                        // case-insensitive lookups elsewhere. The interactive and background
                        // variants of each flag are read only in the matching mode. bool.TryParse
                        // sets its out argument to false on failure, so an unparsable value turns
                        // a flag off instead of keeping its default.
                        switch (i.Name)
                        {
                            case "SUBSCRIPTIONKEY":
                            case "INSTANCEKEY":
                                // The presence of either key with a non-null value marks the
                                // configuration as web, whatever the value is.
                                MagoWeb = true;
                                break;
                            case "CONFIGURATIONKEY":
                                Mago4old = false;
                                break;
                            case "NAME":
                                Name = i.Value;
                                break;
                            case "COMPANY":
                                Company = i.Value;
                                break;
                            case "EMAIL":
                                eMailAddress = i.Value;
                                break;
                            case "EMAILINTERACTIVE":
                                if (!bBackground) bool.TryParse(i.Value, out eMail);
                                break;
                            case "EMAILINTERACTIVEXML":
                                if (!bBackground) bool.TryParse(i.Value, out eMailXml);
                                break;
                            case "EMAILINTERACTIVEXMLDECRYPT":
                                if (!bBackground) bool.TryParse(i.Value, out eMailXmlDecrypt);
                                break;
                            case "EMAILBACKGROUND":
                                if (bBackground) bool.TryParse(i.Value, out eMail);
                                break;
                            case "EMAILBACKGROUNDXML":
                                if (bBackground) bool.TryParse(i.Value, out eMailXml);
                                break;
                            case "EMAILBACKGROUNDXMLDECRYPT":
                                if (bBackground) bool.TryParse(i.Value, out eMailXmlDecrypt);
                                break;
                            case "DEALEREMAIL":
                                DealereMailAddress = i.Value;
                                break;
                            case "DEALEREMAILINTERACTIVE":
                                if (!bBackground) bool.TryParse(i.Value, out DealereMail);
                                break;
                            case "DEALEREMAILBACKGROUND":
                                if (bBackground) bool.TryParse(i.Value, out DealereMail);
                                break;
                            // PrivacyRequired and PrivacyOptional apply to both modes; an
                            // unparsable PRIVACYREQUIRED value overrides the true default with
                            // false.
                            case "PRIVACYREQUIRED":
                                bool.TryParse(i.Value, out PrivacyRequired);
                                break;
                            case "PRIVACYOPTIONAL":
                                bool.TryParse(i.Value, out PrivacyOptional);
                                break;
                            default:
                                break;
                        }
                    }
                }
                // For web configurations, a non-blank ContactPerson and CompanyName from the
                // customer record replace NAME and COMPANY taken from the information rows.
                if (MagoWeb)
                {
                    // Web Mago4
                    string? WebCust = (from c in cntx.DorreDor
                                       where c.ConfigurationGUID == ConfigurationCode
                                       select c.WebCustomer).FirstOrDefault();
                    qCustSupp? custSupp = (from cs in db.MA_CustSupp
                                           select new qCustSupp
                                           {
                                               CustSuppType = cs.CustSuppType,
                                               CustSupp = cs.CustSupp,
                                               CompanyName = cs.CompanyName,
                                               ContactPerson = cs.ContactPerson
                                           }
                                           ).Where(cs => cs.CustSuppType == 3211264 && cs.CustSupp == WebCust).FirstOrDefault();
                    // FirstOrDefault gives null when no customer record matches, and then the
                    // values from the information rows stay.
                    if (custSupp != null)
                    {
                        if (!string.IsNullOrWhiteSpace(custSupp.ContactPerson)) Name = custSupp.ContactPerson!;
                        if (!string.IsNullOrWhiteSpace(custSupp.CompanyName)) Company = custSupp.CompanyName!;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Set
        /// </summary>
        /// <param name="operationType"></param>
        /// <param name="eRPObject"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public bool Set(OperationTypeEnum operationType, ref ERPObject eRPObject, MagoEntities db)
        {
            // Unknown function names return false without an error. Any operation but Set/Verify throws,
            // and the catch below reports it, so the call then also returns false.
            bool ret = false;
            try
            {
                // Each function name maps to one private updater. All of them accept only Set and
                // Verify and treat the two the same way, except the configuration pair, where the
                // function name chooses the verify flag.
                switch (eRPObject.FunctionName)
                {
                    case "ConfigurationID":
                        switch (operationType)
                        {
                            case OperationTypeEnum.Set:
                            case OperationTypeEnum.Verify:
                                ret = UpdateConfigurationID(ref eRPObject);
                                break;
                            default:
                                // E’ una funzione di Set
                                ESException.Throw("Invalid operation!");
                                break;
                        }
                        break;
                    case "ModulesFragments":
                        switch (operationType)
                        {
                            case OperationTypeEnum.Set:
                            case OperationTypeEnum.Verify:
                                ret = UpdateModulesFragments(ref eRPObject);
                                break;
                            default:
                                // E’ una funzione di Set
                                ESException.Throw("Invalid operation!");
                                break;
                        }
                        break;
                    case "Informations":
                        switch (operationType)
                        {
                            case OperationTypeEnum.Set:
                            case OperationTypeEnum.Verify:
                                ret = UpdateInformations(ref eRPObject, db);
                                break;
                            default:
                                // E’ una funzione di Set
                                ESException.Throw("Invalid operation!");
                                break;
                        }
                        break;
                    case "Hosts":
                        switch (operationType)
                        {
                            case OperationTypeEnum.Set:
                            case OperationTypeEnum.Verify:
                                ret = UpdateHosts(ref eRPObject);
                                break;
                            default:
                                // E’ una funzione di Set
                                ESException.Throw("Invalid operation!");
                                break;
                        }
                        break;
                    case "Companies":
                        switch (operationType)
                        {
                            case OperationTypeEnum.Set:
                            case OperationTypeEnum.Verify:
                                ret = UpdateCompanies(ref eRPObject);
                                break;
                            default:
                                // E’ una funzione di Set
                                ESException.Throw("Invalid operation!");
                                break;
                        }
                        break;
                    case "ConfigurationUpdate":
                    case "ConfigurationVerify":
                        switch (operationType)
                        {
                            case OperationTypeEnum.Set:
                            case OperationTypeEnum.Verify:
                                // The flag is true only for the name "ConfigurationVerify". With
                                // "ConfigurationUpdate", an operation type of Verify still passes
                                // false.
                                ret = UpdateConfiguration(ref eRPObject, eRPObject.FunctionName == "ConfigurationVerify", db);
                                break;
                            default:
                                // E’ una funzione di Set
                                ESException.Throw("Invalid operation!");
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // eRPObject is put into the message through its ToString.
                Engine.ESExceptionProxy.ManageException(ex, $"operationType: '{operationType}', '{eRPObject}'");
            }
            // ret holds the updater's result, or false when the exception path was taken before
            // any assignment.
            return ret;
        }

        /// <summary>
        /// Gets MULTIPLE ERP Objects
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="ids"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public List<ERPObject> GetMulti(string functionName, List<string> ids, int page, int pageSize, MagoEntities db)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Go
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="parameters"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public Object Go(string functionName, List<Object> parameters, MagoEntities db)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Serializes the informations of a MMPlugin
        /// </summary>
        /// <param name="eSPEvent"></param>
        /// <returns></returns>
        public String? Serialize(ESPEvent eSPEvent)
        {
            // No serialized form is produced for any event.
            return null;
        }

        /// <summary>
        /// Create specific ESPEvent by using elements from parameters.
        /// Out parameter "tag": key to be added to language resources to be used by client to make notification to user
        /// </summary>
        /// <param name="defaultESPEvent"></param>
        /// <param name="message"></param>
        /// <param name="parameters"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public ESPEvent? Transcode(ESPEvent defaultESPEvent, string message, List<object> parameters, out string tag)
        {
            tag = null;
            return null;
        }
        #endregion

        #region Test
        /// <summary>
        /// AdditionalTestComparePostElaboration
        /// </summary>
        /// <param name="obj"></param>
        public void AdditionalTestComparePostElaboration(ref Object obj)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// AdditionalTestComparePostElaboration
        /// </summary>
        /// <param name="eSPEvent"></param>
        public void AdditionalTestComparePostElaboration(ref ESPEvent eSPEvent)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// GetGenTest
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="ids"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public object GetGenTest(string functionName, List<string> ids, MagoEntities db)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// GetGenTestPostElaboration
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="ids"></param>
        /// <param name="obj"></param>
        /// <param name="db"></param>
        public void GetGenTestPostElaboration(string functionName, List<string> ids, ref object obj, MagoEntities db)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// GetTest
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="ids"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public ERPObject GetTest(string functionName, List<string> ids, MagoEntities db)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// GetTestPostElaboration
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="ids"></param>
        /// <param name="obj"></param>
        /// <param name="db"></param>
        public void GetTestPostElaboration(string functionName, List<string> ids, ref ERPObject obj, MagoEntities db)
        {
            throw new NotImplementedException();
        }
        #endregion

        /// <summary>
        /// Allow to add new EventTypeEnum that have not been intercepted with related MMPlugin template methods.
        /// </summary>
        /// <returns></returns>
        public List<EventTypeEnum> GetManagedEventTypes() => null;

        /// <summary>
        /// Allow to intercept a specific event so to execute some sorts of additional invalidation.
        /// This method is called when adding events to Event Receiver queue.
        /// </summary>
        /// <param name="eSPEvent"></param>
        /// <returns></returns>
        public List<ESPEvent> GetCacheRelatedEvents(ESPEvent eSPEvent) => null;

    }
}
