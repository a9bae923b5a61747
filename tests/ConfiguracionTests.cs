/*
 * Drives the Configuración screens as a user would: each test opens a form, fills its controls by
 * name, clicks its buttons and reads back the toast messages and the grid rows, sometimes also
 * checking the database through the repositories. The shared StandIns fixture supplies the
 * signed-in user, raw SQL, the toasts and the captured mail. Because that fixture is shared across
 * the collection, tests that sign in as someone else restore user 1 with role 1 in a finally
 * block. Row picks go through the form's private gridView1_RowClick handler, so a row is picked
 * before Modificar or Eliminar acts on it.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using PalmScale.Configuracion;
using PalmScale.Repositories;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace PalmScale.Tests
{
    /// <summary>The Configuración screens driven through their controls and handlers.</summary>
    [Collection("StandIns")]
    public class ConfiguracionTests
    {
        /// <summary>
        /// Kept for MailTo, the one fixture member used through an instance; the others are called
        /// statically.
        /// </summary>
        private readonly StandIns standIns;

        public ConfiguracionTests(StandIns standIns)
        {
            this.standIns = standIns;
            // Every test starts signed in as user 1 with role 1, the role that the tests see shown
            // as Super Admin.
            StandIns.SignInAs(1, 1, "Administrador");
        }

        private static T Abrir<T>() where T : Form, new()
        {
            T form = new T();
            form.Show();
            // DoEvents lets the handlers queued by Show run before the test touches the controls,
            // and the toasts they raise are thrown away so that Clic returns only those of its own
            // click.
            Application.DoEvents();
            StandIns.TakeToasts();
            return form;
        }

        // Pairs of control name and text.
        private static void Llenar(Form f, params string[] campos)
        {
            // Arguments alternate name and text, so an odd count throws when the last name has no
            // text; each control is found by name whatever its type.
            for (int i = 0; i < campos.Length; i += 2)
                StandIns.Ctl<Control>(f, campos[i]).Text = campos[i + 1];
        }

        // Clicks the button and returns the toasts it raised.
        private static string[] Clic(Form f, string boton)
        {
            StandIns.Ctl<SimpleButton>(f, boton).PerformClick();
            return StandIns.TakeToasts();
        }

        private static GridView Vista(Form f) => StandIns.Get<GridView>(f, "gridView1");

        /// <summary>
        /// Scans the grid's current rows and returns the first whose cell, as text, equals valor,
        /// or -1; the assertions use -1 to prove a row is gone or was never added.
        /// </summary>
        private static int Fila(Form f, string columna, string valor)
        {
            GridView v = Vista(f);
            for (int i = 0; i < v.RowCount; i++)
                if (Convert.ToString(v.GetRowCellValue(i, columna)) == valor) return i;
            return -1;
        }

        /// <summary>
        /// Finds the row by one column and reads another, e.g. Celda(f, "RTN", "08019000111222",
        /// "Empresa") gives the company name saved with that RTN.
        /// </summary>
        private static string Celda(Form f, string columna, string valor, string campo) => Convert.ToString(Vista(f).GetRowCellValue(Fila(f, columna, valor), campo));

        /// <summary>
        /// Calls the form's private row-click handler by reflection instead of clicking the grid;
        /// if the handler is renamed, GetMethod gives null and Invoke throws.
        /// </summary>
        private static void Elegir(Form f, int fila) =>
            f.GetType().GetMethod("gridView1_RowClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { Vista(f), new RowClickEventArgs(fila) });

        // Saves a Super Admin user through the screen and returns the password of the welcome mail.
        private string NuevoUsuario(Usuarios f, string nombre, string correo)
        {
            Llenar(f, "txtNombre", nombre, "txtCorreo", correo);
            // Role id 1 is the one shown as Super Admin, as the role test checks after picking the
            // saved row.
            StandIns.Ctl<LookUpEdit>(f, "cmbRol").EditValue = 1;
            Assert.Contains(Clic(f, "btnGuardar"), t => t.StartsWith("Éxito"));
            Assert.True(Fila(f, "Correo", correo) >= 0);
            // The save sends a welcome mail, and its password is how the test learns the new
            // user's credentials, which the company-link test then signs in with.
            string mail = standIns.MailTo(correo);
            Assert.NotNull(mail);
            Match m = Regex.Match(mail, @"Contraseña: (\S+)");
            Assert.True(m.Success, mail);
            return m.Groups[1].Value;
        }

        [Fact]
        public void EmpresaGuardaModificaYElimina()
        {
            Empresa f = Abrir<Empresa>();
            // An empty form is refused with Campo vacío, the non-numeric price dos then with
            // Precio inválido, and only the price 2.5 gets through.
            Assert.Contains(Clic(f, "btnGuardar"), t => t.StartsWith("Campo vacío"));
            Llenar(f, "txtNombre", "Empresa Prueba", "txtRtn", "08019000111222", "txtTelefono", "2222-3333", "txtCorreo", "empresa@prueba.local",
                "txtDireccion", "San Pedro Sula", "txtPuerto", "/dev/ttyUSB9", "txtUnidad", "kg", "txtPrecio", "dos");
            Assert.Contains(Clic(f, "btnGuardar"), t => t.StartsWith("Precio inválido"));
            Llenar(f, "txtPrecio", "2.5");
            Assert.Contains(Clic(f, "btnGuardar"), t => t.StartsWith("Éxito"));
            Assert.Equal("Empresa Prueba", Celda(f, "RTN", "08019000111222", "Empresa"));
            // Checks the database through the repository as well as the grid, and that exactly one
            // company has this RTN.
            Assert.Single(new EnterpriseRepository().GetBasicEnterprise().Select("rtn = '08019000111222'"));

            // Picking the row fills the fields back from it, as the port check shows, so Modificar
            // then changes only the price.
            Elegir(f, Fila(f, "RTN", "08019000111222"));
            Assert.Equal("/dev/ttyUSB9", StandIns.Ctl<TextEdit>(f, "txtPuerto").Text);
            Llenar(f, "txtPrecio", "3.25");
            Assert.Contains(Clic(f, "btnModificar"), t => t.StartsWith("Éxito"));
            // The grid holds the price as a number, so 3.25 is compared after conversion rather
            // than as text.
            Assert.Equal(3.25, Convert.ToDouble(Vista(f).GetRowCellValue(Fila(f, "RTN", "08019000111222"), "Precio")));

            Elegir(f, Fila(f, "RTN", "08019000111222"));
            Assert.Contains(Clic(f, "btnEliminar"), t => t.StartsWith("Éxito"));
            Assert.Equal(-1, Fila(f, "RTN", "08019000111222"));
            f.Close();
        }

        [Fact]
        public void ClientesRechazaRtnRepetidoYGeneraElVacio()
        {
            Clientes f = Abrir<Clientes>();
            Llenar(f, "txtNombre", "Cliente Uno", "txtRtn", "05011990000123", "txtTelefono", "9999-0000", "txtCorreo", "uno@cliente.local", "txtDireccion", "Tela");
            Assert.Contains(Clic(f, "btnGuardar"), t => t.StartsWith("Éxito"));
            Assert.Equal("Cliente Uno", Celda(f, "RTN", "05011990000123", "Nombre"));

            Llenar(f, "txtNombre", "Cliente Repetido", "txtRtn", "05011990000123");
            // A second client with the same RTN is refused and no row for it appears.
            Assert.Contains(Clic(f, "btnGuardar"), t => t.Contains("El RTN 05011990000123 ya está registrado"));
            Assert.Equal(-1, Fila(f, "Nombre", "Cliente Repetido"));

            // An empty RTN is not refused: the screen saves the client with a generated RTN of
            // five digits.
            Llenar(f, "txtNombre", "Cliente Sin Rtn", "txtRtn", "");
            Assert.Contains(Clic(f, "btnGuardar"), t => t.StartsWith("Éxito"));
            Assert.Matches("^[0-9]{5}$", Celda(f, "Nombre", "Cliente Sin Rtn", "RTN"));

            // Modificar writes the new RTN.
            Elegir(f, Fila(f, "Nombre", "Cliente Sin Rtn"));
            Llenar(f, "txtRtn", "05011990000456");
            Assert.Contains(Clic(f, "btnModificar"), t => t.StartsWith("Éxito"));
            Assert.Equal("Cliente Sin Rtn", Celda(f, "RTN", "05011990000456", "Nombre"));
            f.Close();
        }

        [Fact]
        public void UsuariosCambiaElRolYOtroRolNoVeSuperAdmin()
        {
            // A second role is inserted directly so that a user can be moved to it and signing in
            // with it can be tried.
            StandIns.Sql("INSERT INTO [dbo].[roles] ([slug], [name], [permissions]) VALUES ('Supervisor', 'Supervisor', '{}')");
            int supervisor = Convert.ToInt32(StandIns.Sql("SELECT [id] FROM [dbo].[roles] WHERE [slug] = 'Supervisor'"));
            Usuarios f = Abrir<Usuarios>();
            NuevoUsuario(f, "Dora Operadora", "dora@palmscale.local");
            Elegir(f, Fila(f, "Correo", "dora@palmscale.local"));
            Assert.Equal("Super Admin", StandIns.Ctl<LookUpEdit>(f, "cmbRol").Text);
            StandIns.Ctl<LookUpEdit>(f, "cmbRol").EditValue = supervisor;
            Assert.Contains(Clic(f, "btnModificar"), t => t.StartsWith("Éxito"));
            Assert.Equal("Supervisor", Celda(f, "Correo", "dora@palmscale.local", "Rol"));
            f.Close();

            // Same user id 1 but with the Supervisor role: the role lookup and the grid must hide
            // Super Admin, while Dora, now a Supervisor, stays visible.
            StandIns.SignInAs(1, supervisor, "Administrador");
            try
            {
                f = Abrir<Usuarios>();
                var roles = (DataTable)StandIns.Ctl<LookUpEdit>(f, "cmbRol").Properties.DataSource;
                var nombres = roles.Rows.Cast<DataRow>().Select(r => (string)r["nombre"]).ToList();
                Assert.Contains("Supervisor", nombres);
                Assert.DoesNotContain("Super Admin", nombres);
                Assert.Equal(-1, Fila(f, "Rol", "Super Admin"));
                Assert.True(Fila(f, "Correo", "dora@palmscale.local") >= 0);
                f.Close();
            }
            finally
            {
                // Restores the default sign-in even when an assertion fails, since the fixture is
                // shared with the other tests.
                StandIns.SignInAs(1, 1, "Administrador");
            }
        }

        [Fact]
        public void UsuariosNoEliminaAUnUsuarioConClientes()
        {
            Usuarios f = Abrir<Usuarios>();
            NuevoUsuario(f, "Beto Clientes", "beto@palmscale.local");
            int id = Convert.ToInt32(Celda(f, "Correo", "beto@palmscale.local", "Id"));
            // Signed in as the new user so that the client saved next is tied to Beto; empty RTN,
            // phone, mail and address are accepted.
            StandIns.SignInAs(id, 1, "Beto Clientes");
            try
            {
                Assert.True(new ClientsRepository().SaveClient("Cliente De Beto", "", "", "", ""));
            }
            finally
            {
                StandIns.SignInAs(1, 1, "Administrador");
            }
            Elegir(f, Fila(f, "Correo", "beto@palmscale.local"));
            // Deleting a user who has clients is refused and the row stays in the grid.
            Assert.Contains(Clic(f, "btnEliminar"), t => t.Contains("No se puede eliminar el usuario porque tiene clientes asociados."));
            Assert.True(Fila(f, "Correo", "beto@palmscale.local") >= 0);
            f.Close();
        }

        [Fact]
        public void CorreoModificaYPruebaLaConfiguracion()
        {
            Correo f = Abrir<Correo>();
            Llenar(f, "txtServidor", "localhost", "txtPuerto", "25", "txtCorreo", "otro@palmscale.local", "txtContrasena", "x");
            // A mail configuration already exists, so a second one is refused and the grid keeps
            // its single row.
            Assert.Contains(Clic(f, "btnGuardar"), t => t.StartsWith("Configuración existente"));
            Assert.Equal(1, Vista(f).RowCount);

            Elegir(f, 0);
            // Picking the row loads the stored configuration over what Llenar typed, so only the
            // password changes in the steps below.
            Assert.Equal("palmscale@localhost", StandIns.Ctl<TextEdit>(f, "txtCorreo").Text);
            Llenar(f, "txtContrasena", "mala");
            // Probar tries the settings in the fields: a wrong password gives Prueba fallida and
            // the right one Prueba exitosa plus a mail caught by the fixture.
            Assert.Contains(Clic(f, "btnProbar"), t => t.StartsWith("Prueba fallida: Error"));
            Llenar(f, "txtContrasena", "palmscale");
            Assert.Contains(Clic(f, "btnProbar"), t => t.StartsWith("Prueba exitosa"));
            Assert.NotNull(standIns.MailTo("palmscale@localhost"));
            Assert.Contains(Clic(f, "btnModificar"), t => t.StartsWith("Éxito"));
            // Modificar stores the password from the field, which comes back in the SMTP Pass
            // column.
            Assert.Equal("palmscale", Celda(f, "SMTP User", "palmscale@localhost", "SMTP Pass"));
            f.Close();
        }

        [Fact]
        public void EmpresaUsuarioEnlazaYElUsuarioIniciaSesion()
        {
            Usuarios u = Abrir<Usuarios>();
            string clave = NuevoUsuario(u, "Carla Enlace", "carla@palmscale.local");
            u.Close();
            // A user with no company cannot sign in yet, and the error message has to mention
            // empresa.
            Assert.Contains("empresa", Assert.ThrowsAny<Exception>(() => new LoginRepository().Login("carla@palmscale.local", clave)).Message);

            EmpresaUsuario f = Abrir<EmpresaUsuario>();
            Assert.Contains(Clic(f, "btnGuardar"), t => t.StartsWith("Campo vacío"));
            var usuario = StandIns.Ctl<LookUpEdit>(f, "cmbUsuario");
            StandIns.Ctl<LookUpEdit>(f, "cmbEmpresa").EditValue = 1;
            // The user is chosen by the id in the lookup's own data table, found by name.
            usuario.EditValue = ((DataTable)usuario.Properties.DataSource).Select("nombre = 'Carla Enlace'")[0]["id"];
            Assert.Contains(Clic(f, "btnGuardar"), t => t.StartsWith("Éxito"));
            Assert.Equal("PalmScale", Celda(f, "usuario", "Carla Enlace", "empresa"));

            var login = new LoginRepository().Login("carla@palmscale.local", clave);
            Assert.True(login.IsSuccessful);
            // After the link the same password signs in, and the session carries company 1, the
            // one the grid shows as PalmScale.
            Assert.Equal(1, login.CompanyId);

            // The picked row refills the lookups; the same pair again is refused.
            Elegir(f, Fila(f, "usuario", "Carla Enlace"));
            Assert.Equal("Carla Enlace", usuario.Text);
            Assert.Contains(Clic(f, "btnGuardar"), t => t.Contains("ya está asignado"));
            // The refused duplicate leaves exactly one link row for Carla.
            Assert.Equal(1, Enumerable.Range(0, Vista(f).RowCount).Count(i => (string)Vista(f).GetRowCellValue(i, "usuario") == "Carla Enlace"));
            f.Close();
        }
    }
}
