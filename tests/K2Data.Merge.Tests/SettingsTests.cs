/*
 * Checks K2SettingsAPI's layered JSON settings. Load merges a base file, an environment file, a
 * custom file and a custom environment file, with each layer overriding the one before. SaveTo
 * writes to the last layer only the values that differ from the merged lower layers. Each test
 * writes its layer files into a fresh temporary folder, which Dispose deletes. The shared base
 * layer holds scalars, nested sections, a company database list and a subscription list, so both
 * scalar and list merging can be traced.
 */
using K2Data;
using Newtonsoft.Json.Linq;
using Xunit;

namespace K2Data.Merge.Tests
{
    public class SettingsTests : IDisposable
    {
        readonly string m_Dir = Directory.CreateTempSubdirectory("k2settings").FullName;

        public void Dispose() { Directory.Delete(m_Dir, true); }

        string Write(string name, string json)
        {
            string path = Path.Combine(m_Dir, name);
            File.WriteAllText(path, json);
            return path;
        }

        /// <summary>
        /// Base layer for every test. compsql has two entries so that merging by list position can
        /// be seen.
        /// </summary>
        const string AppSettings = @"{ ""settings"": {
            ""appdatapath"": ""/base/appdata"", ""apppathMagoWeb"": ""/base/web"",
            ""syssql"": { ""server"": ""sys"", ""database"": ""SYS"", ""users"": [ { ""server"": ""sys"", ""login"": ""sa"", ""password"": ""p1"" } ] },
            ""compsql"": [ { ""server"": ""db1"", ""company"": ""C1"" }, { ""server"": ""db2"", ""company"": ""C2"" } ],
            ""email"": { ""from"": { ""address"": ""a@x.it"" }, ""smtp"": { ""host"": ""127.0.0.1"", ""port"": 25 } },
            ""requests"": { ""RemoteConfig"": { ""getconfiguration"": { ""enabled"": true } }, ""Tokens"": { ""token"": { ""timeoutminutes"": 30 } } },
            ""MagoWebSubscriptions"": [ { ""subscription"": ""S1"", ""baseurl"": ""http://one/"" } ] } }";

        [Fact]
        public void Load_merges_the_four_layers_in_order()
        {
            // Layers are passed in override order, and a later file wins unless its value is
            // blank.
            K2SettingsAPI s = K2SettingsAPI.Load(Write("appsettings.json", AppSettings),
                Write("appsettings.Env.json", @"{ ""settings"": { ""appdatapath"": ""/env/appdata"", ""compsql"": [ { ""database"": ""D1"" } ] } }"),
                Write("custom.json", @"{ ""settings"": { ""custRel"": 3, ""appdatapath"": "" "", ""requests"": { ""Tokens"": { ""token"": { ""token"": ""T"" } } } } }"),
                Write("custom.Env.json", @"{ ""settings"": { ""email"": { ""smtp"": { ""port"": 2525 } } } }"));

            Assert.Equal("/env/appdata", s.appdatapath);       // blank later layer keeps it
            Assert.Equal(3, s.custRel);
            // Lists merge item by item at the same position. The environment layer's one-item
            // compsql only adds database to the first entry, giving db1/C1/D1, and the second
            // entry keeps an empty database.
            Assert.Equal(new[] { "db1/C1/D1", "db2/C2/" }, s.compsql.Select(c => c.server + "/" + c.company + "/" + c.database));
            Assert.Equal("127.0.0.1", s.email.smtp.host);
            // The custom environment layer overrides only port, so host still comes from the base
            // layer.
            Assert.Equal(2525, s.email.smtp.port);
            // Sibling keys in one nested object merge separately: token comes from the custom
            // layer and timeoutminutes from the base.
            Assert.Equal("T", s.requests.Tokens.token.token);
            Assert.Equal(30, s.requests.Tokens.token.timeoutminutes);
            Assert.True(s.requests.RemoteConfig.getconfiguration.enabled);
            // Get finds the subscription even though the lookup key differs in case from the
            // stored S1.
            Assert.Equal("http://one/", s.Get("s1").baseurl);
        }

        [Fact]
        public void SaveTo_writes_only_what_differs_from_the_lower_layers()
        {
            string app = Write("appsettings.json", AppSettings), custom = Write("custom.json", "{ \"settings\": { } }");
            string ovr = Write("custom.Env.json", "{ \"settings\": { } }");
            // A null second argument means there is no environment layer.
            K2SettingsAPI s = K2SettingsAPI.Load(app, null, custom, ovr);

            // nothing changed: nothing written
            Assert.False(K2SettingsAPI.SaveTo(app, null, custom, s, ovr));

            s.apppathMagoWeb = "/new/web";
            s.email.smtp.port = 2525;
            s.requests.RemoteConfig.getconfiguration.token = "G";
            // SaveTo takes the same layer paths plus the target override file, and returns true
            // only when it wrote something.
            Assert.True(K2SettingsAPI.SaveTo(app, null, custom, s, ovr));

            JObject saved = (JObject)JObject.Parse(File.ReadAllText(ovr))["settings"];
            Assert.Equal("/new/web", (string)saved["apppathMagoWeb"]);
            Assert.Equal(2525, (int)saved["email"]["smtp"]["port"]);
            // Within a changed section only the changed key is written. host equals the lower
            // layer's value, so it stays out.
            Assert.Null(saved["email"]["smtp"]["host"]);
            Assert.Equal("G", (string)saved["requests"]["RemoteConfig"]["getconfiguration"]["token"]);
            // unchanged sections and unchanged lists (items equal to the reference) stay out
            Assert.Null(saved["appdatapath"]);
            Assert.Null(saved["syssql"]);
            Assert.Null(saved["compsql"]);
            Assert.Null(saved["MagoWebSubscriptions"]);

            // Reloading puts the saved values back on top of the base. Saving the reloaded object
            // again finds nothing new to write.
            K2SettingsAPI again = K2SettingsAPI.Load(app, null, custom, ovr);
            Assert.Equal("/new/web", again.apppathMagoWeb);
            Assert.Equal("127.0.0.1", again.email.smtp.host);
            Assert.False(K2SettingsAPI.SaveTo(app, null, custom, again, ovr));
        }

        [Fact]
        public void SaveTo_keeps_a_changed_list_whole_and_needs_an_override_path()
        {
            string app = Write("appsettings.json", AppSettings), ovr = Write("o.json", "{ \"settings\": { } }");
            K2SettingsAPI s = K2SettingsAPI.Load(app, null, Write("c.json", "{ \"settings\": { } }"), ovr);
            s.compsql.ElementAt(1).database = "D2";
            // A blank override path makes SaveTo return false without writing anything.
            Assert.False(K2SettingsAPI.SaveTo(app, null, null, s, " "));

            Assert.True(K2SettingsAPI.SaveTo(app, null, null, s, ovr));
            // Once any item differs, the whole list is written, including the unchanged first
            // entry, because items merge by position.
            JArray comp = (JArray)JObject.Parse(File.ReadAllText(ovr))["settings"]["compsql"];
            Assert.Equal(2, comp.Count);                          // positions must still line up
            Assert.Equal("db1", (string)comp[0]["server"]);
            Assert.Equal("D2", (string)comp[1]["database"]);

            string created = Path.Combine(m_Dir, "new.json");                // an override file not made yet
            // SaveTo creates the override file when it does not exist yet.
            Assert.True(K2SettingsAPI.SaveTo(app, null, null, s, created));
            Assert.Equal("D2", (string)JObject.Parse(File.ReadAllText(created))["settings"]["compsql"][1]["database"]);
        }
    }
}
