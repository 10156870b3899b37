/*
 * Runs a Python FTP server script as a child process on a free loopback port and drives K2FTP
 * against it. The server serves a temporary root with one account. The fixture is shared by the
 * class, so both tests use the same server and the same root. The first test's uploads and renames
 * land on disk there and are checked through the file system as well as through FTP calls. The
 * second test checks that failed operations return false or null and leave the server's reply in
 * LastErrorMsg.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using K2Data;
using Xunit;

namespace K2Data.Merge.Tests
{
    /// <summary>
    /// Debian's python3-pyftpdlib (ftpserver.py) on a free 127.0.0.1 port, serving a temporary
    /// folder with one user; stopped at the end.
    /// </summary>
    public sealed class FtpServer : IDisposable
    {
        /// <summary>
        /// The server's root folder. The tests read files under it directly to confirm what the FTP
        /// calls did.
        /// </summary>
        public readonly string Root = Directory.CreateTempSubdirectory("k2ftp").FullName;
        public readonly int Port;
        readonly Process m_Process;

        public FtpServer()
        {
            // Port 0 binds a free port, which is read back and released for the script to use.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // Uses the absolute interpreter path when it exists and otherwise resolves python3
            // from PATH.
            string python = File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3";
            // The arguments are the script path, port, root, user name and password. The last two
            // match what NewFtp sends.
            m_Process = Process.Start(new ProcessStartInfo(python, $"{Path.Combine(AppContext.BaseDirectory, "ftpserver.py")} {Port} {Root} k2 pw")
                { RedirectStandardError = true, RedirectStandardOutput = true });
                        // Both pipes are read asynchronously and nothing is kept, so the child
                        // never blocks on a full pipe.
                        m_Process.BeginErrorReadLine();
            m_Process.BeginOutputReadLine();
            // Tries to connect every 100 ms, up to 100 times (about 10 seconds). The first
            // successful connection means the server is accepting, and the constructor returns.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", Port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new InvalidOperationException("pyftpdlib did not start");
        }

        public void Dispose()
        {
            m_Process.Kill();
            m_Process.WaitForExit();
            Directory.Delete(Root, true);
        }
    }

    public class FtpTests : IClassFixture<FtpServer>
    {
        readonly FtpServer m_Server;
        public FtpTests(FtpServer server) { m_Server = server; }

        /// <summary>
        /// Each test builds its own client. Only the password varies, so passing a wrong one
        /// produces a login refusal.
        /// </summary>
        K2FTP NewFtp(string password = "pw") => new K2FTP("127.0.0.1", m_Server.Port, true, "k2", password, "", true);

        [Fact]
        public void Upload_list_size_time_download_rename_delete()
        {
            string local = Directory.CreateTempSubdirectory("k2ftplocal").FullName;
            try
            {
                string file = Path.Combine(local, "a.xml");
                File.WriteAllText(file, "<a>1</a>");
                K2FTP ftp = NewFtp();

                Assert.True(ftp.Upload(file, "/in/a.xml"), ftp.LastErrorMsg);       // makes /in
                Assert.True(ftp.ExistsDirectory("/in/"));
                Assert.True(ftp.MakeDirectory("/in/sub"), ftp.LastErrorMsg);

                string[] files = null;
                // The pattern keeps only names that match *.xml. In the second call, with the last
                // flag set, the folder also appears, as its name in brackets.
                Assert.True(ftp.ListDirectory("/in/", ref files, true, false, "*.xml"), ftp.LastErrorMsg);
                Assert.True(files != null, ftp.LastErrorMsg);
                Assert.Equal(new[] { "a.xml" }, files);
                files = null;
                Assert.True(ftp.ListDirectory("/in/", ref files, true, true), ftp.LastErrorMsg);
                // The test does not rely on listing order, so it sorts the names before comparing.
                Assert.Equal(new[] { "[sub]", "a.xml" }, files.OrderBy(f => f));

                // Eight bytes: the length of the ASCII text written above.
                Assert.Equal(8, ftp.GetFileSize("/in/a.xml"));
                DateTime? time = ftp.GetFileTime("/in/a.xml");
                Assert.NotNull(time);
                // The reported time is accepted if it lies within a minute of either the local or
                // the UTC write time of the file on disk.
                Assert.True(Math.Abs((time.Value - File.GetLastWriteTime(Path.Combine(m_Server.Root, "in", "a.xml"))).TotalMinutes) < 1 ||
                            Math.Abs((time.Value - File.GetLastWriteTimeUtc(Path.Combine(m_Server.Root, "in", "a.xml"))).TotalMinutes) < 1);

                // a relative path with the other slash is fixed up as in the other calls
                string downloaded;
                Directory.CreateDirectory(Path.Combine(local, "down"));
                Assert.True(ftp.Download(@"in\a.xml", Path.Combine(local, "down"), out downloaded), ftp.LastErrorMsg);
                Assert.Equal(Path.Combine(local, "down", "a.xml"), downloaded);
                Assert.Equal("<a>1</a>", File.ReadAllText(downloaded));

                // The target folder differs from the source folder, so this call also moves the
                // file across folders.
                Assert.True(ftp.Rename("/in/a.xml", "/out/b.xml", true), ftp.LastErrorMsg);   // makes /out
                Assert.True(File.Exists(Path.Combine(m_Server.Root, "out", "b.xml")));
                Assert.True(ftp.Delete("/out/b.xml"), ftp.LastErrorMsg);
                Assert.False(File.Exists(Path.Combine(m_Server.Root, "out", "b.xml")));
            }
            finally
            {
                // The local folder is removed even when an assertion fails.
                Directory.Delete(local, true);
            }
        }

        [Fact]
        public void Failures_return_false_with_the_reason()
        {
            K2FTP ftp = NewFtp();
            // For a missing path, Delete returns false, GetFileSize returns null rather than a
            // size, and ExistsDirectory returns false.
            Assert.False(ftp.Delete("/missing.txt"));
            Assert.NotEmpty(ftp.LastErrorMsg);
            Assert.Null(ftp.GetFileSize("/missing.txt"));
            Assert.False(ftp.ExistsDirectory("/nodir/"));

            K2FTP bad = NewFtp("wrong");
            Assert.False(bad.Upload(Path.GetTempFileName(), "/x.txt", false));
            // 530 is the FTP reply code for a failed login, so the message carries the server's
            // reply.
            Assert.Contains("530", bad.LastErrorMsg);
        }
    }
}
