/*
 * Starts the engine host as a child process from a fresh temporary copy of its build output, with
 * a plain JSON company file written in, and checks its token endpoints over HTTP. The fixture's
 * constructor copies the build, writes the company file, picks a free loopback port, launches the
 * host and polls its captured console output until it reports that it is listening. xUnit shares
 * one fixture across the test class, so both tests talk to the same host and see the same company
 * file. Post sends a JSON body with an optional Authorization header and fails the test on any
 * status other than OK. Dispose stops the host before it deletes the folder.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using K2Data;
using Newtonsoft.Json;
using Xunit;

namespace Engine.Tests;

/// <summary>
/// A copy of the engine host's output in a temporary folder (its DLLs folder holds the company file), run as its own
/// process on a free 127.0.0.1 port with both plug-ins.
/// </summary>
public sealed class EngineHostFixture : IDisposable
{
    /// <summary>
    /// The constructor writes these values into the company file, and the tests compare the
    /// decrypted answers and the rewritten file against them.
    /// </summary>
    public const string Company = "SUB-0042";
    public const string Login = "esp.user";
    public const string Password = "pw-0042";

    private readonly Process m_Host;
    /// <summary>
    /// Collects stdout and stderr lines from the process's reader callbacks. Every read and write
    /// takes a lock on it, because those callbacks can fire while the startup loop is reading
    /// Output.
    /// </summary>
    private readonly StringBuilder m_Output = new();
    public string Folder { get; }
    public HttpClient Client { get; }
    /// <summary>
    /// Lives under the copy's DLLs folder, which Copy skips, so this file is the only thing in that
    /// folder.
    /// </summary>
    public string CompanyFile => Path.Combine(Folder, "DLLs", "EBCompany.json");
    public string Output { get { lock (m_Output) return m_Output.ToString(); } }

    public EngineHostFixture()
    {
        // The build folder path comes from an assembly metadata attribute with the key
        // EngineHostDir. First throws if the test assembly carries no such attribute.
        string build = typeof(EngineHostFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "EngineHostDir").Value!;
        Folder = Path.Combine(Path.GetTempPath(), "enginehost-" + Guid.NewGuid().ToString("N"));
        Copy(build, Folder);
        Directory.CreateDirectory(Path.GetDirectoryName(CompanyFile)!);
        // Written unencrypted. The token-check test relies on the host rewriting it in encrypted
        // form on first use.
        File.WriteAllText(CompanyFile, JsonConvert.SerializeObject(new { name = Company, web = true, user = new { login = Login, password = Password } }));

        // Binding to port 0 lets the OS choose a free port. The port is read back and the listener
        // is released so the host can bind it.
        TcpListener probe = new(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        m_Host = new Process { StartInfo = new ProcessStartInfo("dotnet", $"EngineHost.dll --urls http://127.0.0.1:{port}")
            { WorkingDirectory = Folder, RedirectStandardOutput = true, RedirectStandardError = true } };
        m_Host.OutputDataReceived += (_, e) => { lock (m_Output) m_Output.AppendLine(e.Data); };
        m_Host.ErrorDataReceived += (_, e) => { lock (m_Output) m_Output.AppendLine(e.Data); };
        m_Host.Start();
        m_Host.BeginOutputReadLine();
        m_Host.BeginErrorReadLine();
        // Polls every 100 ms for up to 600 rounds (about 60 seconds). It stops early once the host
        // prints its listening line or exits.
        for (int i = 0; i < 600 && !Output.Contains("Now listening on") && !m_Host.HasExited; i++)
            Thread.Sleep(100);
        // On failure the constructor cleans up the process and the folder itself before throwing.
        // Client is still null at this point, which is why Dispose uses a null-conditional call.
        if (!Output.Contains("Now listening on"))
        {
            Dispose();
            throw new InvalidOperationException("Engine host did not start:\n" + Output);
        }
        Client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/") };
    }

    private static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        // Subfolders named data or DLLs are skipped at every depth. The copy therefore starts
        // without stored data, and the company file is the only thing under DLLs.
        foreach (string dir in Directory.GetDirectories(from).Where(d => Path.GetFileName(d) is not ("data" or "DLLs")))
            Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    /// <summary>
    /// The body is serialized with Newtonsoft, so a string argument becomes a quoted JSON string.
    /// The Authorization value is added without header validation, so a bare token can be sent.
    /// </summary>
    public async Task<string> Post(string path, object body, string authorization = null)
    {
        using HttpRequestMessage request = new(HttpMethod.Post, path) { Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json") };
        if (authorization != null)
            request.Headers.TryAddWithoutValidation("Authorization", authorization);
        using HttpResponseMessage response = await Client.SendAsync(request);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// Kill(true) ends the host's whole process tree. Waiting for exit before deleting means the
    /// folder's files are no longer held by the process.
    /// </summary>
    public void Dispose()
    {
        Client?.Dispose();
        if (!m_Host.HasExited)
            m_Host.Kill(true);
        m_Host.WaitForExit();
        Directory.Delete(Folder, true);
    }
}

public class EngineHostTests : IClassFixture<EngineHostFixture>
{
    private readonly EngineHostFixture m_Host;

    public EngineHostTests(EngineHostFixture host)
    {
        m_Host = host;
    }

    /// <summary>
    /// Tokens are kept per caller. Repeated requests from the same caller return the same GUID, a
    /// second known caller gets a different one, and an unknown caller gets an empty body.
    /// </summary>
    [Fact]
    public async Task TokenIsKeptPerCallerAndRefusedToUnknownCallers()
    {
        string token = await m_Host.Post("api/K2ServerRemote/Token/get", "ESP");

        Assert.True(Guid.TryParse(token, out _));
        Assert.Equal(token, await m_Host.Post("api/K2ServerRemote/Token/get", "ESP"));
        Assert.NotEqual(token, await m_Host.Post("api/K2ServerRemote/Token/get", "MagoWeb"));
        Assert.Equal(string.Empty, await m_Host.Post("api/K2ServerRemote/Token/get", "Other"));
    }

    [Fact]
    public async Task TokenCheckEncryptsTheCompanyFileAndAnswersWithTheTokenKey()
    {
        string token = await m_Host.Post("api/K2ServerRemote/Token/get", "ESP");
        K2WebService api = new() { baseurl = "http://127.0.0.1:5080/" };

        // first check: the plain file is rewritten encrypted; second check: it is read back encrypted
        foreach (int pass in new[] { 1, 2 })
        {
            // The token goes in the Authorization header and also keys the encryption of each
            // field in the answer. Decrypting with it shows the host used this caller's token.
            K2WebService answer = JsonConvert.DeserializeObject<K2WebService>(await m_Host.Post("api/K2ServerRemote/Token/check", api, token))!;
            Assert.Equal(EngineHostFixture.Company, K2Crypt.DecryptString(answer.subscription, token));
            K2Login user = Assert.Single(answer.users);
            Assert.Equal(EngineHostFixture.Login, K2Crypt.DecryptString(user.login, token));
            Assert.Equal(EngineHostFixture.Password, K2Crypt.DecryptString(user.password, token));
            Assert.True(answer.web);

            // The file on disk is checked on each pass. After the first call it must hold values
            // that DecryptConfigValue can read, and the second pass shows the host also accepts
            // its own encrypted file.
            K2App file = JsonConvert.DeserializeObject<K2App>(File.ReadAllText(m_Host.CompanyFile))!;
            Assert.Equal(EngineHostFixture.Company, K2Crypt.DecryptConfigValue(file.name));
            Assert.Equal(EngineHostFixture.Password, K2Crypt.DecryptConfigValue(file.user.password));
        }

        // A fresh random GUID is not an issued token, so the answer comes back without a
        // subscription.
        K2WebService refused = JsonConvert.DeserializeObject<K2WebService>(await m_Host.Post("api/K2ServerRemote/Token/check", api, Guid.NewGuid().ToString()))!;
        Assert.Null(refused.subscription);
    }
}
