using System;
using Newtonsoft.Json;

namespace K2Data
{
    /// <summary>
    /// Settings of one API call of the request groups (UP*API, Tokens, RemoteConfig): whether it
    /// is served, the token it accepts when the caller sends none, and how long an issued token
    /// lasts. Every field is nullable so that a layer can leave the lower one in place.
    /// </summary>
    public class K2RequestAPICall
    {
        /// <summary>
        /// Never serialized; set by ToBeSaved for list items and groups.
        /// </summary>
        [JsonIgnore]
        public bool m_SameAsReference = false;

        public bool? enabled { get; set; }
        public String token { get; set; }
        public int? timeoutminutes { get; set; }

        public K2RequestAPICall()
        {
        }

        public K2RequestAPICall(K2RequestAPICall refCall)
        {
            Merge(refCall);
        }

        /// <summary>
        /// Only set values overwrite: a blank token or a null flag keeps the existing one.
        /// </summary>
        public void Merge(K2RequestAPICall envCall)
        {
            if (envCall != null)
            {
                if (envCall.enabled != null) enabled = envCall.enabled;
                if (!String.IsNullOrWhiteSpace(envCall.token)) token = envCall.token;
                if (envCall.timeoutminutes != null) timeoutminutes = envCall.timeoutminutes;
            }
        }

        public bool IsNull()
        {
            return enabled == null && token == null && timeoutminutes == null;
        }

        internal static K2RequestAPICall ToBeSaved(K2RequestAPICall k2SettingsRef, bool bIgnoreRef, K2RequestAPICall k2Settings, K2RequestAPICall k2SettingsCurr, ref bool bChanged)
        {
            if (k2SettingsRef == null) k2SettingsRef = new K2RequestAPICall();
            if (k2Settings == null) k2Settings = new K2RequestAPICall();
            if (k2SettingsCurr == null) k2SettingsCurr = new K2RequestAPICall();

            K2RequestAPICall k2 = new K2RequestAPICall();
            k2.enabled = K2SettingsAPI.ToBeSaved(k2SettingsRef.enabled, bIgnoreRef, k2Settings.enabled, k2SettingsCurr.enabled, ref bChanged);
            k2.token = K2SettingsAPI.ToBeSaved(k2SettingsRef.token, bIgnoreRef, k2Settings.token, k2SettingsCurr.token, ref bChanged);
            k2.timeoutminutes = K2SettingsAPI.ToBeSaved(k2SettingsRef.timeoutminutes, bIgnoreRef, k2Settings.timeoutminutes, k2SettingsCurr.timeoutminutes, ref bChanged);

            if (k2.IsNull())
                return null;

            k2.m_SameAsReference = bIgnoreRef && k2.enabled == k2SettingsRef.enabled && k2.token == k2SettingsRef.token && k2.timeoutminutes == k2SettingsRef.timeoutminutes;
            return k2;
        }
    }
}
