/*
 * Builds a private engine host for the remote configuration tests. The built host folder is copied
 * into a new temporary folder, where two SQLite databases are created and filled and the plug-in's
 * settings file is written. Then the SMTP debugging server and the host are started as child
 * processes, and the constructor waits until the host logs that it is listening. Tests build
 * requests with Request, post them with Post, open the configuration database with Db and find
 * delivered mail in the SMTP output with Mail. Dispose kills both processes, clears the SQLite
 * pools and deletes the folder.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using DorreDor.DorreDor.Dbl;
using DorreDor.Schema;
using K2Data;
using MagoServices.DAL;
using Microarea.ERP.CustomersSuppliers.Dbl;
using Microarea.Tbf.Model.Database;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Xunit;

namespace K2ServerRemote.Tests;

/// <summary>
/// A copy of the engine host's output in a temporary folder, its configuration and ERP databases (SQLite files of its
/// data folder) seeded through 013's model, the plug-in's mail settings pointing at Python's SMTP debugging server;
/// host and SMTP server run as their own processes on free 127.0.0.1 ports.
/// </summary>
public sealed class RemoteHostFixture : IDisposable
{
    /// <summary>
    /// Base number of the seeded mail texts: the text at index i is stored under TextBase + i.
    /// </summary>
    public const int TextBase = 2108424192;
    private static readonly DateTime Enabled = new DateTime(2024, 1, 1);

    private readonly Process m_Host;
    private readonly Process m_Smtp;
    /// <summary>
    /// Each process writes into its own buffer from event threads; readers take the same lock
    /// through Output.
    /// </summary>
    private readonly StringBuilder m_HostOutput = new();
    private readonly StringBuilder m_SmtpOutput = new();
    public string Folder { get; }
    public HttpClient Client { get; }

    public RemoteHostFixture()
    {
        // The build folder comes from the test assembly's metadata entry EngineHostDir; First
        // throws if that entry is missing.
        string build = typeof(RemoteHostFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "EngineHostDir").Value;
        // A new GUID-named folder keeps separate runs apart.
        Folder = Path.Combine(Path.GetTempPath(), "k2remote-" + Guid.NewGuid().ToString("N"));
        // Copy leaves out data and DLLs, so Seed and the settings file below create them fresh.
        Copy(build, Folder);
        Seed(Path.Combine(Folder, "data"));

        int smtpPort = FreePort();
        Directory.CreateDirectory(Path.Combine(Folder, "DLLs"));
        // The plug-in settings name the sender and point SMTP at the port chosen for the debugging
        // server.
        File.WriteAllText(Path.Combine(Folder, "DLLs", "K2ServerRemote.json"), JsonConvert.SerializeObject(new
        {
            settings = new { email = new { from = new { address = "activations@vendor.example", display = "Activations" }, smtp = new { host = "127.0.0.1", port = smtpPort } } }
        }));
        // -W ignore silences Python warnings, which would otherwise land in the buffer that Mail
        // parses; -u keeps the output unbuffered.
        m_Smtp = Start("python3", $"-u -W ignore -m smtpd -n -c DebuggingServer 127.0.0.1:{smtpPort}", m_SmtpOutput);
        int port = FreePort();
        m_Host = Start("dotnet", $"EngineHost.dll --urls http://127.0.0.1:{port}", m_HostOutput);
        // Polls every 100 ms up to 600 times, about a minute, and stops early if the host exits.
        for (int i = 0; i < 600 && !Output(m_HostOutput).Contains("Now listening on") && !m_Host.HasExited; i++)
            Thread.Sleep(100);
        if (!Output(m_HostOutput).Contains("Now listening on"))
        {
            // xUnit never disposes a fixture whose constructor throws, so the started processes
            // and the folder are cleaned up here first.
            Dispose();
            throw new InvalidOperationException("Engine host did not start:\n" + Output(m_HostOutput));
        }
        Client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/") };
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// The mail texts (blank language, a few in Italian), the web customer C001, and one web configuration per test:
    /// SUB-x is CFG-x with host H1 (MAC-H1), company SRV/COMP, fragment FRAG1 and the informations of the customer.
    /// </summary>
    private static void Seed(string data)
    {
        Directory.CreateDirectory(data);
        // The ERP database gets a single customer, C001, whose language is Italian; the mail texts
        // are chosen by this language.
        using (MagoEntities erp = new MagoEntities(new DbContextOptionsBuilder<MagoEntities>().UseSqlite($"Data Source={Path.Combine(data, "MagoEntities.db")}").Options))
        {
            erp.Database.EnsureCreated();
            erp.MA_CustSupp.Add(new MA_CustSupp { CustSuppType = 3211264, CustSupp = "C001", CompanyName = "Rossi Srl", ContactPerson = "Mario Rossi", EMail = "mario@rossi.example", Language = "it" });
            erp.SaveChanges();
        }
        using DorreDorDbContext db = Db(data);
        db.Database.EnsureCreated();
        db.EB_Parameters.Add(new EB_Parameters { Id = 0, DefaultCustomersLanguage = "en" });
        // Index i becomes eMailText TextBase + i with a blank language; for example, the subject
        // format at index 2 is stored under TextBase + 2.
        string[] texts = { "Mago4 add-ons", "web add-ons", "{0}: configuration {1} activated", "{0}: NFS {1} activated",
            "{0}: configuration {1} checked", "{0}: NFS {1} checked", "FAILED", "Dear {0},", "your {0} are active.", "your NFS {0} are active.",
            "your {0} were checked.", "your NFS {0} were checked.", "The check failed.", "EULA Mago4", "EULA web", "Configuration attached.",
            "Encrypted configuration attached.", "Privacy:", "I accept the required terms", "I accept the optional terms",
            "Statement {0} refused.", "Statement {0} accepted.", "Best regards", "Automatic message" };
        for (int i = 0; i < texts.Length; i++)
            db.EB_ParametersTexts.Add(new EB_ParametersTexts { Id = 0, eMailText = TextBase + i, Language = "", TextValue = texts[i] });
        // Italian overrides exist only for the subject (TextBase + 2) and the greeting (TextBase +
        // 7).
        db.EB_ParametersTexts.Add(new EB_ParametersTexts { Id = 0, eMailText = TextBase + 2, Language = "it", TextValue = "{0}: configurazione {1} attivata" });
        db.EB_ParametersTexts.Add(new EB_ParametersTexts { Id = 0, eMailText = TextBase + 7, Language = "it", TextValue = "Gentile {0}," });

        // One configuration per test suffix, so no two tests share rows.
        foreach (string x in new[] { "GET", "UPD", "TXT", "VER", "DIS", "LIM" })
        {
            string id = "CFG-" + x;
            db.DorreDor.Add(new DorreDor.DorreDor.Dbl.DorreDor
            {
                ConfigurationGUID = id, WebSubscription = "SUB-" + x, WebInstance = "I1", WebCustomer = "C001", MaxHosts = (short)(x == "LIM" ? 1 : 2), MaxCompanies = 2,
                ConfigurationValidityMinH = 150, ConfigurationValidityMaxH = 350, IsDisabled = x == "DIS", DisableReason = x == "DIS" ? "Contract ended" : ""
            });
            foreach (string h in x == "LIM" ? new[] { "H1", "H2" } : new[] { "H1" })
                db.DorreDorHosts.Add(new DorreDorHosts { ConfigurationGUID = id, HostName = h, MACAddress = "MAC-" + h, IPAddress = "10.0.0.1", EnableDate = Enabled, HostGUID = id + "-" + h });
            db.DorreDorCompanies.Add(new DorreDorCompanies { ConfigurationGUID = id, DBServer = "SRV", Name = "COMP", DBName = "DB1", EnableDate = Enabled, CompanyGUID = id + "-COMP" });
            db.DorreDorWebFragments.Add(new DorreDorWebFragments { ConfigurationGUID = id, WebFragment = "FRAG1", MaxUsers = 5, EnableDate = Enabled });
            // Four informations are seeded per configuration; PHONE, with value 111, is the one
            // the update test replaces.
            foreach ((string name, string value) in new[] { ("SUBSCRIPTIONKEY", "SUB-" + x), ("COMPANY", "Rossi Srl"), ("EMAIL", "mario@rossi.example"), ("PHONE", "111") })
                db.DorreDorInformations.Add(new DorreDorInformations { ConfigurationGUID = id, Name = name, Value = value, EnableDate = Enabled });
        }
        db.SaveChanges();
    }

    public DorreDorDbContext Db()
    {
        // Each call opens a new context on the copied data folder, and the caller must dispose it.
        return Db(Path.Combine(Folder, "data"));
    }

    private static DorreDorDbContext Db(string data)
    {
        return new DorreDorDbContext(new DbContextOptionsBuilder<DorreDorDbContext>().UseSqlite($"Data Source={Path.Combine(data, "DorreDorDbContext.db")}").Options, "", default(DbDataContextProduct));
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// The request of an installation of subscription SUB-x: its keys, its host (current), SRV/COMP and the
    /// configuration code it presents (verify).
    /// </summary>
    public static K2Configuration Request(string x, string host, string id = null)
    {
        // The id is set only when given: get and update pass none, and verify passes the code to
        // check. The single host is current and carries an IP different from the seeded one, which
        // update stores.
        return new K2Configuration
        {
            id = id,
            Infos = new List<K2Info> { new K2Info { name = "SUBSCRIPTIONKEY", value = "SUB-" + x }, new K2Info { name = "INSTANCEKEY", value = "I1" } },
            Hosts = new List<K2ConfigurationHost> { new K2ConfigurationHost { name = host, MAC = "MAC-" + host, IP = "10.0.0.9", current = true } },
            Companies = new List<K2ConfigurationCompany> { new K2ConfigurationCompany { DBServer = "SRV", Company = "COMP", current = true } }
        };
    }

    public async Task<K2Configuration> Post(string action, K2Configuration cfg)
    {
        // Null properties are left out, so an unset id is absent from the JSON rather than sent as
        // null.
        string json = JsonConvert.SerializeObject(cfg, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        using HttpResponseMessage response = await Client.PostAsync("api/K2ServerRemote/Configuration/" + action, new StringContent(json, Encoding.UTF8, "application/json"));
        string answer = await response.Content.ReadAsStringAsync();
        // A non-OK answer fails the test, showing the body and the host's log.
        Assert.True(response.StatusCode == HttpStatusCode.OK, answer + "\n" + Output(m_HostOutput));
        return JsonConvert.DeserializeObject<K2Configuration>(answer);
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// Headers and (base64-decoded) body of the first mail the SMTP server received whose text contains what.
    /// </summary>
    public (string Headers, string Body) Mail(string what)
    {
        // Rescans the whole SMTP output up to 100 times, 100 ms apart, because the mail can arrive
        // after the HTTP answer.
        for (int i = 0; i < 100; i++)
        {
            // Skip(1) drops the text before the first message marker; blocks without the end
            // marker are still being printed and are passed over.
            foreach (string block in Output(m_SmtpOutput).Split("---------- MESSAGE FOLLOWS ----------").Skip(1))
            {
                if (!block.Contains("------------ END MESSAGE ------------"))
                    continue;
                // Python prints each line of the message as a bytes literal
                string[] lines = block.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("b'") || l.StartsWith("b\""))
                    .Select(l => l.Substring(2, l.Length - 3)).ToArray();
                // The first empty line separates headers from body, as in a mail message.
                int blank = Array.IndexOf(lines, string.Empty);
                string headers = string.Join("\n", lines.Take(blank));
                // Body lines are joined with no separator, which is the form base64 decoding
                // needs.
                string body = string.Join(string.Empty, lines.Skip(blank + 1));
                if (headers.Contains("Content-Transfer-Encoding: base64", StringComparison.OrdinalIgnoreCase))
                    body = Encoding.UTF8.GetString(Convert.FromBase64String(body));
                // The first message whose headers or body contain what is returned.
                if ((headers + body).Contains(what))
                    return (headers, body);
            }
            Thread.Sleep(100);
        }
        throw new InvalidOperationException($"No mail with '{what}':\n{Output(m_SmtpOutput)}\n{Output(m_HostOutput)}");
    }

    //---------------------------------------------------------------------
    private static int FreePort()
    {
        TcpListener probe = new(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private Process Start(string file, string arguments, StringBuilder output)
    {
        // Both processes run in the fixture folder, which is where EngineHost.dll is found.
        Process process = new Process { StartInfo = new ProcessStartInfo(file, arguments) { WorkingDirectory = Folder, RedirectStandardOutput = true, RedirectStandardError = true } };
        // Standard output and standard error share one buffer; at the end of a stream e.Data is
        // null, and only a line break is appended.
        process.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
        process.ErrorDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
        process.Start();
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        return process;
    }

    private static string Output(StringBuilder output)
    {
        lock (output)
            return output.ToString();
    }

    private static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        // The filter applies at every level of the recursion, so data and DLLs folders are skipped
        // wherever they appear.
        foreach (string dir in Directory.GetDirectories(from).Where(d => Path.GetFileName(d) is not ("data" or "DLLs")))
            Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    public void Dispose()
    {
        // Client is still null when the constructor disposes after a failed start, hence the null
        // check.
        Client?.Dispose();
        foreach (Process process in new[] { m_Host, m_Smtp }.Where(p => p != null))
        {
            if (!process.HasExited)
                process.Kill(true);
            process.WaitForExit();
        }
        // SQLite connection pools can keep the database files open; clearing them lets the folder
        // be deleted.
        SqliteConnection.ClearAllPools();
        Directory.Delete(Folder, true);
    }
}
