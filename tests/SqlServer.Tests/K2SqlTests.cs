#if NET
using System;
using K2Data;
using Microsoft.Data.SqlClient;
using Xunit;

namespace SqlServer.Tests
{
    /// <summary>
    /// K2Data's SQL settings against the SQL Server stand-in: Encrypt=true with certificate validation,
    /// MARS and sp_executesql parameters as K2Sql builds the connection.
    /// </summary>
    [Collection(SqlServerStub.Collection)]
    public class K2SqlTests
    {
        readonly SqlServerStub stub;

        public K2SqlTests(SqlServerStub stub) { this.stub = stub; }

        K2Sql Settings(string password) => new K2Sql
        {
            server = "localhost," + stub.Port,
            database = SqlServerStub.Database,
            login = SqlServerStub.Login,
            password = K2Crypt.EncryptConfigValue(password)
        };

        [Fact]
        public void NewSQLConnection_OpensOverTlsWithMars_AndRoundTripsParameters()
        {
            using SqlConnection conn = Settings(SqlServerStub.Password).NewSQLConnection();
            conn.Open();
            var created = new DateTime(2026, 1, 31, 10, 0, 0);
            var insert = new SqlCommand("INSERT INTO [dbo].[Notes] ([Title], [Amount], [Created], [Done]) VALUES (@Title, @Amount, @Created, @Done)", conn);
            insert.Parameters.AddWithValue("@Title", "round trip");
            insert.Parameters.AddWithValue("@Amount", 12.34m);
            insert.Parameters.AddWithValue("@Created", created);
            insert.Parameters.AddWithValue("@Done", true);
            Assert.Equal(1, insert.ExecuteNonQuery());

            var select = new SqlCommand("SELECT [ID], [Amount], [Created], [Done] FROM [dbo].[Notes] WHERE [Title]=@Title", conn);
            select.Parameters.AddWithValue("@Title", "round trip");
            using SqlDataReader reader = select.ExecuteReader();
            Assert.True(reader.Read());
            Assert.Equal(12.34m, reader.GetDecimal(1));
            Assert.Equal(created, reader.GetDateTime(2));
            Assert.True(reader.GetBoolean(3));
            // MARS: a second command on the same connection while the reader is open
            var count = new SqlCommand("SELECT COUNT(*) FROM [dbo].[Notes] WHERE [ID] <= @ID", conn);
            count.Parameters.AddWithValue("@ID", reader.GetInt32(0));
            Assert.Equal(2, (int)count.ExecuteScalar());
            Assert.False(reader.Read());
        }

        [Fact]
        public void NewSQLConnection_WrongPassword_IsRefusedWithLoginError()
        {
            using SqlConnection conn = Settings("not-the-password").NewSQLConnection();
            var e = Assert.Throws<SqlException>(() => conn.Open());
            Assert.Equal(18456, e.Number);
        }
    }
}
#endif
