/*
 * Extends the SQL settings with a provider name that defaults to SQLOLEDB, and with a list of
 * per-server logins. Get searches that list, and Merge combines it by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace K2Data
{
	public class K2SysSql : K2Sql
	{
		public String M4GOsqlprovider { get; set; } = "SQLOLEDB";
		public IEnumerable<K2SqlLogin> users { get; set; }

		/// <summary>
		/// Both server and login must match ignoring case. The first match wins, and null comes
		/// back when users is null or nothing matches.
		/// </summary>
		public K2SqlLogin Get(String server, String login)
		{
			if (users != null)
			{
				foreach (var user in users)
					if (String.Compare(user.server, server, true) == 0 && String.Compare(user.login, login, true) == 0) return user;
			}
			return null;
        }

        public K2SysSql()
        {
        }

        public K2SysSql(K2SysSql refSql)
        {
            Merge(refSql);
        }

        new public void Merge(K2SysSql envSysSql)
        {
            base.Merge(envSysSql);
            if (envSysSql != null)
            {
                if (!String.IsNullOrWhiteSpace(envSysSql.M4GOsqlprovider)) M4GOsqlprovider = envSysSql.M4GOsqlprovider;
                if (envSysSql.users != null) { 
                    if (users == null) users = Enumerable.Empty<K2SqlLogin>();
                    for (Int32 i=0; i< envSysSql.users.Count(); i++)
                        if (i < users.Count()) users.ElementAt(i).Merge(envSysSql.users.ElementAt(i));
                        else users = users.Append(envSysSql.users.ElementAt(i));
                }
            }
        }
	}
}
