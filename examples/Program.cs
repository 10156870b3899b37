// A short example of the library calls no program of the suite makes: K2Data settings, FTP and
// ODBC database; MeldeVia.Xml's K2XmlFile; the older configuration-check clients (k2server). It writes
// its own input in a temporary folder and prints what each call returns.
//   dotnet run --project examples/Examples.csproj -- [settings|ftp|odbc|xml|k2server]...   (default: all but k2server)
// k2server needs the engine host (K2ESP_URL, default http://127.0.0.1:5090/) and K2_ServerAPI (K2API_HOST,
// default 127.0.0.1:5080), started as README says.
// ftp needs an FTP server on 127.0.0.1 (K2FTP_PORT, default 2121; user k2, password pw), e.g.
//   mkdir -p /tmp/k2ftp; /usr/bin/python3 tests/K2Data.Merge.Tests/ftpserver.py 2121 /tmp/k2ftp k2 pw
using System.Collections.Specialized;
using K2Data;
using MeldeVia.Xml;

// Runs each requested job against files it writes into a fresh temporary folder, printing each
// call's results on one line per job. The jobs share only that folder and run in the fixed order
// settings, ftp, odbc, xml, k2server, whatever order they are given in. The folder is deleted at
// the end.
string dir = Directory.CreateTempSubdirectory("k2example").FullName;
// Each block checks the list with Contains, so unknown names are ignored, and k2server runs only
// when named.
string[] jobs = args.Length > 0 ? args : new[] { "settings", "ftp", "odbc", "xml" };

if (jobs.Contains("settings"))
{
    // layered settings: appsettings + environment + custom + custom environment; save the differences
    File.WriteAllText(Path.Combine(dir, "appsettings.json"), "{ \"settings\": { \"apppathMagoWeb\": \"/srv/web\", \"K2_Server\": { \"baseurl\": \"http://127.0.0.1:5080/\" } } }");
    // The Development layer is the only one that sets timeoutminutes, so a printed 2 shows that
    // this layer was read.
    File.WriteAllText(Path.Combine(dir, "appsettings.Development.json"), "{ \"settings\": { \"K2_Server\": { \"timeoutminutes\": 2 } } }");
    File.WriteAllText(Path.Combine(dir, "custom.json"), "{ \"settings\": { \"custRel\": 1 } }");
    File.WriteAllText(Path.Combine(dir, "custom.Development.json"), "{ \"settings\": { } }");
    string[] f = { "appsettings.json", "appsettings.Development.json", "custom.json", "custom.Development.json" };
    f = f.Select(n => Path.Combine(dir, n)).ToArray();
    K2SettingsAPI settings = K2SettingsAPI.Load(f[0], f[1], f[2], f[3]);
    Console.WriteLine($"settings: K2_Server {settings.K2_Server.Url()}, timeoutminutes {settings.K2_Server.timeoutminutes}, custRel {settings.custRel}");
    // One changed value gives SaveTo a difference to write.
    settings.apppathMagoWeb = "/srv/web2";
    // The custom environment file's text is flattened onto the same output line by removing
    // newlines and double spaces.
    Console.WriteLine("settings: SaveTo " + K2SettingsAPI.SaveTo(f[0], f[1], f[2], settings, f[3]) + ", " + f[3] + ": " + File.ReadAllText(f[3]).Replace("\n", " ").Replace("  ", ""));
}

if (jobs.Contains("ftp"))
{
    // int.Parse throws when K2FTP_PORT is set to something that is not a number.
    int port = int.Parse(Environment.GetEnvironmentVariable("K2FTP_PORT") ?? "2121");
    K2FTP ftp = new K2FTP("127.0.0.1", port, true, "k2", "pw", "", true);
    string local = Path.Combine(dir, "a.txt"), downloaded;
    File.WriteAllText(local, "hello");
    // Filled by ListDirectory through ref. The ?? below still prints an empty list when it stays
    // null.
    string[] files = null;
    // Concatenation evaluates left to right, so the calls run in order: each one works on the file
    // the previous one left. LastErrorMsg is read last, after all of them.
    Console.WriteLine("ftp: Upload " + ftp.Upload(local, "/example/a.txt") + ", ListDirectory " + ftp.ListDirectory("/example/", ref files) + " [" + string.Join(",", files ?? new string[0]) + "]"
        + ", GetFileSize " + ftp.GetFileSize("/example/a.txt") + ", GetFileTime " + ftp.GetFileTime("/example/a.txt")
        + ", Download " + ftp.Download("/example/a.txt", Path.Combine(dir), out downloaded) + " " + downloaded
        + ", Rename " + ftp.Rename("/example/a.txt", "/example/b.txt", false) + ", Delete " + ftp.Delete("/example/b.txt") + " " + ftp.LastErrorMsg);
}

if (jobs.Contains("odbc"))
{
    // Every by-ref argument below must be assigned first, as C# requires for ref.
    K2Database db = new K2Database();
    int affected = 0;
    bool read = false;
    string value = null;
    bool isNull = false;
    NameValueCollection tables = new NameValueCollection(), columns = new NameValueCollection();
    // affected is read after the INSERT call in the same expression, so it shows the INSERT's row
    // count.
    Console.WriteLine("odbc: OpenOdbc " + db.OpenOdbc("Driver=SQLite3;Database=" + Path.Combine(dir, "example.db"))
        + ", CREATE " + db.QueryExecute("CREATE TABLE Items (Code VARCHAR(10), Qty INTEGER)", ref affected)
        + ", INSERT " + db.QueryExecute("INSERT INTO Items VALUES ('A1', 3)", ref affected) + " (" + affected + " row)"
        + ", GetTables " + db.GetTables(ref tables) + " [" + tables["Items"] + "], GetColumns " + db.GetColumns("Items", ref columns) + " [" + string.Join(",", columns.AllKeys) + "]");
    // QueryOpen returns a handle that QueryValue and QueryClose take. read is set through ref.
    uint query = db.QueryOpen("SELECT Code, Qty FROM Items", ref read);
    Console.WriteLine("odbc: QueryOpen read " + read + ", QueryValue " + db.QueryValue(query, "Code", ref value, ref isNull) + " Code=" + value + " " + db.LastErrorMsg);
    // The query handle is closed before the connection.
    db.QueryClose(query);
    db.Close();
}

if (jobs.Contains("xml"))
{
    string path = Path.Combine(dir, "doc.xml"), hash;
    // Row sits in the default namespace urn:example, and XPath 1.0 never matches an unprefixed
    // name there.
    File.WriteAllText(path, "<Doc xmlns=\"urn:example\"><Row qty=\"2.5\"/></Doc>");
    bool invalid;
    K2XmlFile xml = new K2XmlFile(path, null, false, out invalid, false);
    // The XmlDefaultURI prefix names that default namespace in the query. [0] throws if nothing
    // matches.
    System.Xml.XmlNode row = xml.Select(null, "XmlDefaultURI:Row", null, null)[0];
    // Attribute returns an object that is cast to double, so 2.5 becomes 5.
    xml.SetAttribute(row, "qty", null, false, (double)xml.Attribute(row, "qty", typeof(double)) * 2);
    Console.WriteLine("xml: Save " + xml.Save(path, null, null, false, out hash, false) + ", " + File.ReadAllText(path));
}

if (jobs.Contains("k2server"))
{
    // the older clients: GetInfo through the engine host and through K2_ServerAPI, CheckConfiguration at K2_ServerAPI
    string api = Environment.GetEnvironmentVariable("K2API_HOST") ?? "127.0.0.1:5080";
    // A non-null URL makes this client call the engine host with its authorization headers.
    K2Server esp = new K2Server_MAGO4("127.0.0.1", "", new Uri(Environment.GetEnvironmentVariable("K2ESP_URL") ?? "http://127.0.0.1:5090/"), 1);
    IEnumerable<K2Info> infos = esp.GetInfo(null, "token", "SUB1", "user").Result;
    Console.WriteLine("k2server: engine host api/K2Server/Instance/info " + (infos == null ? esp.LastErrorMsg : string.Join(",", infos.Select(i => i.name))));
    string token;
    // The returned bool is ignored, so token may be empty and GetInfo then reports the failure.
    K2Token.Refresh(new K2WebService { baseurl = "http://" + api + "/" }, out token, null);
    K2Server local = new K2Server_MAGO4(api, "", null, 1);
    infos = local.GetInfo(token, null, null, null).Result;
    Console.WriteLine("k2server: K2_ServerAPI api/LocalConfig/user " + (infos == null ? local.LastErrorMsg : string.Join(",", infos.Select(i => i.name + "=" + i.value))));
    K2Server web = new K2Server_MAGOweb(api, "", null, 1);
    string checkedXml = web.CheckConfiguration("<Configuration><Code Value=\"CFG1\" Version=\"4\"/><Host Value=\"H1\"/><Company Value=\"C1\" Company=\"ACME\"/></Configuration>",
        "<User><Info name=\"CONFIGURATIONKEY\" value=\"KEY1\"/></User>", dir, null, null, null, K2AppServer.defaultName).Result;
    Console.WriteLine("k2server: K2_ServerAPI verifyconfiguration '" + checkedXml + "' " + web.LastErrorMsg);
}

// Recursive, so every file the jobs wrote is deleted with the folder.
Directory.Delete(dir, true);
