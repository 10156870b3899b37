/*
 * Holds the request settings as a tree of groups (Tokens, RemoteConfig) whose leaves are
 * K2RequestAPICall entries. Merge lays one layer over another: a group or call missing in the
 * target is copied in as a new object, an existing one is merged field by field, and anything null
 * in the source leaves the target as it was. ToBeSaved walks the same tree, asking
 * K2RequestAPICall.ToBeSaved for each call with the reference, stored and current values. It then
 * drops every level that ends up empty, so only the parts holding a value remain.
 */
using System;
using Newtonsoft.Json;

namespace K2Data
{
    /// <summary>
    /// The request settings: one group per API controller the parts call. Groups merge and save like the other
    /// settings; a group left null keeps the lower layer's.
    /// </summary>
    public class K2Requests
    {
        public K2TokensAPI Tokens { get; set; }
        public K2RemoteConfigAPI RemoteConfig { get; set; }

        public K2Requests()
        {
        }

        /// <summary>
        /// Starts empty and merges, so the copy gets its own group and call objects instead of
        /// sharing the reference's instances.
        /// </summary>
        public K2Requests(K2Requests refRequests)
        {
            Merge(refRequests);
        }

        public void Merge(K2Requests envRequests)
        {
            if (envRequests != null)
            {
                // The else binds to the inner if: a null source group is skipped entirely, a
                // missing target group is built as a copy, and only an existing target group is
                // merged into.
                if (envRequests.Tokens != null)
                    if (Tokens == null) Tokens = new K2TokensAPI(envRequests.Tokens); else Tokens.Merge(envRequests.Tokens);
                if (envRequests.RemoteConfig != null)
                    if (RemoteConfig == null) RemoteConfig = new K2RemoteConfigAPI(envRequests.RemoteConfig); else RemoteConfig.Merge(envRequests.RemoteConfig);
            }
        }

        public bool IsNull()
        {
            // A group that exists but whose calls hold no value counts as empty, e.g. Tokens whose
            // token call has enabled, token and timeoutminutes all null.
            return (Tokens == null || Tokens.IsNull()) && (RemoteConfig == null || RemoteConfig.IsNull());
        }

        /// <summary>
        /// Each group goes through its own ToBeSaved; null when no group is left to save.
        /// </summary>
        internal static K2Requests ToBeSaved(K2Requests k2SettingsRef, bool bIgnoreRef, K2Requests k2Settings, K2Requests k2SettingsCurr, ref bool bChanged)
        {
            // Null inputs become empty instances only so the property reads below need no null
            // checks; the group-level ToBeSaved methods use ?. for the same purpose.
            if (k2SettingsRef == null) k2SettingsRef = new K2Requests();
            if (k2Settings == null) k2Settings = new K2Requests();
            if (k2SettingsCurr == null) k2SettingsCurr = new K2Requests();

            K2Requests k2 = new K2Requests();
            // bChanged is passed by ref down to each field's K2SettingsAPI.ToBeSaved, so one flag
            // spans every group and call in the tree.
            k2.Tokens = K2TokensAPI.ToBeSaved(k2SettingsRef.Tokens, bIgnoreRef, k2Settings.Tokens, k2SettingsCurr.Tokens, ref bChanged);
            k2.RemoteConfig = K2RemoteConfigAPI.ToBeSaved(k2SettingsRef.RemoteConfig, bIgnoreRef, k2Settings.RemoteConfig, k2SettingsCurr.RemoteConfig, ref bChanged);
            // Returns null rather than an empty object when no group kept a value.
            return k2.IsNull() ? null : k2;
        }
    }

    /// <summary>
    /// Tokens group: the call that issues a token.
    /// </summary>
    public class K2TokensAPI
    {
        public K2RequestAPICall token { get; set; }

        public K2TokensAPI() { }
        public K2TokensAPI(K2TokensAPI refAPI) { Merge(refAPI); }

        public void Merge(K2TokensAPI envAPI)
        {
            // A source with no token call changes nothing; when this group has no token call yet,
            // a fresh copy of the source's is made.
            if (envAPI != null && envAPI.token != null)
                if (token == null) token = new K2RequestAPICall(envAPI.token); else token.Merge(envAPI.token);
        }

        public bool IsNull() { return token == null || token.IsNull(); }

        internal static K2TokensAPI ToBeSaved(K2TokensAPI upSettingsRef, bool bIgnoreRef, K2TokensAPI upSettings, K2TokensAPI upSettingsCurr, ref bool bChanged)
        {
            K2TokensAPI toBeSaved = new K2TokensAPI();
            toBeSaved.token = K2RequestAPICall.ToBeSaved(upSettingsRef?.token, bIgnoreRef, upSettings?.token, upSettingsCurr?.token, ref bChanged);
            return toBeSaved.IsNull() ? null : toBeSaved;
        }
    }

    /// <summary>
    /// RemoteConfig group: the three configuration calls.
    /// </summary>
    public class K2RemoteConfigAPI
    {
        public K2RequestAPICall getconfiguration { get; set; }
        public K2RequestAPICall updateconfiguration { get; set; }
        public K2RequestAPICall verifyconfiguration { get; set; }

        public K2RemoteConfigAPI() { }
        public K2RemoteConfigAPI(K2RemoteConfigAPI refAPI) { Merge(refAPI); }

        public void Merge(K2RemoteConfigAPI envAPI)
        {
            if (envAPI != null)
            {
                if (envAPI.getconfiguration != null)
                    if (getconfiguration == null) getconfiguration = new K2RequestAPICall(envAPI.getconfiguration); else getconfiguration.Merge(envAPI.getconfiguration);
                if (envAPI.updateconfiguration != null)
                    if (updateconfiguration == null) updateconfiguration = new K2RequestAPICall(envAPI.updateconfiguration); else updateconfiguration.Merge(envAPI.updateconfiguration);
                if (envAPI.verifyconfiguration != null)
                    if (verifyconfiguration == null) verifyconfiguration = new K2RequestAPICall(envAPI.verifyconfiguration); else verifyconfiguration.Merge(envAPI.verifyconfiguration);
            }
        }

        public bool IsNull()
        {
            return (getconfiguration == null || getconfiguration.IsNull()) && (updateconfiguration == null || updateconfiguration.IsNull()) && (verifyconfiguration == null || verifyconfiguration.IsNull());
        }

        internal static K2RemoteConfigAPI ToBeSaved(K2RemoteConfigAPI upSettingsRef, bool bIgnoreRef, K2RemoteConfigAPI upSettings, K2RemoteConfigAPI upSettingsCurr, ref bool bChanged)
        {
            K2RemoteConfigAPI toBeSaved = new K2RemoteConfigAPI();
            // Each of the three calls is reduced on its own; the group is kept if any one of them
            // still holds a value.
            toBeSaved.getconfiguration = K2RequestAPICall.ToBeSaved(upSettingsRef?.getconfiguration, bIgnoreRef, upSettings?.getconfiguration, upSettingsCurr?.getconfiguration, ref bChanged);
            toBeSaved.updateconfiguration = K2RequestAPICall.ToBeSaved(upSettingsRef?.updateconfiguration, bIgnoreRef, upSettings?.updateconfiguration, upSettingsCurr?.updateconfiguration, ref bChanged);
            toBeSaved.verifyconfiguration = K2RequestAPICall.ToBeSaved(upSettingsRef?.verifyconfiguration, bIgnoreRef, upSettings?.verifyconfiguration, upSettingsCurr?.verifyconfiguration, ref bChanged);
            return toBeSaved.IsNull() ? null : toBeSaved;
        }
    }
}
