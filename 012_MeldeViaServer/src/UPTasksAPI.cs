/*
 * Pairs two K2RequestAPICall endpoints, get and post, and treats both alike in saving and merging.
 * ToBeSaved passes each endpoint to K2RequestAPICall.ToBeSaved with its reference, input and
 * current counterpart. It drops the whole object when both results are empty and flags it when
 * both match the reference. Merge overlays another instance field by field, and the copy
 * constructor starts from empty and merges.
 */
using Newtonsoft.Json;

namespace K2Data
{

    public class UPTasksAPI
    {
        /// <summary>
        /// JsonIgnore keeps this flag out of JSON; ToBeSaved computes it from the get and post
        /// flags.
        /// </summary>
        [JsonIgnore]
        public bool m_SameAsReference;

        #region APIs
        public K2RequestAPICall get { get; set; }
        /// <summary>
        /// Returns the get property as stored.
        /// </summary>
        public K2RequestAPICall GetAPI()
        {
            return get;
        }

        public K2RequestAPICall post { get; set; }
        #endregion APIs

        public bool IsNull()
        {
            // Both endpoints must be absent or report IsNull for the pair to count as empty.
            if ((get == null || get.IsNull()) &&
                (post == null || post.IsNull()))
                return true;

            return false;
        }

        internal static UPTasksAPI ToBeSaved(UPTasksAPI upSettingsRef, bool bIgnoreRef,
                                              UPTasksAPI upSettings, UPTasksAPI upSettingsCurr,
                                              ref bool bChanged)
        {
            //
            // Init.
            //
            if (upSettingsRef == null)
            {
                // Null arguments become empty instances so the get and post reads stay null-safe.
                upSettingsRef = new UPTasksAPI();
            }
            if (upSettings == null)
            {
                upSettings = new UPTasksAPI();
            }
            if (upSettingsCurr == null)
            {
                upSettingsCurr = new UPTasksAPI();
            }

            //
            // Process.
            //
            UPTasksAPI toBeSaved = new UPTasksAPI();
            // Both calls share bChanged by ref.
            toBeSaved.get = K2RequestAPICall.ToBeSaved(upSettingsRef.get, bIgnoreRef, upSettings.get, upSettingsCurr.get, ref bChanged);
            toBeSaved.post = K2RequestAPICall.ToBeSaved(upSettingsRef.post, bIgnoreRef, upSettings.post, upSettingsCurr.post, ref bChanged);

            // Returns null rather than an empty pair when neither endpoint survives.
            if ((toBeSaved.IsNull()) == true)
                return null;

            toBeSaved.m_SameAsReference = false;
            if (bIgnoreRef)
            {
                // Example: get is null in both the result and the reference, and the result's post
                // is flagged, so the pair is flagged; an unflagged post keeps it false.
                if (((toBeSaved.get == null && upSettingsRef.get == null) ||
                     (toBeSaved.get != null && toBeSaved.get.m_SameAsReference)) &&
                    ((toBeSaved.post == null && upSettingsRef.post == null) ||
                     (toBeSaved.post != null && toBeSaved.post.m_SameAsReference)))
                {
                    toBeSaved.m_SameAsReference = true;
                }
            }

            return toBeSaved;
        }

        public UPTasksAPI() { }
        public UPTasksAPI(UPTasksAPI refAPI) { Merge(refAPI); }

        /// <summary>
        /// A null envAPI, or a null endpoint in it, leaves the matching local value unchanged.
        /// </summary>
        public void Merge(UPTasksAPI envAPI)
        {
            if (envAPI == null)
                return;

            if (envAPI.get != null)
            {
                if (get == null)
                    get = new K2RequestAPICall(envAPI.get);
                else
                    get.Merge(envAPI.get);
            }
            if (envAPI.post != null)
            {
                if (post == null)
                    post = new K2RequestAPICall(envAPI.post);
                else
                    post.Merge(envAPI.post);
            }
        }
    }
}
