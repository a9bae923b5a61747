/*
 * Signs a user in. Load tests the database connection, only warning on failure, and then focuses
 * the email field. Ingresar, which Enter also fires as the AcceptButton, checks both fields and
 * calls Login. A temporary password must be changed through CambiarContrasena. It then saves the
 * session values, opens Main and hides itself. The label link opens Reset as a modal dialog. Any
 * exception along that path becomes an error toast, and the form stays open.
 */
using DevExpress.XtraEditors;
using PalmScale.Auth;
using PalmScale.Properties;
using PalmScale.Repositories;
using PalmScale.Toast;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PalmScale.Forms
{
    /// <summary>
    /// Inicio de sesión. Guarda el usuario, su rol y su empresa en Settings antes de crear Main,
    /// que lee el rol al construirse.
    /// </summary>
    public class Login : XtraForm
    {
        // Repositorios
        private LoginRepository loginRepository;

        private PanelControl panelControl1;
        private PictureEdit peImage;
        private PanelControl panelControl2;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        private TextEdit txtCorreo;
        private TextEdit txtContrasena;
        private SimpleButton btnIngresar;
        private SimpleButton btnSalir;
        private LabelControl lblOlvido;
        private IContainer components = null;

        public Login()
        {
            InitializeComponent();
            loginRepository = new LoginRepository();
        }

        private void Login_Load(object sender, EventArgs e)
        {
            // A failed test only warns; the form stays usable and sign-in can be retried.
            if (!loginRepository.TestConnection())
            {
                ToastManager.ShowError("Sin conexión", "No fue posible conectarse a la base de datos, verifique la configuración del servidor.");
            }
            // Focus is posted with BeginInvoke so it runs after Load returns and the form is
            // shown; during Load the field is not yet visible.
            this.BeginInvoke(new Action(() => txtCorreo.Focus()));
        }

        private void btnIngresar_Click(object sender, EventArgs e)
        {
            IniciarSesion();
        }

        private void btnSalir_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void lblOlvido_Click(object sender, EventArgs e)
        {
            using (Reset reset = new Reset())
            {
                reset.ShowDialog(this);
            }
        }

        private void IniciarSesion()
        {
            // The email is trimmed but the password is not, so spaces in the password count; a
            // whitespace-only email counts as empty.
            string correo = txtCorreo.Text.Trim();
            string contrasena = txtContrasena.Text;
            if (string.IsNullOrEmpty(correo) || string.IsNullOrEmpty(contrasena))
            {
                ToastManager.ShowError("Campo vacío", "Debe ingresar su correo y su contraseña.");
                return;
            }

            try
            {
                LoginResult result = loginRepository.Login(correo, contrasena);
                if (!result.IsSuccessful)
                {
                    // The same message covers an unknown email and a wrong password.
                    ToastManager.ShowError("Error", "El correo o la contraseña son incorrectos.");
                    return;
                }

                // Una contraseña temporal debe cambiarse antes de entrar al sistema
                if (result.IsPasswordTemporal)
                {
                    using (CambiarContrasena cambiar = new CambiarContrasena(correo))
                    {
                        // Any result but OK, such as a cancel, ends here with nothing stored in
                        // Settings.
                        if (cambiar.ShowDialog(this) != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }

                Settings.Default.user_id = result.UserId;
                Settings.Default.nombre = result.Name;
                Settings.Default.roles_id = result.RolesId;
                Settings.Default.empresa_id = result.CompanyId;
                Settings.Default.Save();

                Main main = new Main();
                main.Show();
                // Hidden rather than closed, so the Login instance stays alive behind Main.
                this.Hide();
            }
            catch (Exception ex)
            {
                // If Main's constructor throws, the Settings values saved above stay stored.
                ToastManager.ShowError("Error", ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelControl1 = new PanelControl();
            this.peImage = new PictureEdit();
            this.panelControl2 = new PanelControl();
            this.labelControl1 = new LabelControl();
            this.labelControl2 = new LabelControl();
            this.labelControl3 = new LabelControl();
            this.txtCorreo = new TextEdit();
            this.txtContrasena = new TextEdit();
            this.btnIngresar = new SimpleButton();
            this.btnSalir = new SimpleButton();
            this.lblOlvido = new LabelControl();
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((ISupportInitialize)(this.peImage.Properties)).BeginInit();
            ((ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((ISupportInitialize)(this.txtCorreo.Properties)).BeginInit();
            ((ISupportInitialize)(this.txtContrasena.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.peImage);
            this.panelControl1.Dock = DockStyle.Left;
            this.panelControl1.Location = new Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(200, 309);
            this.panelControl1.TabIndex = 0;
            // 
            // peImage
            // 
            this.peImage.Dock = DockStyle.Fill;
            this.peImage.EditValue = Resources.pesa1;
            this.peImage.Name = "peImage";
            this.peImage.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.peImage.TabIndex = 0;
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.labelControl1);
            this.panelControl2.Controls.Add(this.labelControl2);
            this.panelControl2.Controls.Add(this.txtCorreo);
            this.panelControl2.Controls.Add(this.labelControl3);
            this.panelControl2.Controls.Add(this.txtContrasena);
            this.panelControl2.Controls.Add(this.lblOlvido);
            this.panelControl2.Controls.Add(this.btnIngresar);
            this.panelControl2.Controls.Add(this.btnSalir);
            this.panelControl2.Dock = DockStyle.Fill;
            this.panelControl2.Location = new Point(200, 0);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new Size(413, 309);
            this.panelControl2.TabIndex = 1;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new Point(33, 25);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new Size(226, 23);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Iniciar Sesión";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new Point(33, 70);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new Size(100, 19);
            this.labelControl2.TabIndex = 1;
            this.labelControl2.Text = "Correo";
            // 
            // txtCorreo
            // 
            this.txtCorreo.Location = new Point(33, 92);
            this.txtCorreo.Name = "txtCorreo";
            this.txtCorreo.Size = new Size(336, 26);
            this.txtCorreo.TabIndex = 2;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new Point(33, 130);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new Size(100, 19);
            this.labelControl3.TabIndex = 3;
            this.labelControl3.Text = "Contraseña";
            // 
            // txtContrasena
            // 
            this.txtContrasena.Location = new Point(33, 152);
            this.txtContrasena.Name = "txtContrasena";
            this.txtContrasena.Properties.UseSystemPasswordChar = true;
            this.txtContrasena.Size = new Size(336, 26);
            this.txtContrasena.TabIndex = 4;
            // 
            // lblOlvido
            // 
            this.lblOlvido.Cursor = Cursors.Hand;
            this.lblOlvido.Location = new Point(33, 190);
            this.lblOlvido.Name = "lblOlvido";
            this.lblOlvido.Size = new Size(200, 19);
            this.lblOlvido.TabIndex = 5;
            this.lblOlvido.Text = "¿Olvidó su contraseña?";
            this.lblOlvido.Click += new EventHandler(this.lblOlvido_Click);
            // 
            // btnIngresar
            // 
            this.btnIngresar.Location = new Point(33, 242);
            this.btnIngresar.Name = "btnIngresar";
            this.btnIngresar.Size = new Size(152, 44);
            this.btnIngresar.TabIndex = 6;
            this.btnIngresar.Text = "Ingresar";
            this.btnIngresar.Click += new EventHandler(this.btnIngresar_Click);
            // 
            // btnSalir
            // 
            this.btnSalir.Location = new Point(217, 242);
            this.btnSalir.Name = "btnSalir";
            this.btnSalir.Size = new Size(152, 44);
            this.btnSalir.TabIndex = 7;
            this.btnSalir.Text = "Salir";
            this.btnSalir.Click += new EventHandler(this.btnSalir_Click);
            // 
            // Login
            // 
            this.AcceptButton = this.btnIngresar;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(613, 309);
            this.Controls.Add(this.panelControl2);
            this.Controls.Add(this.panelControl1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.IconOptions.Image = Resources.pesa1;
            this.Name = "Login";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Palm Scale";
            this.Load += new EventHandler(this.Login_Load);
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.peImage.Properties)).EndInit();
            ((ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((ISupportInitialize)(this.txtCorreo.Properties)).EndInit();
            ((ISupportInitialize)(this.txtContrasena.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
