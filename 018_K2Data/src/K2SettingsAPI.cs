/*
 * Holds the full settings tree: SQL settings for the system, for companies and for configuration,
 * several web-service endpoints and a list of per-subscription endpoints. Merge layers a second
 * tree over this one. It creates each missing child as a copy and merges into each child that
 * already exists, so a later source overrides only what it actually sets. Get then picks one
 * subscription endpoint from the merged list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace K2Data
{
    public class K2SettingsAPI
    {
        public String apppathMagoWeb { get; set; }
        public K2SysSql syssql { get; set; }
        public IEnumerable<K2CompanySql> compsql { get; set; }
		public K2ConfigSql configsql { get; set; }
        public K2WebService K2_Server { get; set; }
		public K2WebService M4GOLoginManager { get; set; }
        public K2WebService M4GOTbServices { get; set; }
		public K2WebService M4GOLockManager { get; set; }
		public IEnumerable<K2WebService> MagoWebSubscriptions { get; set; }

        /// <summary>
        /// Returns the first entry whose subscription matches ignoring case, so "ABC" finds "abc".
        /// It returns null when the list is null or nothing matches.
        /// </summary>
        public K2WebService Get(String subscription)
        {
            if (MagoWebSubscriptions != null)
            {
                foreach (K2WebService MagoWebSubscription in MagoWebSubscriptions)
                    if (String.Compare(MagoWebSubscription.subscription, subscription, true) == 0) return MagoWebSubscription;
            }
            return null;
        }

        public K2SettingsAPI()
        {
        }

        /// <summary>
        /// Merging into an empty instance keeps only the set values of refSettings, and each child
        /// object is built through its own copy constructor.
        /// </summary>
        public K2SettingsAPI(K2SettingsAPI refSettings)
        {
            Merge(refSettings);
        }

        public void Merge(K2SettingsAPI envSettings)
        {
            if (envSettings != null)
            {
                if (!string.IsNullOrWhiteSpace(envSettings.apppathMagoWeb)) apppathMagoWeb = envSettings.apppathMagoWeb;
                if (envSettings.syssql != null)
                    if (syssql == null) syssql = new K2SysSql(envSettings.syssql); else (syssql).Merge(envSettings.syssql);
                if (envSettings.compsql != null)
                {
                    if (compsql == null) compsql = Enumerable.Empty<K2CompanySql>();
                    // Lists merge by position: incoming element i merges into existing element i,
                    // and extra incoming elements are appended as copies. With 2 existing and 3
                    // incoming, two merge and one is appended, while surplus existing elements
                    // stay.
                    for (Int32 i = 0; i < envSettings.compsql.Count(); i++)
                        if (i < compsql.Count()) compsql.ElementAt(i).Merge(envSettings.compsql.ElementAt(i));
                        else compsql = compsql.Append(new K2CompanySql(envSettings.compsql.ElementAt(i)));
                }
                if (envSettings.configsql != null)
                    if (configsql == null) configsql = new K2ConfigSql(envSettings.configsql);
                    else configsql.Merge(envSettings.configsql);
                if (envSettings.K2_Server != null)
                    if (K2_Server == null) K2_Server = new K2WebService(envSettings.K2_Server);
                    else K2_Server.Merge(envSettings.K2_Server);
				if (envSettings.M4GOLoginManager != null)
					if (M4GOLoginManager == null) M4GOLoginManager = new K2WebService(envSettings.M4GOLoginManager);
					else M4GOLoginManager.Merge(envSettings.M4GOLoginManager);
				if (envSettings.M4GOTbServices != null)
                    if (M4GOTbServices == null) M4GOTbServices = new K2WebService(envSettings.M4GOTbServices);
                    else M4GOTbServices.Merge(envSettings.M4GOTbServices);
				if (envSettings.M4GOLockManager != null)
					if (M4GOLockManager == null) M4GOLockManager = new K2WebService(envSettings.M4GOLockManager);
					else M4GOLockManager.Merge(envSettings.M4GOLockManager);
				if (envSettings.MagoWebSubscriptions != null)
                {
                    if (MagoWebSubscriptions == null) MagoWebSubscriptions = Enumerable.Empty<K2WebService>();
                    for (Int32 i = 0; i < envSettings.MagoWebSubscriptions.Count(); i++)
                        if (i < MagoWebSubscriptions.Count()) MagoWebSubscriptions.ElementAt(i).Merge(envSettings.MagoWebSubscriptions.ElementAt(i));
                        else MagoWebSubscriptions = MagoWebSubscriptions.Append(new K2WebService(envSettings.MagoWebSubscriptions.ElementAt(i)));
                }
            }
        }
	}
}
