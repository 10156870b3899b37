/*
 * Starts three external processes for an integration run and tears them down: a SQL server loaded
 * with the schema and seed scripts, Python's SMTP debugging server whose printed output is kept as
 * mail, and the API built in the same configuration as the tests. Ports are chosen up front, and
 * the files the API reads are laid out under a temporary root. The constructor returns only after
 * all three ports accept connections, and if any step fails it disposes whatever it already
 * started. Tests then fetch a token, post encrypted requests, wait for mails and query the
 * database; Dispose kills every process and deletes the root.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Web;
using System.Xml.Linq;
using K2Data;
using Xunit;

namespace K2ServerAPI.Tests
{
    /// <summary>
    /// A run as README starts it: the SQL Server stand-in with 014's schema and seed, an SMTP server
    /// (Python's smtpd DebuggingServer) and the built K2_ServerAPI, each on a free 127.0.0.1 port;
    /// requests go as the service (017) sends them.
    /// </summary>
    public sealed class ApiRun : IDisposable
    {
        /// <summary>
        /// Every file the run writes lives under this temporary folder, which Dispose deletes.
        /// </summary>
        public readonly string Root = Directory.CreateTempSubdirectory("k2api").FullName;
        /// <summary>
        /// Each port is chosen by FreePort when the run is created and passed to its process on the
        /// command line.
        /// </summary>
        public readonly int SqlPort = FreePort(), SmtpPort = FreePort(), ApiPort = FreePort();
        public string Url => $"http://127.0.0.1:{ApiPort}/";
        /// <summary>
        /// Mail collects the SMTP server's standard output; Errors collects the standard error of
        /// every process and is shown when a port never opens.
        /// </summary>
        public readonly StringBuilder Mail = new StringBuilder(), Errors = new StringBuilder();
        /// <summary>
        /// Holds every process Start launches, so that Dispose can kill them.
        /// </summary>
        private readonly List<Process> m_Processes = new List<Process>();

        public ApiRun()
        {
            // Walks up from the test binary folder until it reaches the folder holding
            // Enterprise.sln, which is used as the repository root.
            string repo = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "Enterprise.sln"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'))!;
            // The configuration is the parent folder's name: for .../bin/Debug/net10.0/, trimming
            // the '/' and taking the directory name gives .../bin/Debug, whose file name is Debug.
            // Only '/' is trimmed.
            string configuration = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')))!;
            string sql = Path.Combine(repo, "014_K2ServerAPIControllers", "sql"), data = Path.Combine(Root, "sql");
            try
            {
                // The SQL process gets a login and two scripts for database DorreDor, schema first
                // and seed second; its standard output is not kept.
                Start(null, "dotnet", Path.Combine(repo, "stubs", "SqlServer", "bin", configuration, "net10.0", "SqlServerStub.dll"), "--port", SqlPort.ToString(), "--data", data, "--login", "sa:Passw0rd!",
                    "--script", "DorreDor=" + Path.Combine(sql, "DorreDor.sql"), "--script", "DorreDor=" + Path.Combine(sql, "DorreDorSeed.sql"));
                // -u keeps Python's output unbuffered, so printed mail reaches Mail while the test
                // waits for it.
                Start(Mail, "python3", "-u", "-m", "smtpd", "-n", "-c", "DebuggingServer", $"127.0.0.1:{SmtpPort}");

                // The app data folder gets a UserInfo.config, and the program folders get a Custom
                // folder and one Standard application, ERP, with an empty Application.config.
                Directory.CreateDirectory(Path.Combine(Root, "appdata"));
                File.WriteAllText(Path.Combine(Root, "appdata", "UserInfo.config"), "<UserInfo><Company>ACME</Company><Edition>Professional</Edition></UserInfo>");
                Directory.CreateDirectory(Path.Combine(Root, "P", "Custom"));
                Directory.CreateDirectory(Path.Combine(Root, "P", "Standard", "Applications", "ERP"));
                File.WriteAllText(Path.Combine(Root, "P", "Standard", "Applications", "ERP", "Application.config"), "<Application />");

                // Waiting here ensures the SQL server is listening before the API that points at
                // it starts.
                WaitPort(SqlPort);
                string api = Path.Combine(repo, "014_K2ServerAPIControllers", "bin", configuration, "net10.0");
                // Settings overrides point the API at the SQL port, at its own base URL, at the
                // SMTP port and at the temporary folders; the custom path keeps a trailing slash.
                Start(null, "dotnet", Path.Combine(api, "K2_ServerAPI.dll"), "--urls", Url.TrimEnd('/'),
                    "--settings:configsql:server=127.0.0.1," + SqlPort, "--settings:K2_Server:baseurl=" + Url, "--settings:email:smtp:port=" + SmtpPort,
                    "--settings:appdatapath=" + Path.Combine(Root, "appdata"), "--settings:custpathM4GO=" + Path.Combine(Root, "P", "Custom") + "/");
                WaitPort(SmtpPort);
                WaitPort(ApiPort);
            }
            catch
            {
                // A throwing constructor leaves no object for the test framework to dispose, so
                // the processes already started and the folder are cleaned up here before the
                // error is rethrown.
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Arguments are added one by one, so none needs quoting. Standard output goes to Output
        /// only when one is given, standard error always goes to Errors, and each append takes a
        /// lock because the handlers run on other threads.
        /// </summary>
        private Process Start(StringBuilder? Output, string FileName, params string[] Arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(FileName) { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            foreach (string argument in Arguments) start.ArgumentList.Add(argument);
            // Every process started gets SSL_CERT_FILE pointing at a bundle under the run's sql
            // data folder.
            start.Environment["SSL_CERT_FILE"] = Path.Combine(Root, "sql", "ca-bundle.crt");
            Process process = Process.Start(start)!;
            process.OutputDataReceived += (s, e) => { if (Output != null && e.Data != null) lock (Output) Output.AppendLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Errors) Errors.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            m_Processes.Add(process);
            return process;
        }

        private static int FreePort()
        {
            // Binding port 0 on loopback lets the system pick an unused port, which is read and
            // then released.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void WaitPort(int Port)
        {
            // Tries to connect every 200 ms for up to 60 seconds and returns on the first accepted
            // connection; after the deadline, the collected standard error goes into the timeout
            // message.
            for (DateTime end = DateTime.Now.AddSeconds(60); ; Thread.Sleep(200))
            {
                try { using TcpClient client = new TcpClient("127.0.0.1", Port); return; }
                catch (SocketException) { if (DateTime.Now > end) lock (Errors) throw new TimeoutException($"Nothing on port {Port}:\n{Errors}"); }
            }
        }

        public string WaitMail(string Text)
        {
            // Polls every 200 ms for up to 20 seconds and returns the whole mail log, not just the
            // matching message.
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(200))
                lock (Mail) if (Mail.ToString().Contains(Text)) return Mail.ToString();
            lock (Mail) throw new TimeoutException($"'{Text}' not mailed:\n{Mail}");
        }

        public string Token()
        {
            using HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The body is a JSON string, so surrounding whitespace and quotes are stripped to get
            // the bare token.
            return client.GetStringAsync(Url + "api/Tokens/token").Result.Trim().Trim('"');
        }

        /// <summary>
        /// Posts the request encrypted with Key (Token in the query when given, as the older
        /// clients do; without it, as the service does) and gives the decrypted answer: null for
        /// an empty reply, the bare root when it carries nothing.
        /// </summary>
        public XElement? Post(string Action, string Request, string Key, string? Token = null)
        {
            using HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
            // The key is used without its dashes, both here and for decrypting the answer.
            string request = K2Crypt.EncryptString(Request, Key.Replace("-", ""));
            // The cipher text is URL-encoded and wrapped in quotes so it is sent as a JSON string;
            // Service is always 'API sv'.
            HttpResponseMessage response = client.PostAsync(Url + "api/RemoteConfig/" + Action + "?Service=" + HttpUtility.UrlEncode("API sv") + (Token != null ? "&Token=" + HttpUtility.UrlEncode(Token) : ""),
                new StringContent("\"" + HttpUtility.UrlEncode(request) + "\"", Encoding.UTF8, "application/json")).Result;
            Assert.True(response.IsSuccessStatusCode, response.StatusCode.ToString());
            // The reply is URL-decoded before being parsed as XML.
            string result = HttpUtility.UrlDecode(response.Content.ReadAsStringAsync().Result);
            if (string.IsNullOrWhiteSpace(result)) return null;
            XElement root = XElement.Parse(result);
            return string.IsNullOrEmpty(root.Value) ? root : K2Crypt.DecryptElement(root, Key.Replace("-", ""));
        }

        /// <summary>
        /// First column of the query's rows, read from the configuration database.
        /// </summary>
        public List<string> Query(string Sql, params (string Name, object Value)[] Parameters)
        {
            List<string> values = new List<string>();
            using Microsoft.Data.SqlClient.SqlConnection connection = new Microsoft.Data.SqlClient.SqlConnection($"Server=127.0.0.1,{SqlPort};Database=DorreDor;User ID=sa;Password=Passw0rd!;Encrypt=true;TrustServerCertificate=true");
            connection.Open();
            using Microsoft.Data.SqlClient.SqlCommand command = new Microsoft.Data.SqlClient.SqlCommand(Sql, connection);
            // Parameters are added by name, and their SQL types are inferred from the values.
            foreach ((string Name, object Value) in Parameters) command.Parameters.AddWithValue(Name, Value);
            using Microsoft.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();
            while (reader.Read()) values.Add(Convert.ToString(reader.GetValue(0))!);
            return values;
        }

        public void Dispose()
        {
            foreach (Process process in m_Processes)
            {
                // Each process is killed together with its child processes and awaited, so none
                // still has files open when the root, which holds the SQL data, is deleted.
                if (!process.HasExited) { process.Kill(true); process.WaitForExit(); }
            }
            Directory.Delete(Root, true);
        }
    }
}
