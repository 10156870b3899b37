/*
 * Runs a private copy of the site for the tests and gives them two ways in: SiteHost for setup,
 * SQL checks and teardown, and Browser for HTTP sessions. SiteHost copies the site folder into a
 * temporary run folder, picks free ports, points the copied web.config at the database port and
 * runs the start script; Dispose runs the stop script and deletes the folder. The xunit collection
 * "site" shares one SiteHost among all its tests. Browser keeps cookies, never follows redirects
 * itself and holds the last response body in Html, from which each Post rebuilds the form the way
 * a browser would submit it.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Microsoft.Data.SqlClient;
using Xunit;

namespace Site.Tests;

/// <summary>Starts the site with site/start.sh (SQL stand-in + fastcgi-mono-server4 + nginx) on free ports, stops it at the end.</summary>
public class SiteHost : IDisposable
{
    /// <summary>
    /// repo is the checkout root holding site/WOXS.csproj; run is this instance's temporary folder,
    /// also passed to the scripts as WOXS_RUN.
    /// </summary>
    readonly string repo, run;
    readonly int sqlPort;
    public readonly Uri BaseUri;

    public SiteHost() : this([]) { }

    /// <summary>Starts the site with env added to start.sh's environment (e.g. LANG, which Mono takes its culture from).</summary>
    protected SiteHost(params (string, string)[] env)
    {
        repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "site", "WOXS.csproj"))) repo = Path.GetDirectoryName(repo)!;
        run = Path.Combine(Path.GetTempPath(), "woxs-test-" + Guid.NewGuid().ToString("N"));
        string root = Path.Combine(run, "site");
        Copy(Path.Combine(repo, "site"), root);
        sqlPort = FreePort();
        int port = FreePort();
        string config = Path.Combine(root, "web.config");
        // Rewrites the fixed database address in the copy so the site connects to this run's port;
        // the checkout's own web.config is left untouched.
        File.WriteAllText(config, File.ReadAllText(config).Replace("127.0.0.1,14330", "127.0.0.1," + sqlPort));
        // Three ports: HTTP, FastCGI and the database; entries from env are set after these, so a
        // key given twice takes the later value.
        var (rc, output) = Shell("start.sh", [("WOXS_PORT", port.ToString()), ("WOXS_FCGI_PORT", FreePort().ToString()),
            ("WOXS_SQL_PORT", sqlPort.ToString()), ("WOXS_ROOT", root), .. env]);
        // A constructor that throws yields no object to dispose, so the stop script and folder
        // cleanup run here before the exception.
        if (rc != 0) { Dispose(); throw new InvalidOperationException("site/start.sh failed: " + output); }
        BaseUri = new Uri("http://127.0.0.1:" + port + "/");
    }

    /// <summary>Runs a scalar query on the site's database through the SQL stand-in.</summary>
    public object Scalar(string sql, params (string Name, object Value)[] args)
    {
        // A new connection on every call, on the port the start script was given.
        using var c = new SqlConnection("Data Source=127.0.0.1," + sqlPort + ";Initial Catalog=WOXS;User ID=woxs;Password=woxs;Encrypt=False");
        c.Open();
        using var cmd = new SqlCommand(sql, c);
        // Each tuple becomes one named parameter: ("@n", number) binds @n.
        foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
        // ExecuteScalar gives the first column of the first row, null when there are no rows and
        // DBNull for a NULL value.
        return cmd.ExecuteScalar();
    }

    public void Dispose()
    {
        Shell("stop.sh");
        // A folder that cannot be deleted is left behind rather than failing the run.
        try { Directory.Delete(run, true); } catch (IOException) { }
    }

    (int, string) Shell(string script, params (string, string)[] env)
    {
        var psi = new ProcessStartInfo("sh", Path.Combine(repo, "site", script)) { RedirectStandardOutput = true, RedirectStandardError = true };
        psi.Environment["WOXS_RUN"] = run;
        foreach (var (k, v) in env) psi.Environment[k] = v;
        using var p = Process.Start(psi)!;
        // Standard error is drained in the background while standard output is read, so a script
        // filling one pipe cannot block on the other.
        var err = p.StandardError.ReadToEndAsync();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        // Standard output followed by standard error, which the start failure message shows.
        return (p.ExitCode, output + err.Result);
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (var d in Directory.GetDirectories(from))
            if (Path.GetFileName(d) != "obj") Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    static int FreePort()
    {
        // Port 0 lets the system pick a free loopback port; the listener is stopped at once so the
        // site can bind it.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}

/// <summary>
/// Binds SiteHost to the collection name the test classes use, so one site serves them all.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteHost> { }

/// <summary>A browser session: keeps the cookie and posts the current page's form back with its hidden fields.</summary>
public sealed class Browser : IDisposable
{
    readonly HttpClient http;
    /// <summary>
    /// Body of the last response; FormValues, Value and the tests' regexes all read it.
    /// </summary>
    public string Html = "";

    public Browser(SiteHost site)
    {
        // Redirects are not followed, so tests can read Location or call Follow; the cookie
        // container carries the login session.
        http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { BaseAddress = site.BaseUri };
    }

    public async Task<HttpResponseMessage> Get(string url)
    {
        var r = await http.GetAsync(url);
        Html = await r.Content.ReadAsStringAsync();
        return r;
    }

    /// <summary>Posts the current page's form to url as a browser does (__VIEWSTATE/__EVENTVALIDATION, text boxes, selected
    /// options, checked boxes), with the given fields set.</summary>
    public async Task<HttpResponseMessage> Post(string url, params (string Name, string Value)[] fields)
    {
        var form = new List<KeyValuePair<string, string>>();
        // Hidden fields are recognised only with attributes in the order type, name, id, value;
        // __EVENTTARGET and __EVENTARGUMENT are dropped so only PostBack supplies them.
        foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            if (m.Groups[1].Value != "__EVENTTARGET" && m.Groups[1].Value != "__EVENTARGUMENT")
                form.Add(new(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)));
        // Page values named in fields are left out and the given fields appended, so a caller's
        // value replaces the page's instead of posting twice.
        foreach (var (n, v) in FormValues())
            if (!fields.Any(f => f.Name == n)) form.Add(new(n, v));
        foreach (var (n, v) in fields) form.Add(new(n, v));
        var r = await http.PostAsync(url, new FormUrlEncodedContent(form));
        Html = await r.Content.ReadAsStringAsync();
        return r;
    }

    /// <summary>The values of the page's text boxes (by name), selected options and checked boxes.</summary>
    public List<(string Name, string Value)> FormValues()
    {
        var values = new List<(string, string)>();
        foreach (Match m in Regex.Matches(Html, "<input ([^>]*)>"))
        {
            string type = Regex.Match(m.Groups[1].Value, "type=\"([^\"]*)\"").Groups[1].Value;
            var name = Regex.Match(m.Groups[1].Value, "name=\"([^\"]*)\"");
            var value = Regex.Match(m.Groups[1].Value, "value=\"([^\"]*)\"");
            // Text boxes post their value; a checkbox counts as checked if its tag contains
            // 'checked' and posts 'on'; other inputs, hidden ones included, are not read here.
            if (name.Success && (type == "text" || type == "checkbox" && m.Groups[1].Value.Contains("checked")))
                values.Add((WebUtility.HtmlDecode(name.Groups[1].Value), type == "text" ? WebUtility.HtmlDecode(value.Groups[1].Value) : "on"));
        }
        foreach (Match m in Regex.Matches(Html, "<select name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            // Only an option written as selected="selected" before its value is read; a select
            // with none is omitted.
            var option = Regex.Match(m.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            if (option.Success) values.Add((WebUtility.HtmlDecode(m.Groups[1].Value), WebUtility.HtmlDecode(option.Groups[1].Value)));
        }
        return values;
    }

    /// <summary>The posted value of the form field name (as FormValues reads it), or null.</summary>
    public string Value(string name) => FormValues().Where(f => f.Name == name).Select(f => f.Value).FirstOrDefault();

    /// <summary>Follows the redirect r (GET of its location).</summary>
    public async Task<string> Follow(HttpResponseMessage r)
    {
        // Any other status fails the test, so Follow also asserts that the previous step
        // redirected.
        Assert.Equal(HttpStatusCode.Found, r.StatusCode);
        // The leading slash is dropped so the url is relative to BaseAddress:
        // '/SubMenu.aspx?Doc=1' becomes 'SubMenu.aspx?Doc=1'.
        string url = Location(r).TrimStart('/');
        await Get(url);
        return url;
    }

    /// <summary>What a click on a LinkButton posts: __EVENTTARGET = its name.</summary>
    public Task<HttpResponseMessage> PostBack(string url, string target, params (string Name, string Value)[] fields) =>
        Post(url, fields.Prepend(("__EVENTTARGET", target)).Prepend(("__EVENTARGUMENT", "")).ToArray());

    public async Task<HttpResponseMessage> LogIn(string login, string password)
    {
        // The login page is loaded first so its hidden fields go with the post.
        await Get("Login.aspx");
        return await Post("Login.aspx", ("txtLogin", login), ("txtPassword", password), ("btnLogin", "Accedi"));
    }

    /// <summary>
    /// Absolute locations are cut to path and query, relative ones returned as sent, and null comes
    /// back when there is no Location header.
    /// </summary>
    public static string Location(HttpResponseMessage r) =>
        r.Headers.Location == null ? null : r.Headers.Location.IsAbsoluteUri ? r.Headers.Location.PathAndQuery : r.Headers.Location.OriginalString;

    public void Dispose() => http.Dispose();
}
