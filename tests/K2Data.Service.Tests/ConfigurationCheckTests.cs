/*
 * Checks the background service's periodic configuration check from end to end. The test places
 * signed configuration files in the API's custom folder, registers this machine as a host of one
 * configuration in the database, and runs the service until its log reports the results. Sign and
 * SignedCode follow the signing format: an encrypted SHA-512 hash of the root element's XML,
 * stored as a trailing CDATA section. The test then reads the rewritten files back, checks their
 * signatures, and checks the Verified, Expiry and Disabled attributes on Code.
 */
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using K2Data;
using Microsoft.Data.SqlClient;
using Xunit;

namespace K2Data.Service.Tests
{
    public class ConfigurationCheckTests
    {
        /// <summary>
        /// Relative folder under each company where the configuration files are placed.
        /// </summary>
        private const string Settings = "Applications/ResKit2C/K2_Server/Settings/AllUsers";

        /// <summary>
        /// Hashes the root element's outer XML as ASCII bytes and returns upper-case hex. The
        /// signature section must be absent when this is called, or it would be included in its own
        /// hash.
        /// </summary>
        private static string Hash(XmlDocument document) => Convert.ToHexString(SHA512.HashData(Encoding.ASCII.GetBytes(document.DocumentElement!.OuterXml)));

        private static void Sign(string file, string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            // The hash is taken before the CDATA section is appended, so it covers only the
            // original content.
            document.DocumentElement!.AppendChild(document.CreateCDataSection(K2Crypt.EncryptConfigValue(Hash(document))));
            Directory.CreateDirectory(Path.GetDirectoryName(file)!);
            document.Save(file);
        }

        private static XmlElement SignedCode(string file)
        {
            XmlDocument document = new XmlDocument();
            document.Load(file);
            // The signature must be the root's last child. It is removed first, so the hash is
            // recomputed over the same content Sign hashed.
            XmlNode code = document.DocumentElement!.LastChild!;
            Assert.Equal(XmlNodeType.CDATA, code.NodeType);
            document.DocumentElement.RemoveChild(code);
            Assert.Equal(K2Crypt.EncryptConfigValue(Hash(document)), code.Value);
            return (XmlElement)document.SelectSingleNode("Configuration/Code")!;
        }

        /// <summary>
        /// This machine's addresses as the service sends them join CFG1's hosts as H1.
        /// </summary>
        private static void AddThisHost(ApiRun api)
        {
            using SqlConnection connection = new SqlConnection($"Server=127.0.0.1,{api.SqlPort};Database=DorreDor;User ID=sa;Password=Passw0rd!;Encrypt=true;TrustServerCertificate=true");
            connection.Open();
            // Inserts one row per IPv4 address of each non-loopback interface that is up. Every
            // row is filed under host H1 of configuration CFG1, with the host name and MAC address
            // upper-cased.
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up))
                foreach (UnicastIPAddressInformation ip in nic.GetIPProperties().UnicastAddresses.Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork))
                {
                    using SqlCommand insert = new SqlCommand("INSERT INTO [DorreDorHosts] ([ConfigurationGUID], [HostName], [MACAddress], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [HostGUID], [IPAddress], [PingDate], [DisableDate]) " +
                        "VALUES ('CFG1', @Name, @MAC, '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'H1', @IP, '1799-12-31T00:00:00', '1799-12-31T00:00:00')", connection);
                    insert.Parameters.AddWithValue("@Name", Dns.GetHostName().ToUpper());
                    insert.Parameters.AddWithValue("@MAC", nic.GetPhysicalAddress().ToString().ToUpper());
                    insert.Parameters.AddWithValue("@IP", ip.Address.ToString());
                    insert.ExecuteNonQuery();
                }
        }

        [Fact]
        public void ServiceTick_ChecksEachSignedConfiguration_AtK2ServerAPI_AndRewritesTheSignedFile()
        {
            using ApiRun api = new ApiRun();
            // ACME's file below names configuration CFG1 and host H1, which match the rows just
            // inserted.
            AddThisHost(api);
            string acme = Path.Combine(api.Custom, "Companies/ACME", Settings, "Configuration2C_Service.xml");
            string beta = Path.Combine(api.Custom, "Companies/BETA", Settings, "ConfigurationBeta.xml");
            string gamma = Path.Combine(api.Custom, "Companies/GAMMA", Settings, "Configuration2C_Service.xml");
            // Only the Configuration and ConfigurationBeta files are written under AllCompanies.
            // After the run the test expects a Configuration2C_Service file there as well.
            Sign(Path.Combine(api.Custom, "Companies/AllCompanies", Settings, "Configuration.xml"), "<Configuration><Key Value=\"KEY1\" /></Configuration>");
            Sign(Path.Combine(api.Custom, "Companies/AllCompanies", Settings, "ConfigurationBeta.xml"), "<Configuration><Key Value=\"KEY2\" /></Configuration>");
            Sign(acme, "<Configuration><Code Value=\"CFG1\" Version=\"4 4\" /><Host Value=\"H1\" /><Company Value=\"C1\" DBServer=\"127.0.0.1,14330\" Company=\"ACME\" DBName=\"ACMEDB\" /></Configuration>");
            // BETA starts out verified with an expiry already in the past. The run must mark it
            // not verified and record a disabling reason.
            Sign(beta, "<Configuration><Code Value=\"CFG2\" Verified=\"True\" Expiry=\"2020-01-01T00:00:00\" /><Host Value=\"H2\" /><Company Value=\"C2\" DBServer=\"127.0.0.1,14330\" Company=\"BETA\" /></Configuration>");
            Sign(gamma, "<Configuration><Code Value=\"CFG3\" /><Host Value=\"H3\" /><Company Value=\"C3\" /></Configuration>");
            // Editing GAMMA after signing leaves its stored hash stale, so the service must reject
            // the file without checking it.
            File.WriteAllText(gamma, File.ReadAllText(gamma).Replace("H3", "H4"));
            // Installation files under Root, and a UserInfo file in app data naming ACME and an
            // edition, are set up before the service starts.
            string modules = Path.Combine(api.Root, "P/Standard/Applications/ERP/Solutions/Modules");
            Directory.CreateDirectory(modules);
            File.WriteAllText(Path.Combine(api.Root, "P/Standard/Applications/ERP/Application.config"), "<Application />");
            File.WriteAllText(Path.Combine(modules, "Sales.csm"), "");
            Directory.CreateDirectory(api.AppData);
            File.WriteAllText(Path.Combine(api.AppData, "UserInfo.config"), "<UserInfo><Company>ACME</Company><Edition>Professional</Edition></UserInfo>");

            using ServiceRun run = new ServiceRun("{ \"settings\": { \"custpathM4GO\": \"" + api.Custom + "\", \"appdatapath\": \"" + api.AppData + "\", \"K2_Server\": { \"baseurl\": \"" + api.Url + "\" } } }");
            // Waits for ACME's verified message and then for BETA's not-verified message. The log
            // text returned by the second wait is the one checked below.
            string log = run.WaitLog(K2Translate.cfgVerified(acme), 120);
            log = run.WaitLog(K2Translate.cfgNotVerified(beta), 60);

            // GAMMA's stale hash is logged as invalid, and the file never reaches the
            // to-be-checked step.
            Assert.Contains(K2Translate.invalidHashCfgFile(gamma), log);
            Assert.DoesNotContain(K2Translate.cfgToBeChecked(gamma), log);
            Assert.True(File.Exists(Path.Combine(api.Custom, "Companies/AllCompanies", Settings, "Configuration2C_Service.xml")));
            // SignedCode also asserts that the rewritten file still carries a valid signature.
            XmlElement code = SignedCode(acme);
            Assert.Equal("True", code.GetAttribute("Verified"));
            // Expiry is parsed in invariant culture and must fall between 149 and 351 hours from
            // now.
            Assert.InRange(DateTime.Parse(code.GetAttribute("Expiry"), CultureInfo.InvariantCulture), DateTime.Now.AddHours(149), DateTime.Now.AddHours(351));
            code = SignedCode(beta);
            Assert.Equal("False", code.GetAttribute("Verified"));
            // BETA's Code gets the Disabled reason text and loses its Expiry attribute.
            Assert.Equal("Licence revoked", code.GetAttribute("Disabled"));
            Assert.False(code.HasAttribute("Expiry"));
        }
    }
}
