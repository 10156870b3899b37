/*
 * Checks K2Data rules in process, with no server: encrypted configuration values, how SQL settings
 * are layered and the connection they build, copying and merging a service check, counting an
 * application's user seats, and the SQL LIKE matcher. Each test builds its own objects, so no
 * state is shared between tests.
 */
using K2Data;
using Xunit;

namespace K2Data.Tests
{
    public class K2DataRulesTests
    {
        [Fact]
        public void ConfigValue_RoundTrips_AndPlainValueIsRefused()
        {
            string stored = K2Crypt.EncryptConfigValue("s3cret-Pwd");
            Assert.NotEqual("s3cret-Pwd", stored);
            Assert.Equal("s3cret-Pwd", K2Crypt.DecryptConfigValue(stored));
            // Decrypting text that was never encrypted must throw, so a value stored in plain form
            // is refused.
            Assert.ThrowsAny<Exception>(() => K2Crypt.DecryptConfigValue("not encrypted"));
        }

        [Fact]
        public void SqlMerge_LayersOnlyFilledValues_AndHalfFilledSettingsGiveNoConnection()
        {
            K2Sql sql = new K2Sql { server = "base", database = "db", login = "sa", password = K2Crypt.EncryptConfigValue("pw"), timeout = 5 };
            // Only filled values replace others. The server changes, while the blank database and
            // the null timeout leave "db" and 5 in place.
            sql.Merge(new K2Sql { server = "127.0.0.1,14330", database = " ", timeout = null });
            Assert.Equal("127.0.0.1,14330", sql.server);
            Assert.Equal("db", sql.database);
            Assert.Equal(5, sql.timeout);

            using var conn = sql.NewSQLConnection();
            Assert.NotNull(conn);
            Assert.Contains("Encrypt=True", conn.ConnectionString, StringComparison.OrdinalIgnoreCase);
            // The password was stored encrypted, so finding Password=pw in the connection string
            // shows it is decrypted when the connection is built.
            Assert.Contains("Password=pw", conn.ConnectionString);

            // With no password the settings are incomplete, so no connection is built at all.
            Assert.Null(new K2Sql { server = "s", database = "d", login = "l" }.NewSQLConnection());
        }

        [Fact]
        public void CheckCopy_TakesOverrides_AndLeavesTheReferenceAsItIs()
        {
            K2CheckWinService reference = new K2CheckWinService
            {
                to = new[] { new K2eMailAddress { address = "ops@example.com" } },
                monday = new K2CheckServiceDay { times = new[] { new K2CheckServiceTime { from = TimeSpan.FromHours(9) } } }
            };
            // Only the copy is merged. The last assertion fails if the merge changed an array or
            // day object the copy shares with the reference.
            K2CheckWinService copy = new K2CheckWinService(reference);
            copy.Merge(new K2CheckWinService
            {
                to = new[] { new K2eMailAddress { address = "night@example.com" } },
                monday = new K2CheckServiceDay { times = new[] { new K2CheckServiceTime { from = TimeSpan.FromHours(22) } } }
            });
            Assert.Equal(("night@example.com", TimeSpan.FromHours(22)), (copy.to.Single().address, copy.monday.times.Single().from));
            Assert.Equal(("ops@example.com", TimeSpan.FromHours(9)), (reference.to.Single().address, reference.monday.times.Single().from));
        }

        [Fact]
        public void AppUser_TakesSeatsUpToMax_RenewsKnownUser_AndRemoveFreesSeat()
        {
            K2App app = new K2App { name = "WOXS" };
            Assert.True(app.User("anna", 2));
            Assert.True(app.User("bruno", 2));
            // With a maximum of 2, a third distinct user gets no seat. The first user asking again
            // is renewed, and the count stays at two.
            Assert.False(app.User("carla", 2));
            Assert.True(app.User("anna", 2));
            Assert.Equal(2, app.users.Count);

            app.Remove("anna");
            // Removing one user frees a seat for the refused user, who is appended after the
            // remaining one.
            Assert.True(app.User("carla", 2));
            Assert.Equal(new[] { "bruno", "carla" }, app.users.Select(u => u.name));
            // A maximum of 0 refuses even the first user.
            Assert.False(new K2App().User("x", 0));
        }

        [Fact]
        public void Like_TranslatesSqlWildcards_AndEscapesRegexCharacters()
        {
            Assert.True(Data.Like("Configuration.xml", "Configuration%"));
            Assert.True(Data.Like("abc", "a_c"));
            Assert.False(Data.Like("abcd", "a_c"));
            // The dot matches only itself, not any character as in a regex, and the next case
            // shows parentheses are taken literally too.
            Assert.False(Data.Like("aXc", "a.c"));
            Assert.True(Data.Like("a.c (1)", "a.c (_)"));
        }
    }
}
