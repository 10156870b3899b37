/*
 * Drives the API's configuration jobs over HTTP through the ApiRun fixture. The fixture supplies
 * the base URL and a caller token, posts requests, runs SQL queries against the configuration
 * tables and waits for sent mail. The builders below produce the Configuration XML requests. Each
 * test asserts on the XML answer and, where rows or mails should follow, queries the tables or
 * waits for the mail. xUnit gives every test in the class one shared ApiRun, so rows a test
 * inserts remain for the others; the tests that write use host names no other test uses. Two tests
 * call the client classes directly instead of posting raw XML.
 */
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Xml.Linq;
using K2Data;
using Xunit;

namespace K2ServerAPI.Tests
{
    /// <summary>
    /// The jobs of K2_ServerAPI over HTTP against the SQL stand-in seeded by 014's scripts:
    /// CFG1 (KEY1, 2 hosts, host H1, company C1), CFG2 (KEY2, disabled), CFG3 (KEY3, 1 host, not activated).
    /// </summary>
    public class K2ServerAPITests : IClassFixture<ApiRun>
    {
        private readonly ApiRun m_Run;

        public K2ServerAPITests(ApiRun Run) { m_Run = Run; }

        /// <summary>
        /// An empty Id drops the ID attribute, so the configuration is looked up by its key alone.
        /// For example, Request("KEY3", "", …) gives a version 4 Configuration whose
        /// CONFIGURATIONKEY is KEY3. Every request carries the one SALES module of app ERP.
        /// </summary>
        private static string Request(string Key, string Id, string Hosts, string Companies) =>
            "<Configuration" + (Id != "" ? " ID=\"" + Id + "\"" : "") + " version=\"4\"><User><Info name=\"CONFIGURATIONKEY\" value=\"" + Key + "\" /><Info name=\"COMPANY\" value=\"ACME\" /></User>" +
            "<Modules><Module name=\"SALES\" app=\"ERP\" /></Modules><Hosts>" + Hosts + "</Hosts><Companies>" + Companies + "</Companies></Configuration>";

        /// <summary>
        /// Unlike Request, an empty Id still writes ID="". Each host is current and has a fixed IP,
        /// so tests vary only its ID, name and MAC.
        /// </summary>
        private static string Host(string Id, string Name, string MAC) => $"<Address ID=\"{Id}\" name=\"{Name}\" MAC=\"{MAC}\" current=\"True\" M4host=\"\" M4instance=\"\" IP=\"10.0.0.9\" DNSsuffix=\"\" />";

        /// <summary>
        /// Every company points at the same database server, and its database name is the company
        /// name followed by DB.
        /// </summary>
        private static string Company(string Id, string Name) => $"<Database ID=\"{Id}\" server=\"127.0.0.1,14330\" company=\"{Name}\" current=\"True\" name=\"{Name}DB\" companyname=\"\" taxidnumber=\"\" fiscalcode=\"\" />";

        /// <summary>
        /// Sends exactly the host and company registered under CFG1. The verify, wrong-token and
        /// fragment tests reuse it, the fragment test with its module swapped.
        /// </summary>
        private string CFG1 => Request("KEY1", "CFG1", Host("H1", "HOST1", "001122334455"), Company("C1", "ACME"));

        [Fact]
        public void Token_IsTheCallersGuid_KeptAcrossCalls()
        {
            // The token must parse as a GUID, and a second call must return the same one, so tests
            // can fetch it as often as they like.
            string token = m_Run.Token();
            Assert.True(Guid.TryParse(token, out _));
            Assert.Equal(token, m_Run.Token());
        }

        [Fact]
        public void ApiServer_OfAName_ComesEncryptedWithTheToken()
        {
            // The default name combined with the fixture's token yields the server at the
            // fixture's URL, with ERP as its only app.
            K2AppServer server = K2Token.GetRemoteAPIServer(new K2WebService() { baseurl = m_Run.Url }, K2AppServer.defaultName, m_Run.Token(), null)!;
            Assert.Equal(m_Run.Url, server.remote);
            Assert.Equal(new[] { "ERP" }, server.GetAppList());
            // A random GUID was never issued as a token, so the same lookup returns null.
            Assert.Null(K2Token.GetRemoteAPIServer(new K2WebService() { baseurl = m_Run.Url }, K2AppServer.defaultName, Guid.NewGuid().ToString(), null));
        }

        [Fact]
        public void GetConfiguration_KnownKey_GivesCodeLimitsAndStoredHosts()
        {
            // The request has no ID and an unknown host, NEWHOST. The key alone finds CFG1, and
            // the answer lists the host already stored, HOST1 as H1, together with the limits 2
            // and 1.
            XElement answer = m_Run.Post("getconfiguration", Request("KEY1", "", Host("", "NEWHOST", "AABBCCDDEEFF"), Company("", "ACME")), m_Run.Token())!;
            Assert.Equal("CFG1", (string?)answer.Attribute("code"));
            Assert.Equal("2", (string?)answer.Attribute("maxHosts"));
            Assert.Equal("1", (string?)answer.Attribute("maxCompanies"));
            Assert.Contains(answer.Elements("Hosts").Elements("Address"), a => (string?)a.Attribute("name") == "HOST1" && (string?)a.Attribute("ID") == "H1");
            Assert.Contains(answer.Elements("User").Elements("Info"), i => (string?)i.Attribute("name") == "PRIVACYREQUIREDSTATEMENT");
        }

        [Fact]
        public void GetConfiguration_UnknownKey_GivesNoCode()
        {
            // KEY9 matches no configuration. The answer still has a Configuration root but no code
            // attribute.
            XElement answer = m_Run.Post("getconfiguration", Request("KEY9", "", Host("", "HOST1", "001122334455"), Company("", "ACME")), m_Run.Token())!;
            Assert.Equal("Configuration", answer.Name.LocalName);
            Assert.Null(answer.Attribute("code"));
        }

        [Fact]
        public void RemoteConfig_WrongToken_IsRefused()
        {
            // A token is issued to the caller before the random GUID is sent, so the GUID sent
            // does not match a token that exists.
            m_Run.Token();
            string token = Guid.NewGuid().ToString();
            // A refused call yields a null answer here.
            Assert.Null(m_Run.Post("getconfiguration", CFG1, token, token));
        }

        [Fact]
        public void UpdateConfiguration_Activates_WritesTheRows_AndMailsTheCustomer()
        {
            foreach (string name in new[] { "EMAILINTERACTIVEXML", "EMAILINTERACTIVEXMLDECRYPT" })   // the XML attached, encrypted
                m_Run.Query("INSERT INTO [DorreDorInformations] ([ConfigurationGUID], [Name], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [Value], [PingDate], [DisableDate]) " +
                    "VALUES ('CFG3', @n, '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, @v, '1799-12-31T00:00:00', '1799-12-31T00:00:00')", ("@n", name), ("@v", name.EndsWith("DECRYPT") ? "False" : "True"));
            // This call passes the same token in both token arguments, while the read-only calls
            // pass it only once.
            string token = m_Run.Token();
            XElement answer = m_Run.Post("updateconfiguration", Request("KEY3", "", Host("", "HOST3", "001122334477"), Company("", "GAMMA")), token, token)!;
            Assert.Equal("CFG3", (string?)answer.Attribute("code"));
            // The answer names the new host and company GUIDs. The queries check that these are
            // exactly the GUIDs written for HOST3 and its company, and that the key row holds
            // KEY3.
            string host = (string)answer.Attribute("host")!, company = (string)answer.Attribute("company")!;
            Assert.Equal(new[] { host }, m_Run.Query("SELECT [HostGUID] FROM [DorreDorHosts] WHERE [ConfigurationGUID]='CFG3' AND [HostName]='HOST3'"));
            Assert.Equal(new[] { company }, m_Run.Query("SELECT [CompanyGUID] FROM [DorreDorCompanies] WHERE [ConfigurationGUID]='CFG3' AND [Name]='GAMMA'"));
            Assert.Equal(new[] { "KEY3" }, m_Run.Query("SELECT [Value] FROM [DorreDorInformations] WHERE [ConfigurationGUID]='CFG3' AND [Name]='CONFIGURATIONKEY'"));
            Assert.Equal(new[] { "API sv tk" }, m_Run.Query("SELECT [PingService] FROM [DorreDor] WHERE [ConfigurationGUID]='CFG3'"));
            // The activation mail must go to the customer. A second mail must name an attachment
            // of the EncCfg….dat form and must not contain the caller's token.
            string mail = m_Run.WaitMail("Add-ons 4: configuration CFG3 activated");
            Assert.Contains("customer@example.com", mail);
            mail = m_Run.WaitMail(".dat");
            Assert.Matches("EncCfg\\d{8}T\\d{6}\\.dat", mail);
            Assert.DoesNotContain(token, mail);
        }

        [Fact]
        public void UpdateConfiguration_OverTheHostLimit_IsRefused()
        {
            string token = m_Run.Token();
            // CFG3 allows one host, so sending two new hosts exceeds the limit. The answer is an
            // empty element named after the job, and no row is written for HOST4.
            XElement answer = m_Run.Post("updateconfiguration", Request("KEY3", "", Host("", "HOST4", "001122334488") + Host("", "HOST5", "001122334499"), Company("", "GAMMA")), token)!;
            Assert.Equal("RemoteConfig.updateconfiguration", answer.Name.LocalName);
            Assert.Equal("", answer.Value);
            Assert.Empty(m_Run.Query("SELECT [HostGUID] FROM [DorreDorHosts] WHERE [HostName]='HOST4'"));
        }

        [Fact]
        public void VerifyConfiguration_RegisteredHostAndCompany_IsVerifiedWithANewExpiry()
        {
            // The Expiry window allows one hour either side of 150 to 350 hours from now.
            XElement answer = m_Run.Post("verifyconfiguration", CFG1, m_Run.Token())!;
            Assert.Equal("True", (string?)answer.Attribute("Verified"));
            DateTime expiry = DateTime.Parse((string)answer.Attribute("Expiry")!, CultureInfo.InvariantCulture);
            Assert.InRange(expiry, DateTime.Now.AddHours(149), DateTime.Now.AddHours(351));
            Assert.Null(answer.Attribute("Disabled"));
        }

        [Fact]
        public void VerifyConfiguration_Disabled_IsNotVerified_AndSaysWhy()
        {
            // A disabled configuration fails even with its own host and company. Its answer then
            // carries the reason but no Expiry.
            XElement answer = m_Run.Post("verifyconfiguration", Request("KEY2", "CFG2", Host("H2", "HOST2", "001122334466"), Company("C2", "BETA")), m_Run.Token())!;
            Assert.Equal("False", (string?)answer.Attribute("Verified"));
            Assert.Equal("Licence revoked", (string?)answer.Attribute("Disabled"));
            Assert.Null(answer.Attribute("Expiry"));
        }

        [Fact]
        public void VerifyConfiguration_HostNotInTheConfiguration_IsNotVerified()
        {
            // The ID H1 is correct, but the name and MAC are not HOST1's, so a host is matched on
            // more than its ID.
            XElement answer = m_Run.Post("verifyconfiguration", Request("KEY1", "CFG1", Host("H1", "OTHERHOST", "AABBCCDDEEFF"), Company("C1", "ACME")), m_Run.Token())!;
            Assert.Equal("False", (string?)answer.Attribute("Verified"));
            Assert.Null(answer.Attribute("Expiry"));
        }

        [Fact]
        public void VerifyConfiguration_UnlicensedWebFragment_IsNotVerified()
        {
            // Swapping the SALES module for a Fragment named UNLICENSED is enough to fail
            // verification of an otherwise matching request.
            XElement answer = m_Run.Post("verifyconfiguration", CFG1.Replace("<Module name=\"SALES\"", "<Fragment name=\"UNLICENSED\""), m_Run.Token())!;
            Assert.Equal("False", (string?)answer.Attribute("Verified"));
        }

        [Fact]
        public void OlderWebClient_CheckConfiguration_IsVerifiedWithItsFragments()
        {
            // CFG4 holds this machine's hosts as the client sends them (name and MAC of each interface that is up)
            foreach (NetworkInterface Interface in NetworkInterface.GetAllNetworkInterfaces().Where(i => i.NetworkInterfaceType != NetworkInterfaceType.Loopback && i.OperationalStatus == OperationalStatus.Up))
                m_Run.Query("INSERT INTO [DorreDorHosts] ([ConfigurationGUID], [HostName], [MACAddress], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [HostGUID], [IPAddress], [PingDate], [DisableDate]) " +
                    "VALUES ('CFG4', @Name, @MAC, '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'H4', '', '1799-12-31T00:00:00', '1799-12-31T00:00:00')",
                    ("@Name", Dns.GetHostName().ToUpper()), ("@MAC", Interface.GetPhysicalAddress().ToString().ToUpper()));
            // The application folder passed to CheckConfiguration below holds a single ERP
            // fragment, sales.xml.
            string applications = Path.Combine(m_Run.Root, "P", "Standard", "Applications");
            Directory.CreateDirectory(Path.Combine(applications, "ERP", "Fragments"));
            File.WriteAllText(Path.Combine(applications, "ERP", "Fragments", "sales.xml"), "<Fragment />");

            // The older client sends the old Code/Host/Company XML and the user infos separately,
            // not a Configuration request. .Result blocks until the task ends.
            string configuration = new K2Server_MAGOweb("127.0.0.1:" + m_Run.ApiPort, "", null!, 1).CheckConfiguration(
                "<Configuration><Code Value=\"CFG4\" Version=\"4\" /><Host Value=\"H4\" /><Company Value=\"C4\" DBServer=\"127.0.0.1,14330\" Company=\"DELTA\" DBName=\"DELTADB\" /></Configuration>",
                "<User><Info name=\"CONFIGURATIONKEY\" value=\"KEY4\" /></User>", applications, null!, null!, null!, K2AppServer.defaultName).Result;

            XElement code = XElement.Parse(configuration).Element("Code")!;
            Assert.Equal("True", (string?)code.Attribute("Verified"));
            Assert.NotNull(code.Attribute("Expiry"));
            // Only rows pinged after the fixed cut-off count, so an older desk-module row for CFG4
            // would not satisfy this check.
            Assert.Equal(new[] { "SALES" }, m_Run.Query("SELECT [DeskModule] FROM [DorreDorDeskModules] WHERE [ConfigurationGUID]='CFG4' AND [PingDate]>'2026-01-01'"));
        }

        [Fact]
        public void LocalConfigUser_GivesTheUserInfos_EncryptedWithTheToken()
        {
            string token = m_Run.Token();
            // The MAGO4 client asks with the caller's token and must get the user infos back in
            // this order: Company, then Edition.
            IEnumerable<K2Info> infos = new K2Server_MAGO4("127.0.0.1:" + m_Run.ApiPort, "", null!, 1).GetInfo(token, null!, null!, null!).Result;
            Assert.Equal(new[] { "Company=ACME", "Edition=Professional" }, infos.Select(i => i.name + "=" + i.value));
        }
    }
}
