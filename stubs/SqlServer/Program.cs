// Stand-in for SQL Server: a TDS 7.4 server (no TLS) over SQLite for the program and its tests.
// Usage: dotnet SqlServer.dll <port> <schema.sql> [<database file>]
// Listens on 127.0.0.1 and ::1; without a database file (or with a missing one) it makes a new
// database and loads the schema. Prints "listening" when ready. Any login is accepted.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

if (args.Length < 2)
{
    Console.Error.WriteLine("usage: SqlServer <port> <schema.sql> [<database file>]");
    return 2;
}
bool fresh = args.Length < 3 || !File.Exists(args[2]);
Sql.Db = new SqliteConnection("Data Source=" + (args.Length < 3 ? ":memory:" : args[2]));
Sql.Db.Open();
using (var pragma = Sql.Db.CreateCommand())
{
    pragma.CommandText = "PRAGMA foreign_keys=ON";
    pragma.ExecuteNonQuery();
}
if (fresh)
    foreach (var batch in Regex.Split(File.ReadAllText(args[1]), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
        if (Sql.Run(batch, null, new Tds(), false) is string error)
        {
            Console.Error.WriteLine("schema: " + error);
            return 1;
        }
int port = int.Parse(args[0]);
foreach (var address in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
{
    var listener = new TcpListener(address, port);
    try { listener.Start(); }
    catch (SocketException) when (address != IPAddress.Loopback) { continue; }
    new Thread(() => { while (true) Server.Start(listener.AcceptTcpClient()); }) { IsBackground = true }.Start();
}
Console.WriteLine("listening");
Thread.Sleep(Timeout.Infinite);
return 0;

static class Server
{
    static readonly object Gate = new();

    public static void Start(TcpClient client) => new Thread(() =>
    {
        try { Serve(client); }
        catch (Exception e) when (e is not OutOfMemoryException) { }
        finally { client.Dispose(); }
    }) { IsBackground = true }.Start();

    // One TDS message per loop: the packets up to the one with the end-of-message status bit.
    static void Serve(TcpClient client)
    {
        client.NoDelay = true;
        var s = client.GetStream();
        while (true)
        {
            byte[] head = ReadN(s, 8);
            if (head == null) return;
            byte type = head[0], status = head[1];
            var data = new MemoryStream();
            while (true)
            {
                byte[] body = ReadN(s, (head[2] << 8 | head[3]) - 8);
                if (body == null) return;
                data.Write(body);
                if ((head[1] & 1) != 0) break;
                if ((head = ReadN(s, 8)) == null) return;
            }
            byte[] d = data.ToArray();
            var w = new Tds();
            switch (type)
            {
                case 0x12: w.Prelogin(); break;
                case 0x10: w.Login(); break;
                case 0x06: w.Done(0xFD, 0x20, 0, 0); break; // attention: acknowledged
                case 0x01:
                case 0x03:
                    // Sends the reset acknowledgement but resets nothing, unlike SQL Server, which
                    // clears the session state such as open transactions and SET options.
                    if ((status & 0x18) != 0) w.B(0xE3, 3, 0, 18, 0, 0); // reset-connection ack
                    int skip = BitConverter.ToInt32(d, 0); // ALL_HEADERS
                    // Every connection shares one SQLite connection and only one batch runs at a
                    // time, whereas SQL Server gives each session its own state and runs sessions
                    // concurrently.
                    lock (Gate)
                        if (type == 1) Sql.Run(Encoding.Unicode.GetString(d, skip, d.Length - skip), null, w, false);
                        else Rpc(d, skip, w);
                    break;
                default:
                    // Transaction manager requests, which SqlClient sends for BeginTransaction,
                    // end here with an error, where SQL Server would begin, commit or roll back a
                    // transaction.
                    w.Error($"TDS message type {type} is not supported.");
                    w.Done(0xFD, 2, 0, 0);
                    break;
            }
            w.Send(s);
        }
    }

    static byte[] ReadN(Stream s, int n)
    {
        var b = new byte[n];
        for (int got = 0, k; got < n; got += k)
            if ((k = s.Read(b, got, n - got)) == 0) return null;
        return b;
    }

    // RPC: only sp_executesql (id 10 or by name): @stmt, @params, then the typed parameters.
    static void Rpc(byte[] d, int skip, Tds w)
    {
        var r = new BinaryReader(new MemoryStream(d, skip, d.Length - skip));
        int nameLength = r.ReadUInt16();
        string proc = nameLength == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "?")
            : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
        r.ReadUInt16();
        var values = new List<(string Name, object Value)>();
        try
        {
            while (r.BaseStream.Position < r.BaseStream.Length) values.Add(Tds.Param(r));
        }
        catch (Exception e)
        {
            w.Error(e.Message);
            w.Done(0xFE, 2, 0, 0);
            return;
        }
        if (!proc.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase) || values.Count == 0 || values[0].Value is not string stmt)
        {
            w.Error($"Could not find stored procedure '{proc}'.", 2812);
            w.Done(0xFE, 2, 0, 0);
            return;
        }
        var p = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (var (name, value) in values.Skip(2)) p["@" + name.TrimStart('@')] = value;
        Sql.Run(stmt, p, w, true);
    }
}
