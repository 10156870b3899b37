/*
 * Reconciles configuration envelopes read from an external source with the API servers known to
 * the manager. For each envelope it looks up servers by the envelope's name. When there are none,
 * it removes the envelope's json and old xml files, either as rows in a custom database table on
 * cloud or web setups, or as files on disk. Otherwise it sends an Update pairing the envelope with
 * the first server, and for envelopes flagged as updated it makes a second call carrying a web
 * service object aimed at that server. Any exception ends the whole loop and is reported with the
 * last logged step.
 */
using ESEngineCore.BaseLibrary;
using ESPEngine;
using ESPEngine.BaseLibrary;
using ESPEngine.BaseLibrary.ESPEngine.BaseLibrary;
using ESPEngine.Models;
using ESPEngine.Services;
using DorreDor.Schema;
using K2Data;
using Microarea.Tbf.Model;
using Microarea.Tbf.Model.Interfaces.Database;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace K2Server.Tasks
{
    public class K2CheckConfiguration : IESPTask
    {
        public EngineProxy EP { get; set; }
        public IESPProvider ParentProvider { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public bool StartRequested { get; set; }
        public bool IsBootStarted { get; set; }
        public string Instance { get; set; }
        public DateTime? Date { get; set; }
        public string[] Parameters { get; set; }
        public Dictionary<string, string> LaunchParameters { get; set; }
        public bool HasInstances { get; set; }
        public bool DefaultScheduled => true;
        public bool Schedulable => true;
        public string DefaultTimeExpression => "*/45 9,10,11,14,15,16 * * MON-FRI";//every 45 minutes
        public bool Hidden => false;
        /// <summary>
        /// Together with BootStartingMinutesDelay the task also runs once at boot, and at boot the
        /// time window in GoTask applies.
        /// </summary>
        public bool IsBootStarting => true;
        public bool ResetErrorsOnSuccess => true;
        public int? MinimumDowntimeInMinutes => 0; 
        public void GoTask()
        {
            // The variable holds the last step that was logged, so the catch block can name where
            // processing stopped; it is still null if the failure happens before the first log.
            string logMessage = null;
            try
            {
                // The time is read once so the day and both window checks use the same instant.
                // For example, a boot run on a Tuesday at 17:00 passes because the bounds are
                // inclusive, while one at 12:30 or on a Saturday is skipped.
                DateTime now = DateTime.Now;
                // A scheduled run skips the time check; a run started at boot is allowed only on
                // weekdays within 9:00-12:00 or 14:00-17:00 inclusive, and both kinds need the
                // engine running and the subscription enabled.
                if ((!IsBootStarted || (now.DayOfWeek != DayOfWeek.Sunday && now.DayOfWeek != DayOfWeek.Saturday &&
                    ((now.TimeOfDay >= new TimeSpan(9, 00, 0) && now.TimeOfDay <= new TimeSpan(12, 00, 0)) || (now.TimeOfDay >= new TimeSpan(14, 00, 0) && now.TimeOfDay <= new TimeSpan(17, 00, 0)))))
                    && EP.ESPIsRunning && SubscriptionsServices.IsEnabled(EP.Subscription))
                {
                    logMessage = $"Read configurations from MAGO";
                    LogService.Information(logMessage);
                    // IsBootStarted is passed as the force flag, so a run at boot checks every file.
                    IEnumerable<K2ConfigurationEnvelope> envelopes = (IEnumerable<K2ConfigurationEnvelope>)EP.ManagersProxy.GetGen("ConfigurationFiles", ESPObject.CreateIds(IsBootStarted.ToString()), "MAGO");
                    foreach (K2ConfigurationEnvelope eCfg in envelopes)
                    {
                        logMessage = $"Read remote '{eCfg.name}' API server from Resource Kit Server Manager";
                        LogService.Information(logMessage);
                        // Servers are matched by the envelope's name alone.
                        IEnumerable<K2AppServer> servers = (IEnumerable<K2AppServer>)EP.ManagersProxy.GetGen("APIServers", ESPObject.CreateIds(eCfg.name), "K2ServerManager");
                        if (!servers.Any())
                        {
                            // remove json and old xml files
                            if (ESPEngine.EspConfiguration.IsCloudOrWeb())
                            {
                                using DorreDorDbContext context = EP.DBProxy.CreateCustomDB<DorreDorDbContext>();
                                // Blank paths are skipped, so no query is built for an empty name.
                                if (!string.IsNullOrWhiteSpace(eCfg.jsonfile))
                                    context.TB_CustomTBFS.RemoveRange(context.TB_CustomTBFS.Where((f) => f.CompleteFileName == eCfg.jsonfile));
                                if (!string.IsNullOrWhiteSpace(eCfg.oldxmlfile))
                                    context.TB_CustomTBFS.RemoveRange(context.TB_CustomTBFS.Where((f) => f.CompleteFileName == eCfg.oldxmlfile));
                                // Both removals are committed in one save.
                                context.SaveChanges((IDbDataContext)null);
                            }
                            else
                            {
                                // A blank or missing path is skipped on disk.
                                if(!string.IsNullOrWhiteSpace(eCfg.jsonfile) && File.Exists(eCfg.jsonfile))
                                    File.Delete(eCfg.jsonfile);
                                if (!string.IsNullOrWhiteSpace(eCfg.oldxmlfile) && File.Exists(eCfg.oldxmlfile))
                                    File.Delete(eCfg.oldxmlfile);
                            }
                            // The warning is written even when no file or row existed to remove.
                            LogService.Warning($"API server for '{eCfg.name}' not found file '{eCfg.jsonfile}' deleted.");
                        }
                        else
                        {
                            logMessage = $"Update '{eCfg.name}' configuration in Resource Kit Server Manager";
                            LogService.Information(logMessage);
                            // Object carries the envelope and OtherObj carries the first matching
                            // server. When several servers match, the others are not used.
                            ERPObject erp = ERPObject.GetEmptyERPObject();
                            erp.Object = eCfg;
                            erp.OtherObj = servers.First();
                            erp.FunctionName = "Configuration";
                            // erp is passed by ref and reused below, so any change the manager
                            // makes to it carries into the second call.
                            EP.ManagersProxy.Set(ESBase.Enums.OperationTypeEnum.Update, ref erp, "K2ServerManager");
                            if (eCfg.updated)
                            {
                                logMessage = $"Write '{eCfg.name}' to Resource Kit Server Manager";
                                LogService.Information(logMessage);
                                // The service targets the first server's remote address with a
                                // 10-minute timeout. It replaces OtherObj, while Object and
                                // FunctionName keep the values set above.
                                K2WebService service = new K2WebService();
                                service.baseurl = servers.First().remote;
                                service.timeoutminutes = 10;
                                erp.OtherObj = service;
                                // This second call uses the same FunctionName with the Delete
                                // operation and only runs for envelopes flagged as updated.
                                EP.ManagersProxy.Set(ESBase.Enums.OperationTypeEnum.Delete, ref erp, "K2ServerManager");
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Manage Exception
                EP.ESExceptionProxy.ManageException(exc, null, $"Elaboration failed during '{logMessage}'");
            }
        }
        public int BootStartingMinutesDelay => 1;
        public bool IgnoreOnGentleStop => false;
        public bool DisableForceStartTask => false;
        public bool Secret => false;
        /// <summary>
        /// The task reports no instance list and returns null, not an empty list.
        /// </summary>
        public List<string> GetInstances() => null;
        public ActivationModules? GetActivationModules()

        {
            // Returns null instead of a module list, unlike the provider's own
            // GetActivationModules.
            return null;
        }
    }
}
