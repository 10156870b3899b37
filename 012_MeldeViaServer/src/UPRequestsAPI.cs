/*
 * Bundles ten K2RequestAPICall endpoints, covering service status and control, get, log, post,
 * retry and delete. ToBeSaved passes each endpoint to K2RequestAPICall.ToBeSaved with its
 * reference, input and current value, threading one bChanged flag through every call. It returns
 * null when no endpoint survives, or else flags the group when every endpoint matches the
 * reference. Merge overlays another instance per endpoint, and the copy constructor builds a new
 * instance through it.
 */
using Newtonsoft.Json;

namespace K2Data
{

    public class UPRequestsAPI
    {
        /// <summary>
        /// Not serialized because of JsonIgnore; ToBeSaved derives it from the ten endpoint flags.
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
        /// Hands back the stored get reference, not a copy.
        /// </summary>
        public K2RequestAPICall GetAPI()
        {
            return get;
        }

        public K2RequestAPICall log { get; set; }
        public K2RequestAPICall post { get; set; }
        public K2RequestAPICall retry { get; set; }
        public K2RequestAPICall delete { get; set; }

        /// <summary>
        /// Overwrites delete with an empty K2RequestAPICall, discarding whatever was there.
        /// </summary>
        public void NewDeleteAPI()
        {
            delete = new K2RequestAPICall();
        }

        /// <summary>
        /// Returns the current delete value, which may be null.
        /// </summary>
        public K2RequestAPICall DeleteAPI()
        {
            return delete;
        }
        #endregion APIs

        public bool IsNull()
        {
            // Equivalent to requiring all ten endpoints to be null or empty; any one with content
            // makes the result false.
            if (servicestatus == null || servicestatus.IsNull())
                if (startservice == null || startservice.IsNull())
                    if (stopservice == null || stopservice.IsNull())
                        if (pauseservice == null || pauseservice.IsNull())
                            if (continueservice == null || continueservice.IsNull())
                                if (get == null || get.IsNull())
                                    if (log == null || log.IsNull())
                                        if (post == null || post.IsNull())
                                            if (retry == null || retry.IsNull())
                                                if (delete == null || delete.IsNull())
                                                    return true;

            return false;
        }

        /// <summary>
        /// Every input may be null; the result is null or a new instance holding the per-endpoint
        /// results.
        /// </summary>
        internal static UPRequestsAPI ToBeSaved(UPRequestsAPI upSettingsRef, bool bIgnoreRef,
                                                 UPRequestsAPI upSettings, UPRequestsAPI upSettingsCurr,
                                                 ref bool bChanged)
        {
            //
            // Init.
            //
            if (upSettingsRef == null)
            {
                // Nulls are swapped for empty instances so the ten endpoint reads cannot throw.
                upSettingsRef = new UPRequestsAPI();
            }
            if (upSettings == null)
            {
                upSettings = new UPRequestsAPI();
            }
            if (upSettingsCurr == null)
            {
                upSettingsCurr = new UPRequestsAPI();
            }

            //
            // Process.
            //
            UPRequestsAPI toBeSaved = new UPRequestsAPI();
            // All ten calls share bChanged by ref, so one changed endpoint is enough to update it.
            toBeSaved.servicestatus = K2RequestAPICall.ToBeSaved(upSettingsRef.servicestatus, bIgnoreRef, upSettings.servicestatus, upSettingsCurr.servicestatus, ref bChanged);
            toBeSaved.startservice = K2RequestAPICall.ToBeSaved(upSettingsRef.startservice, bIgnoreRef, upSettings.startservice, upSettingsCurr.startservice, ref bChanged);
            toBeSaved.stopservice = K2RequestAPICall.ToBeSaved(upSettingsRef.stopservice, bIgnoreRef, upSettings.stopservice, upSettingsCurr.stopservice, ref bChanged);
            toBeSaved.pauseservice = K2RequestAPICall.ToBeSaved(upSettingsRef.pauseservice, bIgnoreRef, upSettings.pauseservice, upSettingsCurr.pauseservice, ref bChanged);
            toBeSaved.continueservice = K2RequestAPICall.ToBeSaved(upSettingsRef.continueservice, bIgnoreRef, upSettings.continueservice, upSettingsCurr.continueservice, ref bChanged);
            toBeSaved.get = K2RequestAPICall.ToBeSaved(upSettingsRef.get, bIgnoreRef, upSettings.get, upSettingsCurr.get, ref bChanged);
            toBeSaved.log = K2RequestAPICall.ToBeSaved(upSettingsRef.log, bIgnoreRef, upSettings.log, upSettingsCurr.log, ref bChanged);
            // post and retry follow the same pattern as the service endpoints above.
            toBeSaved.post = K2RequestAPICall.ToBeSaved(upSettingsRef.post, bIgnoreRef, upSettings.post, upSettingsCurr.post, ref bChanged);
            toBeSaved.retry = K2RequestAPICall.ToBeSaved(upSettingsRef.retry, bIgnoreRef, upSettings.retry, upSettingsCurr.retry, ref bChanged);
            toBeSaved.delete = K2RequestAPICall.ToBeSaved(upSettingsRef.delete, bIgnoreRef, upSettings.delete, upSettingsCurr.delete, ref bChanged);

            // An all-empty result is reported as null instead of an empty object.
            if ((toBeSaved.IsNull()) == true)
                return null;

            // Starts false so the flag holds only when bIgnoreRef is set and all ten clauses pass.
            toBeSaved.m_SameAsReference = false;
            if (bIgnoreRef)
            {
                // Example: the reference has retry, and the result's retry is non-null and
                // flagged; the other nine are null in both the result and the reference. Then the
                // group is flagged. A null result retry against that reference would leave it
                // false.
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
                    ((toBeSaved.post == null && upSettingsRef.post == null) ||
                     (toBeSaved.post != null && toBeSaved.post.m_SameAsReference)) &&
                    ((toBeSaved.retry == null && upSettingsRef.retry == null) ||
                     (toBeSaved.retry != null && toBeSaved.retry.m_SameAsReference)) &&
                    ((toBeSaved.delete == null && upSettingsRef.delete == null) ||
                     (toBeSaved.delete != null && toBeSaved.delete.m_SameAsReference)))
                {
                    toBeSaved.m_SameAsReference = true;
                }
            }

            return toBeSaved;
        }

        public UPRequestsAPI() { }
        /// <summary>
        /// Endpoints are created through the K2RequestAPICall constructor, so the new instance
        /// holds its own endpoint objects, not refAPI's.
        /// </summary>
        public UPRequestsAPI(UPRequestsAPI refAPI) { Merge(refAPI); }

        /// <summary>
        /// Endpoints that are null in envAPI are skipped, so a merge never clears a local endpoint.
        /// </summary>
        public void Merge(UPRequestsAPI envAPI)
        {
            if (envAPI == null)
                return;

            // A missing local endpoint is built from envAPI's, and an existing one absorbs it
            // through K2RequestAPICall.Merge.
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
            if (envAPI.post != null)
            {
                if (post == null)
                    post = new K2RequestAPICall(envAPI.post);
                else
                    post.Merge(envAPI.post);
            }
            if (envAPI.retry != null)
            {
                if (retry == null)
                    retry = new K2RequestAPICall(envAPI.retry);
                else
                    retry.Merge(envAPI.retry);
            }
            // delete is merged last like the others; the order has no effect because each endpoint
            // is handled on its own.
            if (envAPI.delete != null)
            {
                if (delete == null)
                    delete = new K2RequestAPICall(envAPI.delete);
                else
                    delete.Merge(envAPI.delete);
            }
        }
    }

}
