/*
 * Extends the shared SQL settings with subscription, company and user strings. Merge applies the
 * base fields first, then lets each non-blank incoming string overwrite; a null source changes
 * nothing.
 */
using System;

namespace K2Data
{
    public class K2CompanySql : K2Sql
    {
        public String subscription { get; set; }
        public String company { get; set; }
        public String user { get; set; }

        public K2CompanySql()
        {
        }

        public K2CompanySql(K2CompanySql refSql)
        {
            Merge(refSql);
        }

        new public void Merge(K2CompanySql envSql)
        {
            base.Merge(envSql);
            if (envSql != null)
            {
                if (!String.IsNullOrWhiteSpace(envSql.subscription)) subscription = envSql.subscription;
                if (!String.IsNullOrWhiteSpace(envSql.company)) company = envSql.company;
                if (!String.IsNullOrWhiteSpace(envSql.user)) user = envSql.user;
            }
        }
	}
}
