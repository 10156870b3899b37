#if NET
using System.Collections.Specialized;
using K2Data;
using Xunit;

namespace SqlServer.Tests
{
    /// <summary>
    /// K2Database's SqlClient path (System.Data.SqlClient, MARS forced on) against the SQL Server
    /// stand-in: open, list tables and columns, execute, and read through a query cursor.
    /// </summary>
    [Collection(SqlServerStub.Collection)]
    public class K2DatabaseTests
    {
        readonly string connection;

        public K2DatabaseTests(SqlServerStub stub)
        {
            connection = "Data Source=localhost," + stub.Port + ";Initial Catalog=" + SqlServerStub.Database + ";User ID=" + SqlServerStub.Login +
                ";Password=" + SqlServerStub.Password + ";Encrypt=true;TrustServerCertificate=false";
        }

        [Fact]
        public void Sql_open_tables_columns_execute_and_cursor()
        {
            var db = new K2Database();
            Assert.True(db.OpenSql(connection), db.LastErrorMsg);
            try
            {
                NameValueCollection tables = new NameValueCollection();
                Assert.True(db.GetTables(ref tables), db.LastErrorMsg);
                Assert.Equal("Notes (BASE TABLE)", tables["Notes"]);

                NameValueCollection columns = new NameValueCollection();
                Assert.True(db.GetColumns("Notes", ref columns), db.LastErrorMsg);
                Assert.Equal(new[] { "ID", "Title", "Amount", "Created", "Done" }, columns.AllKeys);
                Assert.Equal("§nvarchar:50", columns["Title"]);

                int affected = 0;
                Assert.True(db.QueryExecute("UPDATE [dbo].[Notes] SET [Amount] = 2.5 WHERE [Title] = 'seed'", ref affected), db.LastErrorMsg);
                Assert.Equal(1, affected);

                bool read = false;
                uint query = db.QueryOpen("SELECT [Title], [Amount] FROM [dbo].[Notes] WHERE [Title] = 'seed'", ref read);
                Assert.True(query > 0 && read, db.LastErrorMsg);
                string value = null;
                bool isNull = true;
                Assert.True(db.QueryValue(query, "Amount", ref value, ref isNull), db.LastErrorMsg);
                Assert.False(isNull);
                Assert.Equal("2.50", value);
                Assert.False(db.QueryNext(query));
                db.QueryClose(query);
            }
            finally { db.Close(); }
        }
    }
}
#endif
