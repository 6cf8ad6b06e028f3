// Stand-in for Microsoft SQL Server, the database server WProcDocs reaches with System.Data.SqlClient.
// It listens on 127.0.0.1 and speaks the part of TDS 7.4 that the client uses (prelogin without
// encryption, SQL login, SQL batches, sp_executesql RPCs, transaction begin/commit/rollback, rows, row
// counts, output parameters, errors), running every statement on one SQLite file and turning the T-SQL
// of the program's statements into SQLite.
// Differences from SQL Server: logins are not checked and the catalog name is ignored; one SQLite
// connection serves all clients and runs one statement at a time; a client's transaction is a SQLite
// transaction on it, so a second BEGIN waits until the first transaction ends, while the statements of
// other clients meanwhile run inside the open transaction (they are committed or rolled back with it).
// Usage: SqlServer --port N --db FILE [--script SCHEMA.sql]   (the script runs when FILE is new)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;
using SQLitePCL;

/// <summary>
/// Each connection gets its own thread that reads whole TDS messages. SQL batches and sp_executesql
/// calls both reach Run under the lock L, which runs them statement by statement on the single
/// SQLite handle and writes tokens into a Tds buffer that Send cuts into packets. Unlike SQL
/// Server, T-SQL is only rewritten by a few regular expressions in Translate, and result column
/// types are guessed in Kind instead of being taken from the query.
/// </summary>
class Param { public string Name; public byte Type; public int Len; public bool Out; public object Value; public int Ord; }

class Tds
{
    public MemoryStream M = new MemoryStream();
    long lastDone = -1;
    public Tds B(params byte[] b) { M.Write(b, 0, b.Length); return this; }
    public Tds U16(int v) => B((byte)v, (byte)(v >> 8));
    public Tds I32(int v) => B(BitConverter.GetBytes(v));
    public Tds I64(long v) => B(BitConverter.GetBytes(v));
    public Tds BVar(string s) { B((byte)s.Length); return B(Encoding.Unicode.GetBytes(s)); }
    public Tds Done(byte tok, int status, int cmd, long count)
    {
        lastDone = M.Position + 1;
        return B(tok).U16(status).U16(cmd).I64(count);
    }
    public void EndBatch() { if (lastDone < 0) Done(0xFD, 0, 0, 0); else M.GetBuffer()[lastDone] &= 0xFE; }
    public Tds Env(byte type, byte[] nw, byte[] old)
    {
        B(0xE3).U16(3 + nw.Length + old.Length).B(type).B((byte)nw.Length).B(nw).B((byte)old.Length);
        return B(old);
    }
    public Tds EnvS(byte type, string nw, string old) => B(0xE3).U16(3 + 2 * (nw.Length + old.Length)).B(type).BVar(nw).BVar(old);
    public Tds Error(int number, string msg)
    {
        string srv = "SqlServer";
        B(0xAA).U16(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + srv.Length * 2 + 1 + 4).I32(number).B(1, 16);
        U16(msg.Length).B(Encoding.Unicode.GetBytes(msg)).BVar(srv).BVar("");
        return I32(1);
    }
    // Column/parameter kinds: 4/8 INTN, b BITN, m MONEYN, f FLTN, d DATETIMN, s NVARCHAR(4000), S NVARCHAR(max), x VARBINARY(max)
    public Tds TypeInfo(char k)
    {
        switch (k)
        {
            case '4': return B(0x26, 4);
            case '8': return B(0x26, 8);
            case 'b': return B(0x68, 1);
            case 'm': return B(0x6E, 8);
            case 'f': return B(0x6D, 8);
            case 'd': return B(0x6F, 8);
            case 'x': return B(0xA5, 0xFF, 0xFF);
            default: return B(0xE7).U16(k == 's' ? 8000 : 0xFFFF).B(0x09, 0x04, 0xD0, 0x00, 0x34);
        }
    }
    public Tds Value(char k, object v)
    {
        var inv = CultureInfo.InvariantCulture;
        if (k == 'd' && v != null)
            v = DateTime.TryParse(Convert.ToString(v, inv), inv, DateTimeStyles.None, out DateTime dt) ? dt : null;
        if (v == null) return k == 's' ? U16(0xFFFF) : k == 'S' || k == 'x' ? I64(-1) : B(0);
        switch (k)
        {
            case '4': return B(4).I32(Convert.ToInt32(v, inv));
            case '8': return B(8).I64(Convert.ToInt64(v, inv));
            case 'b': return B(1, (byte)(Convert.ToInt64(v, inv) != 0 ? 1 : 0));
            case 'f': return B(8).B(BitConverter.GetBytes(Convert.ToDouble(v, inv)));
            case 'm':
                long c = (long)Math.Round(Convert.ToDecimal(v, inv) * 10000);
                return B(8).I32((int)(c >> 32)).I32((int)c);
            case 'd':
                var t = (DateTime)v;
                return B(8).I32((t.Date - new DateTime(1900, 1, 1)).Days).I32((int)Math.Round(t.TimeOfDay.TotalMilliseconds * 0.3));
        }
        byte[] b = k == 'x' ? (v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, inv)))
            : Encoding.Unicode.GetBytes(v is byte[] bb ? Convert.ToBase64String(bb) : Convert.ToString(v, inv));
        if (k == 's') return U16(b.Length).B(b);
        I64(b.Length);
        if (b.Length > 0) I32(b.Length).B(b);
        return I32(0);
    }
}

static class Program
{
    public static readonly object L = new object();
    static sqlite3 db;
    static Client owner;
    static int ext;
    public static readonly Encoding Cp;
    const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;

    static Program() { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); Cp = Encoding.GetEncoding(1252); }

    static int Main(string[] a)
    {
        string Arg(string n) { int i = Array.IndexOf(a, n); return i >= 0 && i + 1 < a.Length ? a[i + 1] : null; }
        string port = Arg("--port"), file = Arg("--db"), script = Arg("--script");
        bool nova = !File.Exists(file);
        var conn = new SqliteConnection("Data Source=" + file);
        conn.Open();
        db = conn.Handle;
        if (nova && script != null)
        {
            string err;
            lock (L) err = Run(File.ReadAllText(script), null, new Tds(), 0xFD);
            if (err != null) { Console.Error.WriteLine(err); return 1; }
        }
        var l = new TcpListener(IPAddress.Loopback, int.Parse(port));
        l.Start();
        Console.WriteLine("listening on 127.0.0.1:" + port);
        Console.Out.Flush();
        while (true)
        {
            var tc = l.AcceptTcpClient();
            tc.NoDelay = true;
            var c = new Client { S = tc.GetStream() };
            new Thread(c.Serve) { IsBackground = true }.Start();
        }
    }

    // ---- transactions ----
    public static void Begin(Client c)
    {
        lock (L)
        {
            while (owner != null) Monitor.Wait(L);
            Exec("BEGIN");
            owner = c;
        }
    }

    public static bool End(Client c, bool commit)
    {
        lock (L)
        {
            if (owner != c) return false;
            Exec(commit ? "COMMIT" : "ROLLBACK");
            owner = null;
            Monitor.PulseAll(L);
            return true;
        }
    }

    static void Exec(string sql) => Step(sql, null, out _, out _, out _);

    // ---- T-SQL -> SQLite ----
    static string Translate(string s)
    {
        // last_insert_rowid() belongs to the one shared SQLite connection, so it gives the last
        // insert made by any client, whereas @@identity in SQL Server is kept per session.
        s = Regex.Replace(s, @"@@identity", "last_insert_rowid()", I);
        s = Regex.Replace(s, @"\bisnull\s*\(", "ifnull(", I);
        if (Regex.IsMatch(s, @"^\s*create\s+table", I))
        {
            s = Regex.Replace(s, @"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)\s+primary\s+key", "integer primary key autoincrement", I);
            // Only varchar and text columns get case-insensitive comparison; nvarchar columns
            // compare case-sensitively in SQLite, unlike under SQL Server's usual case-insensitive
            // collations.
            s = Regex.Replace(s, @"\b(varchar|text)\b(\s*\(\s*\d+\s*\))?", "$0 collate nocase", I);
        }
        return s;
    }

    // Runs a batch (statements split on ';' outside quotes); writes the replies into w, using tok for
    // each statement's DONE. Returns an error text, or null. Call with L held.
    public static string Run(string sql, List<Param> ps, Tds w, byte tok)
    {
        var lits = new List<string>();
        string masked = Regex.Replace(sql, @"'(?:[^']|'')*'", m => { lits.Add(m.Value); return "\u0001" + (lits.Count - 1) + "\u0001"; });
        masked = Regex.Replace(masked, @"--[^\n]*|/\*.*?\*/", " ", I);
        string Unmask(string s) => Regex.Replace(s, @"\u0001(\d+)\u0001", m => lits[int.Parse(m.Groups[1].Value)]);
        Func<string, object> val = n => ps?.FirstOrDefault(p => string.Equals(p.Name, n, StringComparison.OrdinalIgnoreCase))?.Value;
        foreach (string part in masked.Split(';'))
        {
            if (part.Trim().Length == 0) continue;
            string s = Translate(part);
            var asg = Regex.Match(s, @"^\s*select\s+(@\w+)\s*=\s*(.*)$", I);
            if (asg.Success) s = "select " + asg.Groups[2].Value;
            string err = Step(Unmask(s), val, out var rows, out var decl, out var names);
            // Unique and primary key violations (SQLite extended codes 2067 and 1555) both become
            // error 2601; SQL Server reports a PRIMARY KEY or UNIQUE constraint violation as 2627
            // instead.
            if (err != null && (ext == 2067 || ext == 1555)) return Dup(part, Unmask, val, err, w);
            // Any other SQLite failure is sent as number 50000 with SQLite's own text, where SQL
            // Server gives each error its own number and message.
            if (err != null) { w.Error(50000, err); return err; }
            string verb = Regex.Match(s, @"^\s*(\w+)").Groups[1].Value.ToLowerInvariant();
            int cmd = verb == "insert" ? 0xC3 : verb == "update" ? 0xC5 : verb == "delete" ? 0xC4 : 0;
            if (asg.Success)
            {
                var p = ps?.FirstOrDefault(x => string.Equals(x.Name, asg.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
                if (p != null && rows.Count > 0) p.Value = rows[0][0];
                w.Done(tok, 1, 0xC1, 0);
            }
            else if (names.Length > 0)
            {
                var kinds = new char[names.Length];
                w.B(0x81).U16(names.Length);
                for (int i = 0; i < names.Length; i++)
                {
                    kinds[i] = Kind(decl[i], rows, i);
                    w.I32(0).U16(1).TypeInfo(kinds[i]).BVar(names[i]);
                }
                foreach (var r in rows)
                {
                    w.B(0xD1);
                    for (int i = 0; i < r.Length; i++) w.Value(kinds[i], r[i]);
                }
                w.Done(tok, 0x11, 0xC1, rows.Count);
            }
            else if (cmd != 0) w.Done(tok, 0x11, cmd, raw.sqlite3_changes(db));
            else w.Done(tok, 1, 0, 0);
        }
        return null;
    }

    // Prepares and runs one SQLite statement; returns null or SQLite's error text (its extended code in ext).
    static string Step(string sql, Func<string, object> val, out List<object[]> rows, out string[] decl, out string[] names)
    {
        rows = new List<object[]>(); decl = names = new string[0]; ext = 0;
        if (raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt st) != 0) return raw.sqlite3_errmsg(db).utf8_to_string();
        try
        {
            for (int i = 1; i <= raw.sqlite3_bind_parameter_count(st); i++)
            {
                object v = val?.Invoke(raw.sqlite3_bind_parameter_name(st, i).utf8_to_string());
                if (v is long l) raw.sqlite3_bind_int64(st, i, l);
                else if (v is double d) raw.sqlite3_bind_double(st, i, d);
                else if (v is string s) raw.sqlite3_bind_text(st, i, s);
                else if (v is byte[] b) raw.sqlite3_bind_blob(st, i, b);
                else raw.sqlite3_bind_null(st, i);
            }
            int n = raw.sqlite3_column_count(st);
            decl = new string[n]; names = new string[n];
            for (int i = 0; i < n; i++)
            {
                decl[i] = raw.sqlite3_column_decltype(st, i).utf8_to_string();
                names[i] = raw.sqlite3_column_name(st, i).utf8_to_string();
            }
            int rc;
            while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
            {
                var r = new object[n];
                for (int i = 0; i < n; i++)
                    switch (raw.sqlite3_column_type(st, i))
                    {
                        case raw.SQLITE_INTEGER: r[i] = raw.sqlite3_column_int64(st, i); break;
                        case raw.SQLITE_FLOAT: r[i] = raw.sqlite3_column_double(st, i); break;
                        case raw.SQLITE_TEXT: r[i] = raw.sqlite3_column_text(st, i).utf8_to_string(); break;
                        case raw.SQLITE_BLOB: r[i] = raw.sqlite3_column_blob(st, i).ToArray(); break;
                    }
                rows.Add(r);
            }
            if (rc == raw.SQLITE_DONE) return null;
            ext = raw.sqlite3_extended_errcode(db);
            return raw.sqlite3_errmsg(db).utf8_to_string();
        }
        finally { raw.sqlite3_finalize(st); }
    }

    // SQL Server's message for a unique index violation: finds the index and the duplicate values
    // from the INSERT ... VALUES or UPDATE ... SET of the failing statement.
    static string Dup(string masked, Func<string, string> unmask, Func<string, object> val, string err, Tds w)
    {
        var cols = err.Substring(err.IndexOf(':') + 1).Split(',').Select(c => c.Trim().Split('.')).ToList();
        string table = cols[0][0], cs = string.Join(", ", cols.Select(c => c[1]));
        Step("select il.name from pragma_index_list(@t) il where il.\"unique\" and (select group_concat(name, ', ') from pragma_index_info(il.name)) = @c",
            n => n == "@t" ? table : cs, out var idx, out _, out _);
        var ex = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var m = Regex.Match(masked, @"^\s*insert\s+into\s+[^(]+\(([^)]*)\)\s*values\s*\((.*)\)\s*$", I);
        if (m.Success)
        {
            var c = m.Groups[1].Value.Split(',');
            var v = SplitTop(m.Groups[2].Value);
            for (int i = 0; i < c.Length && i < v.Count; i++) ex[c[i].Trim().Trim('[', ']')] = v[i];
        }
        m = Regex.Match(masked, @"^\s*update\s+\S+\s+set\s+(.*?)(\swhere\s.*)?$", I);
        if (m.Success)
            foreach (string a in SplitTop(m.Groups[1].Value)) ex[a.Substring(0, a.IndexOf('=')).Trim()] = a.Substring(a.IndexOf('=') + 1);
        Step(unmask(Translate("select " + string.Join(",", cols.Select(c => ex.TryGetValue(c[1], out string e) ? e : "null")))), val, out var vals, out _, out _);
        string dv = vals.Count == 0 ? "" : string.Join(", ", vals[0].Select(v => v == null ? "<NULL>" : Convert.ToString(v, CultureInfo.InvariantCulture)));
        string msg = $"Cannot insert duplicate key row in object 'dbo.{table}' with unique index '{(idx.Count > 0 ? idx[0][0] : "")}'. The duplicate key value is ({dv}).";
        w.Error(2601, msg);
        return msg;
    }

    static List<string> SplitTop(string s)
    {
        var r = new List<string>();
        int depth = 0, start = 0;
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == '(') depth++;
            else if (s[i] == ')') depth--;
            else if (s[i] == ',' && depth == 0) { r.Add(s.Substring(start, i - start)); start = i + 1; }
        }
        r.Add(s.Substring(start));
        return r;
    }

    /// <summary>
    /// The type comes from SQLite's declared type or, for expressions, from the returned values.
    /// For example, a computed integer column is INT when every value fits in 32 bits and BIGINT
    /// otherwise, so the same query can change type between calls, while SQL Server fixes it from
    /// the query.
    /// </summary>
    static char Kind(string d, List<object[]> rows, int i)
    {
        d = d?.ToLowerInvariant();
        var vals = rows.Select(r => r[i]).Where(v => v != null).ToList();
        bool fits = vals.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue);
        if (d == null)
        {
            if (vals.All(v => v is long)) return fits ? '4' : '8';
            if (vals.All(v => v is long || v is double)) return 'f';
            if (vals.Any(v => v is byte[])) return 'x';
        }
        else if (d.StartsWith("bigint")) return '8';
        else if (d.Contains("int")) return fits ? '4' : '8';
        else if (d == "bit") return 'b';
        else if (d.Contains("money")) return 'm';
        else if (d.StartsWith("float") || d.StartsWith("real") || d.StartsWith("double")) return 'f';
        else if (d.Contains("date")) return 'd';
        else if (d.Contains("image") || d.Contains("binary") || d.Contains("blob")) return 'x';
        return vals.All(v => Convert.ToString(v, CultureInfo.InvariantCulture).Length <= 4000) ? 's' : 'S';
    }
}

// One client connection: reads TDS messages and answers them.
class Client
{
    public NetworkStream S;
    byte[] p;
    int pos;
    long tran;
    static long lastTran;

    public void Serve()
    {
        try
        {
            while (true)
            {
                int type = 0, status = 0;
                var msg = new MemoryStream();
                var h = new byte[8];
                do
                {
                    S.ReadExactly(h, 0, 8);
                    if (msg.Length == 0) { type = h[0]; status = h[1]; }
                    var body = new byte[(h[2] << 8 | h[3]) - 8];
                    S.ReadExactly(body, 0, body.Length);
                    msg.Write(body, 0, body.Length);
                } while ((h[1] & 1) == 0);
                p = msg.ToArray(); pos = 0;
                // Reset connection (a pooled connection taken again), unless it keeps the transaction.
                if ((status & 0x08) != 0 && (status & 0x10) == 0 && Program.End(this, false)) tran = 0;
                var w = new Tds();
                try { Handle(type, w); }
                catch (Exception e) { w = new Tds(); w.Error(50000, e.Message).Done(0xFD, 2, 0, 0); }
                Send(w.M.ToArray());
            }
        }
        catch (Exception) { }
        finally { Program.End(this, false); S.Close(); }
    }

    void Send(byte[] b)
    {
        var m = new MemoryStream();
        byte id = 1;
        for (int o = 0; o < b.Length || o == 0; o += 4088)
        {
            int n = Math.Min(4088, b.Length - o);
            m.Write(new byte[] { 4, (byte)(o + n >= b.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 });
            m.Write(b, o, n);
            if (n == 0) break;
        }
        S.Write(m.GetBuffer(), 0, (int)m.Length);
    }

    int U8() => p[pos++];
    int U16() { pos += 2; return p[pos - 2] | p[pos - 1] << 8; }
    int I32() { pos += 4; return BitConverter.ToInt32(p, pos - 4); }
    long I64() { pos += 8; return BitConverter.ToInt64(p, pos - 8); }
    byte[] Take(int n) { pos += n; return p.AsSpan(pos - n, n).ToArray(); }
    string Str(int chars) => Encoding.Unicode.GetString(Take(chars * 2));

    byte[] Plp()
    {
        long total = I64();
        if (total == -1) return null;
        var m = new MemoryStream();
        for (int n; (n = I32()) != 0;) m.Write(Take(n));
        return m.ToArray();
    }

    void Handle(int type, Tds w)
    {
        switch (type)
        {
            case 0x12: // PRELOGIN: version, encryption not supported, instance, thread id, MARS off
                w.B(0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF);
                w.B(16, 0, 0, 0, 0, 0, 2, 0, 0);
                return;
            case 0x10: // LOGIN7
                pos = 68;
                int ib = U16(), cch = U16();
                pos = ib;
                string dbname = cch > 0 ? Str(cch) : "master";
                // The packet size is always answered as 4096 whatever the client asked for, while
                // SQL Server answers with the size it accepts.
                w.EnvS(1, dbname, "master").Env(7, new byte[] { 9, 4, 0xD0, 0, 0x34 }, new byte[0]).EnvS(4, "4096", "4096");
                string prog = "Microsoft SQL Server";
                w.B(0xAD).U16(1 + 4 + 1 + 2 * prog.Length + 4).B(1, 0x74, 0, 0, 4).BVar(prog).B(16, 0, 0, 0);
                w.Done(0xFD, 0, 0, 0);
                return;
            case 0x01: // SQL batch
                pos = I32();
                string sql = Str((p.Length - pos) / 2);
                string e1;
                lock (Program.L) e1 = Program.Run(sql, null, w, 0xFD);
                if (e1 != null) w.Done(0xFD, 2, 0, 0); else w.EndBatch();
                return;
            case 0x03: Rpc(w); return;
            case 0x0E: // transaction manager request
                pos = I32();
                int req = U16();
                if (req == 5)
                {
                    Program.Begin(this);
                    tran = Interlocked.Increment(ref lastTran);
                    w.Env(8, BitConverter.GetBytes(tran), new byte[0]);
                }
                else if (Program.End(this, req == 7))
                {
                    w.Env((byte)(req == 7 ? 9 : 10), new byte[0], BitConverter.GetBytes(tran));
                    tran = 0;
                }
                else w.Error(3902, "The " + (req == 7 ? "COMMIT" : "ROLLBACK") + " TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                w.Done(0xFD, 0, 0, 0);
                return;
            case 0x06: w.Done(0xFD, 0x20, 0, 0); return; // attention
            default: throw new Exception("TDS message type " + type + " not supported");
        }
    }

    void Rpc(Tds w)
    {
        pos = I32();
        int nl = U16();
        // Only sp_executesql is run, by procedure id 10 or by name; SQL Server runs any stored
        // procedure.
        if (nl == 0xFFFF) { if (U16() != 10) throw new Exception("only sp_executesql is supported"); }
        else if (!Str(nl).Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) throw new Exception("only sp_executesql is supported");
        U16();
        var ps = new List<Param>();
        while (pos < p.Length && p[pos] != 0x80) ps.Add(ReadParam(ps.Count));
        string sql = (string)ps[0].Value;
        string err;
        lock (Program.L) err = Program.Run(sql, ps.Skip(2).ToList(), w, 0xFF);
        if (err != null) { w.Done(0xFE, 2, 0, 0); return; }
        w.B(0x79).I32(0);
        foreach (var x in ps.Where(x => x.Out))
        {
            char k = x.Type == 0x26 ? (x.Len == 8 ? '8' : '4') : x.Type == 0x68 ? 'b' : x.Type == 0x6E ? 'm' : x.Type == 0x6F ? 'd'
                : x.Type == 0xA5 || x.Type == 0x22 ? 'x' : 'S';
            w.B(0xAC).U16(x.Ord).BVar(x.Name).B(1).I32(0).U16(1).TypeInfo(k).Value(k, x.Value);
        }
        w.Done(0xFE, 0, 0, 0);
    }

    Param ReadParam(int ord)
    {
        var x = new Param { Ord = ord, Name = Str(U8()), Out = (U8() & 1) != 0, Type = (byte)U8() };
        byte[] v;
        switch (x.Type)
        {
            case 0x26: case 0x68: case 0x6E: case 0x6F: // INTN BITN MONEYN DATETIMN
                x.Len = U8();
                v = Take(U8());
                if (v.Length == 0) return x;
                if (x.Type == 0x26) x.Value = v.Length == 4 ? BitConverter.ToInt32(v) : BitConverter.ToInt64(v);
                else if (x.Type == 0x68) x.Value = v[0] != 0 ? 1L : 0L;
                else if (x.Type == 0x6E) x.Value = (double)(((long)BitConverter.ToInt32(v) << 32 | BitConverter.ToUInt32(v, 4)) / 10000m);
                else
                {
                    var d = new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(v, 4) / 0.3));
                    x.Value = d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                }
                return x;
            case 0xA7: case 0xE7: case 0xA5: // VARCHAR NVARCHAR VARBINARY
                x.Len = U16();
                if (x.Type != 0xA5) Take(5);
                if (x.Len == 0xFFFF) v = Plp();
                else { int n = U16(); v = n == 0xFFFF ? null : Take(n); }
                break;
            case 0x23: case 0x22: // TEXT IMAGE
                x.Len = I32();
                if (x.Type != 0x22) Take(5);
                int len = I32();
                v = len == -1 ? null : Take(len);
                break;
            default: throw new Exception("parameter type 0x" + x.Type.ToString("X2") + " not supported");
        }
        if (v != null)
            x.Value = x.Type == 0xA5 || x.Type == 0x22 ? v
                : x.Type == 0xE7 ? Encoding.Unicode.GetString(v) : (object)Program.Cp.GetString(v);
        return x;
    }
}
