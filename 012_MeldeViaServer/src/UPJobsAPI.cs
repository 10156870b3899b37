/*
 * Wraps a single K2RequestAPICall endpoint, get, with the same save and merge steps as the other
 * grouping classes. ToBeSaved passes the endpoint to K2RequestAPICall.ToBeSaved and returns null
 * when the result is empty. Merge copies or merges get from another instance.
 */
using Newtonsoft.Json;

namespace K2Data
{

    public class UPJobsAPI
    {
        [JsonIgnore]
        public bool m_SameAsReference;

        #region APIs
        public K2RequestAPICall get { get; set; }

        /// <summary>
        /// Returns the get property itself, not a copy.
        /// </summary>
        public K2RequestAPICall GetAPI()
        {
            return get;
        }
        #endregion APIs

        public bool IsNull()
        {
            if (get == null || get.IsNull())
                return true;

            return false;
        }

        internal static UPJobsAPI ToBeSaved(UPJobsAPI upSettingsRef, bool bIgnoreRef,
                                             UPJobsAPI upSettings, UPJobsAPI upSettingsCurr,
                                             ref bool bChanged)
        {
            //
            // Init.
            //
            if (upSettingsRef == null)
            {
                upSettingsRef = new UPJobsAPI();
            }
            // Null arguments become empty instances so that reading .get cannot throw.
            if (upSettings == null)
            {
                upSettings = new UPJobsAPI();
            }
            if (upSettingsCurr == null)
            {
                upSettingsCurr = new UPJobsAPI();
            }

            //
            // Process.
            //
            UPJobsAPI toBeSaved = new UPJobsAPI();
            // The single endpoint call decides both what survives and whether bChanged is touched.
            toBeSaved.get = K2RequestAPICall.ToBeSaved(upSettingsRef.get, bIgnoreRef, upSettings.get, upSettingsCurr.get, ref bChanged);

            if ((toBeSaved.IsNull()) == true)
                return null;

            // The flag is set only under bIgnoreRef, when get is null in both the result and the
            // reference or the result's get is itself flagged.
            if (bIgnoreRef && ((toBeSaved.get == null && upSettingsRef.get == null) ||
                               (toBeSaved.get != null && toBeSaved.get.m_SameAsReference)))
                toBeSaved.m_SameAsReference = true;
            else
                toBeSaved.m_SameAsReference = false;

            return toBeSaved;
        }

        public UPJobsAPI() { }
        public UPJobsAPI(UPJobsAPI refAPI) { Merge(refAPI); }

        /// <summary>
        /// A null envAPI or a null envAPI.get leaves this instance as it is.
        /// </summary>
        public void Merge(UPJobsAPI envAPI)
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
        }
    }
}
