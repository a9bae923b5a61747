// Stand-in for SQL Server (TDS server over SQLite): TDS tokens written to the client, packets,
// and the typed RPC parameters read from it.
using System.Globalization;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;

sealed class Tds
{
    const int PacketSize = 4096;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    static readonly DateTime Epoch = new(1900, 1, 1);
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    readonly MemoryStream ms = new();
    readonly BinaryWriter w;

    public Tds() => w = new BinaryWriter(ms);

    public void B(params byte[] b) => w.Write(b);
    void U16(int v) => w.Write((ushort)v);
    void Chars(string s) => w.Write(Encoding.Unicode.GetBytes(s));
    void BVar(string s) { w.Write((byte)s.Length); Chars(s); }

    public void Prelogin() => B(0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF,
        15, 0, 0x07, 0xD0, 0, 0, /* ENCRYPT_NOT_SUP */ 2, 0, 0);

    public void Login()
    {
        // The database is always named palmscale, whatever the login asked for, where SQL Server
        // opens the requested database or refuses the login.
        Env(1, "palmscale", "master");
        B(0xE3, 8, 0, 7, 5); B(Collation); B(0);
        const string prog = "Microsoft SQL Server";
        w.Write((byte)0xAD); U16(10 + 2 * prog.Length); B(1, 0x74, 0, 0, 4); BVar(prog); B(15, 0, 0x07, 0xD0);
        Env(4, PacketSize.ToString(), PacketSize.ToString());
        Done(0xFD, 0, 0, 0);
    }

    void Env(byte type, string now, string old)
    {
        w.Write((byte)0xE3); U16(3 + 2 * (now.Length + old.Length)); w.Write(type); BVar(now); BVar(old);
    }

    public void Done(byte token, int status, int cmd, long count)
    {
        w.Write(token); U16(status); U16(cmd); w.Write(count);
    }

    public void Error(string msg, int number = 50000)
    {
        const string server = "palmscale";
        w.Write((byte)0xAA); U16(14 + 2 * (msg.Length + server.Length));
        w.Write(number); B(1, 16); U16(msg.Length); Chars(msg); BVar(server); B(0); w.Write(1);
    }

    // Column kinds: i int, l bigint, f float, b bit, d datetime, s nvarchar(max).
    public void Columns(string[] names, char[] kinds)
    {
        w.Write((byte)0x81); U16(names.Length);
        for (int i = 0; i < names.Length; i++)
        {
            w.Write(0); U16(1); // user type, nullable
            switch (kinds[i])
            {
                case 'i': B(0x26, 4); break;
                case 'l': B(0x26, 8); break;
                case 'f': B(0x6D, 8); break;
                case 'b': B(0x68, 1); break;
                case 'd': B(0x6F, 8); break;
                default: B(0xE7, 0xFF, 0xFF); B(Collation); break;
            }
            BVar(names[i]);
        }
    }

    public void Row(object[] row, char[] kinds)
    {
        w.Write((byte)0xD1);
        for (int i = 0; i < row.Length; i++)
        {
            object v = row[i] is DBNull ? null : row[i];
            switch (kinds[i])
            {
                case 'i': v = Conv(v, x => Convert.ToInt32(x, Inv)); if (v == null) B(0); else { B(4); w.Write((int)v); } break;
                case 'l': v = Conv(v, x => Convert.ToInt64(x, Inv)); if (v == null) B(0); else { B(8); w.Write((long)v); } break;
                case 'f': v = Conv(v, x => Convert.ToDouble(x, Inv)); if (v == null) B(0); else { B(8); w.Write((double)v); } break;
                case 'b': v = Conv(v, x => Convert.ToDouble(x, Inv) != 0); if (v == null) B(0); else B(1, (byte)((bool)v ? 1 : 0)); break;
                case 'd':
                    if (v is not string t || !DateTime.TryParse(t, Inv, DateTimeStyles.None, out var dt)) { B(0); break; }
                    B(8); w.Write((dt.Date - Epoch).Days); w.Write((uint)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                default:
                    if (v == null) { w.Write(ulong.MaxValue); break; }
                    byte[] b = Encoding.Unicode.GetBytes(Convert.ToString(v, Inv));
                    w.Write((long)b.Length);
                    if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                    w.Write(0);
                    break;
            }
        }
    }

    static object Conv(object v, Func<object, object> f)
    {
        try { return v == null ? null : f(v); }
        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { return null; }
    }

    // Sends what was written as a reply message, in packets of PacketSize.
    public void Send(Stream s)
    {
        byte[] d = ms.ToArray();
        int off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(PacketSize - 8, d.Length - off);
            s.Write(new byte[] { 4, (byte)(off + n >= d.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 });
            s.Write(d, off, n);
            off += n;
        } while (off < d.Length);
        ms.SetLength(0);
    }

    // One RPC parameter: name, status, TYPE_INFO and value. Values come out as SQLite binds them:
    // long, double, string (date/time as "yyyy-MM-dd HH:mm:ss.fff") or null.
    public static (string, object) Param(BinaryReader r)
    {
        string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
        r.ReadByte();
        byte type = r.ReadByte();
        switch (type)
        {
            case 0x26: // INTN
                r.ReadByte();
                return (name, r.ReadByte() switch { 0 => null, 1 => (long)r.ReadByte(), 2 => (long)r.ReadInt16(), 4 => (long)r.ReadInt32(), _ => r.ReadInt64() });
            case 0x6D: // FLTN
                r.ReadByte();
                return (name, r.ReadByte() switch { 0 => null, 4 => (double)r.ReadSingle(), _ => r.ReadDouble() });
            case 0x68: // BITN
                r.ReadByte();
                return (name, r.ReadByte() == 0 ? null : r.ReadByte() != 0 ? 1L : 0L);
            case 0x6A: case 0x6C: // DECIMALN, NUMERICN
            {
                r.ReadBytes(2);
                int scale = r.ReadByte(), n = r.ReadByte();
                if (n == 0) return (name, null);
                int sign = r.ReadByte() == 0 ? -1 : 1;
                // Decimal and numeric parameters become doubles, so digits beyond double precision
                // are lost, where SQL Server keeps the exact value.
                return (name, sign * (double)new BigInteger(r.ReadBytes(n - 1), isUnsigned: true) / Math.Pow(10, scale));
            }
            case 0x6F: // DATETIMN
            {
                r.ReadByte();
                int n = r.ReadByte();
                if (n == 0) return (name, null);
                var t = n == 4 ? Epoch.AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16())
                    : Epoch.AddDays(r.ReadInt32()).AddTicks((long)Math.Round(r.ReadUInt32() * 1e7 / 300));
                return (name, Date(t));
            }
            case 0x2A: // DATETIME2N
            {
                int scale = r.ReadByte(), n = r.ReadByte();
                if (n == 0) return (name, null);
                byte[] b = r.ReadBytes(n);
                long time = 0;
                for (int i = n - 4; i >= 0; i--) time = time * 256 + b[i];
                int days = b[n - 3] | b[n - 2] << 8 | b[n - 1] << 16;
                return (name, Date(DateTime.MinValue.AddDays(days).AddTicks(time * (long)Math.Pow(10, 7 - scale))));
            }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR, NCHAR, VARCHAR, CHAR
            {
                int max = r.ReadUInt16();
                r.ReadBytes(5);
                byte[] b;
                if (max == 0xFFFF)
                {
                    var m = new MemoryStream();
                    if (r.ReadUInt64() == ulong.MaxValue) m = null;
                    else for (int k; (k = r.ReadInt32()) != 0;) m.Write(r.ReadBytes(k));
                    b = m?.ToArray();
                }
                else
                {
                    int n = r.ReadUInt16();
                    b = n == 0xFFFF ? null : r.ReadBytes(n);
                }
                if (b == null) return (name, null);
                // Single-byte strings are read as Latin1 whatever their collation, and any text
                // that matches DateText is rewritten by Norm, so a parameter such as "2026/12/01"
                // is stored as "2026-12-01 00:00:00.000", while SQL Server keeps a string as it
                // was sent.
                return (name, Norm((type & 0x40) != 0 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b)));
            }
            default:
                // Other types, such as varbinary or uniqueidentifier parameters, are refused here
                // though SQL Server accepts them.
                throw new NotSupportedException($"Parameter type 0x{type:X2} of '{name}' is not supported.");
        }
    }

    static string Date(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);

    static readonly Regex DateText = new(@"^(\d{4})[-/.](\d{1,2})[-/.](\d{1,2})(?:[ T](\d{1,2}):(\d{2})(?::(\d{2})(?:[.:](\d{1,7}))?)?)?$");

    // Text that reads as a date, such as "2026/12/01 10:20:30:123" or "2026-12-13 23:59:59", is
    // stored and compared in one form, so that dates sort and BETWEEN works as on SQL Server.
    static string Norm(string s)
    {
        var m = DateText.Match(s.Trim());
        if (!m.Success) return s;
        string G(int i) => m.Groups[i].Value.PadLeft(2, '0');
        return $"{m.Groups[1].Value}-{G(2)}-{G(3)} {G(4)}:{G(5)}:{G(6)}.{(m.Groups[7].Value + "000")[..3]}";
    }
}
