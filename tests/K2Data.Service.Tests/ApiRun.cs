/*
 * Starts two child processes for a test: the SqlServerStub service loaded with the DorreDor schema
 * and seed scripts, then the K2_ServerAPI build, pointed at that database through command-line
 * settings. Each process gets its own free loopback port. The constructor waits until each port
 * accepts connections before going on, so the API starts only after the database is listening.
 * Database files, custom files and app data all live under a temporary Root, which Dispose removes
 * after killing every process it started.
 */
using System.Diagnostics;
using System.Net.Sockets;

namespace K2Data.Service.Tests
{
    /// <summary>
    /// K2_ServerAPI as README starts it, on the SQL Server stand-in with its schema and seed, each on
    /// a free 127.0.0.1 port; its custom folder and app data under Root.
    /// </summary>
    internal sealed class ApiRun : IDisposable
    {
        public readonly string Root = Directory.CreateTempSubdirectory("k2api").FullName;
        public readonly int SqlPort = K2DataServiceRulesTests.FreePort(), ApiPort = K2DataServiceRulesTests.FreePort();
        public string Url => $"http://127.0.0.1:{ApiPort}/";
        public string Custom => Path.Combine(Root, "P", "Custom") + "/";
        public string AppData => Path.Combine(Root, "appdata");
        private readonly List<Process> m_Processes = new List<Process>();
        private readonly System.Text.StringBuilder m_Errors = new System.Text.StringBuilder();

        public ApiRun()
        {
            // Repository gives the repository root and the build configuration, and together they
            // locate both built DLLs.
            string repo = ServiceRun.Repository(out string configuration), sql = Path.Combine(repo, "014_K2ServerAPIControllers", "sql");
            Start("dotnet", Path.Combine(repo, "stubs", "SqlServer", "bin", configuration, "net10.0", "SqlServerStub.dll"), "--port", SqlPort.ToString(), "--data", Path.Combine(Root, "sql"), "--login", "sa:Passw0rd!",
                "--script", "DorreDor=" + Path.Combine(sql, "DorreDor.sql"), "--script", "DorreDor=" + Path.Combine(sql, "DorreDorSeed.sql"));
            Wait(SqlPort);
            // Settings are passed as command-line overrides. The configuration database points at
            // the stub's port, and the API's base URL, app data and custom folder point at this
            // run's values.
            Start("dotnet", Path.Combine(repo, "014_K2ServerAPIControllers", "bin", configuration, "net10.0", "K2_ServerAPI.dll"), "--urls", Url.TrimEnd('/'),
                "--settings:configsql:server=127.0.0.1," + SqlPort, "--settings:K2_Server:baseurl=" + Url, "--settings:appdatapath=" + AppData, "--settings:custpathM4GO=" + Custom);
            Wait(ApiPort);
        }

        private void Start(string FileName, params string[] Arguments)
        {
            // ArgumentList passes each argument whole, so paths containing spaces are not split.
            ProcessStartInfo start = new ProcessStartInfo(FileName) { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (string argument in Arguments) start.ArgumentList.Add(argument);
            // Each child gets SSL_CERT_FILE set to a file inside the stub's data folder under
            // Root.
            start.Environment["SSL_CERT_FILE"] = Path.Combine(Root, "sql", "ca-bundle.crt");
            Process process = Process.Start(start)!;
            // Stdout is read and discarded so the child cannot block on a full pipe. Stderr lines
            // are kept for the timeout message.
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (m_Errors) m_Errors.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            m_Processes.Add(process);
        }

        private void Wait(int Port)
        {
            // Retries every 200 ms. Once 60 seconds have passed it throws, including all the
            // stderr captured so far.
            for (DateTime end = DateTime.Now.AddSeconds(60); ; Thread.Sleep(200))
            {
                try { using TcpClient client = new TcpClient("127.0.0.1", Port); return; }
                catch (SocketException) { if (DateTime.Now > end) lock (m_Errors) throw new TimeoutException($"Nothing on port {Port}:\n{m_Errors}"); }
            }
        }

        public void Dispose()
        {
            // Each remaining process and its children are killed and awaited before Root is
            // deleted.
            foreach (Process process in m_Processes) if (!process.HasExited) { process.Kill(true); process.WaitForExit(); }
            Directory.Delete(Root, true);
        }
    }
}
