using PalmScale.Properties;
using PalmScale.Repositories;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PalmScale.Tests
{
    /// <summary>
    /// Starts the SQL Server and SMTP stand-ins once for all tests, on free ports, with a new
    /// database, and points the program's Settings at them as the first administrator.
    /// </summary>
    public class StandIns : IDisposable
    {
        /// <summary>
        /// The nearest ancestor of the test binaries' folder that holds PalmScale.sln; stub, schema
        /// and script paths are built from it, here and in PesajeTests.
        /// </summary>
        public static readonly string Root = FindRoot();
        public readonly string MailDir = Path.Combine(Path.GetTempPath(), "palmscale-mail-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Both stay null until started, and Dispose skips whichever one is still null.
        /// </summary>
        private Process sql, smtp;

        public StandIns()
        {
            try
            {
                Start(FreePort(), FreePort());
            }
            catch
            {
                // An object whose constructor throws is never handed out, so nothing else can
                // dispose it; children already started are killed here before rethrowing.
                Dispose();
                throw;
            }
        }

        private void Start(int sqlPort, int smtpPort)
        {
            string certs = Path.Combine(Root, "stubs", "mail", "certs");
            Run("bash", Quote(Path.Combine(Root, "stubs", "mail", "certs.sh")) + " " + Quote(certs)).WaitForExit();
            sql = Start("dotnet", Quote(Path.Combine(Root, "stubs", "SqlServer", "bin", "Debug", "net10.0", "SqlServer.dll")) + " " + sqlPort + " " + Quote(Path.Combine(Root, "database", "palmscale.sql")));
            // Positional arguments are port, account address, password, mail folder, key and
            // certificate; the same address and password are saved as the program's mail settings
            // below.
            smtp = Start("node", Quote(Path.Combine(Root, "stubs", "mail", "smtp.js")) + " " + smtpPort + " palmscale@localhost palmscale " + Quote(MailDir) + " " + Quote(Path.Combine(certs, "key.pem")) + " " + Quote(Path.Combine(certs, "cert.pem")));
            // The stand-in's certificate is trusted by this test process only.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;

            Settings.Default.data_base_server = "localhost," + sqlPort;
            Settings.Default.data_base_user = "sa";
            Settings.Default.data_base_password = "PalmScale2024";
            // User 1, role 1: the seeded administrator that the login tests also sign in as.
            SignInAs(1, 1, "Administrador");
            new EmailRepository().SaveEmail("localhost", smtpPort.ToString(), "palmscale@localhost", "palmscale");
        }

        /// <summary>
        /// Writes the identity the program reads from Settings as the signed-in user, with company
        /// fixed at 1; tests use it to switch operator and to restore the administrator.
        /// </summary>
        public static void SignInAs(int userId, int roleId, string nombre)
        {
            Settings.Default.user_id = userId;
            Settings.Default.roles_id = roleId;
            Settings.Default.empresa_id = 1;
            Settings.Default.nombre = nombre;
        }

        /// <summary>The newest message sent to the address, waiting for it a few seconds.</summary>
        public string MailTo(string address)
        {
            // 100 tries with a 100 ms sleep after each miss, about ten seconds in all, then null.
            for (int i = 0; i < 100; i++)
            {
                // Files are sorted newest first by write time, so the latest of several messages
                // to one address wins; the "To:" match ignores case.
                string mail = Directory.Exists(MailDir) ? Directory.GetFiles(MailDir, "*.eml").OrderByDescending(File.GetLastWriteTimeUtc)
                    .Select(File.ReadAllText).FirstOrDefault(m => m.IndexOf("To: " + address, StringComparison.OrdinalIgnoreCase) >= 0) : null;
                if (mail != null) return Decode(mail);
                System.Threading.Thread.Sleep(100);
            }
            return null;
        }

        // Mono sends the Spanish text in base64: the headers stay, the body is decoded.
        private static string Decode(string mail)
        {
            // The first blank line (CRLF CRLF) ends the header block; only a body whose headers
            // name base64 is decoded, as UTF-8.
            int end = mail.IndexOf("\r\n\r\n");
            // The search is limited to the header block, so the phrase appearing inside a body
            // does not count; mail with no blank line comes back unchanged.
            if (end < 0 || mail.IndexOf("Content-Transfer-Encoding: base64", 0, end, StringComparison.OrdinalIgnoreCase) < 0) return mail;
            // Trim drops the trailing line breaks so Convert.FromBase64String gets only the
            // encoded text.
            return mail.Substring(0, end) + "\r\n\r\n" + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(mail.Substring(end + 4).Trim()));
        }

        /// <summary>A private field of a form, such as one of its controls.</summary>
        public static T Get<T>(object form, string field)
        {
            // Only non-public instance fields are searched; the cast throws if the field holds
            // something other than a T.
            return (T)form.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>A control of a form, found by name at any depth.</summary>
        public static T Ctl<T>(Form f, string name) where T : Control
        {
            // Searches nested containers too; with no match, indexing the empty result throws and
            // the test fails on the spot.
            return (T)f.Controls.Find(name, true)[0];
        }

        /// <summary>The first value of the first row of a query, or null.</summary>
        public static object Sql(string query)
        {
            // Rows come back as a list of column-to-value maps, as LoginTests also reads them;
            // with no rows the helper returns null.
            var rows = new PalmScale.config.BaseDataAccess().ExecuteScalarQuery(query);
            return rows.Count > 0 ? rows[0].Values.First() : null;
        }

        /// <summary>The open toasts as "title: message", newest last; closes them.</summary>
        public static string[] TakeToasts()
        {
            // Toasts are picked out of all open forms by the Name "Toast"; the caption is the
            // title and the control named mensaje holds the message.
            var toasts = Application.OpenForms.Cast<Form>().Where(f => f.Name == "Toast").ToList();
            var texts = toasts.Select(f => f.Text + ": " + f.Controls["mensaje"].Text).ToArray();
            // Closing them keeps toasts from one step out of the next call, which is why tests
            // call this first to start from an empty list.
            toasts.ForEach(f => f.Close());
            return texts;
        }

        public void Dispose()
        {
            foreach (var p in new[] { sql, smtp })
            {
                // Kill throws InvalidOperationException once the process has already exited; that
                // case is ignored.
                try { p?.Kill(); } catch (InvalidOperationException) { }
            }
        }

        /// <summary>
        /// Reads stdout line by line until a line contains "listening", while a background thread
        /// collects stderr for the error message.
        /// </summary>
        private static Process Start(string file, string args)
        {
            Process p = Run(file, args);
            var errors = new System.Text.StringBuilder();
            Drain(p.StandardError, errors);
            for (string line; (line = p.StandardOutput.ReadLine()) != null;)
            {
                if (line.Contains("listening"))
                {
                    // Once the child is ready, the rest of stdout keeps being read and thrown
                    // away.
                    Drain(p.StandardOutput, null);
                    return p;
                }
            }
            // Stdout ended without the ready word, so the child closed it; wait for it to exit,
            // then report what it wrote to stderr.
            p.WaitForExit();
            throw new InvalidOperationException(file + " " + args + " did not start: " + errors);
        }

        // Keeps reading a child's output so that it never blocks on a full pipe.
        private static void Drain(StreamReader reader, System.Text.StringBuilder into)
        {
            // A background thread, so a reader still blocked on a live child never keeps the test
            // process from exiting.
            new System.Threading.Thread(() =>
            {
                for (string line; (line = reader.ReadLine()) != null;) into?.AppendLine(line);
            }) { IsBackground = true }.Start();
        }

        private static Process Run(string file, string args)
        {
            // Both streams are redirected, which is why Start drains each of them.
            return Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Wraps an argument in double quotes so a path with spaces stays a single argument.
        /// </summary>
        private static string Quote(string s) { return "\"" + s + "\""; }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "PalmScale.sln"))) dir = dir.Parent;
            return dir.FullName;
        }
    }

    /// <summary>
    /// Every class marked [Collection("StandIns")] shares one StandIns, built before the first of
    /// them and disposed after the last; with parallelization off at assembly level, they also
    /// never race over the shared Settings.
    /// </summary>
    [CollectionDefinition("StandIns")]
    public class StandInsCollection : ICollectionFixture<StandIns> { }
}
