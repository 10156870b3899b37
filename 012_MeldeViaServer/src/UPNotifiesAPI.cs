/*
 * Bundles nine K2RequestAPICall endpoints, covering service status and control, get, log, delete
 * and maintenance. ToBeSaved feeds each endpoint through K2RequestAPICall.ToBeSaved with its
 * reference, input and current counterpart, all sharing one bChanged flag. It returns null when
 * every result is empty, or else marks the group as matching the reference when each endpoint
 * does. Merge overlays another instance one endpoint at a time, and the copy constructor builds
 * from one that way.
 */
using Newtonsoft.Json;

namespace K2Data
{

    public class UPNotifiesAPI
    {
        /// <summary>
        /// Excluded from JSON by JsonIgnore; ToBeSaved sets it from the nine endpoint flags.
        /// </summary>
        [JsonIgnore]
        public bool m_SameAsReference;

        #region APIs
        public K2RequestAPICall servicestatus { get; set; }
        public K2RequestAPICall startservice { get; set; }
        public K2RequestAPICall stopservice { get; set; }
        public K2RequestAPICall pauseservice { get; set; }
        public K2RequestAPICall continueservice { get; set; }
        public K2RequestAPICall get { get; set; }
        /// <summary>
        /// Returns the get property directly, so changes to the result affect this instance.
        /// </summary>
        public K2RequestAPICall GetAPI()
        {
            return get;
        }

        public K2RequestAPICall log { get; set; }
        public K2RequestAPICall delete { get; set; }

        /// <summary>
        /// Replaces delete with a fresh K2RequestAPICall and drops any previous one.
        /// </summary>
        public void NewDeleteAPI()
        {
            delete = new K2RequestAPICall();
        }

        /// <summary>
        /// Returns null until delete has been set, for example by NewDeleteAPI or Merge.
        /// </summary>
        public K2RequestAPICall DeleteAPI()
        {
            return delete;
        }

        public K2RequestAPICall maintenance { get; set; }
        #endregion APIs

        public bool IsNull()
        {
            // The nested ifs act as one AND over all nine endpoints: the first endpoint that is
            // present and not empty falls through to return false.
            if (servicestatus == null || servicestatus.IsNull())
                if (startservice == null || startservice.IsNull())
                    if (stopservice == null || stopservice.IsNull())
                        if (pauseservice == null || pauseservice.IsNull())
                            if (continueservice == null || continueservice.IsNull())
                                if (get == null || get.IsNull())
                                    if (log == null || log.IsNull())
                                        if (delete == null || delete.IsNull())
                                            if (maintenance == null || maintenance.IsNull())
                                                return true;

            return false;
        }

        /// <summary>
        /// The three inputs are matched endpoint by endpoint, and any input may be null.
        /// </summary>
        internal static UPNotifiesAPI ToBeSaved(UPNotifiesAPI upSettingsRef, bool bIgnoreRef,
                                                 UPNotifiesAPI upSettings, UPNotifiesAPI upSettingsCurr,
                                                 ref bool bChanged)
        {
            //
            // Init.
            //
            if (upSettingsRef == null)
            {
                // Empty instances stand in for null arguments so each endpoint read below is
                // null-safe.
                upSettingsRef = new UPNotifiesAPI();
            }
            if (upSettings == null)
            {
                upSettings = new UPNotifiesAPI();
            }
            if (upSettingsCurr == null)
            {
                upSettingsCurr = new UPNotifiesAPI();
            }

            //
            // Process.
            //
            UPNotifiesAPI toBeSaved = new UPNotifiesAPI();
            // The nine calls run in order and each can update bChanged through the shared ref.
            toBeSaved.servicestatus = K2RequestAPICall.ToBeSaved(upSettingsRef.servicestatus, bIgnoreRef, upSettings.servicestatus, upSettingsCurr.servicestatus, ref bChanged);
            toBeSaved.startservice = K2RequestAPICall.ToBeSaved(upSettingsRef.startservice, bIgnoreRef, upSettings.startservice, upSettingsCurr.startservice, ref bChanged);
            toBeSaved.stopservice = K2RequestAPICall.ToBeSaved(upSettingsRef.stopservice, bIgnoreRef, upSettings.stopservice, upSettingsCurr.stopservice, ref bChanged);
            toBeSaved.pauseservice = K2RequestAPICall.ToBeSaved(upSettingsRef.pauseservice, bIgnoreRef, upSettings.pauseservice, upSettingsCurr.pauseservice, ref bChanged);
            toBeSaved.continueservice = K2RequestAPICall.ToBeSaved(upSettingsRef.continueservice, bIgnoreRef, upSettings.continueservice, upSettingsCurr.continueservice, ref bChanged);
            toBeSaved.get = K2RequestAPICall.ToBeSaved(upSettingsRef.get, bIgnoreRef, upSettings.get, upSettingsCurr.get, ref bChanged);
            toBeSaved.log = K2RequestAPICall.ToBeSaved(upSettingsRef.log, bIgnoreRef, upSettings.log, upSettingsCurr.log, ref bChanged);
            toBeSaved.delete = K2RequestAPICall.ToBeSaved(upSettingsRef.delete, bIgnoreRef, upSettings.delete, upSettingsCurr.delete, ref bChanged);
            toBeSaved.maintenance = K2RequestAPICall.ToBeSaved(upSettingsRef.maintenance, bIgnoreRef, upSettings.maintenance, upSettingsCurr.maintenance, ref bChanged);

            // When all nine results are empty, the whole group is returned as null.
            if ((toBeSaved.IsNull()) == true)
                return null;

            // Reset first so the flag is false unless bIgnoreRef holds and every clause below
            // passes.
            toBeSaved.m_SameAsReference = false;
            if (bIgnoreRef)
            {
                // Each endpoint must be null in both the result and the reference, or flagged on
                // the result. Example: if eight endpoints pass but the reference has maintenance
                // while the result's maintenance is null, the group stays false.
                if (((toBeSaved.servicestatus == null && upSettingsRef.servicestatus == null) ||
                     (toBeSaved.servicestatus != null && toBeSaved.servicestatus.m_SameAsReference)) &&
                    ((toBeSaved.startservice == null && upSettingsRef.startservice == null) ||
                     (toBeSaved.startservice != null && toBeSaved.startservice.m_SameAsReference)) &&
                    ((toBeSaved.stopservice == null && upSettingsRef.stopservice == null) ||
                     (toBeSaved.stopservice != null && toBeSaved.stopservice.m_SameAsReference)) &&
                    ((toBeSaved.pauseservice == null && upSettingsRef.pauseservice == null) ||
                     (toBeSaved.pauseservice != null && toBeSaved.pauseservice.m_SameAsReference)) &&
                    ((toBeSaved.continueservice == null && upSettingsRef.continueservice == null) ||
                     (toBeSaved.continueservice != null && toBeSaved.continueservice.m_SameAsReference)) &&
                    ((toBeSaved.get == null && upSettingsRef.get == null) ||
                     (toBeSaved.get != null && toBeSaved.get.m_SameAsReference)) &&
                    ((toBeSaved.log == null && upSettingsRef.log == null) ||
                     (toBeSaved.log != null && toBeSaved.log.m_SameAsReference)) &&
                    ((toBeSaved.delete == null && upSettingsRef.delete == null) ||
                     (toBeSaved.delete != null && toBeSaved.delete.m_SameAsReference)) &&
                    ((toBeSaved.maintenance == null && upSettingsRef.maintenance == null) ||
                     (toBeSaved.maintenance != null && toBeSaved.maintenance.m_SameAsReference)))
                {
                    toBeSaved.m_SameAsReference = true;
                }
            }

            return toBeSaved;
        }

        public UPNotifiesAPI() { }
        /// <summary>
        /// Merging into an empty instance gives each present endpoint a new K2RequestAPICall object
        /// built from refAPI's.
        /// </summary>
        public UPNotifiesAPI(UPNotifiesAPI refAPI) { Merge(refAPI); }

        /// <summary>
        /// Only endpoints that are non-null in envAPI are touched; the others keep their current
        /// values.
        /// </summary>
        public void Merge(UPNotifiesAPI envAPI)
        {
            if (envAPI == null)
                return;

            // A missing local endpoint is constructed from envAPI's; an existing one is merged in
            // place.
            if (envAPI.servicestatus != null)
            {
                if (servicestatus == null)
                    servicestatus = new K2RequestAPICall(envAPI.servicestatus);
                else
                    servicestatus.Merge(envAPI.servicestatus);
            }
            if (envAPI.startservice != null)
            {
                if (startservice == null)
                    startservice = new K2RequestAPICall(envAPI.startservice);
                else
                    startservice.Merge(envAPI.startservice);
            }
            if (envAPI.stopservice != null)
            {
                if (stopservice == null)
                    stopservice = new K2RequestAPICall(envAPI.stopservice);
                else
                    stopservice.Merge(envAPI.stopservice);
            }
            if (envAPI.pauseservice != null)
            {
                if (pauseservice == null)
                    pauseservice = new K2RequestAPICall(envAPI.pauseservice);
                else
                    pauseservice.Merge(envAPI.pauseservice);
            }
            if (envAPI.continueservice != null)
            {
                if (continueservice == null)
                    continueservice = new K2RequestAPICall(envAPI.continueservice);
                else
                    continueservice.Merge(envAPI.continueservice);
            }
            if (envAPI.get != null)
            {
                if (get == null)
                    get = new K2RequestAPICall(envAPI.get);
                else
                    get.Merge(envAPI.get);
            }
            if (envAPI.log != null)
            {
                if (log == null)
                    log = new K2RequestAPICall(envAPI.log);
                else
                    log.Merge(envAPI.log);
            }
            if (envAPI.delete != null)
            {
                if (delete == null)
                    delete = new K2RequestAPICall(envAPI.delete);
                else
                    delete.Merge(envAPI.delete);
            }
            // maintenance is handled like the rest, so adding an endpoint means editing IsNull,
            // ToBeSaved's assignments and flag check, and Merge together.
            if (envAPI.maintenance != null)
            {
                if (maintenance == null)
                    maintenance = new K2RequestAPICall(envAPI.maintenance);
                else
                    maintenance.Merge(envAPI.maintenance);
            }
        }
    }
}
