// Stand-in for SQL Server: runs T-SQL on SQLite (Microsoft.Data.Sqlite), one database file per database
// name in the data folder. Splits batches into statements, runs the control flow the suite sends
// (IF/ELSE, BEGIN/END, DECLARE, SET @v, SELECT @v = ..., transactions, USE) and translates the rest to
// SQLite: brackets, [dbo]. prefixes, TOP, ISNULL, GETDATE(), GETUTCDATE(), NEWID(), CONVERT/CAST to datetime, SQL Server DDL
// (types, IDENTITY, CLUSTERED, ON [PRIMARY]).
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStub
{
    class Engine
    {
        readonly string dir;
        public Engine(string dir) { this.dir = dir; }

        public SqliteConnection Open(string db)
        {
            if (db.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || db.StartsWith("."))
                throw new SqlError(911, "Database '" + db + "' does not exist. Make sure that the name is entered correctly.");
            // A name with no database file yet gets a new empty file, because
            // Microsoft.Data.Sqlite opens in read-write-create mode by default. SQL Server instead
            // fails with error 911 for a database that does not exist.
            var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = Path.Combine(dir, db + ".db"), Pooling = false }.ToString());
            c.Open();
            raw.sqlite3_busy_timeout(c.Handle, 30000);
            using var cmd = c.CreateCommand();
            cmd.CommandText = "PRAGMA journal_mode=WAL; PRAGMA foreign_keys=ON";
            cmd.ExecuteNonQuery();
            return c;
        }

        public void RunScript(string db, string text, TextWriter log)
        {
            using var s = new SqlSession(this, db);
            foreach (var batch in Regex.Split(text, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (string.IsNullOrWhiteSpace(batch)) continue;
                try { s.Execute(batch, null, new TokenWriter(), false); }
                catch (SqlError e) { log.WriteLine("script error: " + e.Message + "\n" + batch.Trim()); }
            }
        }
    }

    enum K { Word, Ident, Str, Num, Var, Op }

    class Tok
    {
        public K Kind;
        public string Text;
        public bool Is(string w) => Kind == K.Word && Text.Equals(w, StringComparison.OrdinalIgnoreCase);
        public bool Op(string o) => Kind == K.Op && Text == o;
    }

    class Node
    {
        public List<Tok> T, Cond;
        public Node Then, Else;
        public List<Node> Block;
    }

    class SqlSession : IDisposable
    {
        static readonly HashSet<string> Starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "DECLARE", "IF", "BEGIN", "END", "ELSE", "CREATE", "DROP", "ALTER",
          "USE", "COMMIT", "ROLLBACK", "PRINT", "EXEC", "EXECUTE", "RETURN", "TRUNCATE", "WHILE" };
        const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
        const string UtcNow = "strftime('%Y-%m-%d %H:%M:%f','now')";

        readonly Engine engine;
        SqliteConnection conn;
        string database;
        bool inTran;
        long tranId;
        Dictionary<string, object> vars;

        public SqlSession(Engine engine, string db) { this.engine = engine; database = db; conn = engine.Open(db); }

        public void Dispose() { conn?.Dispose(); conn = null; }

        public void Execute(string text, Dictionary<string, object> pars, TokenWriter w, bool rpc)
        {
            lock (this)
            {
                vars = new Dictionary<string, object>(pars ?? new Dictionary<string, object>(), StringComparer.OrdinalIgnoreCase);
                var t = Lex(text);
                int i = 0;
                foreach (var n in ParseList(t, ref i, false)) Run(n, w, rpc);
            }
        }

        // ---- transactions (TM requests and BEGIN TRAN / COMMIT / ROLLBACK) ----
        public void Begin(TokenWriter w)
        {
            lock (this)
            {
                // A BEGIN inside an open transaction does not nest here. SQL Server raises
                // @@TRANCOUNT so that an inner COMMIT only lowers it. Here the first COMMIT or
                // ROLLBACK ends the whole transaction.
                if (!inTran) { Query("BEGIN IMMEDIATE"); inTran = true; tranId++; }
                w.EnvChange(8, BitConverter.GetBytes(tranId), Array.Empty<byte>());
            }
        }

        public void Commit(TokenWriter w)
        {
            lock (this)
            {
                if (!inTran) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                Query("COMMIT"); inTran = false;
                w.EnvChange(9, Array.Empty<byte>(), BitConverter.GetBytes(tranId));
            }
        }

        public void Rollback(TokenWriter w)
        {
            lock (this)
            {
                if (!inTran) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                Query("ROLLBACK"); inTran = false;
                w.EnvChange(10, Array.Empty<byte>(), BitConverter.GetBytes(tranId));
            }
        }

        public void Reset(TokenWriter w)
        {
            lock (this) if (inTran) { Query("ROLLBACK"); inTran = false; }
        }

        // ---- lexer and statement parser ----
        static List<Tok> Lex(string s)
        {
            var r = new List<Tok>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i], n = i + 1 < s.Length ? s[i + 1] : '\0';
                int start = i;
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && n == '-') { while (i < s.Length && s[i] != '\n') i++; continue; }
                if (c == '/' && n == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? s.Length : e + 2; continue; }
                K kind;
                string text;
                if (c == '\'' || ((c == 'N' || c == 'n') && n == '\''))
                {
                    if (c != '\'') i++;
                    var sb = new StringBuilder();
                    for (i++; i < s.Length; i++)
                    {
                        if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') { sb.Append('\''); i++; } else break; }
                        else sb.Append(s[i]);
                    }
                    i++;
                    kind = K.Str; text = sb.ToString();
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    var sb = new StringBuilder();
                    for (i++; i < s.Length; i++)
                    {
                        if (s[i] == close) { if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i++; } else break; }
                        else sb.Append(s[i]);
                    }
                    i++;
                    kind = K.Ident; text = sb.ToString();
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(n)))
                {
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i + 1 < s.Length && (s[i] == 'e' || s[i] == 'E') && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '-' || s[i + 1] == '+') && i + 2 < s.Length && char.IsDigit(s[i + 2]))))
                        for (i += 2; i < s.Length && char.IsDigit(s[i]); i++) { }
                    kind = K.Num; text = s.Substring(start, i - start);
                }
                else if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
                {
                    for (i++; i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '$' || s[i] == '#' || s[i] == '@'); i++) { }
                    kind = c == '@' ? K.Var : K.Word; text = s.Substring(start, i - start);
                }
                else
                {
                    string two = s.Substring(i, Math.Min(2, s.Length - i));
                    text = two is "!=" or "<>" or ">=" or "<=" or "||" ? two : c.ToString();
                    i += text.Length;
                    kind = K.Op;
                }
                r.Add(new Tok { Kind = kind, Text = text });
            }
            return r;
        }

        static List<Node> ParseList(List<Tok> t, ref int i, bool untilEnd)
        {
            var list = new List<Node>();
            while (i < t.Count)
            {
                if (t[i].Op(";")) { i++; continue; }
                if (untilEnd && t[i].Is("END")) { i++; return list; }
                list.Add(ParseOne(t, ref i));
            }
            if (untilEnd) throw new SqlError(102, "Incorrect syntax near the end of the batch: END expected.");
            return list;
        }

        static Node ParseOne(List<Tok> t, ref int i)
        {
            if (t[i].Is("IF"))
            {
                int s = ++i;
                i = ScanEnd(t, i, "IF");
                var n = new Node { Cond = t.GetRange(s, i - s) };
                if (i >= t.Count) throw new SqlError(102, "Incorrect syntax near 'IF'.");
                n.Then = ParseOne(t, ref i);
                while (i < t.Count && t[i].Op(";")) i++;
                if (i < t.Count && t[i].Is("ELSE")) { i++; n.Else = ParseOne(t, ref i); }
                return n;
            }
            if (t[i].Is("BEGIN") && !(i + 1 < t.Count && (t[i + 1].Is("TRAN") || t[i + 1].Is("TRANSACTION"))))
            {
                i++;
                return new Node { Block = ParseList(t, ref i, true) };
            }
            int st = i;
            string head = t[i].Text.ToUpperInvariant();
            if ((head == "CREATE" || head == "ALTER") && i + 1 < t.Count && (t[i + 1].Is("VIEW") || t[i + 1].Is("FUNCTION") || t[i + 1].Is("PROCEDURE") || t[i + 1].Is("PROC") || t[i + 1].Is("TRIGGER")))
                i = t.Count;
            else i = ScanEnd(t, i + 1, head);
            return new Node { T = t.GetRange(st, i - st) };
        }

        // index of the token that starts the next statement (depth 0, outside CASE)
        static int ScanEnd(List<Tok> t, int i, string head)
        {
            int depth = 0, cases = 0;
            bool setSeen = false, selSeen = false;
            for (; i < t.Count; i++)
            {
                var k = t[i];
                if (k.Kind == K.Op)
                {
                    if (k.Text == "(") depth++;
                    else if (k.Text == ")") depth--;
                    else if (k.Text == ";" && depth == 0) return i;
                    continue;
                }
                if (k.Kind != K.Word || depth > 0) continue;
                if (k.Is("CASE")) { cases++; continue; }
                if (k.Is("END") && cases > 0) { cases--; continue; }
                if (cases > 0) continue;
                if (k.Is("VALUES")) selSeen = true;
                if (!Starts.Contains(k.Text)) continue;
                var prev = i > 0 ? t[i - 1] : null;
                if (prev != null && prev.Is("ON") && (k.Is("DELETE") || k.Is("UPDATE"))) continue;
                if (k.Is("SELECT") && prev != null && (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT"))) continue;
                if (k.Is("SELECT") && head == "INSERT" && !selSeen) { selSeen = true; continue; }
                if (k.Is("SET") && head == "UPDATE" && !setSeen) { setSeen = true; continue; }
                return i;
            }
            return t.Count;
        }

        // ---- execution ----
        void Run(Node n, TokenWriter w, bool rpc)
        {
            if (n.Block != null) { foreach (var c in n.Block) Run(c, w, rpc); return; }
            if (n.Cond != null)
            {
                var branch = Convert.ToInt64(Scalar("CASE WHEN " + Tr(n.Cond, 0, n.Cond.Count) + " THEN 1 ELSE 0 END")) == 1 ? n.Then : n.Else;
                if (branch != null) Run(branch, w, rpc);
                return;
            }
            Statement(n.T, w, rpc);
        }

        object Scalar(string expr)
        {
            var r = Query("SELECT " + expr);
            return r.Rows.Count > 0 ? r.Rows[0][0] : null;
        }

        void Statement(List<Tok> t, TokenWriter w, bool rpc)
        {
            var h = t[0];
            byte done = rpc ? (byte)0xFF : (byte)0xFD;
            Tok At(int i) => i < t.Count ? t[i] : new Tok { Kind = K.Op, Text = "" };
            if (h.Is("SET"))
            {
                // Only SET @variable = expression has an effect. Every other SET, such as SET
                // NOCOUNT ON or SET XACT_ABORT ON, is dropped silently, whereas SQL Server applies
                // the option.
                if (At(1).Kind == K.Var && At(2).Op("=")) vars[At(1).Text.Substring(1)] = Scalar(Tr(t, 3, t.Count));
                return;
            }
            if (h.Is("DECLARE"))
            {
                foreach (var (a, b) in Split(t, 1, t.Count))
                {
                    int eq = t.FindIndex(a, b - a, x => x.Op("="));
                    // The declared type is not applied: the variable keeps whatever SQLite returns
                    // for the initializer. For example, DECLARE @n int = '5' holds the text '5',
                    // where SQL Server would convert it to the integer 5.
                    vars[t[a].Text.TrimStart('@')] = eq < 0 ? null : Scalar(Tr(t, eq + 1, b));
                }
                return;
            }
            // PRINT sends no informational message, and CREATE DATABASE creates nothing. A
            // database's file only appears when Open first names it.
            if (h.Is("PRINT") || (h.Is("CREATE") && At(1).Is("DATABASE"))) return;
            if (h.Is("USE"))
            {
                if (inTran) throw new SqlError(226, "USE statement not allowed within multi-statement transaction.");
                var next = engine.Open(At(1).Text);
                conn.Dispose(); conn = next;
                w.EnvChange(1, At(1).Text, database);
                database = At(1).Text;
                return;
            }
            if (h.Is("BEGIN")) { Begin(w); return; }
            if (h.Is("COMMIT")) { Commit(w); return; }
            if (h.Is("ROLLBACK")) { Rollback(w); return; }
            if ((h.Is("EXEC") || h.Is("EXECUTE")) && t.Any(x => x.Text.Equals("sp_columns_managed", StringComparison.OrdinalIgnoreCase)))
            {
                int first = t.FindIndex(x => x.Text.Equals("sp_columns_managed", StringComparison.OrdinalIgnoreCase)) + 1;
                var args = Split(t, first, t.Count).Select(x => "(" + Tr(t, x.Item1, x.Item2) + ")").ToList();
                // The catalog and owner arguments are ignored. The rows carry only the nine
                // columns of SchemaColumns, fewer than sp_columns_managed returns in SQL Server.
                t = Lex("SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE (TABLE_NAME = " + args[2] + " OR " + args[2] + " IS NULL) AND (COLUMN_NAME = " + args[3] + " OR " + args[3] + " IS NULL) ORDER BY TABLE_NAME, ORDINAL_POSITION");
                h = t[0];
            }
            if (h.Is("SELECT") && At(1).Kind == K.Var && At(2).Op("="))
            {
                int from = t.FindIndex(x => x.Is("FROM"));
                var items = Split(t, 1, from < 0 ? t.Count : from);
                var r = Query("SELECT " + string.Join(", ", items.Select(x => Tr(t, x.Item1 + 2, x.Item2))) + " " + (from < 0 ? "" : Tr(t, from, t.Count)));
                foreach (var row in r.Rows)
                    for (int k = 0; k < items.Count; k++) vars[t[items[k].Item1].Text.Substring(1)] = row[k];
                return;
            }
            string text = h.Is("CREATE") && At(1).Is("TABLE") ? CreateTable(t) : Tr(t, 0, t.Count);
            var res = Query(text);
            if (res.Cols != null)
            {
                TdsValue.WriteResult(w, res.Cols, res.Rows);
                w.Done(done, 0x10, 0xC1, res.Rows.Count);
            }
            else if (h.Is("INSERT") || h.Is("UPDATE") || h.Is("DELETE"))
                w.Done(done, 0x10, (ushort)(h.Is("INSERT") ? 0xC3 : h.Is("UPDATE") ? 0xC5 : 0xC4), res.Changes);
            else w.Done(done, 0, 0, 0);
        }

        class Result { public List<Col> Cols; public List<object[]> Rows = new List<object[]>(); public int Changes; }

        Result Query(string text)
        {
            var db = conn.Handle;
            if (raw.sqlite3_prepare_v2(db, text, out sqlite3_stmt st) != raw.SQLITE_OK) throw Error(text);
            using (st)
            {
                for (int k = 1; k <= raw.sqlite3_bind_parameter_count(st); k++)
                {
                    string pn = raw.sqlite3_bind_parameter_name(st, k).utf8_to_string();
                    if (!vars.TryGetValue(pn.Substring(1), out var v)) throw new SqlError(137, "Must declare the scalar variable \"" + pn + "\".");
                    switch (v)
                    {
                        case null: raw.sqlite3_bind_null(st, k); break;
                        case bool b: raw.sqlite3_bind_int64(st, k, b ? 1 : 0); break;
                        case byte or short or int or long: raw.sqlite3_bind_int64(st, k, Convert.ToInt64(v)); break;
                        case float or double or decimal: raw.sqlite3_bind_double(st, k, Convert.ToDouble(v)); break;
                        case DateTime d: raw.sqlite3_bind_text(st, k, d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)); break;
                        case Guid g: raw.sqlite3_bind_text(st, k, g.ToString().ToUpperInvariant()); break;
                        case byte[] bytes: raw.sqlite3_bind_blob(st, k, bytes); break;
                        default: raw.sqlite3_bind_text(st, k, Convert.ToString(v, CultureInfo.InvariantCulture)); break;
                    }
                }
                var r = new Result();
                int cols = raw.sqlite3_column_count(st), rc;
                while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    var row = new object[cols];
                    for (int k = 0; k < cols; k++)
                        row[k] = raw.sqlite3_column_type(st, k) switch
                        {
                            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, k),
                            raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, k),
                            raw.SQLITE_TEXT => raw.sqlite3_column_text(st, k).utf8_to_string(),
                            raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, k).ToArray(),
                            _ => null
                        };
                    r.Rows.Add(row);
                }
                if (rc != raw.SQLITE_DONE) throw Error(text);
                r.Changes = raw.sqlite3_changes(db);
                if (cols > 0)
                    r.Cols = Enumerable.Range(0, cols).Select(k => TdsValue.Describe(raw.sqlite3_column_name(st, k).utf8_to_string(), raw.sqlite3_column_decltype(st, k).utf8_to_string(), r.Rows, k)).ToList();
                return r;
            }
        }

        SqlError Error(string text)
        {
            string m = raw.sqlite3_errmsg(conn.Handle).utf8_to_string();
            Match x;
            if ((x = Regex.Match(m, "^no such (table|view): (?:main\\.)?(.*)")).Success) return new SqlError(208, "Invalid object name '" + x.Groups[2].Value + "'.");
            if ((x = Regex.Match(m, "^no such column: (.*)")).Success) return new SqlError(207, "Invalid column name '" + x.Groups[1].Value + "'.");
            if ((x = Regex.Match(m, "^(UNIQUE|PRIMARY KEY) constraint failed: (.*)")).Success) return new SqlError(2627, "Violation of " + x.Groups[1].Value + " KEY constraint. Cannot insert duplicate key (" + x.Groups[2].Value + ").");
            if ((x = Regex.Match(m, "^NOT NULL constraint failed: (.*)")).Success) return new SqlError(515, "Cannot insert the value NULL into column '" + x.Groups[1].Value + "'; column does not allow nulls. INSERT fails.");
            if ((x = Regex.Match(m, "^table (.*) already exists")).Success) return new SqlError(2714, "There is already an object named '" + x.Groups[1].Value + "' in the database.");
            return new SqlError(102, m + " (SQL: " + text + ")");
        }

        // ---- T-SQL to SQLite ----
        static int Close(List<Tok> t, int open)
        {
            for (int d = 0, i = open; i < t.Count; i++)
                if (t[i].Op("(")) d++;
                else if (t[i].Op(")") && --d == 0) return i;
            throw new SqlError(102, "Incorrect syntax: ')' expected.");
        }

        // comma-separated ranges at depth 0 within [a, b)
        static List<(int, int)> Split(List<Tok> t, int a, int b)
        {
            var r = new List<(int, int)>();
            int d = 0, s = a;
            for (int i = a; i < b; i++)
            {
                if (t[i].Op("(")) d++;
                else if (t[i].Op(")")) d--;
                else if (t[i].Op(",") && d == 0) { r.Add((s, i)); s = i + 1; }
            }
            if (b > s) r.Add((s, b));
            return r;
        }

        // brackets: SQLite never reads them as a string literal, unlike an unmatched "name"
        static string Q(string name) => name.Contains(']') ? "\"" + name.Replace("\"", "\"\"") + "\"" : "[" + name + "]";

        static string Lit(string s)
        {
            if (Regex.IsMatch(s, @"^\d{4}-\d\d-\d\dT\d\d:\d\d(:\d\d(\.\d+)?)?$"))
                s = DateTime.Parse(s, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            return "'" + s.Replace("'", "''") + "'";
        }

        static bool IsDateType(Tok k) => k.Text.StartsWith("date", StringComparison.OrdinalIgnoreCase) || k.Text.Equals("smalldatetime", StringComparison.OrdinalIgnoreCase);

        string Tr(List<Tok> t, int a, int b)
        {
            var sb = new StringBuilder();
            for (int i = a; i < b; i++)
            {
                var k = t[i];
                bool Next(int d, string op) => i + d < b && t[i + d].Op(op);
                if ((k.Kind == K.Word || k.Kind == K.Ident) && k.Text.Equals("dbo", StringComparison.OrdinalIgnoreCase) && Next(1, ".")) { i++; continue; }
                // A '+' becomes string concatenation only next to a string literal, so two
                // character columns joined with + are added as numbers by SQLite, unlike SQL
                // Server. LEN becomes LENGTH, which counts trailing spaces: LEN('ab  ') is 2 in
                // SQL Server and 4 here. NEWID() gives 32 lowercase hex digits without dashes, not
                // SQL Server's dashed uniqueidentifier.
                if (k.Kind == K.Str) sb.Append(Lit(k.Text));
                else if (k.Kind == K.Var) sb.Append(k.Text);
                else if (k.Kind == K.Op && k.Text == "+" && ((i > a && t[i - 1].Kind == K.Str) || (i + 1 < b && t[i + 1].Kind == K.Str))) sb.Append("||");
                else if (k.Kind == K.Ident || k.Kind == K.Word)
                {
                    if (k.Text.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) && Next(1, ".") && i + 2 < b)
                    {
                        string view = t[i + 2].Text.ToUpperInvariant();
                        sb.Append("(" + (view == "TABLES" ? SchemaTables : SchemaColumns).Replace("@@db", Lit(database)) + ") AS " + Q(view));
                        i += 2;
                    }
                    else if (k.Kind == K.Ident) sb.Append(Q(k.Text));
                    else if (k.Is("ISNULL")) sb.Append("IFNULL");
                    else if (k.Is("LEN")) sb.Append("LENGTH");
                    else if (k.Is("GETDATE") && Next(1, "(") && Next(2, ")")) { sb.Append(Now); i += 2; }
                    else if (k.Is("GETUTCDATE") && Next(1, "(") && Next(2, ")")) { sb.Append(UtcNow); i += 2; }
                    else if (k.Is("NEWID") && Next(1, "(") && Next(2, ")")) { sb.Append("lower(hex(randomblob(16)))"); i += 2; }
                    else if (k.Is("CLUSTERED") || k.Is("NONCLUSTERED")) { }
                    else if (k.Is("COLLATE")) i++;
                    else if (k.Is("ON") && i + 1 < b && t[i + 1].Text.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase) && t[i + 1].Kind == K.Ident) i++;
                    else if (k.Is("WITH") && Next(1, "(")) i = Close(t, i + 1);
                    else if (k.Is("MAX") && i > 0 && t[i - 1].Op("(") && i + 1 < t.Count && t[i + 1].Op(")")) sb.Append("-1");
                    else if (k.Is("CONVERT") && Next(1, "("))
                    {
                        int close = Close(t, i + 1);
                        var parts = Split(t, i + 2, close);
                        string expr = Tr(t, parts[1].Item1, parts[1].Item2);
                        // CONVERT to a date type passes the expression through unconverted. The
                        // style argument (the third part) is ignored for every target type, so a
                        // value stored as text or a number stays as it is rather than becoming a
                        // datetime.
                        sb.Append(IsDateType(t[i + 2]) ? "(" + expr + ")" : "CAST(" + expr + " AS " + Tr(t, parts[0].Item1, parts[0].Item2) + ")");
                        i = close;
                    }
                    else if (k.Is("CAST") && Next(1, "("))
                    {
                        int close = Close(t, i + 1);
                        int d = 0, asAt = -1;
                        for (int j = i + 2; j < close && asAt < 0; j++)
                            if (t[j].Op("(")) d++; else if (t[j].Op(")")) d--; else if (d == 0 && t[j].Is("AS")) asAt = j;
                        string expr = Tr(t, i + 2, asAt);
                        // CAST to a date type likewise leaves the expression unconverted.
                        sb.Append(IsDateType(t[asAt + 1]) ? "(" + expr + ")" : "CAST(" + expr + " AS " + Tr(t, asAt + 1, close) + ")");
                        i = close;
                    }
                    else if (k.Is("TOP"))
                    {
                        int j = i + 1, e;
                        string n;
                        if (t[j].Op("(")) { e = Close(t, j); n = Tr(t, j + 1, e); j = e + 1; } else n = t[j++].Text;
                        int d = 0;
                        for (e = j; e < b; e++)
                        {
                            if (t[e].Op("(")) d++;
                            else if (t[e].Op(")") && --d < 0) break;
                            else if (d == 0 && (t[e].Is("UNION") || t[e].Is("EXCEPT") || t[e].Is("INTERSECT"))) break;
                        }
                        // TOP n becomes LIMIT n at the end of the statement. TOP n PERCENT and
                        // WITH TIES are not translated, so such statements do not give SQL
                        // Server's result.
                        sb.Append(Tr(t, j, e) + " LIMIT " + n);
                        i = e - 1;
                    }
                    else sb.Append(k.Text);
                }
                else sb.Append(k.Text);
                sb.Append(' ');
            }
            return sb.ToString();
        }

        // INFORMATION_SCHEMA.TABLES / COLUMNS (what SqlClient's GetSchema reads) from SQLite's catalog
        const string Catalog = "FROM sqlite_master m WHERE m.type IN ('table','view') AND m.name NOT LIKE 'sqlite%'";
        const string SchemaTables = "SELECT @@db AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, CASE m.type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE " + Catalog;
        /// <summary>
        /// This is a subset of SQL Server's INFORMATION_SCHEMA.COLUMNS. TABLE_SCHEMA is always dbo,
        /// and DATA_TYPE is SQLite's declared type cut at its parenthesis, with integer shown as
        /// int.
        /// </summary>
        const string SchemaColumns = "SELECT @@db AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, " +
            "p.dflt_value AS COLUMN_DEFAULT, CASE WHEN p.\"notnull\" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE, " +
            "replace(lower(CASE WHEN instr(p.type, '(') > 0 THEN substr(p.type, 1, instr(p.type, '(') - 1) ELSE p.type END), 'integer', 'int') AS DATA_TYPE, " +
            "CASE WHEN p.type LIKE '%char%(%' OR p.type LIKE '%binary%(%' THEN CAST(substr(p.type, instr(p.type, '(') + 1) AS INTEGER) END AS CHARACTER_MAXIMUM_LENGTH " +
            "FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table','view') AND m.name NOT LIKE 'sqlite%'";

        string CreateTable(List<Tok> t)
        {
            int open = t.FindIndex(x => x.Op("("));
            int close = Close(t, open);
            var defs = Split(t, open + 1, close);
            bool IsConstraint(Tok k) => k.Is("CONSTRAINT") || k.Is("PRIMARY") || k.Is("UNIQUE") || k.Is("FOREIGN") || k.Is("CHECK") || k.Is("INDEX");
            string identity = null;
            foreach (var (a, b) in defs)
                if (!IsConstraint(t[a]) && t.FindIndex(a, b - a, x => x.Is("IDENTITY")) >= 0) identity = t[a].Text;
            var parts = new List<string>();
            foreach (var (a, b) in defs)
            {
                if (IsConstraint(t[a]))
                {
                    int pk = t.FindIndex(a, b - a, x => x.Is("PRIMARY"));
                    if (identity != null && pk >= 0)
                    {
                        int po = t.FindIndex(pk, b - pk, x => x.Op("("));
                        var cols = Split(t, po + 1, Close(t, po));
                        if (cols.Count == 1 && t[cols[0].Item1].Text.Equals(identity, StringComparison.OrdinalIgnoreCase)) continue;
                    }
                    parts.Add(Tr(t, a, b));
                    continue;
                }
                int j = a + 1;
                string type = t[j++].Text.ToLowerInvariant();
                if (j < b && t[j].Op("(")) { int c = Close(t, j); type += "(" + Tr(t, j + 1, c).Replace(" ", "") + ")"; j = c + 1; }
                var rest = new List<Tok>();
                bool ident = t[a].Text == identity;
                for (; j < b; j++)
                {
                    if (ident && t[j].Is("IDENTITY")) { if (j + 1 < b && t[j + 1].Op("(")) j = Close(t, j + 1); continue; }
                    if (ident && t[j].Is("PRIMARY") && j + 1 < b && t[j + 1].Is("KEY")) { j++; continue; }
                    rest.Add(t[j]);
                }
                // IDENTITY(seed, increment) is reduced to AUTOINCREMENT, so numbering starts at 1
                // and steps by 1 whatever the script gives. For example, IDENTITY(1000, 10) still
                // gives the first row 1.
                if (ident) type = "INTEGER PRIMARY KEY AUTOINCREMENT";
                else if (type.Contains("char") || type.Contains("text")) type += " COLLATE NOCASE";
                parts.Add(Q(t[a].Text) + " " + type + " " + Tr(rest, 0, rest.Count));
            }
            return Tr(t, 0, open) + "(" + string.Join(", ", parts) + ")";
        }
    }
}
