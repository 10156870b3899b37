using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using XmlDocument = System.Xml.XmlDocument;
using DorreDor.DorreDor.Dbl;
using DorreDor.EB_Activations.Dbl;
using DorreDor.Framework.TbOleDb.Dbl;
using DorreDor.Schema;
using K2Data;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace K2Server.Tests;

/// <summary>
/// An on-premises installation in a temporary folder: the engine host's output copied to
/// Standard/Applications/ERPServiceProvider/Backend (its DLLs/K2Server.json the K2 settings: companies, user infos,
/// the remote K2 server = this same host, whose K2ServerRemote plug-in is the peer), one application beside it, the
/// signed configuration files of subscription SUB1 under Custom/Companies, and the peer's configuration database
/// (SQLite file of the data folder) knowing configuration CFG-K2S on this machine. The host runs as its own process on
/// a free 127.0.0.1 port, in a time zone where now is a working hour of a weekday when there is one (the task's boot
/// run, one minute after start, goes only then).
/// </summary>
public class K2ServerHostFixture : IDisposable
{
    public const string Server = "2C Service";
    private readonly Process m_Host;
    private readonly StringBuilder m_Output = new();
    public string Root { get; }
    public string Backend => Path.Combine(Root, "Standard", "Applications", "ERPServiceProvider", "Backend");
    public string CompanyFile => Settings("SUB1", "Configuration2C_Service.json");
    public HttpClient Client { get; }
    public bool WorkingTime { get; }
    public string Output { get { lock (m_Output) return m_Output.ToString(); } }

    public const string CloudPath = @"Applications\NorsaTra\K2_Server\Settings";
    public bool Cloud { get; }

    public K2ServerHostFixture() : this(false)
    {
    }

    protected K2ServerHostFixture(bool cloud, string version = null)
    {
        Cloud = cloud;
        string build = typeof(K2ServerHostFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "EngineHostDir").Value;
        Root = Path.Combine(Path.GetTempPath(), "k2server-" + Guid.NewGuid().ToString("N"));
        Copy(build, Backend);
        int port = FreePort();

        Directory.CreateDirectory(Path.Combine(Root, "Standard", "Applications", "WOXS"));
        File.WriteAllText(Path.Combine(Root, "Standard", "Applications", "WOXS", "Application.config"), "<Application />");
        // its installed module (on premises) and fragment (in cloud)
        Write(Path.Combine(Root, "Standard", "Applications", "WOXS", "Solutions", "Modules", "SalesPro.csm"), "");
        Write(Path.Combine(Root, "Standard", "Applications", "WOXS", "Fragments", "Frag1.xml"), "");
        Directory.CreateDirectory(Path.Combine(Root, "AppData"));
        File.WriteAllText(Path.Combine(Root, "AppData", "UserInfo.config"),
            "<UserInfo><SubscriptionKey>SUB-K2S</SubscriptionKey><InstanceKey>I1</InstanceKey><Customer><Company>Rossi Srl</Company></Customer></UserInfo>");
        Directory.CreateDirectory(Path.Combine(Backend, "DLLs"));
        File.WriteAllText(Path.Combine(Backend, "DLLs", "K2Server.json"), JsonConvert.SerializeObject(new
        {
            settings = new
            {
                appdatapath = Path.Combine(Root, "AppData"),
                K2_Server = new { baseurl = $"http://127.0.0.1:{port}/" },
                syssql = new { users = new[] { new { server = "SRV2", login = "owner2", password = "pw2" } } },
                compsql = new object[]
                {
                    new { server = "SRV", database = "DB1", login = "owner", password = "pw", company = "ACME", user = "anna" },
                    new { server = "SRV2", database = "DB2", login = "owner2", company = "BETA", user = "bruno" },
                    new { server = "SRV", database = "DB3", company = "GAMMA", user = "anna" }
                }
            }
        }));
        JObject appsettings = JObject.Parse(File.ReadAllText(Path.Combine(Backend, "appsettings.json")));
        appsettings["Engine"]["Subscription"] = "SUB1";
        appsettings["Engine"]["EnabledSubscriptions"] = new JArray("SUB1");
        appsettings["Engine"]["CloudOrWeb"] = cloud;
        File.WriteAllText(Path.Combine(Backend, "appsettings.json"), appsettings.ToString());

        string company = Signed(new K2Configuration
        {
            id = "CFG-K2S", version = version, verified = true, expiry = DateTime.SpecifyKind(DateTime.Today.AddDays(30), DateTimeKind.Unspecified),
            Hosts = new List<K2ConfigurationHost> { new K2ConfigurationHost { id = "H-K2S", name = ThisHost().Name, MAC = ThisHost().Mac, IP = "10.0.0.1", current = true } },
            Companies = new List<K2ConfigurationCompany> { new K2ConfigurationCompany { id = "C-K2S", DBServer = "SRV", Company = "COMP", current = true } }
        });
        if (!cloud)
        {
            Write(Settings("AllCompanies", "Configuration2C_Service.json"), Signed(new K2Configuration { key = "KEY-K2S" }));
            Write(CompanyFile, company);
            // old XML files: the default server's definition (bare name) and server 'Xml Server' with its company file
            Write(Settings("AllCompanies", "Configuration.xml"), Signed("<Configuration><Key Value=\"KEY-K2S\" /></Configuration>"));
            Write(Settings("AllCompanies", "ConfigurationXml_Server.xml"), Signed("<Configuration><Key Value=\"KEY-XML\" /></Configuration>"));
            Write(Settings("SUB1", "ConfigurationXml_Server.xml"),
                Signed("<Configuration><Code Value=\"CFG-XML\" Version=\"2.1\" /><Host Value=\"H-XML\" /><Company Value=\"C-XML\" DBServer=\"SRV\" Company=\"COMP\" DBName=\"DB1\" /></Configuration>"));
        }
        // in cloud the files are rows: the old XML definition of all companies (bare name) and the company file
        Seed(Path.Combine(Backend, "data"), version != null, !cloud ? new (string, string)[0] : new[]
        {
            ("ConfigurationAll.xml", Signed("<Configuration><Modules><Fragment Value=\"FRAG1\" MaxUsers=\"5\" /></Modules></Configuration>")),
            ("Configuration2C_Service.json", company)
        });

        // the first whole-hour offset from UTC at which now is 9-10 or 14-15 o'clock of a weekday, not in the minutes
        // before the task's scheduled runs (at minutes 0 and 45), so only its boot run goes in the next minutes
        while (DateTime.UtcNow.Minute is 42 or 43 or 44 or 57 or 58 or 59)
            Thread.Sleep(1000);
        int? offset = Enumerable.Range(-12, 27).Cast<int?>().FirstOrDefault(h => DateTime.UtcNow.AddHours(h!.Value) is DateTime t &&
            t.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday) && t.Hour is 9 or 10 or 14 or 15);
        WorkingTime = offset != null;
        string zone = offset is null or 0 ? "Etc/GMT" : $"Etc/GMT{(offset > 0 ? "-" : "+")}{Math.Abs(offset.Value)}";

        m_Host = new Process { StartInfo = new ProcessStartInfo("dotnet", $"EngineHost.dll --urls http://127.0.0.1:{port}")
            { WorkingDirectory = Backend, RedirectStandardOutput = true, RedirectStandardError = true, Environment = { ["TZ"] = zone } } };
        m_Host.OutputDataReceived += (_, e) => { lock (m_Output) m_Output.AppendLine(e.Data); };
        m_Host.ErrorDataReceived += (_, e) => { lock (m_Output) m_Output.AppendLine(e.Data); };
        m_Host.Start();
        m_Host.BeginOutputReadLine();
        m_Host.BeginErrorReadLine();
        if (!WaitFor("Now listening on", 60))
        {
            Dispose();
            throw new InvalidOperationException("Engine host did not start:\n" + Output);
        }
        Client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/") };
    }

    public string Settings(string company, string file)
    {
        return Path.Combine(Root, "Custom", "Companies", company, "Applications", "NorsaTra", "K2_Server", "Settings", "AllUsers", file);
    }

    public static void Write(string file, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file)!);
        File.WriteAllText(file, text);
    }

    /// <summary>
    /// A configuration file signed as the configuration files are (SHA-512 of the compact JSON without hash).
    /// </summary>
    public static string Signed(K2Configuration cfg)
    {
        cfg.hash = null;
        cfg.hash = Signature(JsonConvert.SerializeObject(cfg, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
        return JsonConvert.SerializeObject(cfg, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
    }

    /// <summary>
    /// An old XML configuration file signed as they are (SHA-512 of the root's markup, in a CDATA child).
    /// </summary>
    public static string Signed(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        doc.DocumentElement!.AppendChild(doc.CreateCDataSection(K2Crypt.EncryptConfigValue(Convert.ToHexString(SHA512.HashData(Encoding.ASCII.GetBytes(doc.DocumentElement.OuterXml))))));
        return doc.OuterXml;
    }

    public static string Signature(string json)
    {
        return K2Crypt.EncryptConfigValue(Convert.ToHexString(SHA512.HashData(Encoding.ASCII.GetBytes(json))));
    }

    /// <summary>
    /// This machine as the manager reports it: its name and the first up, non-loopback interface with an IPv4 address.
    /// </summary>
    public static (string Name, string Mac) ThisHost()
    {
        NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().First(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
            n.OperationalStatus == OperationalStatus.Up && n.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork));
        return (Dns.GetHostName().ToUpper(), nic.GetPhysicalAddress().ToString().ToUpper());
    }

    /// <summary>
    /// The peer's configuration CFG-K2S of web subscription SUB-K2S: this machine and company SRV/COMP, with a version
    /// limit (web releases up to 2024-01-01) when limited; module SALESPRO, its web version 5.1 released 2025-06-01; the
    /// cloud files.
    /// </summary>
    private static void Seed(string data, bool limited, (string Name, string Text)[] files)
    {
        Directory.CreateDirectory(data);
        DateTime enabled = new DateTime(2024, 1, 1);
        (string name, string mac) = ThisHost();
        using DorreDorDbContext db = new DorreDorDbContext(new DbContextOptionsBuilder<DorreDorDbContext>().UseSqlite($"Data Source={Path.Combine(data, "DorreDorDbContext.db")}").Options, "", default);
        db.Database.EnsureCreated();
        db.EB_Parameters.Add(new EB_Parameters { Id = 0, DefaultCustomersLanguage = "en" });
        db.DorreDor.Add(new DorreDor.DorreDor.Dbl.DorreDor { ConfigurationGUID = "CFG-K2S", WebSubscription = "SUB-K2S", WebInstance = "I1", WebCustomer = "C001",
            MaxHosts = 2, MaxCompanies = 2, ConfigurationValidityMinH = 150, ConfigurationValidityMaxH = 350, DisableReason = "",
            WebMaxRelease = limited ? new DateTime(2024, 1, 1) : null });
        db.EB_ProductsModules.Add(new EB_ProductsModules { Code = "SALES", Module = "SALESPRO", MAModule = "SALESPRO" });
        db.EB_ProductsVersions.Add(new EB_ProductsVersions { Code = "SALES", Version = "W 5.1", ReleaseDate = new DateTime(2025, 6, 1) });
        db.DorreDorHosts.Add(new DorreDorHosts { ConfigurationGUID = "CFG-K2S", HostName = name, MACAddress = mac, IPAddress = "10.0.0.1", EnableDate = enabled, HostGUID = "H-K2S" });
        db.DorreDorCompanies.Add(new DorreDorCompanies { ConfigurationGUID = "CFG-K2S", DBServer = "SRV", Name = "COMP", DBName = "DB1", EnableDate = enabled, CompanyGUID = "C-K2S" });
        foreach ((string info, string value) in new[] { ("SUBSCRIPTIONKEY", "SUB-K2S"), ("COMPANY", "ROSSI SRL") })
            db.DorreDorInformations.Add(new DorreDorInformations { ConfigurationGUID = "CFG-K2S", Name = info, Value = value, EnableDate = enabled });
        foreach ((string file, string text) in files)
            db.TB_CustomTBFS.Add(new TB_CustomTBFS { PathName = CloudPath, FileName = file, CompleteFileName = Path.Combine(CloudPath, file), FileType = Path.GetExtension(file),
                FileTextContent = text, FileSize = text.Length, CreationTime = enabled, LastWriteTime = enabled });
        db.SaveChanges();
    }

    public bool WaitFor(string text, int seconds)
    {
        for (int i = 0; i < seconds * 10 && !Output.Contains(text) && !(m_Host?.HasExited ?? false); i++)
            Thread.Sleep(100);
        return Output.Contains(text);
    }

    public async Task<T> Post<T>(string path, object body)
    {
        using HttpResponseMessage response = await Client.PostAsync(path, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));
        string answer = await response.Content.ReadAsStringAsync();
        Assert.True(response.StatusCode == HttpStatusCode.OK, answer + "\n" + Output);
        return JsonConvert.DeserializeObject<T>(answer);
    }

    private static int FreePort()
    {
        TcpListener probe = new(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string dir in Directory.GetDirectories(from).Where(d => Path.GetFileName(d) is not ("data" or "DLLs")))
            Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    public void Dispose()
    {
        Client?.Dispose();
        if (!m_Host.HasExited)
            m_Host.Kill(true);
        m_Host.WaitForExit();
        SqliteConnection.ClearAllPools();
        Directory.Delete(Root, true);
    }
}

/// <summary>
/// The same installation in cloud mode: its configuration files are rows of TB_CustomTBFS.
/// </summary>
public sealed class CloudHostFixture : K2ServerHostFixture
{
    public CloudHostFixture() : base(true)
    {
    }
}

/// <summary>
/// The installation at version 5.1, its configuration limited to web releases up to 2024-01-01 at the peer.
/// </summary>
public sealed class LimitedHostFixture : K2ServerHostFixture
{
    public LimitedHostFixture() : base(false, "5.1")
    {
    }
}
