/*
 * Integration tests that drive a running engine through its api/K2Server endpoints and check
 * either the JSON answer or lines the host writes to its log. The tests cover seats that are
 * locked, renewed, listed and unlocked, a resync that prunes seats by module list, company
 * filters, and escape checks against signed configuration files the test writes itself. For the
 * boot task, a test waits for its log line and then inspects the signed file it produced. xUnit
 * creates the fixture once for the class, so seats locked in one test can still be on the host in
 * another. A second class repeats the boot check on a fixture that sets a version limit.
 */
using K2Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace K2Server.Tests;

/// <summary>
/// Receives the one host fixture that xUnit builds for this class and shares among its tests.
/// </summary>
public class K2ServerTests : IClassFixture<K2ServerHostFixture>
{
    private readonly K2ServerHostFixture m_Host;

    public K2ServerTests(K2ServerHostFixture host)
    {
        m_Host = host;
    }

    [Fact]
    public async Task CAL_LocksUpToTheSeatCountRenewsAndUnlocks()
    {
        // With MaxUsers 1, the first user takes CAL1's only seat, so the second user's lock on the
        // same app must be refused.
        Assert.True((await m_Host.Post<JObject>("api/K2Server/CALs/lock", new { User = "anna", MaxUsers = 1, App = "CAL1" }))["Done"].Value<bool>());
        Assert.False((await m_Host.Post<JObject>("api/K2Server/CALs/lock", new { User = "bruno", MaxUsers = 1, App = "CAL1" }))["Done"].Value<bool>());
        // a user holding a seat renews it even without a seat count; a new one gets none without it
        Assert.True((await m_Host.Post<JObject>("api/K2Server/CALs/lock", new { User = "anna", App = "CAL1" }))["Done"].Value<bool>());
        Assert.False((await m_Host.Post<JObject>("api/K2Server/CALs/lock", new { User = "carla", App = "CAL2" }))["Done"].Value<bool>());

        // CALs/get takes no body and answers an array of apps, each with a name and its users;
        // CAL1 must list exactly one seat holder.
        JArray locks = await m_Host.Post<JArray>("api/K2Server/CALs/get", null);
        JToken cal1 = Assert.Single(locks, a => (string)a["name"] == "CAL1");
        Assert.Equal("anna", (string)Assert.Single(cal1["users"])["name"]);

        // Unlocking by user name succeeds once; the second call finds no seat and reports Done
        // false, and the freed seat can then go to the user refused earlier.
        Assert.True((await m_Host.Post<JObject>("api/K2Server/CALs/unlock", "anna"))["Done"].Value<bool>());
        Assert.False((await m_Host.Post<JObject>("api/K2Server/CALs/unlock", "anna"))["Done"].Value<bool>());
        Assert.True((await m_Host.Post<JObject>("api/K2Server/CALs/lock", new { User = "bruno", MaxUsers = 1, App = "CAL1" }))["Done"].Value<bool>());
    }

    [Fact]
    public async Task Ping_LogsTheAddressItWasCalledAt()
    {
        // Force is set on the ping, and the engine is expected to log 'Do Ping' followed by its
        // own base address and a line break, which WaitFor must find in the output.
        Assert.True(await m_Host.Post<bool>("api/K2Server/Ping/ping", new { From = "AOsetup2C", Force = true }));
        Assert.True(m_Host.WaitFor($"Do Ping {m_Host.Client.BaseAddress}" + Environment.NewLine, 5), m_Host.Output);
    }

    [Fact]
    public async Task Resync_KeepsOnlyTheSeatsOfTheListedModules()
    {
        // The same user gets a seat in both modules, so the resync below is the only thing that
        // can remove one of them.
        await m_Host.Post<JObject>("api/K2Server/CALs/lock", new { User = "dino", MaxUsers = 2, App = "KEEP" });
        await m_Host.Post<JObject>("api/K2Server/CALs/lock", new { User = "dino", MaxUsers = 2, App = "DROP" });

        // The module list is sent in lowercase yet KEEP survives, so the match on module names
        // ignores case; DROP's seat is gone afterwards.
        Assert.True((await m_Host.Post<JObject>("api/K2Server/Instance/resync", new { MF = new[] { "keep" } }))["Done"].Value<bool>());

        Assert.Equal(new[] { "KEEP" }, (await m_Host.Post<JArray>("api/K2Server/CALs/get", null)).Select(a => (string)a["name"]));
    }

    [Fact]
    public async Task Companies_FilteredByCompanyUserAndError()
    {
        // An empty object asks for every company: three come back in this order, the last flagged
        // noDBOwnerLogin, and none has M4GO set.
        List<K2Company> all = await m_Host.Post<List<K2Company>>("api/K2Server/Companies/get", new { });
        Assert.Equal(new[] { "ACME", "BETA", "GAMMA" }, all.Select(c => c.company));
        Assert.Equal(new[] { K2Company.K2Errors.none, K2Company.K2Errors.none, K2Company.K2Errors.noDBOwnerLogin }, all.Select(c => (K2Company.K2Errors)c.error));
        Assert.All(all, c => Assert.False(c.M4GO));

        // A lowercase company name still finds its company; Bad true keeps only companies with an
        // error, and Bad false keeps the two without one.
        Assert.Equal("DB1", Assert.Single(await m_Host.Post<List<K2Company>>("api/K2Server/Companies/get", new { Company = "acme", User = "anna" })).database);
        Assert.Equal("GAMMA", Assert.Single(await m_Host.Post<List<K2Company>>("api/K2Server/Companies/get", new { User = "anna", Bad = true })).company);
        Assert.Equal(2, (await m_Host.Post<List<K2Company>>("api/K2Server/Companies/get", new { Bad = false })).Count);
    }

    [Fact]
    public async Task EscapeCheck_TrueOnlyForTheEscapeOfASignedConfiguration()
    {
        // The escape date is today plus five days with Kind Unspecified, so it serializes without
        // a time-zone offset, the same in the file and in the request.
        DateTime to = DateTime.SpecifyKind(DateTime.Today.AddDays(5), DateTimeKind.Unspecified);
        // A signed AllCompanies escape file holding only a key is written next to the
        // subscription's own file, which carries the fields the check compares.
        K2ServerHostFixture.Write(m_Host.Settings("AllCompanies", "ConfigurationEscape.json"), K2ServerHostFixture.Signed(new K2Configuration { key = "KEY-ESC" }));
        string file = m_Host.Settings("SUB1", "ConfigurationEscape.json");
        K2Configuration cfg = new K2Configuration
        {
            id = "CFG-ESC", verified = false, clientToken = "CT-1", escapeTo = to, serverToken = "ST-1",
            Hosts = new List<K2ConfigurationHost> { new K2ConfigurationHost { id = "H-ESC" } },
            Companies = new List<K2ConfigurationCompany> { new K2ConfigurationCompany { id = "C-ESC" } }
        };
        K2ServerHostFixture.Write(file, K2ServerHostFixture.Signed(cfg));
        // Only the client token or the host ID changes between calls, so each false result comes
        // from one mismatching field against the stored configuration.
        object Request(string clientToken, string hostID = "H-ESC") => new { configurationID = "CFG-ESC", hostID, clientToken, escapeTo = to, serverToken = "ST-1" };

        Assert.True(await m_Host.Post<bool>("api/K2Server/Escape/check", Request("CT-1")));
        Assert.False(await m_Host.Post<bool>("api/K2Server/Escape/check", Request("CT-2")));
        Assert.False(await m_Host.Post<bool>("api/K2Server/Escape/check", Request("CT-1", "H-OTHER")));

        // a file changed after signing is not read
        File.WriteAllText(file, File.ReadAllText(file).Replace("ST-1", "ST-X"));
        Assert.False(await m_Host.Post<bool>("api/K2Server/Escape/check", Request("CT-1")));
        // Deleting the altered file stops it from reaching other tests that run on the same
        // fixture.
        File.Delete(file);
    }

    [Fact]
    public async Task Instance_HostAndUserInfos_AlsoThroughTheOlderClient()
    {
        // The host answer carries the machine name and its addresses; one address must have this
        // machine's MAC and a non-empty IP.
        K2Host host = await m_Host.Post<K2Host>("api/K2Server/Instance/host", null);
        Assert.Equal(K2ServerHostFixture.ThisHost().Name, host.name);
        Assert.Contains(host.ips, ip => ip.mac == K2ServerHostFixture.ThisHost().Mac && !string.IsNullOrEmpty(ip.address));

        List<K2Info> infos = await m_Host.Post<List<K2Info>>("api/K2Server/Instance/info", null);
        // Three name/value pairs must come back in this order, in their original case.
        Assert.Equal(new[] { "SubscriptionKey=SUB-K2S", "InstanceKey=I1", "Company=Rossi Srl" }, infos.Select(i => i.name + "=" + i.value));

        // K2Data's older client posts api/K2Server/Instance/info when given the engine's url
        K2Server_MAGO4 client = new K2Server_MAGO4("host", "instance", m_Host.Client.BaseAddress, 1);
        // The older client must return the same pairs as the direct call and leave LastErrorMsg
        // empty, showing it took no error path.
        Assert.Equal(infos.Select(i => i.name + "=" + i.value), (await client.GetInfo(null, "token", "SUB1", "anna")).Select(i => i.name + "=" + i.value));
        Assert.Equal(string.Empty, client.LastErrorMsg);
    }

    [Fact]
    public async Task APIServers_TheRemoteOfTheSettingsWithTheApplications()
    {
        // The server name is sent as a JSON string body; the single entry returned has the
        // engine's own base address as remote and WOXS as its only application.
        K2AppServer server = Assert.Single(await m_Host.Post<List<K2AppServer>>("api/K2Server/APIs/get", K2ServerHostFixture.Server));
        Assert.Equal(K2ServerHostFixture.Server, server.name);
        Assert.Equal(m_Host.Client.BaseAddress.ToString(), server.remote);
        Assert.Equal(new[] { "WOXS" }, server.GetAppList());

        // An empty name gives an empty list, not an error.
        Assert.Empty(await m_Host.Post<List<K2AppServer>>("api/K2Server/APIs/get", ""));
    }

    [Fact]
    public void Task_AtBootChecksTheConfigurationAtThePeerAndWritesItSigned()
    {
        // The host output is passed as the assertion message so that a timeout shows the whole
        // log.
        Assert.True(m_Host.WaitFor("Task 'K2CheckConfiguration' running at boot", 120), m_Host.Output);
        if (!m_Host.WorkingTime)
        {
            // no weekday working hour anywhere now: the boot run does nothing
            Assert.False(m_Host.WaitFor($"Configuration '{m_Host.CompanyFile}' written", 3), m_Host.Output);
            return;
        }
        Assert.True(m_Host.WaitFor($"Configuration '{m_Host.CompanyFile}' written", 60), m_Host.Output);

        string json = File.ReadAllText(m_Host.CompanyFile);
        // signed as written (its dates in the host's time zone)
        JObject file = JsonConvert.DeserializeObject<JObject>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        // The hash is checked by removing it and signing the rest as compact JSON; reading dates
        // as raw strings keeps re-serialization from changing their text and so the signature.
        string hash = (string)file["hash"];
        file.Remove("hash");
        Assert.Equal(K2ServerHostFixture.Signature(file.ToString(Formatting.None)), hash);
        // The same text is read again as a typed configuration to check its fields.
        K2Configuration cfg = JsonConvert.DeserializeObject<K2Configuration>(json);
        Assert.True(cfg.verified, m_Host.Output);
        Assert.Null(cfg.offline);
        // The expiry must fall between 100 and 400 hours from now.
        Assert.InRange(cfg.expiry.Value, DateTime.Now.AddHours(100), DateTime.Now.AddHours(400));
        (string name, string mac) = K2ServerHostFixture.ThisHost();
        // The current host keeps the seeded IP in oldIP and gets a different, live IP in IP.
        Assert.Contains(cfg.Hosts, h => h.id == "H-K2S" && h.name == name && h.MAC == mac && h.current == true && h.oldIP == "10.0.0.1" && h.IP != "10.0.0.1");
        // Infos come back uppercased, with the configuration key first.
        Assert.Equal(new[] { "CONFIGURATIONKEY=KEY-K2S", "SUBSCRIPTIONKEY=SUB-K2S", "INSTANCEKEY=I1", "COMPANY=ROSSI SRL" }, cfg.Infos.Select(i => i.name + "=" + i.value));
        // the modules installed in the API server's applications
        Assert.Equal(("SALESPRO", "WOXS"), Assert.Single(cfg.ModulesFragments.Select(m => (m.name, m.application))));
        Assert.Contains("Set configuration keys in Resource Kit Server Remote Manager", m_Host.Output);
    }

    [Fact]
    public void Task_AtBootMovesAnOldXmlConfigurationToItsSignedJson()
    {
        Assert.True(m_Host.WaitFor("Task 'K2CheckConfiguration' running at boot", 120), m_Host.Output);
        // The JSON path is the old XML settings path with its extension changed, so both names
        // come from one path.
        string json = Path.ChangeExtension(m_Host.Settings("SUB1", "ConfigurationXml_Server.xml"), "json");
        if (!m_Host.WorkingTime)
        {
            // no weekday working hour anywhere now: the boot run leaves the old file as it is
            Thread.Sleep(3000);
            Assert.True(File.Exists(Path.ChangeExtension(json, "xml")));
            Assert.False(File.Exists(json));
            return;
        }
        Assert.True(m_Host.WaitFor($"Configuration '{json}' written", 60), m_Host.Output);

        // Once the JSON exists, the old XML file must be gone.
        Assert.False(File.Exists(Path.ChangeExtension(json, "xml")));
        // The signature is checked the same way as for the company file: hash removed, dates kept
        // as raw strings, compact form signed.
        JObject file = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(json), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        string hash = (string)file["hash"];
        file.Remove("hash");
        Assert.Equal(K2ServerHostFixture.Signature(file.ToString(Formatting.None)), hash);
        K2Configuration cfg = file.ToObject<K2Configuration>();
        // The ID, version and key carry over from the XML.
        Assert.Equal(("CFG-XML", "2.1", "KEY-XML"), (cfg.id, cfg.version, cfg.key));
        Assert.Equal("DB1", Assert.Single(cfg.Companies, c => c.id == "C-XML" && c.DBServer == "SRV" && c.Company == "COMP").DBName);
        Assert.All(cfg.Hosts, h => Assert.Equal("H-XML", h.id));
        // the peer does not know it: refused, not offline
        Assert.False(cfg.verified);
        Assert.Null(cfg.offline);
        Assert.Contains("Configuration 'CFG-XML' not found!", m_Host.Output);
        // the default server's definition took its server's name and was read as the JSON definition
        Assert.True(File.Exists(m_Host.Settings("AllCompanies", "Configuration2C_Service.xml")));
        Assert.False(File.Exists(m_Host.Settings("AllCompanies", "Configuration.xml")));
    }
}

/// <summary>
/// Runs the boot check on a fixture with a version limit: the written configuration is unverified,
/// disabled carries the message about version 5.1, and the module stays listed.
/// </summary>
public class VersionLimitTests : IClassFixture<LimitedHostFixture>
{
    private readonly LimitedHostFixture m_Host;

    public VersionLimitTests(LimitedHostFixture host)
    {
        m_Host = host;
    }

    [Fact]
    public void Task_AtBootAModuleReleasedAfterTheLimitIsRefused()
    {
        Assert.True(m_Host.WaitFor("Task 'K2CheckConfiguration' running at boot", 120), m_Host.Output);
        if (!m_Host.WorkingTime)
        {
            Assert.False(m_Host.WaitFor($"Configuration '{m_Host.CompanyFile}' written", 3), m_Host.Output);
            return;
        }
        Assert.True(m_Host.WaitFor($"Configuration '{m_Host.CompanyFile}' written", 60), m_Host.Output);

        K2Configuration cfg = JsonConvert.DeserializeObject<K2Configuration>(File.ReadAllText(m_Host.CompanyFile));
        Assert.False(cfg.verified, m_Host.Output);
        Assert.Equal("Version '5.1' is invalid for configuration 'CFG-K2S'!", cfg.disabled);
        Assert.Equal("SALESPRO", Assert.Single(cfg.ModulesFragments).name);
    }
}
