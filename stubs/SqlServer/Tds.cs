// Stand-in for SQL Server: the TDS 7.4 wire protocol (MS-TDS) of one client connection: PRELOGIN,
// TLS carried in PRELOGIN packets during the handshake and direct afterwards, LOGIN7 (SQL login),
// SQL batches, RPC sp_executesql, transaction-manager requests, attention, and MARS through SMP sessions.
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace SqlServerStub
{
    // Carries the TLS handshake inside TDS PRELOGIN packets, then passes bytes through.
    class PreLoginStream : Stream
    {
        readonly Stream inner;
        int left;
        public bool Wrap = true;
        public PreLoginStream(Stream inner) { this.inner = inner; }
        public override int Read(byte[] b, int o, int c)
        {
            if (!Wrap) return inner.Read(b, o, c);
            if (left == 0) { var h = TdsConnection.ReadFull(inner, 8); left = ((h[2] << 8) | h[3]) - 8; }
            int n = inner.Read(b, o, Math.Min(c, left));
            left -= n;
            return n;
        }
        public override void Write(byte[] b, int o, int c)
        {
            if (!Wrap) { inner.Write(b, o, c); return; }
            for (int done = 0; done < c;)
            {
                int n = Math.Min(4088, c - done);
                var p = new byte[n + 8];
                p[0] = 0x12; p[1] = 1; p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
                Buffer.BlockCopy(b, o + done, p, 8, n);
                inner.Write(p, 0, p.Length);
                done += n;
            }
        }
        public override void Flush() => inner.Flush();
        public override bool CanRead => true;
        public override bool CanWrite => true;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }

    // Tokens of a tabular result message.
    class TokenWriter
    {
        public readonly MemoryStream Ms = new MemoryStream();
        public readonly BinaryWriter W;
        int lastDone = -1;
        public TokenWriter() { W = new BinaryWriter(Ms, Encoding.Unicode); }
        public void BVarChar(string s) { s ??= ""; W.Write((byte)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { W.Write((ushort)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }
        public void EnvChange(byte type, byte[] now, byte[] old)
        {
            W.Write((byte)0xE3); W.Write((ushort)(3 + now.Length + old.Length)); W.Write(type);
            W.Write((byte)now.Length); W.Write(now); W.Write((byte)old.Length); W.Write(old);
        }
        public void EnvChange(byte type, string now, string old)
        {
            var n = Encoding.Unicode.GetBytes(now); var o = Encoding.Unicode.GetBytes(old);
            W.Write((byte)0xE3); W.Write((ushort)(3 + n.Length + o.Length)); W.Write(type);
            W.Write((byte)now.Length); W.Write(n); W.Write((byte)old.Length); W.Write(o);
        }
        public void Message(bool error, int number, byte cls, string msg, int line = 1)
        {
            W.Write((byte)(error ? 0xAA : 0xAB));
            W.Write((ushort)(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + 2 * 9 + 1 + 4));
            // Every message names the fixed server "SQLSTUB" with state 1, where SQL Server sends
            // its instance name and a state that varies by error.
            W.Write(number); W.Write((byte)1); W.Write(cls); UsVarChar(msg); BVarChar("SQLSTUB"); BVarChar(""); W.Write(line);
        }
        // DONE (0xFD), DONEPROC (0xFE), DONEINPROC (0xFF); status 0x01 more, 0x02 error, 0x10 count, 0x20 attention
        public void Done(byte token, ushort status, ushort cmd, long rows)
        {
            W.Flush();
            lastDone = token == 0xFE ? -2 : (int)Ms.Length;
            W.Write(token); W.Write((ushort)(token == 0xFE ? status : status | 1)); W.Write(cmd); W.Write(rows);
        }
        // clears the "more" bit of the last DONE, or writes a final DONE when none was written
        public byte[] Final()
        {
            W.Flush();
            if (lastDone == -1) { W.Write((byte)0xFD); W.Write((ushort)0); W.Write((ushort)0); W.Write(0L); W.Flush(); }
            else if (lastDone >= 0) Ms.GetBuffer()[lastDone + 1] &= 0xFE;
            return Ms.ToArray();
        }
    }

    class Session
    {
        public ushort Id;
        public bool Mars;
        public uint SendSeq, RecvSeq, PeerWnd = 4;
        public byte PacketId;
        public readonly List<byte> Pending = new List<byte>();
        public readonly MemoryStream Msg = new MemoryStream();
        public byte MsgType, MsgStatus;
        public Task Chain = Task.CompletedTask;
    }

    class TdsConnection
    {
        readonly TcpClient client;
        readonly X509Certificate2 cert;
        readonly Engine engine;
        readonly Dictionary<string, string> logins;
        readonly object wlock = new object();
        readonly Dictionary<ushort, Session> sessions = new Dictionary<ushort, Session>();
        Stream io;
        int packetSize = 4096;
        SqlSession sql;

        public TdsConnection(TcpClient client, X509Certificate2 cert, Engine engine, Dictionary<string, string> logins)
        {
            this.client = client; this.cert = cert; this.engine = engine; this.logins = logins;
        }

        public void Run()
        {
            try
            {
                client.NoDelay = true;
                var ns = client.GetStream();
                io = ns;
                var plain = new Session();
                var (type, _, pre) = ReadMessage(ns, -1);
                if (type != 0x12) return;
                // SQL Server answers a client's ENCRYPT_OFF with ENCRYPT_OFF and still encrypts
                // the login packet. This stub answers NOT_SUP to anything but ON or REQ, so the
                // whole connection, login included, stays plain.
                byte encrypt = 2, mars = 0;
                for (int p = 0; pre[p] != 0xFF; p += 5)
                {
                    int off = (pre[p + 1] << 8) | pre[p + 2];
                    if (pre[p] == 1) encrypt = pre[off];
                    if (pre[p] == 4) mars = pre[off];
                }
                bool tls = encrypt == 1 || encrypt == 3;
                SendMessage(plain, 4, PreLoginReply(tls ? (byte)1 : (byte)2, mars));
                if (tls)
                {
                    var wrap = new PreLoginStream(ns);
                    var ssl = new SslStream(wrap);
                    ssl.AuthenticateAsServer(new SslServerAuthenticationOptions { ServerCertificate = cert, EnabledSslProtocols = SslProtocols.Tls12 });
                    wrap.Wrap = false;
                    io = ssl;
                }
                var (ltype, _, login) = ReadMessage(io, -1);
                if (ltype != 0x10 || !Login(plain, login)) return;
                int first = io.ReadByte();
                if (first == 0x53) RunMars();
                else
                    while (first >= 0)
                    {
                        var (t, st, data) = ReadMessage(io, first);
                        Handle(plain, t, st, data);
                        first = io.ReadByte();
                    }
            }
            catch (Exception e) when (e is IOException || e is EndOfStreamException || e is AuthenticationException || e is ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine("connection: " + e); }
            finally { client.Close(); sql?.Dispose(); }
        }

        static byte[] PreLoginReply(byte encrypt, byte mars)
        {
            // VERSION (15.0.2000), ENCRYPTION, INSTOPT, MARS
            var b = new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF,
                15, 0, 0x07, 0xD0, 0, 0, encrypt, 0, mars };
            return b;
        }

        public static byte[] ReadFull(Stream s, int n)
        {
            var b = new byte[n];
            for (int got = 0; got < n;)
            {
                int r = s.Read(b, got, n - got);
                if (r <= 0) throw new EndOfStreamException();
                got += r;
            }
            return b;
        }

        (byte type, byte status, byte[] data) ReadMessage(Stream s, int first)
        {
            var ms = new MemoryStream();
            while (true)
            {
                byte[] h = first >= 0 ? new[] { (byte)first }.Concat(ReadFull(s, 7)).ToArray() : ReadFull(s, 8);
                first = -1;
                ms.Write(ReadFull(s, ((h[2] << 8) | h[3]) - 8));
                if ((h[1] & 1) != 0) return (h[0], h[1], ms.ToArray());
            }
        }

        void SendMessage(Session s, byte type, byte[] data)
        {
            int max = packetSize - 8, off = 0;
            do
            {
                int n = Math.Min(max, data.Length - off);
                var p = new byte[n + 8];
                p[0] = type; p[1] = (byte)(off + n >= data.Length ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[4] = 0; p[5] = 51; p[6] = ++s.PacketId;
                Buffer.BlockCopy(data, off, p, 8, n);
                off += n;
                if (!s.Mars) { lock (wlock) { io.Write(p); io.Flush(); } continue; }
                uint seq;
                lock (s)
                {
                    while (s.SendSeq + 1 > s.PeerWnd) if (!Monitor.Wait(s, 5000)) break;
                    seq = ++s.SendSeq;
                }
                Smp(s, 0x08, seq, p);
            } while (off < data.Length);
        }

        void Smp(Session s, byte flags, uint seq, byte[] payload)
        {
            var h = new byte[16 + payload.Length];
            h[0] = 0x53; h[1] = flags;
            BitConverter.TryWriteBytes(h.AsSpan(2), s.Id);
            BitConverter.TryWriteBytes(h.AsSpan(4), h.Length);
            BitConverter.TryWriteBytes(h.AsSpan(8), seq);
            BitConverter.TryWriteBytes(h.AsSpan(12), s.RecvSeq + 4);
            Buffer.BlockCopy(payload, 0, h, 16, payload.Length);
            lock (wlock) { io.Write(h); io.Flush(); }
        }

        void RunMars()
        {
            var h = new byte[16];
            h[0] = 0x53;
            Buffer.BlockCopy(ReadFull(io, 15), 0, h, 1, 15);
            while (true)
            {
                byte flags = h[1];
                ushort sid = BitConverter.ToUInt16(h, 2);
                int len = BitConverter.ToInt32(h, 4);
                uint seq = BitConverter.ToUInt32(h, 8), wnd = BitConverter.ToUInt32(h, 12);
                var payload = ReadFull(io, len - 16);
                Session s;
                lock (sessions)
                    if (!sessions.TryGetValue(sid, out s)) sessions[sid] = s = new Session { Id = sid, Mars = true };
                lock (s) { s.PeerWnd = Math.Max(s.PeerWnd, wnd); Monitor.PulseAll(s); }
                if ((flags & 0x04) != 0) lock (sessions) sessions.Remove(sid);
                if ((flags & 0x08) != 0)
                {
                    s.RecvSeq = seq;
                    s.Pending.AddRange(payload);
                    bool complete = false;
                    while (s.Pending.Count >= 8)
                    {
                        int plen = (s.Pending[2] << 8) | s.Pending[3];
                        if (s.Pending.Count < plen) break;
                        if (s.Msg.Length == 0) { s.MsgType = s.Pending[0]; s.MsgStatus = s.Pending[1]; }
                        s.Msg.Write(s.Pending.GetRange(8, plen - 8).ToArray());
                        bool eom = (s.Pending[1] & 1) != 0;
                        s.Pending.RemoveRange(0, plen);
                        if (!eom) continue;
                        var (t, st, data) = (s.MsgType, s.MsgStatus, s.Msg.ToArray());
                        s.Msg.SetLength(0);
                        complete = true;
                        s.Chain = s.Chain.ContinueWith(_ => Handle(s, t, st, data));
                    }
                    if (!complete) Smp(s, 0x02, s.SendSeq, Array.Empty<byte>());
                }
                int r = 0;
                while (r < 16) { int n = io.Read(h, r, 16 - r); if (n <= 0) return; r += n; }
            }
        }

        bool Login(Session s, byte[] b)
        {
            string Str(int at)
            {
                int off = BitConverter.ToUInt16(b, at), len = BitConverter.ToUInt16(b, at + 2);
                return Encoding.Unicode.GetString(b, off, len * 2);
            }
            packetSize = Math.Clamp(BitConverter.ToInt32(b, 8), 512, 32767);
            // Only SQL login is read; no SSPI exchange is done for a client asking for Windows
            // authentication.
            string user = Str(40), db = Str(68);
            int poff = BitConverter.ToUInt16(b, 44), plen = BitConverter.ToUInt16(b, 46) * 2;
            var pw = new byte[plen];
            for (int i = 0; i < plen; i++) { int x = b[poff + i] ^ 0xA5; pw[i] = (byte)(((x & 0x0F) << 4) | (x >> 4)); }
            string password = Encoding.Unicode.GetString(pw);
            var w = new TokenWriter();
            if (!logins.TryGetValue(user, out var expected) || expected != password)
            {
                w.Message(true, 18456, 14, "Login failed for user '" + user + "'.");
                w.Done(0xFD, 0x02, 0, 0);
                SendMessage(s, 4, w.Final());
                return false;
            }
            if (string.IsNullOrEmpty(db)) db = "master";
            sql = new SqlSession(engine, db);
            w.EnvChange(1, db, "master");
            // The collation is a fixed value here, while SQL Server sends the collation of the
            // database the session lands in.
            w.EnvChange(7, new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }, Array.Empty<byte>());
            w.EnvChange(2, "us_english", "");
            w.EnvChange(4, packetSize.ToString(), "4096");
            string prog = "Microsoft SQL Server";
            w.W.Write((byte)0xAD); w.W.Write((ushort)(1 + 4 + 1 + prog.Length * 2 + 4)); w.W.Write((byte)1);
            w.W.Write(new byte[] { 0x74, 0, 0, 4 }); w.BVarChar(prog); w.W.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            if ((b[27] & 0x10) != 0) { w.W.Write((byte)0xAE); w.W.Write((byte)0xFF); }
            w.Done(0xFD, 0, 0, 0);
            SendMessage(s, 4, w.Final());
            return true;
        }

        void Handle(Session s, byte type, byte status, byte[] data)
        {
            var w = new TokenWriter();
            try
            {
                // Both reset flags send the reset ENVCHANGE, but only RESETCONNECTION (0x08)
                // resets state. For RESETCONNECTIONSKIPTRAN (0x10) the stub resets nothing, while
                // SQL Server resets everything but the open transaction.
                if ((status & 0x18) != 0) { w.EnvChange(18, Array.Empty<byte>(), Array.Empty<byte>()); if ((status & 0x08) != 0) sql.Reset(w); }
                int p = type == 0x06 ? 0 : BitConverter.ToInt32(data, 0);
                switch (type)
                {
                    case 0x01:
                        sql.Execute(Encoding.Unicode.GetString(data, p, data.Length - p), null, w, false);
                        break;
                    case 0x03:
                        Rpc(data, p, w);
                        break;
                    case 0x0E:
                        ushort req = BitConverter.ToUInt16(data, p);
                        // Only begin (5), commit (7) and rollback (8) take effect. Other
                        // transaction-manager requests, such as save (9) or the DTC requests, get
                        // a bare DONE here, where SQL Server carries them out.
                        if (req == 5) sql.Begin(w);
                        else if (req == 7 || req == 8)
                        {
                            int nl = data[p + 2];
                            bool again = data.Length > p + 3 + nl * 2 && data[p + 3 + nl * 2] == 1;
                            if (req == 7) sql.Commit(w); else sql.Rollback(w);
                            if (again) sql.Begin(w);
                        }
                        w.Done(0xFD, 0, 0, 0);
                        break;
                    case 0x06:
                        // Attention only gets its acknowledging DONE and cancels no running
                        // request, unlike SQL Server, which stops the current batch first.
                        w.Done(0xFD, 0x20, 0, 0);
                        break;
                    default:
                        throw new SqlError(0, "Unsupported TDS message type " + type);
                }
            }
            catch (SqlError e)
            {
                w.Message(true, e.Number, 16, e.Message);
                w.Done(0xFD, 0x02, 0, 0);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("request: " + e);
                w.Message(true, 50000, 16, e.Message);
                w.Done(0xFD, 0x02, 0, 0);
            }
            SendMessage(s, 4, w.Final());
        }

        void Rpc(byte[] b, int p, TokenWriter w)
        {
            while (p < b.Length)
            {
                int nameLen = BitConverter.ToUInt16(b, p);
                p += 2;
                string proc;
                if (nameLen == 0xFFFF) { int id = BitConverter.ToUInt16(b, p); p += 2; proc = id == 10 ? "sp_executesql" : "#" + id; }
                else { proc = Encoding.Unicode.GetString(b, p, nameLen * 2); p += nameLen * 2; }
                p += 2;
                var args = new List<(string Name, object Value)>();
                while (p < b.Length && b[p] != 0xFF && b[p] != 0xFE && b[p] != 0x80)
                {
                    int nl = b[p];
                    string name = Encoding.Unicode.GetString(b, p + 1, nl * 2);
                    p += 1 + nl * 2 + 1;
                    args.Add((name, TdsValue.Read(b, ref p)));
                }
                bool more = p < b.Length;
                if (more) p++;
                int ok = 0;
                try
                {
                    // Only sp_executesql, by name or by procedure id 10, is run. Every other
                    // procedure, system procedures included, fails here with error 2812, where SQL
                    // Server would execute it.
                    if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && !proc.Equals("dbo.sp_executesql", StringComparison.OrdinalIgnoreCase))
                        throw new SqlError(2812, "Could not find stored procedure '" + proc + "'.");
                    var pars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    // The parameter declaration in the second argument is skipped, and values bind
                    // by name without being checked against it. SQL Server parses that declaration
                    // and rejects undeclared or mismatched parameters.
                    for (int i = 2; i < args.Count; i++) pars[args[i].Name.TrimStart('@')] = args[i].Value;
                    sql.Execute(Convert.ToString(args[0].Value), pars, w, true);
                }
                catch (SqlError e)
                {
                    w.Message(true, e.Number, 16, e.Message);
                    w.Done(0xFF, 0x02, 0, 0);
                    ok = 1;
                }
                w.W.Write((byte)0x79); w.W.Write(ok);
                w.Done(0xFE, (ushort)((more ? 1 : 0) | (ok != 0 ? 2 : 0)), 0, 0);
            }
        }
    }

    class SqlError : Exception
    {
        public readonly int Number;
        public SqlError(int number, string msg) : base(msg) { Number = number; }
    }
}
