using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Xunit;

namespace SqlServer.Tests
{
    [CollectionDefinition(SqlServerStub.Collection)]
    public class SqlServerCollection : ICollectionFixture<SqlServerStub> { }

    /// <summary>
    /// One per test run (the process trusts the first certificate it loads): runs the SQL Server stand-in (stubs/SqlServer) on a free 127.0.0.1 port with a fresh data folder,
    /// seeded from schema.sql, and makes this process trust the certificate it generates.
    /// </summary>
    public sealed class SqlServerStub : IDisposable
    {
        public const string Collection = "SQL Server stand-in";
        public const string Database = "K2Test", Login = "k2user", Password = "k2-Secret1";
        public readonly int Port;
        readonly Process process;
        readonly string data;

        [DllImport("libc", EntryPoint = "setenv")]
        static extern int SetEnv(string name, string value, int overwrite);

        public SqlServerStub()
        {
            string dll = Path.GetFullPath(typeof(SqlServerStub).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "SqlServerStub").Value);
            data = Path.Combine(Path.GetTempPath(), "sqlstub-" + Guid.NewGuid().ToString("N"));
            string schema = Path.Combine(AppContext.BaseDirectory, "schema.sql");
            var psi = new ProcessStartInfo("dotnet", $"\"{dll}\" --port 0 --data \"{data}\" --login {Login}:{Password} --script {Database}=\"{schema}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            process = Process.Start(psi);
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.Error.WriteLine(e.Data); };
            process.BeginErrorReadLine();
            string line = process.StandardOutput.ReadLine() ?? throw new InvalidOperationException("SQL Server stand-in did not start");
            var m = Regex.Match(line, @"127\.0\.0\.1:(\d+) trust (.+)$");
            Port = int.Parse(m.Groups[1].Value);
            // The OpenSSL trust-store variable is read natively when .NET first builds a chain.
            if (!RuntimeInformation.FrameworkDescription.StartsWith("Mono")) SetEnv("SSL_CERT_FILE", m.Groups[2].Value, 1);
        }

        public void Dispose()
        {
            try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
            try { Directory.Delete(data, true); } catch (IOException) { }
        }
    }
}
