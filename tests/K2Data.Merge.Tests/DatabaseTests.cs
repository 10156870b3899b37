/*
 * Exercises K2Database's ODBC path against a SQLite file through a DSN-less connection string.
 * xUnit builds the class anew for each test, so each test gets its own temporary file. The first
 * test creates and fills a table, reads the catalog and walks a cursor. The second checks that
 * failures return false or zero and leave the reason in LastErrorMsg. Dispose closes the
 * connection before it deletes the file.
 */
using System.Collections.Specialized;
using K2Data;
using Xunit;

namespace K2Data.Merge.Tests
{
    /// <summary>
    /// K2Database's ODBC path on unixodbc with Debian's SQLite3 ODBC driver (libsqliteodbc), a
    /// DSN-less connection to a temporary SQLite file.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        readonly string m_File = Path.Combine(Path.GetTempPath(), "k2db-" + Guid.NewGuid().ToString("N") + ".db");
        readonly K2Database m_Db = new K2Database();

        /// <summary>
        /// The driver is named by its registered name rather than by a DSN, and the database is the
        /// per-test temporary file.
        /// </summary>
        string Connection => "Driver=SQLite3;Database=" + m_File;

        public void Dispose()
        {
            m_Db.Close();
            File.Delete(m_File);
        }

        [Fact]
        public void Odbc_open_tables_columns_execute_and_cursor()
        {
            Assert.True(m_Db.OpenOdbc(Connection), m_Db.LastErrorMsg);
            int affected = 0;
            // LastErrorMsg is passed as the assertion message, so a failing run shows the driver's
            // reason.
            Assert.True(m_Db.QueryExecute("CREATE TABLE Orders (Id INTEGER, Customer VARCHAR(20), Amount DOUBLE)", ref affected), m_Db.LastErrorMsg);
            Assert.True(m_Db.QueryExecute("INSERT INTO Orders VALUES (1, 'Rossi', 10.5), (2, NULL, 3)", ref affected), m_Db.LastErrorMsg);
            // The two-row INSERT sets affected to 2 through the ref argument.
            Assert.Equal(2, affected);

            NameValueCollection tables = new NameValueCollection();
            Assert.True(m_Db.GetTables(ref tables), m_Db.LastErrorMsg);
            // GetTables maps each table name to the name followed by its type in parentheses.
            Assert.Equal("Orders (TABLE)", tables["Orders"]);

            NameValueCollection columns = new NameValueCollection();
            Assert.True(m_Db.GetColumns("Orders", ref columns), m_Db.LastErrorMsg);
            Assert.Equal(new[] { "Id", "Customer", "Amount" }, columns.AllKeys);

            bool read = false;
            // QueryOpen returns a handle above zero and sets read when a first row is available.
            // The first QueryValue therefore reads row Id 1 without a QueryNext.
            uint query = m_Db.QueryOpen("SELECT Id, Customer FROM Orders ORDER BY Id", ref read);
            Assert.True(query > 0 && read, m_Db.LastErrorMsg);
            string value = null;
            bool isNull = false;
            Assert.True(m_Db.QueryValue(query, "Customer", ref value, ref isNull), m_Db.LastErrorMsg);
            Assert.Equal("Rossi", value);
            Assert.True(m_Db.QueryNext(query));
            // Row 2 was inserted with a NULL customer, so isNull is set. The next QueryNext
            // returns false because only two rows exist.
            Assert.True(m_Db.QueryValue(query, "Customer", ref value, ref isNull));
            Assert.True(isNull);
            Assert.False(m_Db.QueryNext(query));
            m_Db.QueryClose(query);
        }

        [Fact]
        public void Errors_are_reported_in_LastErrorMsg()
        {
            // The connection string names a driver file that does not exist, so the open fails and
            // leaves a message.
            Assert.False(m_Db.OpenOdbc("Driver=/nonexistent/driver.so;Database=" + m_File));
            Assert.NotEmpty(m_Db.LastErrorMsg);

            Assert.True(m_Db.OpenOdbc(Connection), m_Db.LastErrorMsg);
            int affected = 0;
            Assert.False(m_Db.QueryExecute("SELECT * FROM Missing", ref affected));
            Assert.Contains("Missing", m_Db.LastErrorMsg);
            bool read = true;
            // A failed QueryOpen returns handle 0 and clears read. The test set read to true
            // beforehand to show that it gets written.
            Assert.Equal(0u, m_Db.QueryOpen("SELECT nothing FROM Missing", ref read));
            Assert.False(read);
        }
    }
}
