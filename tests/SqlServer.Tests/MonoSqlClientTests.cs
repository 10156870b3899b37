#if NETFRAMEWORK
using System.Data.SqlClient;
using Xunit;

namespace SqlServer.Tests
{
    /// <summary>
    /// Mono's System.Data.SqlClient (unencrypted, as the Web Forms site drives it) against the SQL Server
    /// stand-in: a batch in a transaction, then read back.
    /// </summary>
    [Collection(SqlServerStub.Collection)]
    public class MonoSqlClientTests
    {
        const string Upsert = "IF EXISTS(SELECT * FROM [dbo].[Notes] WHERE [Title]='{0}') UPDATE [dbo].[Notes] SET [Done]='1' WHERE [Title]='{0}' " +
            "ELSE BEGIN DECLARE @Max int SET @Max = 1SELECT @Max = MAX([ID]) + 1 FROM [dbo].[Notes] IF @Max IS NULL SET @Max = 1" +
            "INSERT INTO [dbo].[Notes] ([Title],[Amount]) VALUES('{0}',@Max)END";
        readonly string connection;

        public MonoSqlClientTests(SqlServerStub stub)
        {
            connection = "Data Source=127.0.0.1," + stub.Port + ";Initial Catalog=" + SqlServerStub.Database + ";User ID=" + SqlServerStub.Login + ";Password=" + SqlServerStub.Password;
        }

        object Scalar(string sql)
        {
            using (var conn = new SqlConnection(connection))
            {
                conn.Open();
                return new SqlCommand(sql, conn).ExecuteScalar();
            }
        }

        [Fact]
        public void Batch_InCommittedTransaction_IsReadBack()
        {
            using (var conn = new SqlConnection(connection))
            {
                conn.Open();
                SqlTransaction tx = conn.BeginTransaction();
                Assert.Equal(1, new SqlCommand(string.Format(Upsert, "mono"), conn, tx).ExecuteNonQuery());
                Assert.Equal(1, new SqlCommand(string.Format(Upsert, "mono"), conn, tx).ExecuteNonQuery());
                tx.Commit();
                using (SqlDataReader reader = new SqlCommand("SET ARITHABORT ON\r\nSELECT [Title], [Amount], [Done] FROM [dbo].[Notes] WHERE [Title]='mono'", conn).ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal("mono", reader.GetString(0));
                    Assert.True(reader.GetDecimal(1) > 1m);
                    Assert.True(reader.GetBoolean(2));
                    Assert.False(reader.Read());
                }
            }
        }

        [Fact]
        public void Batch_InRolledBackTransaction_LeavesNoRow()
        {
            using (var conn = new SqlConnection(connection))
            {
                conn.Open();
                SqlTransaction tx = conn.BeginTransaction();
                new SqlCommand(string.Format(Upsert, "undone"), conn, tx).ExecuteNonQuery();
                tx.Rollback();
            }
            Assert.Equal(0, (int)Scalar("SELECT COUNT(*) AS [Count] FROM [dbo].[Notes] WHERE [Title]='undone'"));
        }

        [Fact]
        public void SqlError_IsRaisedWithItsMessage()
        {
            var e = Assert.Throws<SqlException>(() => Scalar("SELECT [Nope] FROM [dbo].[Notes]"));
            Assert.Contains("Nope", e.Message);
        }
    }
}
#endif
