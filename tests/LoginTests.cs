using PalmScale.Auth;
using PalmScale.config;
using PalmScale.Forms;
using PalmScale.Properties;
using PalmScale.Repositories;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace PalmScale.Tests
{
    /// <summary>
    /// xUnit passes the single shared StandIns instance into the constructor.
    /// </summary>
    [Collection("StandIns")]
    public class LoginTests
    {
        private readonly StandIns fx;

        public LoginTests(StandIns fx)
        {
            this.fx = fx;
            // Login and the menu test overwrite the identity in Settings, so each test resets it
            // here.
            StandIns.SignInAs(1, 1, "Administrador");
            // Throws away toasts left open by an earlier test.
            StandIns.TakeToasts();
        }

        /// <summary>A new user of the Super Admin role; linked to company 1 unless told not to.</summary>
        private int NewUser(string email, out string password, bool link = true)
        {
            // The display name is built from the part of the address before the @.
            Assert.True(new UserRepository().SaveUser("Usuario " + email.Split('@')[0], email, 1));
            // The password exists only in the welcome mail; the regex takes the run of non-space
            // characters after the label. If no mail arrives, MailTo returns null and Regex.Match
            // throws.
            password = Regex.Match(fx.MailTo(email), @"Contraseña: (\S+)").Groups[1].Value;
            // Parameterised lookup of the new user's id by address.
            int id = (int)new BaseDataAccess().ExecuteScalarQuery("SELECT [id] FROM [dbo].[users] WHERE [email] = @email", new Dictionary<string, object> { { "@email", email } })[0]["id"];
            // The user-without-company test passes false to leave this link out.
            if (link) Assert.True(new AsignarEmpresaUsuario().SaveEnterpriseUser(1, id));
            return id;
        }

        [Fact]
        public void SignInGivesUserRoleAndCompany()
        {
            var repository = new LoginRepository();
            LoginResult admin = repository.Login("admin@palmscale.local", "Admin123*");
            Assert.True(admin.IsSuccessful);
            // The seeded administrator's password is flagged as temporary.
            Assert.True(admin.IsPasswordTemporal);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { admin.UserId, admin.RolesId, admin.CompanyId });
            // A password one character short fails, and so does an unknown address with the right
            // password.
            Assert.False(repository.Login("admin@palmscale.local", "Admin123").IsSuccessful);
            Assert.False(repository.Login("nadie@palmscale.local", "Admin123*").IsSuccessful);
        }

        [Fact]
        public void UserWithoutCompanyIsToldSo()
        {
            string password;
            NewUser("sinempresa@palmscale.local", out password, false);
            // With correct credentials but no company, Login throws a plain Exception instead of
            // returning a failed result.
            var error = Assert.Throws<System.Exception>(() => new LoginRepository().Login("sinempresa@palmscale.local", password));
            Assert.Contains("no tiene asignada una empresa", error.Message);
        }

        [Fact]
        public void LoginFormSavesTheUserAndOpensMain()
        {
            string password;
            int id = NewUser("operador@palmscale.local", out password);
            using (var login = new Login())
            {
                login.Show();
                StandIns.Get<TextBox>(login, "txtCorreo").Text = "operador@palmscale.local";
                // A wrong password first: one error toast, and no Main form opens.
                StandIns.Get<TextBox>(login, "txtContrasena").Text = "mala";
                StandIns.Get<Button>(login, "btnIngresar").PerformClick();
                Assert.Contains("Error: El correo o la contraseña son incorrectos.", StandIns.TakeToasts());
                Assert.Empty(Application.OpenForms.OfType<Main>());

                StandIns.Get<TextBox>(login, "txtContrasena").Text = password;
                StandIns.Get<Button>(login, "btnIngresar").PerformClick();
                // Single asserts that exactly one Main opened; it is disposed before the Settings
                // check so no form outlives the test.
                Main main = Application.OpenForms.OfType<Main>().Single();
                main.Dispose();
                // A successful login has written the user's id, role, company and name into
                // Settings.
                Assert.Equal(new object[] { id, 1, 1, "Usuario Operador" }, new object[] { Settings.Default.user_id, Settings.Default.roles_id, Settings.Default.empresa_id, Settings.Default.nombre });
            }
        }

        [Fact]
        public void MenuShowsOnlyWhatTheRolePermits()
        {
            int? roleId;
            // A role whose JSON grants two screens and sets customers to "0";
            // ExecuteInsertAndGetId returns its new id.
            new BaseDataAccess().ExecuteInsertAndGetId("INSERT INTO [dbo].[roles] ([slug], [name], [permissions]) VALUES (@slug, @slug, @permissions)",
                new Dictionary<string, object> { { "@slug", "Operador" }, { "@permissions", "{\"platform.pesaje\":\"1\",\"platform.control-pesaje\":\"1\",\"platform.customers\":\"0\"}" } }, out roleId);
            // The role is set in Settings before Main is created.
            Settings.Default.roles_id = roleId.Value;
            using (var main = new Main())
            {
                main.Show();
                // Only these two entries may show; every other listed entry must be hidden,
                // whether it is denied with "0" or missing from the JSON.
                string[] visible = { "pesaje", "controlpesaje" };
                foreach (string name in new[] { "pesaje", "controlpesaje", "configuracion", "enterprise", "systemsusers", "customers", "emailsetting", "enterpriseuser" })
                {
                    Assert.Equal(visible.Contains(name), StandIns.Get<DevExpress.XtraBars.Navigation.AccordionControlElement>(main, name).Visible);
                }
            }
        }

        [Fact]
        public void ResetMailsATemporaryPassword()
        {
            string password;
            NewUser("olvido@palmscale.local", out password);
            using (var reset = new Reset())
            {
                reset.Show();
                var correo = StandIns.Get<TextBox>(reset, "txtCorreo");
                var restablecer = StandIns.Get<Button>(reset, "btnReset");
                // An empty address, then an unknown one, then a registered one; each click must
                // yield exactly one toast.
                restablecer.PerformClick();
                Assert.StartsWith("Campo vacío:", StandIns.TakeToasts().Single());
                correo.Text = "nadie@palmscale.local";
                restablecer.PerformClick();
                Assert.Contains("no está registrado", StandIns.TakeToasts().Single());

                correo.Text = "olvido@palmscale.local";
                restablecer.PerformClick();
                Assert.StartsWith("Contraseña Reiniciada:", StandIns.TakeToasts().Single());
            }
            // The temporary password is taken from the reset mail; it must sign in flagged as
            // temporary, and the old password must stop working.
            string temporal = Regex.Match(fx.MailTo("olvido@palmscale.local"), @"temporal para tu cuenta: (\S+)").Groups[1].Value;
            LoginResult result = new LoginRepository().Login("olvido@palmscale.local", temporal);
            Assert.True(result.IsSuccessful && result.IsPasswordTemporal);
            Assert.False(new LoginRepository().Login("olvido@palmscale.local", password).IsSuccessful);
        }

        [Fact]
        public void ChangePasswordChecksTheCurrentOneAndConfirms()
        {
            string password;
            NewUser("cambio@palmscale.local", out password);
            // The form is opened for the account whose password it changes.
            using (var cambiar = new CambiarContrasena("cambio@palmscale.local"))
            {
                cambiar.Show();
                // A wrong current password with a matching new pair must give exactly this one
                // error toast.
                StandIns.Get<TextBox>(cambiar, "txtActual").Text = "incorrecta";
                StandIns.Get<TextBox>(cambiar, "txtNueva").Text = "Nueva123*";
                StandIns.Get<TextBox>(cambiar, "txtConfirmar").Text = "Nueva123*";
                StandIns.Get<Button>(cambiar, "btnGuardar").PerformClick();
                Assert.Equal(new[] { "Error: La contraseña actual es incorrecta." }, StandIns.TakeToasts());

                StandIns.Get<TextBox>(cambiar, "txtActual").Text = password;
                StandIns.Get<Button>(cambiar, "btnGuardar").PerformClick();
                // After a correct save the form sets DialogResult to OK.
                Assert.Equal(DialogResult.OK, cambiar.DialogResult);
            }
            // The new password signs in without the temporary flag, and a confirmation mail is
            // sent.
            LoginResult result = new LoginRepository().Login("cambio@palmscale.local", "Nueva123*");
            Assert.True(result.IsSuccessful);
            Assert.False(result.IsPasswordTemporal);
            Assert.Contains("se cambió correctamente", fx.MailTo("cambio@palmscale.local"));
        }
    }
}
