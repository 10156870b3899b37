/*
 * Describes one web-service endpoint: a base URL that may hold a port placeholder, a timeout,
 * several flags and a list of logins. Merge layers another endpoint over this one field by field,
 * and merges logins by position. ToBeSaved takes a reference, a proposed and a current value for
 * each field and combines them through K2SettingsAPI.ToBeSaved and K2Login.ToBeSaved. It records
 * in m_SameAsReference whether every saved value equals the reference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace K2Data
{
    public class K2WebService
    {
        /// <summary>
        /// Newtonsoft skips this field when serializing. ToBeSaved sets it to true only when the
        /// result matches k2SettingsRef on every field and every user.
        /// </summary>
        [JsonIgnore]
        public bool m_SameAsReference = false;

		public String subscription { get; set; }
		public String baseurl { get; set; }
        public bool? web { get; set; }
        public int? timeoutminutes { get; set; }
        public bool? singlelogin { get; set; }
        public bool? keeptb { get; set; }
        public bool? nomwconsole { get; set; }
        public Uri Url(String PortName = null, Int32? Port = null) 
        {
			if (!String.IsNullOrEmpty(baseurl))
			{
                var url = baseurl;
				if (PortName != null && Port != null) url = url.Replace($"[{PortName}]", ((int)Port).ToString(NumberFormatInfo.InvariantInfo));
                // A whitespace-only or malformed baseurl reaches the Uri constructor, which throws
                // UriFormatException.
                return new Uri(url);
			}
			else return null;
		}
        /// <summary>
        /// timeoutminutes wins over DefaultMinutes: null with a default of 20 gives 20 minutes, and
        /// 5 gives 5.
        /// </summary>
        public TimeSpan Timeout(int DefaultMinutes) {  return TimeSpan.FromMinutes(timeoutminutes != null ? (int)timeoutminutes : DefaultMinutes); }
        public IEnumerable<K2Login> users { get; set; }

		public K2Login Get(String login)
		{
			if (users != null)
			{
				foreach (var user in users)
					if (string.Compare(user.login, login, true) == 0) return user;
			}
			return null;
		}

        /// <summary>
        /// Empty strings count as set. The method is true only when every scalar is null and users
        /// is null or empty.
        /// </summary>
        public bool IsNull()
        {
            return subscription == null && baseurl == null && web == null && timeoutminutes == null && singlelogin == null && keeptb == null && nomwconsole == null && (users == null || users.Count() == 0);
        }

        /// <summary>
        /// Same rules as the other settings: each field through K2SettingsAPI.ToBeSaved, users by
        /// position with bIgnoreRef true; null when nothing is left to save.
        /// </summary>
        internal static K2WebService ToBeSaved(K2WebService k2SettingsRef, bool bIgnoreRef, K2WebService k2Settings, K2WebService k2SettingsCurr, ref bool bChanged)
        {
            // Null inputs become empty instances, so every field below can be read without null
            // checks.
            if (k2SettingsRef == null) k2SettingsRef = new K2WebService();
            if (k2Settings == null) k2Settings = new K2WebService();
            if (k2SettingsCurr == null) k2SettingsCurr = new K2WebService();

            K2WebService k2 = new K2WebService();
            k2.subscription = K2SettingsAPI.ToBeSaved(k2SettingsRef.subscription, bIgnoreRef, k2Settings.subscription, k2SettingsCurr.subscription, ref bChanged);
            k2.baseurl = K2SettingsAPI.ToBeSaved(k2SettingsRef.baseurl, bIgnoreRef, k2Settings.baseurl, k2SettingsCurr.baseurl, ref bChanged);
            k2.web = K2SettingsAPI.ToBeSaved(k2SettingsRef.web, bIgnoreRef, k2Settings.web, k2SettingsCurr.web, ref bChanged);
            k2.timeoutminutes = K2SettingsAPI.ToBeSaved(k2SettingsRef.timeoutminutes, bIgnoreRef, k2Settings.timeoutminutes, k2SettingsCurr.timeoutminutes, ref bChanged);
            k2.singlelogin = K2SettingsAPI.ToBeSaved(k2SettingsRef.singlelogin, bIgnoreRef, k2Settings.singlelogin, k2SettingsCurr.singlelogin, ref bChanged);
            k2.keeptb = K2SettingsAPI.ToBeSaved(k2SettingsRef.keeptb, bIgnoreRef, k2Settings.keeptb, k2SettingsCurr.keeptb, ref bChanged);
            k2.nomwconsole = K2SettingsAPI.ToBeSaved(k2SettingsRef.nomwconsole, bIgnoreRef, k2Settings.nomwconsole, k2SettingsCurr.nomwconsole, ref bChanged);

            // Counts of 1, 3 and 2 give 3 rows. ElementAtOrDefault supplies null past the end of a
            // shorter list, and each login is compared with bIgnoreRef true whatever the caller
            // passed.
            int iCount = Math.Max(k2Settings.users?.Count() ?? 0, Math.Max(k2SettingsRef.users?.Count() ?? 0, k2SettingsCurr.users?.Count() ?? 0));
            if (iCount > 0)
            {
                k2.users = Enumerable.Empty<K2Login>();
                bool bSameA = true;
                for (int i = 0; i < iCount; i++)
                {
                    K2Login u = K2Login.ToBeSaved(k2SettingsRef.users?.ElementAtOrDefault(i), true, k2Settings.users?.ElementAtOrDefault(i), k2SettingsCurr.users?.ElementAtOrDefault(i), ref bChanged);
                    if (u != null)
                    {
                        k2.users = k2.users.Append(u);
                        // bSameA ends true when every returned login matches its reference, and
                        // also when none is returned. In that case users becomes null, so logins
                        // that match their reference are left out.
                        bSameA &= u.m_SameAsReference;
                    }
                }
                if (bSameA)
                    k2.users = null;
            }

            // This check runs after users may have been nulled, so an endpoint whose only content
            // was matching logins also comes back null.
            if (k2.IsNull())
                return null;

            // Strings compare by ordinal equality and nullables by value. With bIgnoreRef false
            // the flag is always false.
            k2.m_SameAsReference = bIgnoreRef && k2.subscription == k2SettingsRef.subscription && k2.baseurl == k2SettingsRef.baseurl &&
                k2.web == k2SettingsRef.web && k2.timeoutminutes == k2SettingsRef.timeoutminutes && k2.singlelogin == k2SettingsRef.singlelogin &&
                k2.keeptb == k2SettingsRef.keeptb && k2.nomwconsole == k2SettingsRef.nomwconsole;
            // Any remaining login that does not match its reference clears the flag.
            if (k2.m_SameAsReference && k2.users != null)
                foreach (K2Login u in k2.users)
                    if (u == null || !u.m_SameAsReference)
                        k2.m_SameAsReference = false;
            return k2;
        }

		public K2WebService()
        {
        }

        public K2WebService(K2WebService refWebService)
        {
            Merge(refWebService);
        }

        /// <summary>
        /// Non-blank strings and non-null values overwrite the current ones. Logins merge by
        /// position, and extra incoming logins are appended through the K2Login copy constructor.
        /// </summary>
        public void Merge(K2WebService envWebService)
        {
           if (envWebService != null)
            {
                if (!String.IsNullOrWhiteSpace(envWebService.subscription)) subscription = envWebService.subscription;
                if (!String.IsNullOrWhiteSpace(envWebService.baseurl)) baseurl = envWebService.baseurl;
                if (envWebService.web != null) web = envWebService.web;
                if (envWebService.timeoutminutes != null) timeoutminutes = envWebService.timeoutminutes;
                if (envWebService.singlelogin != null) singlelogin = envWebService.singlelogin;
                if (envWebService.keeptb != null) keeptb = envWebService.keeptb;
                if (envWebService.nomwconsole != null) nomwconsole = envWebService.nomwconsole;
                if (envWebService.users != null) {
                    if (users == null) users = Enumerable.Empty<K2Login>();
                    for (Int32 i = 0; i < envWebService.users.Count(); i++)
                        if (i < users.Count()) users.ElementAt(i).Merge(envWebService.users.ElementAt(i));
                        else users = users.Append(new K2Login(envWebService.users.ElementAt(i)));
                }
            }
        }
	}
}
