// Stand-in for SQL Server: TDS data types (MS-TDS 2.2.5): parameter values read from RPC requests,
// result sets written as COLMETADATA, ROW and their column types chosen from the declared SQL types.
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStub
{
    class Col
    {
        public string Name;
        public byte Type, Prec, Scale;
        public int Size, Pad;
        public bool Plp;
    }

    static class TdsValue
    {
        static readonly DateTime Day0 = new DateTime(1900, 1, 1);
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm", "yyyy-MM-ddTHH:mm", "yyyy-MM-dd", "yyyyMMdd", "yyyyMMdd HH:mm:ss" };

        public static object Read(byte[] b, ref int p)
        {
            byte t = b[p++];
            int len = 0;
            byte scale = 0;
            bool plp = false, ushortLen = false, longLen = false;
            switch (t)
            {
                case 0x1F: return null;
                case 0x30: case 0x32: len = 1; break;
                case 0x34: len = 2; break;
                case 0x38: case 0x3A: case 0x3B: case 0x7A: len = 4; break;
                case 0x7F: case 0x3C: case 0x3D: case 0x3E: len = 8; break;
                case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: p++; break;
                case 0x6A: case 0x6C: p += 2; scale = b[p++]; break;
                case 0x28: break;
                case 0x29: case 0x2A: case 0x2B: scale = b[p++]; break;
                case 0xA5: case 0xAD: plp = BitConverter.ToUInt16(b, p) == 0xFFFF; ushortLen = true; p += 2; break;
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: plp = BitConverter.ToUInt16(b, p) == 0xFFFF; ushortLen = true; p += 7; break;
                case 0x22: longLen = true; p += 4; break;
                case 0x23: case 0x63: longLen = true; p += 9; break;
                default: throw new SqlError(8016, "Unsupported parameter type 0x" + t.ToString("X2"));
            }
            byte[] v;
            if (plp)
            {
                if (BitConverter.ToUInt64(b, p) == ulong.MaxValue) { p += 8; return null; }
                p += 8;
                var ms = new MemoryStream();
                for (int n; (n = BitConverter.ToInt32(b, p)) != 0; p += n) { p += 4; ms.Write(b, p, n); }
                p += 4;
                v = ms.ToArray();
            }
            else if (ushortLen || longLen)
            {
                int n = ushortLen ? BitConverter.ToUInt16(b, p) : BitConverter.ToInt32(b, p);
                p += ushortLen ? 2 : 4;
                if ((ushortLen && n == 0xFFFF) || n < 0) return null;
                v = b.AsSpan(p, n).ToArray();
                p += n;
            }
            else
            {
                int n = len > 0 ? len : b[p++];
                if (n == 0) return null;
                v = b.AsSpan(p, n).ToArray();
                p += n;
            }
            switch (t)
            {
                case 0x30: return (long)v[0];
                case 0x34: case 0x38: case 0x7F: case 0x26:
                    return v.Length == 1 ? v[0] : v.Length == 2 ? BitConverter.ToInt16(v) : v.Length == 4 ? BitConverter.ToInt32(v) : BitConverter.ToInt64(v);
                case 0x32: case 0x68: return v[0] != 0;
                case 0x3B: case 0x3E: case 0x6D: return v.Length == 4 ? BitConverter.ToSingle(v) : BitConverter.ToDouble(v);
                case 0x3C: case 0x7A: case 0x6E:
                    return (v.Length == 4 ? BitConverter.ToInt32(v) : ((long)BitConverter.ToInt32(v) << 32) | BitConverter.ToUInt32(v, 4)) / 10000m;
                case 0x3A: case 0x3D: case 0x6F:
                    return v.Length == 4 ? Day0.AddDays(BitConverter.ToUInt16(v)).AddMinutes(BitConverter.ToUInt16(v, 2))
                        : Day0.AddDays(BitConverter.ToInt32(v)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(v, 4) * 10 / 3.0));
                case 0x6A: case 0x6C:
                    decimal d = (decimal)new BigInteger(v.AsSpan(1), true) / (decimal)Math.Pow(10, scale);
                    return v[0] == 0 ? -d : d;
                case 0x24: return new Guid(v);
                case 0x28: return DateOf(v, 0);
                case 0x29: return new DateTime(TimeOf(v, v.Length, scale));
                case 0x2A: return DateOf(v, v.Length - 3).AddTicks(TimeOf(v, v.Length - 3, scale));
                case 0x2B: return DateOf(v, v.Length - 5).AddTicks(TimeOf(v, v.Length - 5, scale)).AddMinutes(BitConverter.ToInt16(v, v.Length - 2));
                case 0xA7: case 0xAF: case 0x23: return Encoding.Latin1.GetString(v);
                case 0xE7: case 0xEF: case 0x63: return Encoding.Unicode.GetString(v);
                default: return v;
            }
        }

        static DateTime DateOf(byte[] v, int at) => new DateTime(1, 1, 1).AddDays(v[at] | (v[at + 1] << 8) | (v[at + 2] << 16));
        static long TimeOf(byte[] v, int n, byte scale)
        {
            long x = 0;
            for (int i = n - 1; i >= 0; i--) x = (x << 8) | v[i];
            for (int i = scale; i < 7; i++) x *= 10;
            return x;
        }

        public static DateTime ToDate(object v)
        {
            if (v is long l) return DateTime.ParseExact(l.ToString(CultureInfo.InvariantCulture), "yyyyMMdd", CultureInfo.InvariantCulture);
            string s = Convert.ToString(v, CultureInfo.InvariantCulture);
            return DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : DateTime.Parse(s, CultureInfo.InvariantCulture);
        }

        // TDS type from the column's declared SQL Server type, or from its values when it has none
        public static Col Describe(string name, string decl, List<object[]> rows, int i)
        {
            var c = new Col { Name = name };
            string d = (decl ?? "").ToLowerInvariant().Trim();
            int paren = d.IndexOf('(');
            string bas = (paren < 0 ? d : d.Substring(0, paren)).Trim();
            var args = paren < 0 ? Array.Empty<int>() : d.Substring(paren + 1).TrimEnd(')').Split(',').Select(a => int.TryParse(a.Trim(), out int x) ? x : -1).ToArray();
            if (bas == "")
            {
                var v = rows.Select(r => r[i]).FirstOrDefault(x => x != null && !(x is long));
                if (v == null && rows.Any(r => r[i] != null))
                    bas = rows.All(r => r[i] == null || (long)r[i] >= int.MinValue && (long)r[i] <= int.MaxValue) ? "int" : "bigint";
                else bas = v is double ? "float" : v is byte[] ? "varbinary" : "nvarchar";
            }
            switch (bas)
            {
                case "int": case "integer": c.Type = 0x26; c.Size = 4; break;
                case "smallint": c.Type = 0x26; c.Size = 2; break;
                case "tinyint": c.Type = 0x26; c.Size = 1; break;
                case "bigint": c.Type = 0x26; c.Size = 8; break;
                case "bit": c.Type = 0x68; c.Size = 1; break;
                // real goes out here as an 8-byte float, where SQL Server sends a real column as a
                // 4-byte FLTN.
                case "float": case "real": case "double": c.Type = 0x6D; c.Size = 8; break;
                // money and smallmoney go out here as decimal(19,4) and decimal(10,4), where SQL
                // Server sends them as the MONEYN type.
                case "decimal": case "numeric": case "money": case "smallmoney":
                    c.Type = 0x6A; c.Size = 17;
                    c.Prec = (byte)(bas == "money" ? 19 : bas == "smallmoney" ? 10 : args.Length > 0 ? args[0] : 18);
                    c.Scale = (byte)(bas.EndsWith("money") ? 4 : args.Length > 1 ? args[1] : 0);
                    break;
                // date, datetime2 and smalldatetime all go out here as the 8-byte DATETIMN type,
                // unlike SQL Server, which sends date as DATE, datetime2 as DATETIME2N and
                // smalldatetime as a 4-byte DATETIMN. As a result, time is held to 1/300 second
                // and a date column carries a midnight time.
                case "datetime": case "datetime2": case "smalldatetime": case "date": c.Type = 0x6F; c.Size = 8; break;
                case "uniqueidentifier": c.Type = 0x24; c.Size = 16; break;
                default:
                    bool bin = bas.Contains("binary") || bas == "image" || bas == "blob" || bas == "rowversion" || bas == "timestamp";
                    int n = args.Length > 0 ? args[0] : 4000;
                    if (bin)
                    {
                        c.Type = 0xA5; c.Size = n;
                        c.Plp = n <= 0 || n > 8000 || rows.Any(r => r[i] is byte[] x && x.Length > 8000);
                    }
                    else
                    {
                        c.Type = (bas == "char" || bas == "nchar") && n > 0 ? (byte)0xEF : (byte)0xE7;
                        if (c.Type == 0xEF) c.Pad = n;
                        c.Size = n * 2;
                        c.Plp = n <= 0 || c.Size > 8000 || rows.Any(r => r[i] != null && Str(r[i]).Length * 2 > c.Size);
                        if (c.Plp) c.Type = 0xE7;
                    }
                    if (c.Plp) c.Size = 0xFFFF;
                    break;
            }
            return c;
        }

        static string Str(object v) => v is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(v, CultureInfo.InvariantCulture);

        public static void WriteResult(TokenWriter tw, List<Col> cols, List<object[]> rows)
        {
            var w = tw.W;
            w.Write((byte)0x81); w.Write((ushort)cols.Count);
            foreach (var c in cols)
            {
                // Every column gets user type 0 and only the nullable flag, whatever its
                // declaration says, whereas SQL Server sets these flags from the column's
                // definition.
                w.Write(0); w.Write((ushort)1); w.Write(c.Type);
                if (c.Type == 0xE7 || c.Type == 0xEF || c.Type == 0xA5) w.Write((ushort)c.Size); else w.Write((byte)c.Size);
                if (c.Type == 0x6A) { w.Write(c.Prec); w.Write(c.Scale); }
                if (c.Type == 0xE7 || c.Type == 0xEF) w.Write(Collation);
                tw.BVarChar(c.Name);
            }
            foreach (var r in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < cols.Count; i++) WriteValue(w, cols[i], r[i]);
            }
        }

        static void WriteValue(BinaryWriter w, Col c, object v)
        {
            if (v == null)
            {
                if (c.Plp) w.Write(ulong.MaxValue);
                else if (c.Type == 0xE7 || c.Type == 0xEF || c.Type == 0xA5) w.Write((ushort)0xFFFF);
                else w.Write((byte)0);
                return;
            }
            var inv = CultureInfo.InvariantCulture;
            // SQL Server converts '' to 0 (numbers, bit) or 1900-01-01 (datetime)
            if (v is string e && e.Trim() == "" && c.Type is 0x26 or 0x68 or 0x6D or 0x6A or 0x6F) v = c.Type == 0x6F ? Day0 : 0L;
            switch (c.Type)
            {
                case 0x26:
                    long l = Convert.ToInt64(v, inv);
                    w.Write((byte)c.Size);
                    if (c.Size == 1) w.Write((byte)l); else if (c.Size == 2) w.Write((short)l); else if (c.Size == 4) w.Write((int)l); else w.Write(l);
                    return;
                case 0x68: w.Write((byte)1); w.Write((byte)(Convert.ToInt64(v is string s0 && (s0 == "true" || s0 == "false") ? (s0 == "true" ? 1 : 0) : v, inv) != 0 ? 1 : 0)); return;
                case 0x6D: w.Write((byte)8); w.Write(Convert.ToDouble(v, inv)); return;
                case 0x6A:
                    var big = new BigInteger(Math.Round(Convert.ToDecimal(v, inv) * (decimal)Math.Pow(10, c.Scale)));
                    w.Write((byte)17); w.Write((byte)(big.Sign < 0 ? 0 : 1));
                    var mag = BigInteger.Abs(big).ToByteArray(true);
                    w.Write(mag); w.Write(new byte[16 - mag.Length]);
                    return;
                case 0x6F:
                    var dt = ToDate(v);
                    int days = (dt.Date - Day0).Days;
                    long ticks = (long)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3);
                    if (ticks >= 25920000) { days++; ticks = 0; }
                    w.Write((byte)8); w.Write(days); w.Write((uint)ticks);
                    return;
                case 0x24: w.Write((byte)16); w.Write(v is byte[] g ? g : Guid.Parse(Str(v)).ToByteArray()); return;
            }
            byte[] data = c.Type == 0xA5 ? (v as byte[] ?? Encoding.UTF8.GetBytes(Str(v))) : Encoding.Unicode.GetBytes(c.Pad > 0 ? Str(v).PadRight(c.Pad) : Str(v));
            if (!c.Plp) { w.Write((ushort)data.Length); w.Write(data); return; }
            w.Write((ulong)data.Length);
            if (data.Length > 0) { w.Write(data.Length); w.Write(data); }
            w.Write(0);
        }
    }
}
