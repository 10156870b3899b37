/*
 * Adds a nullable syncro flag and a privatekey string to the shared SQL settings. Merge applies
 * the base fields first, then copies syncro when it is set and privatekey when it is non-blank.
 */
using System;

namespace K2Data
{
    public class K2ConfigSql : K2Sql
    {
        public bool? syncro {  get; set; }
        public String privatekey { get; set; }

        public K2ConfigSql()
        {
        }

        public K2ConfigSql(K2ConfigSql refSql)
        {
            Merge(refSql);
        }

        new public void Merge(K2ConfigSql envConfigSql)
        {
            base.Merge(envConfigSql);
            if (envConfigSql != null)
            {
                if (envConfigSql.syncro != null) syncro = envConfigSql.syncro;
                if (!String.IsNullOrWhiteSpace(envConfigSql.privatekey)) privatekey = envConfigSql.privatekey;
            }
        }
    }
}
