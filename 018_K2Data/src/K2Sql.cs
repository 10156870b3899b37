/*
 * Stores SQL Server connection settings, merges settings layered from several sources and builds
 * an encrypted connection string from them. NewSQLConnection relies on GetConnection, which yields
 * an empty string unless server, database, login and password are all non-blank.
 */
using System;
using Microsoft.Data.SqlClient;

namespace K2Data
{
	public class K2Sql
	{
		public String server { get; set; }
		public String database { get; set; }
		public String login {  get; set; }
		public String password { get; set; }
        public int? timeout { get; set; }

        private String GetConnection()
        {
            if (!String.IsNullOrWhiteSpace(server) && !String.IsNullOrWhiteSpace(database) && !String.IsNullOrWhiteSpace(login) && !String.IsNullOrWhiteSpace(password))
            {
                SqlConnectionStringBuilder _sqlConnectionStringBuilder = new SqlConnectionStringBuilder();
                _sqlConnectionStringBuilder.DataSource = server;
				_sqlConnectionStringBuilder.Encrypt = true;
				_sqlConnectionStringBuilder.TrustServerCertificate = false;
                _sqlConnectionStringBuilder.InitialCatalog = database;
                _sqlConnectionStringBuilder.PersistSecurityInfo = true;
                _sqlConnectionStringBuilder.MultipleActiveResultSets = true;
                _sqlConnectionStringBuilder.UserID = login;
                // The stored password goes through K2Crypt.DecryptConfigValue before it enters the
                // string.
                _sqlConnectionStringBuilder.Password = K2Crypt.DecryptConfigValue(password);
				// ConnectTimeout is in seconds, so a null timeout gives 30 and a timeout of 5
				// gives 5.
				_sqlConnectionStringBuilder.ConnectTimeout = timeout != null ? (int)timeout : 30;
                return _sqlConnectionStringBuilder.ToString();
            }
            else return String.Empty;
        }

		/// <summary>
		/// Returns an unopened SqlConnection, or null when any of the four required values is
		/// blank, so callers must check for null before opening it.
		/// </summary>
		public SqlConnection NewSQLConnection()
		{
            SqlConnection conn = null;
            String connstr = GetConnection();
            if (!String.IsNullOrWhiteSpace(connstr))
                conn = new SqlConnection(connstr);
            return conn;
        }

        public K2Sql()
        {
        }

        public K2Sql(K2Sql refSql)
        {
            Merge(refSql);
        }

        /// <summary>
        /// Non-blank strings and a non-null timeout overwrite the current values. Blank incoming
        /// values never clear a setting, and a null envSql changes nothing.
        /// </summary>
        public void Merge(K2Sql envSql)
        {
            if (envSql != null)
            {
                if (!String.IsNullOrWhiteSpace(envSql.server)) server = envSql.server;
                if (!String.IsNullOrWhiteSpace(envSql.database)) database = envSql.database;
                if (!String.IsNullOrWhiteSpace(envSql.login)) login = envSql.login;
                if (!String.IsNullOrWhiteSpace(envSql.password)) password = envSql.password;
                if (envSql.timeout != null) timeout = envSql.timeout;
            }
        }
	}
}
