/*
 * Groups two K2RequestAPICall endpoints, queryview and queryfunction, and works on them one
 * endpoint at a time. ToBeSaved hands each endpoint to K2RequestAPICall.ToBeSaved with its
 * matching reference, input and current values. It then returns null when nothing is left, or
 * rolls the endpoint flags up into its own m_SameAsReference. Merge lays another instance over
 * this one, and the copy constructor runs Merge on an empty instance.
 */
using Newtonsoft.Json;

namespace K2Data
{

    public class UPDataAPI
    {
        [JsonIgnore]
        public bool m_SameAsReference;

        #region APIs
        public K2RequestAPICall queryview { get; set; }
        public K2RequestAPICall queryfunction { get; set; }
        #endregion APIs

        public bool IsNull()
        {
            // An endpoint that is present but reports IsNull counts the same as a missing one.
            if ((queryview == null || queryview.IsNull()) &&
                (queryfunction == null || queryfunction.IsNull()))
                return true;

            return false;
        }

        internal static UPDataAPI ToBeSaved(UPDataAPI upSettingsRef, bool bIgnoreRef,
                                             UPDataAPI upSettings, UPDataAPI upSettingsCurr,
                                             ref bool bChanged)
        {
            //
            // Init.
            //
            if (upSettingsRef == null)
            {
                // Empty instances replace null arguments so the endpoint reads below need no null
                // checks.
                upSettingsRef = new UPDataAPI();
            }
            if (upSettings == null)
            {
                upSettings = new UPDataAPI();
            }
            if (upSettingsCurr == null)
            {
                upSettingsCurr = new UPDataAPI();
            }

            //
            // Process.
            //
            UPDataAPI toBeSaved = new UPDataAPI();
            // bChanged is passed by ref to both calls, so either endpoint's call can change it.
            toBeSaved.queryview = K2RequestAPICall.ToBeSaved(upSettingsRef.queryview, bIgnoreRef, upSettings.queryview, upSettingsCurr.queryview, ref bChanged);
            toBeSaved.queryfunction = K2RequestAPICall.ToBeSaved(upSettingsRef.queryfunction, bIgnoreRef, upSettings.queryfunction, upSettingsCurr.queryfunction, ref bChanged);

            // A group with no surviving endpoint comes back as null rather than as an empty
            // object.
            if ((toBeSaved.IsNull()) == true)
                return null;

            toBeSaved.m_SameAsReference = false;
            if (bIgnoreRef)
            {
                // Example: bIgnoreRef is true, queryview is null in both the result and the
                // reference, and the result's queryfunction is flagged, so the group is flagged. A
                // non-null reference queryview paired with a null result queryview keeps the flag
                // false.
                if (((toBeSaved.queryview == null && upSettingsRef.queryview == null) ||
                     (toBeSaved.queryview != null && toBeSaved.queryview.m_SameAsReference)) &&
                    ((toBeSaved.queryfunction == null && upSettingsRef.queryfunction == null) ||
                     (toBeSaved.queryfunction != null && toBeSaved.queryfunction.m_SameAsReference)))
                {
                    toBeSaved.m_SameAsReference = true;
                }
            }

            return toBeSaved;
        }

        public UPDataAPI() { }
        public UPDataAPI(UPDataAPI refAPI) { Merge(refAPI); }

        public void Merge(UPDataAPI envAPI)
        {
            if (envAPI == null)
                return;

            // A null endpoint in envAPI leaves the local one unchanged; otherwise a missing local
            // endpoint is built with the K2RequestAPICall constructor and an existing one is
            // merged in place.
            if (envAPI.queryview != null)
            {
                if (queryview == null)
                    queryview = new K2RequestAPICall(envAPI.queryview);
                else
                    queryview.Merge(envAPI.queryview);
            }
            if (envAPI.queryfunction != null)
            {
                if (queryfunction == null)
                    queryfunction = new K2RequestAPICall(envAPI.queryfunction);
                else
                    queryfunction.Merge(envAPI.queryfunction);
            }
        }
    }
}
