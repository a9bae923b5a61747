using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using PalmScale.Pesa;
using PalmScale.Properties;
using PalmScale.Repositories;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PalmScale.Tests
{
    /// <summary>Control Pesaje driven through its handlers, with the scale stand-in on a pty.</summary>
    [Collection("StandIns")]
    public class PesajeTests
    {
        public PesajeTests()
        {
            // Each test begins as the administrator, because the first test switches operator
            // partway through.
            StandIns.SignInAs(1, 1, "Administrador");
        }

        // stubs/scale/scale.sh on its own port; the weight it sends is read from a file.
        private sealed class Bascula : IDisposable
        {
            /// <summary>
            /// The device path the script serves; tests copy it into Settings.puertoCOM.
            /// </summary>
            public readonly string Puerto;
            /// <summary>
            /// The temp file the script reads the weight from.
            /// </summary>
            private readonly string archivo = Path.GetTempFileName();
            private readonly Process proceso;

            public Bascula(string puerto, double peso)
            {
                Puerto = puerto;
                Peso = peso;
                // Arguments are the script, an empty string, the device path and the weight file.
                proceso = Process.Start(new ProcessStartInfo("bash", $"\"{StandIns.Root}/stubs/scale/scale.sh\" \"\" {puerto} {archivo}") { UseShellExecute = false, RedirectStandardOutput = true });
                // Blocks until the script's first line, so the device exists before any form opens
                // it.
                proceso.StandardOutput.ReadLine(); // "scale on ..."
            }

            /// <summary>
            /// Invariant culture always writes a dot as the decimal mark, e.g. 15200.5, whatever
            /// the test machine's culture.
            /// </summary>
            public double Peso { set { File.WriteAllText(archivo, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); } }

            public void Dispose()
            {
                // Signals the script through the kill command, then waits up to five seconds for
                // it to exit.
                Process.Start("kill", proceso.Id.ToString()).WaitForExit();
                proceso.WaitForExit(5000);
            }
        }

        /// <summary>
        /// Invokes a non-public instance method by name; an exception thrown inside it arrives
        /// wrapped in TargetInvocationException.
        /// </summary>
        private static object Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        private static bool Wait(Func<bool> cond)
        {
            // Up to 200 rounds of 50 ms, about ten seconds, each one processing queued window
            // messages; the last check decides the result.
            for (int i = 0; i < 200 && !cond(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return cond();
        }

        private static ControlPesaje Abrir()
        {
            // The form comes from its own factory method; after Show, one DoEvents processes the
            // messages queued by showing it.
            ControlPesaje form = ControlPesaje.FormControlPesaje();
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static GridView Vista(Form f) => StandIns.Get<GridView>(f, "gridView1");

        private static int Fila(Form f, string placa)
        {
            GridView v = Vista(f);
            for (int i = 0; i < v.RowCount; i++)
                if ((string)v.GetRowCellValue(i, "Placa") == placa) return i;
            return -1;
        }

        /// <summary>
        /// Handlers are looked up as the button name plus "_Click" and get a null sender.
        /// </summary>
        private static void Click(Form f, string boton) => Call(f, boton + "_Click", null, EventArgs.Empty);

        /// <summary>
        /// Compares against the weight formatted "N2" in the current culture, so 15200.5 appears
        /// with two decimals and the culture's group separator.
        /// </summary>
        private static bool Peso(Form f, double peso) => Wait(() => StandIns.Ctl<LabelControl>(f, "lblPeso").Text.Contains(peso.ToString("N2")));

        [Fact]
        public void EntradaYSalidaConPesosDeLaBascula()
        {
            // Price 2 per kg for company 1, so the cash column should come out as twice the net
            // weight.
            StandIns.Sql("UPDATE [dbo].[enterprises] SET [price] = 2, [unit] = 'kg' WHERE [id] = 1");
            new ClientsRepository().SaveClient("Cliente Pesaje", "08011999000111", "22334455", "pesaje@cliente.local", "Choloma");
            // A second user to act as the exit operator, inserted directly with a placeholder
            // password.
            StandIns.Sql("INSERT INTO [dbo].[users] ([name], [email], [password]) VALUES ('Operador Salida', 'salida@palmscale.local', '-')");
            int salida = Convert.ToInt32(StandIns.Sql("SELECT [id] FROM [dbo].[users] WHERE [email] = 'salida@palmscale.local'"));
            // Name of user 1, expected later as the entry operator.
            string entrada = (string)StandIns.Sql("SELECT [name] FROM [dbo].[users] WHERE [id] = 1");
            using (var bascula = new Bascula("/dev/ttyUSB61", 15200.5))
            {
                Settings.Default.puertoCOM = bascula.Puerto;
                ControlPesaje form = Abrir();
                StandIns.TakeToasts();
                // Saving with every field empty must first give a missing-field toast.
                Click(form, "btnGuardar");
                Assert.Contains(StandIns.TakeToasts(), t => t.StartsWith("Campo vacío"));
                StandIns.Ctl<TextEdit>(form, "txtOperacion").Text = "Compra";
                StandIns.Ctl<TextEdit>(form, "txtPlaca").Text = "HAA-1234";
                StandIns.Ctl<TextEdit>(form, "txtProducto").Text = "Fruta de palma";
                StandIns.Ctl<TextEdit>(form, "txtConductor").Text = "Juan Pérez";
                var cliente = StandIns.Ctl<LookUpEdit>(form, "cmbCliente");
                // Searches the lookup's data table by name to pick the new client's id.
                cliente.EditValue = ((DataTable)cliente.Properties.DataSource).Select("nombre = 'Cliente Pesaje'")[0]["id"];
                // Capture only after the label shows the scale's weight, or the wrong value could
                // be saved.
                Assert.True(Peso(form, 15200.5));
                Click(form, "btnCapturar");
                Click(form, "btnGuardar");
                Assert.Contains(StandIns.TakeToasts(), t => t.StartsWith("Éxito"));
                form.Close();

                // The exit weighing is done as the other user; finally restores the administrator
                // even if an assertion fails.
                StandIns.SignInAs(salida, 1, "Operador Salida");
                try
                {
                    // Written before the form reopens, so the scale sends the second weight as
                    // soon as it is read.
                    bascula.Peso = 5200.25;
                    form = Abrir();
                    // Clicking the saved plate's row loads that open entry for its second
                    // weighing.
                    Call(form, "gridView1_RowClick", Vista(form), new RowClickEventArgs(Fila(form, "HAA-1234")));
                    Assert.True(Peso(form, 5200.25));
                    Click(form, "btnCapturar");
                    Click(form, "btnGuardar");
                    Assert.Contains(StandIns.TakeToasts(), t => t.StartsWith("Éxito"));
                    GridView v = Vista(form);
                    int r = Fila(form, "HAA-1234");
                    Func<string, object> celda = c => v.GetRowCellValue(r, c);
                    Assert.Equal(15200.5, Convert.ToDouble(celda("Primer Pesada")), 2);
                    Assert.Equal(5200.25, Convert.ToDouble(celda("Segunda Pesada")), 2);
                    // Net is 15200.5 − 5200.25 = 10000.25, and at a price of 2 the cash is
                    // 20000.5; each is compared to two decimals.
                    Assert.Equal(10000.25, Convert.ToDouble(celda("Peso Total")), 2);
                    Assert.Equal(20000.5, Convert.ToDouble(celda("Efectivo")), 2);
                    // The entry operator stays user 1, and the exit operator is the user signed in
                    // for the second weighing.
                    Assert.Equal(entrada, celda("operador_entrada"));
                    Assert.Equal("Operador Salida", celda("operador_salida"));
                    form.Close();
                }
                finally
                {
                    StandIns.SignInAs(1, 1, "Administrador");
                }
            }
        }

        [Fact]
        public void FiltroPorFechasYPuertoSinBascula()
        {
            new ClientsRepository().SaveClient("Cliente Filtro", "08011999000222", "22334466", "filtro@cliente.local", "Tela");
            var repo = new WeighedRepository();
            // Two weighings for the new client are saved straight through the repository, with no
            // scale involved.
            string id = repo.GetCustomer().Select("nombre = 'Cliente Filtro'")[0]["id"].ToString();
            foreach (string placa in new[] { "FIL-0001", "FIL-0002" })
                Assert.True(repo.SaveWeighingControl("Venta", placa, "Aceite", id, "Ana", "Puerto Cortés", "Finca", 9000, 0, 0, 0, ""));
            // Moves the second record to an earlier day so the date filter can tell the two apart.
            StandIns.Sql("UPDATE [dbo].[pesajes] SET [created_at] = '2020-01-15 10:00:00' WHERE [placa] = 'FIL-0002'");

            // No scale listens on this path, so opening the form raises a scale error toast.
            Settings.Default.puertoCOM = "/dev/ttyUSB69";
            ControlPesaje form = Abrir();
            // No scale on that port: an error, and the screen still lists and filters.
            Assert.Contains(StandIns.TakeToasts(), t => t.StartsWith("Báscula"));
            Func<string, bool> hay = placa => Fila(form, placa) >= 0;
            Assert.True(hay("FIL-0001") && hay("FIL-0002"));
            // Both ends set to today must keep only the record saved now; both set to the earlier
            // day must keep only the other; btnTodos must bring both back.
            StandIns.Ctl<DateEdit>(form, "dtDesde").DateTime = StandIns.Ctl<DateEdit>(form, "dtHasta").DateTime = DateTime.Today;
            Click(form, "btnFiltrar");
            Assert.True(hay("FIL-0001") && !hay("FIL-0002"));
            StandIns.Ctl<DateEdit>(form, "dtDesde").DateTime = StandIns.Ctl<DateEdit>(form, "dtHasta").DateTime = new DateTime(2020, 1, 15);
            Click(form, "btnFiltrar");
            Assert.True(!hay("FIL-0001") && hay("FIL-0002"));
            Click(form, "btnTodos");
            Assert.True(hay("FIL-0001") && hay("FIL-0002"));
            StandIns.TakeToasts();
            form.Close();
        }

        [Fact]
        public void PuertoElegidoSeGuardaYSeReabre()
        {
            using (var bascula = new Bascula("/dev/ttyUSB62", 777.5))
            {
                Settings.Default.puertoCOM = "/dev/ttyUSB69";
                ControlPesaje form = Abrir();
                // The port dialog is modal, so Click blocks; a timer on the UI thread works the
                // dialog while it is open.
                int ticks = 0;
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    ChangePortCom dlg = Application.OpenForms.OfType<ChangePortCom>().FirstOrDefault();
                    if (dlg == null) return;
                    // On the first tick with the dialog open, the scale's path is chosen and
                    // saved; later ticks just count.
                    if (ticks++ == 0)
                    {
                        StandIns.Ctl<LookUpEdit>(dlg, "cmbPuertoCOM").EditValue = bascula.Puerto;
                        Call(dlg, "btnGuardarCOM_Click", null, EventArgs.Empty);
                    }
                    else if (ticks > 25) dlg.Close(); // never hang on a dialog that did not save
                };
                timer.Start();
                Click(form, "btnPuerto");
                timer.Dispose();
                // Saving must store the port in Settings and in company 1's com column, and the
                // form must then read 777.5 from it.
                Assert.Equal(bascula.Puerto, Settings.Default.puertoCOM);
                Assert.Equal(bascula.Puerto, StandIns.Sql("SELECT [com] FROM [dbo].[enterprises] WHERE [id] = 1"));
                Assert.True(Peso(form, 777.5));
                StandIns.TakeToasts();
                form.Close();
            }
        }
    }
}
