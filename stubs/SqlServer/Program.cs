// Stand-in for SQL Server (no SQL Server can be had here): start-up of the TDS listener.
// Usage: SqlServerStub [--port 14330] --data DIR --login NAME:PASSWORD... [--script [DB=]FILE.sql]...
// Scripts run once, when the data folder holds no database yet. The localhost certificate is made at
// every start; DIR/ca-bundle.crt (system roots + that certificate) is what clients trust via SSL_CERT_FILE.
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SqlServerStub
{
    static class Program
    {
        public static int Main(string[] args)
        {
            // The default port of 14330 differs from SQL Server's default port of 1433.
            int port = 14330;
            string data = "sqldata";
            var logins = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var scripts = new List<(string Db, string File)>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                switch (args[i])
                {
                    case "--port": port = int.Parse(v); break;
                    case "--data": data = v; break;
                    case "--login": logins[v.Substring(0, v.IndexOf(':'))] = v.Substring(v.IndexOf(':') + 1); break;
                    case "--script":
                        int eq = v.IndexOf('=');
                        scripts.Add(eq > 0 ? (v.Substring(0, eq), v.Substring(eq + 1)) : ("master", v));
                        break;
                    default: Console.Error.WriteLine("Unknown argument " + args[i]); return 2;
                }
            }
            if (logins.Count == 0) { Console.Error.WriteLine("At least one --login NAME:PASSWORD is needed"); return 2; }
            Directory.CreateDirectory(data);
            bool fresh = Directory.GetFiles(data, "*.db").Length == 0;
            var engine = new Engine(data);
            if (fresh)
                foreach (var (db, file) in scripts)
                    engine.RunScript(db, File.ReadAllText(file), Console.Error);
            var cert = MakeCertificate(data);
            // The listener binds to the loopback address only, so unlike SQL Server, which listens
            // on all addresses by default, this stub takes no connections from other hosts.
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + " trust " + Path.GetFullPath(Path.Combine(data, "ca-bundle.crt")));
            while (true)
            {
                var client = listener.AcceptTcpClient();
                var conn = new TdsConnection(client, cert, engine, logins);
                new Thread(conn.Run) { IsBackground = true }.Start();
            }
        }

        static X509Certificate2 MakeCertificate(string data)
        {
            using var rsa = RSA.Create(2048);
            var req = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var san = new SubjectAlternativeNameBuilder();
            san.AddDnsName("localhost");
            san.AddIpAddress(IPAddress.Loopback);
            req.CertificateExtensions.Add(san.Build());
            req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            req.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
            var cert = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));
            string pem = cert.ExportCertificatePem() + "\n";
            const string system = "/etc/ssl/certs/ca-certificates.crt";
            File.WriteAllText(Path.Combine(data, "localhost.crt"), pem);
            File.WriteAllText(Path.Combine(data, "ca-bundle.crt"), (File.Exists(system) ? File.ReadAllText(system) + "\n" : "") + pem);
            return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
        }
    }
}
