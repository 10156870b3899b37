/*
 * Exercises the K2Data library's rules: an encrypted request and reply through K2Crypt keyed by a
 * token, failure under a wrong token, the scheduling of K2ServiceAction, layered settings loading
 * in K2SettingsAPI, and mail sending by K2eMail. The mail test starts a python3 smtpd debugging
 * server on a port from FreePort, waits for it with WaitForPort, then reads the printed message
 * with ReadMessage. FreePort is internal so that other test classes can give the service an unused
 * server URL.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using K2Data;
using Xunit;

namespace K2Data.Service.Tests
{
    public class K2DataServiceRulesTests
    {
        [Fact]
        public void RequestAsTheServiceSendsIt_DecryptsOnTheServer_AndTheReplyDecryptsAsTheServiceReadsIt()
        {
            // The same GUID is used in two forms: hyphens stripped where the service side encrypts
            // or decrypts, as is where DecryptRequest and EncryptNode run; the assertions pass
            // only if both forms open the same data.
            string token = Guid.NewGuid().ToString();
            // The service (017): token without hyphens, URL-encoded body.
            string body = HttpUtility.UrlEncode(K2Crypt.EncryptString("<Configuration ID=\"CFG1\" version=\"4\"><User /></Configuration>", token.Replace("-", ""), null));

            // The API (014): URL-decodes, decrypts with the caller's token, answers the node encrypted in a root element.
            XmlNode request = K2Crypt.DecryptRequest(HttpUtility.UrlDecode(body), token, null, null);
            // DecryptRequest hands back the configuration node itself, so its attributes are read
            // directly.
            Assert.Equal("CFG1", request.Attributes["ID"].Value);
            ((XmlElement)request).SetAttribute("Verified", "True");
            XmlDocument result = new XmlDocument();
            result.AppendChild(result.CreateElement("RemoteConfig.verifyconfiguration"));
            // The reply's payload is the encrypted node as the text of a root element, URL-encoded
            // like the request body.
            result.DocumentElement.InnerText = K2Crypt.EncryptNode(request, token, null, null);
            string reply = HttpUtility.UrlEncode(result.OuterXml);

            XElement answer = K2Crypt.DecryptElement(XElement.Parse(HttpUtility.UrlDecode(reply)), token.Replace("-", ""), null);
            Assert.Equal("True", answer.Attribute("Verified").Value);
            Assert.Equal("CFG1", answer.Attribute("ID").Value);
        }

        [Fact]
        public void WrongToken_FailsBothWays()
        {
            string token = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            string request = K2Crypt.EncryptString("<Configuration ID=\"CFG1\" />", token, null);
            // A wrong token makes DecryptRequest return null rather than throw.
            Assert.Null(K2Crypt.DecryptRequest(request, other, null, null));

            // The reply is built from a correctly decrypted request, so the key is the only thing
            // wrong in the next check.
            XElement reply = new XElement("RemoteConfig.verifyconfiguration", K2Crypt.EncryptNode(K2Crypt.DecryptRequest(request, token, null, null), token, null, null));
            Assert.Null(K2Crypt.DecryptElement(reply, other.Replace("-", ""), null));
            // A key like this one makes EncryptString return an empty string instead of
            // ciphertext.
            Assert.Equal(string.Empty, K2Crypt.EncryptString("<x/>", "short key", null));
        }

        [Fact]
        public void ServiceAction_SuspendedKeepsItsScheduledTick_AndATickSchedulesAFullInterval()
        {
            // A handler that does nothing; only the scheduling of NextRun is under test.
            K2ServiceAction action = new K2ServiceAction((s, e) => { }, 60000, 1000);
            action.Start(false);
            DateTime scheduled = action.NextRun;
            Thread.Sleep(50);
            // Stop(false) returns true for an action that was running.
            Assert.True(action.Stop(false));
            action.Start(false);
            // After the 50 ms pause, resuming without a tick keeps the earlier scheduled time,
            // within 20 ms.
            Assert.Equal(scheduled, action.NextRun, TimeSpan.FromMilliseconds(20));

            action.Stop(true);
            // Stop(true) leaves OnTick set.
            Assert.True(action.OnTick);
            action.Start(false);
            // With OnTick set, Start(false) reschedules from a later now. Since at least 50 ms
            // have passed, the new NextRun must fall more than 30 ms after the first.
            Assert.True(action.NextRun > scheduled.AddMilliseconds(30));
            action.Start(true);
            // Start(true) brings the next run within 2 s, far short of the 60000 given.
            Assert.True(action.NextRun < DateTime.Now.AddSeconds(2));
            // Stops the timer so that it does not outlive the test.
            action.Stop(false);
        }

        [Fact]
        public void SettingsLoad_LayersTheCustomFileOverAppsettings_AndWithoutInstallationDropsItsPaths()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string app = Path.Combine(dir, "appsettings.json"), custom = Path.Combine(dir, "customsettings.json");
            File.WriteAllText(app, "{ \"settings\": { \"custpathM4GO\": \"/srv/custom\", \"appdatapath\": \"/srv/appdata\", \"K2_Server\": { \"baseurl\": \"http://127.0.0.1:5080/\", \"timeoutminutes\": 2 } } }");
            // The custom file overrides only baseurl inside K2_Server.
            File.WriteAllText(custom, "{ \"settings\": { \"K2_Server\": { \"baseurl\": \"http://127.0.0.1:5081/\" } } }");

            K2SettingsAPI settings = K2SettingsAPI.Load(app, custom, true, null, null);
            // The override reaches into the nested block: baseurl comes from the custom file while
            // timeoutminutes (2) stays from appsettings, so the blocks are merged rather than
            // replaced.
            Assert.Equal("http://127.0.0.1:5081/", settings.K2_Server.baseurl);
            Assert.Equal(2, settings.K2_Server.timeoutminutes);
            Assert.Equal("/srv/custom", settings.custpathM4GO);

            // No custom file yet: appsettings alone; no installation: no desktop paths.
            settings = K2SettingsAPI.Load(app, Path.Combine(dir, "customsettings_MagoWebCustom.json"), false, null, null);
            Assert.Equal("http://127.0.0.1:5080/", settings.K2_Server.baseurl);
            Assert.Null(settings.custpathM4GO);
            Assert.Null(settings.appdatapath);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MailSend_DeliversTheMailWithItsAttachment_ToTheSmtpServer()
        {
            int port = FreePort();
            using Process smtp = Process.Start(new ProcessStartInfo("python3", $"-u -m smtpd -n -c DebuggingServer 127.0.0.1:{port}") { RedirectStandardOutput = true, RedirectStandardError = true });
            try
            {
                // Send would fail if it ran before the server accepts connections.
                WaitForPort(port);
                K2eMail mail = new K2eMail
                {
                    from = new K2eMailAddress { address = "service@example.org", display = "Service" },
                    smtp = new K2eMailServer { host = "127.0.0.1", port = port }
                };
                mail.AddAttachment("<Configuration ID=\"CFG1\" />", "CFG1");
                // Send's result is the failure text, which is empty on success. .Result blocks
                // until delivery finishes.
                string failure = mail.Send(new[] { "customer@example.org" }, null, null, null, null, null, "Activation CFG1", "Body text", null, null).Result;
                Assert.Equal(string.Empty, failure);

                string received = ReadMessage(smtp);
                Assert.Contains("To: customer@example.org", received);
                Assert.Contains("Subject: Activation CFG1", received);
                Assert.Contains("name=CFG1.txt", received);
            }
            finally { smtp.Kill(); }
        }

        internal static int FreePort()
        {
            // Port 0 lets the OS pick a free loopback port, which is released again before return
            // so that another process can bind it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static void WaitForPort(int port)
        {
            // Up to 100 connection attempts 100 ms apart, about 10 s, returning at the first one
            // that connects.
            for (int i = 0; i < 100; i++)
            {
                try { using TcpClient c = new TcpClient("127.0.0.1", port); return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("SMTP server not started");
        }

        private static string ReadMessage(Process smtp)
        {
            var text = new System.Text.StringBuilder();
            // The blocking ReadLine runs on a task so that Wait can bound it. It stops at the line
            // containing END MESSAGE or at the end of the stream.
            Task<string> read = Task.Run(() =>
            {
                string line;
                while ((line = smtp.StandardOutput.ReadLine()) != null && !line.Contains("END MESSAGE")) text.AppendLine(line);
                return text.ToString();
            });
            // If nothing ends within 10 s, the test fails with this message.
            Assert.True(read.Wait(10000), "no message received");
            return read.Result;
        }
    }
}
