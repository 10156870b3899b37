using System.Diagnostics;
using System.Xml;

namespace K2Data.Service.Tests
{
    /// <summary>
    /// Runs the built K2ConfigService4 as README starts it (mono-service, event log entries as files
    /// through MONO_EVENTLOG_TYPE), on a copy of its folder whose K2ServerFolder is a temporary folder
    /// with the given appsettings.json ({root}: this run's folder).
    /// </summary>
    internal sealed class ServiceRun : IDisposable
    {
        public readonly string Root = Directory.CreateTempSubdirectory("k2svc").FullName;
        public string ServerFolder => Path.Combine(Root, "server");
        public string LogFolder => Path.Combine(Root, "eventlog", "Resource Kit services");
        public Process Process;

        public ServiceRun(string AppSettingsJson)
        {
            string repo = Repository(out string configuration);
            string built = Path.Combine(repo, "011_K2ConfigServiceAPI", "bin", configuration, "net48");
            string svc = Path.Combine(Root, "svc");
            Directory.CreateDirectory(svc);
            foreach (string file in Directory.GetFiles(built)) File.Copy(file, Path.Combine(svc, Path.GetFileName(file)));
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(svc, "K2ConfigService4.exe.config"));
            config.SelectSingleNode("//setting[@name='K2ServerFolder']/value")!.InnerText = ServerFolder;
            config.Save(Path.Combine(svc, "K2ConfigService4.exe.config"));
            Directory.CreateDirectory(ServerFolder);
            File.WriteAllText(Path.Combine(ServerFolder, "appsettings.json"), AppSettingsJson.Replace("{root}", Root));

            ProcessStartInfo start = new ProcessStartInfo("mono-service", $"--no-daemon -l:{Root}/svc.lock -m:K2ConfigService4 -d:{svc} K2ConfigService4.exe");
            start.Environment["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(Root, "eventlog");
            start.Environment["TZ"] = WorkingHoursZone() ?? "Etc/GMT";
            Process = Process.Start(start)!;
        }

        /// <summary>
        /// The repository's folder and the build configuration of this test run.
        /// </summary>
        internal static string Repository(out string Configuration)
        {
            string repo = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "Enterprise.sln"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'))!;
            Configuration = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/')).Parent!.Name;
            return repo;
        }

        /// <summary>
        /// A zone where it is now 9:xx, 10:xx, 14:xx or 15:xx on a weekday, when the local-config tick
        /// works; null when no zone has it (most of the weekend).
        /// </summary>
        internal static string? WorkingHoursZone()
        {
            DateTime utc = DateTime.UtcNow;
            foreach (int hour in new[] { 9, 10, 14, 15 })
            {
                for (int offset = hour - utc.Hour - 24; offset <= 14; offset += 24)
                {
                    DayOfWeek day = utc.AddHours(offset).DayOfWeek;
                    if (offset >= -12 && day != DayOfWeek.Saturday && day != DayOfWeek.Sunday) return offset == 0 ? "Etc/GMT" : offset > 0 ? $"Etc/GMT-{offset}" : $"Etc/GMT+{-offset}";
                }
            }
            return null;
        }

        public string Log()
        {
            if (!Directory.Exists(LogFolder)) return string.Empty;
            return string.Join("\n", Directory.GetFiles(LogFolder, "*.log").OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).Select(File.ReadAllText));
        }

        public string WaitLog(string Text, int Seconds = 30)
        {
            for (DateTime end = DateTime.Now.AddSeconds(Seconds); DateTime.Now < end; Thread.Sleep(250))
            {
                string log = Log();
                if (log.Contains(Text)) return log;
            }
            throw new TimeoutException($"'{Text}' not logged:\n{Log()}");
        }

        public void Signal(string Name)
        {
            Process.Start("kill", $"-{Name} {Process.Id}")!.WaitForExit();
        }

        public void Dispose()
        {
            if (!Process.HasExited) { Process.Kill(); Process.WaitForExit(); }
            Directory.Delete(Root, true);
        }
    }
}
