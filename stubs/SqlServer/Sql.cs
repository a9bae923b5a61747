// Stand-in for SQL Server (TDS server over SQLite): the T-SQL forms the project uses, translated
// to SQLite, run, and answered as TDS result sets, row counts and errors.
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

static class Sql
{
    public static SqliteConnection Db;
    const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;
    static readonly Regex Param = new(@"'[^']*'|""[^""]*""|\[[^\]]*\]|(@\w+)");

    // Runs a batch; returns the first error (also sent as an ERROR token) or null.
    public static string Run(string text, Dictionary<string, object> p, Tds w, bool rpc)
    {
        byte done = rpc ? (byte)0xFF : (byte)0xFD;
        foreach (string statement in Split(text))
        {
            string sql = Translate(statement);
            if (sql == null) continue;
            int cmd = Regex.Match(sql, @"^\w+").Value.ToUpperInvariant() switch
            {
                "SELECT" => 0xC1, "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0
            };
            try
            {
                using var c = Db.CreateCommand();
                c.CommandText = sql;
                foreach (Match m in Param.Matches(sql))
                {
                    if (!m.Groups[1].Success || c.Parameters.Contains(m.Value)) continue;
                    if (p == null || !p.TryGetValue(m.Value, out var v))
                        throw new InvalidOperationException($"Must declare the scalar variable \"{m.Value}\".");
                    c.Parameters.AddWithValue(m.Value, v ?? DBNull.Value);
                }
                using var r = c.ExecuteReader();
                if (r.FieldCount == 0)
                {
                    w.Done(done, cmd == 0 ? 1 : 0x11, cmd, Math.Max(r.RecordsAffected, 0));
                    continue;
                }
                var names = new string[r.FieldCount];
                var declared = new string[r.FieldCount];
                for (int i = 0; i < names.Length; i++) (names[i], declared[i]) = (r.GetName(i), r.GetDataTypeName(i).ToUpperInvariant());
                var rows = new List<object[]>();
                while (r.Read())
                {
                    var row = new object[names.Length];
                    r.GetValues(row);
                    rows.Add(row);
                }
                var kinds = names.Select((_, i) => Kind(declared[i], rows.Select(row => row[i]))).ToArray();
                w.Columns(names, kinds);
                foreach (var row in rows) w.Row(row, kinds);
                w.Done(done, 0x11, cmd, cmd == 0xC1 ? rows.Count : Math.Max(r.RecordsAffected, rows.Count));
            }
            catch (Exception e)
            {
                // SQLite's own message text goes out under number 50000 and other failures under
                // 137, not under SQL Server's numbers, such as 2627 for a duplicate key.
                w.Error(e.Message, e is SqliteException ? 50000 : 137);
                w.Done(rpc ? (byte)0xFE : (byte)0xFD, 2, 0, 0);
                return e.Message;
            }
        }
        w.Done(rpc ? (byte)0xFE : (byte)0xFD, 0, 0, 0);
        return null;
    }

    // Declared column types (decltype) first; expression columns by their values.
    static char Kind(string declared, IEnumerable<object> values)
    {
        if (declared.Contains("CHAR") || declared.Contains("TEXT")) return 's';
        if (declared.Contains("BIT")) return 'b';
        if (declared.Contains("DATE")) return 'd';
        if (declared.Contains("FLOA") || declared.Contains("REAL") || declared.Contains("DOUB") || declared.Contains("DEC") || declared.Contains("NUM")) return 'f';
        if (declared.Contains("INT")) return values.Any(v => v is long n && (n < int.MinValue || n > int.MaxValue)) ? 'l' : 'i';
        if (values.Any(v => v is string || v is byte[])) return 's';
        if (values.Any(v => v is double)) return 'f';
        return values.Any(v => v is long) ? Kind("INT", values) : 's';
    }

    // Statements split at ';' outside quotes and brackets; comments dropped.
    static List<string> Split(string s)
    {
        var list = new List<string>();
        var sb = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i], next = i + 1 < s.Length ? s[i + 1] : '\0';
            if (c == '\'' || c == '"' || c == '[')
            {
                int j = s.IndexOf(c == '[' ? ']' : c, i + 1);
                if (j < 0) j = s.Length - 1;
                sb.Append(s, i, j - i + 1);
                i = j;
            }
            else if (c == '-' && next == '-') i = s.IndexOf('\n', i) is int j && j >= 0 ? j - 1 : s.Length;
            else if (c == '/' && next == '*') i = s.IndexOf("*/", i + 2) is int j && j >= 0 ? j + 1 : s.Length;
            else if (c == ';') { list.Add(sb.ToString().Trim()); sb.Clear(); }
            else sb.Append(c);
        }
        list.Add(sb.ToString().Trim());
        return list.Where(x => x.Length > 0).ToList();
    }

    // T-SQL to SQLite; null for statements with nothing to do here (USE, SET, CREATE DATABASE).
    static string Translate(string s)
    {
        // SET statements are dropped, so options like SET NOCOUNT ON change nothing here, unlike
        // on SQL Server.
        if (Regex.IsMatch(s, @"^(USE|SET|CREATE\s+DATABASE|IF\s+DB_ID)\b", I)) return null;
        s = Regex.Replace(s, @"(\[palmscale\]\.|\bpalmscale\.)?(\[dbo\]\.|\bdbo\.)", "", I);
        s = Regex.Replace(s, @"\bAS\s+'([^']*)'", "AS \"$1\"", I);
        s = Regex.Replace(s, @"\bN'", "'");
        s = Regex.Replace(s, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY", "last_insert_rowid()", I);
        s = Regex.Replace(s, @"\bGETDATE\s*\(\s*\)", "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))", I);
        var output = Regex.Match(s, @"\bOUTPUT\s+INSERTED\.(\[?\w+\]?)", I);
        if (output.Success) s = s.Remove(output.Index, output.Length) + " RETURNING " + output.Groups[1].Value;
        if (Regex.IsMatch(s, @"^CREATE\s+TABLE\b", I))
        {
            s = Regex.Replace(s, @"\bINT\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
            // VARCHAR lengths are dropped, so longer text is stored whole, where SQL Server
            // refuses it as string or binary data that would be truncated.
            s = Regex.Replace(s, @"\bN?VARCHAR\s*\(\s*(\d+|MAX)\s*\)", "NVARCHAR COLLATE NOCASE", I);
            // Values that SQL Server could not convert to the column's type are refused.
            s = Regex.Replace(s, @"(\[\w+\])\s+(INT|BIT|FLOAT)\b", m => m.Value + $" CHECK(typeof({m.Groups[1].Value}) IN ('integer', 'null'"
                + (m.Groups[2].Value.ToUpperInvariant() == "FLOAT" ? ", 'real'))" : "))"), I);
        }
        return s;
    }
}
