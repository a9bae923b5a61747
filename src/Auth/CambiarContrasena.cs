using DevExpress.XtraEditors;
using PalmScale.Properties;
using PalmScale.Repositories;
using PalmScale.Toast;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PalmScale.Auth
{
    /// <summary>
    /// Cambio de contraseña que Login pide cuando la contraseña es temporal; devuelve OK cuando la
    /// nueva contraseña queda guardada.
    /// </summary>
    public class CambiarContrasena : XtraForm
    {
        // Repositorios
        private LoginRepository loginRepository;

        private PanelControl panelControl1;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        private LabelControl labelControl4;
        private LabelControl labelControl5;
        private TextEdit txtCorreo;
        private TextEdit txtActual;
        private TextEdit txtNueva;
        private TextEdit txtConfirmar;
        private SimpleButton btnGuardar;
        private SimpleButton btnSalir;
        private IContainer components = null;

        public CambiarContrasena(string correo)
        {
            InitializeComponent();
            loginRepository = new LoginRepository();
            txtCorreo.Text = correo;
        }

        private void btnSalir_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            CambiarPassword();
        }

        private void CambiarPassword()
        {
            try
            {
                string correo = txtCorreo.Text.Trim();
                if (string.IsNullOrEmpty(correo) || string.IsNullOrEmpty(txtActual.Text) || string.IsNullOrEmpty(txtNueva.Text) || string.IsNullOrEmpty(txtConfirmar.Text))
                {
                    ToastManager.ShowError("Campo vacío", "Todos los campos son obligatorios, por favor corregir");
                    return;
                }
                if (txtNueva.Text != txtConfirmar.Text)
                {
                    ToastManager.ShowError("Error", "La nueva contraseña y su confirmación no coinciden.");
                    return;
                }
                if (!loginRepository.ValidateCurrentPassword(correo, txtActual.Text))
                {
                    ToastManager.ShowError("Error", "La contraseña actual es incorrecta.");
                    return;
                }

                if (loginRepository.ChangePassword(correo, txtActual.Text, txtNueva.Text))
                {
                    ToastManager.ShowSuccess("Contraseña Cambiada", "Su contraseña se ha cambiado correctamente.");
                    this.DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    ToastManager.ShowError("Error", "No fue posible cambiar su contraseña");
                }
            }
            catch (Exception ex)
            {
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
            this.labelControl1 = new LabelControl();
            this.labelControl2 = new LabelControl();
            this.labelControl3 = new LabelControl();
            this.labelControl4 = new LabelControl();
            this.labelControl5 = new LabelControl();
            this.txtCorreo = new TextEdit();
            this.txtActual = new TextEdit();
            this.txtNueva = new TextEdit();
            this.txtConfirmar = new TextEdit();
            this.btnGuardar = new SimpleButton();
            this.btnSalir = new SimpleButton();
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((ISupportInitialize)(this.txtCorreo.Properties)).BeginInit();
            ((ISupportInitialize)(this.txtActual.Properties)).BeginInit();
            ((ISupportInitialize)(this.txtNueva.Properties)).BeginInit();
            ((ISupportInitialize)(this.txtConfirmar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Controls.Add(this.labelControl2);
            this.panelControl1.Controls.Add(this.txtCorreo);
            this.panelControl1.Controls.Add(this.labelControl3);
            this.panelControl1.Controls.Add(this.txtActual);
            this.panelControl1.Controls.Add(this.labelControl4);
            this.panelControl1.Controls.Add(this.txtNueva);
            this.panelControl1.Controls.Add(this.labelControl5);
            this.panelControl1.Controls.Add(this.txtConfirmar);
            this.panelControl1.Controls.Add(this.btnGuardar);
            this.panelControl1.Controls.Add(this.btnSalir);
            this.panelControl1.Dock = DockStyle.Fill;
            this.panelControl1.Location = new Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(413, 380);
            this.panelControl1.TabIndex = 0;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new Point(33, 20);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new Size(226, 23);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Cambiar Contraseña";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new Point(33, 55);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new Size(150, 19);
            this.labelControl2.TabIndex = 1;
            this.labelControl2.Text = "Correo";
            // 
            // txtCorreo
            // 
            this.txtCorreo.Location = new Point(33, 77);
            this.txtCorreo.Name = "txtCorreo";
            this.txtCorreo.Size = new Size(336, 26);
            this.txtCorreo.TabIndex = 2;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new Point(33, 113);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new Size(150, 19);
            this.labelControl3.TabIndex = 3;
            this.labelControl3.Text = "Contraseña actual";
            // 
            // txtActual
            // 
            this.txtActual.Location = new Point(33, 135);
            this.txtActual.Name = "txtActual";
            this.txtActual.Properties.UseSystemPasswordChar = true;
            this.txtActual.Size = new Size(336, 26);
            this.txtActual.TabIndex = 4;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new Point(33, 171);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new Size(150, 19);
            this.labelControl4.TabIndex = 5;
            this.labelControl4.Text = "Nueva contraseña";
            // 
            // txtNueva
            // 
            this.txtNueva.Location = new Point(33, 193);
            this.txtNueva.Name = "txtNueva";
            this.txtNueva.Properties.UseSystemPasswordChar = true;
            this.txtNueva.Size = new Size(336, 26);
            this.txtNueva.TabIndex = 6;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new Point(33, 229);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new Size(200, 19);
            this.labelControl5.TabIndex = 7;
            this.labelControl5.Text = "Confirmar contraseña";
            // 
            // txtConfirmar
            // 
            this.txtConfirmar.Location = new Point(33, 251);
            this.txtConfirmar.Name = "txtConfirmar";
            this.txtConfirmar.Properties.UseSystemPasswordChar = true;
            this.txtConfirmar.Size = new Size(336, 26);
            this.txtConfirmar.TabIndex = 8;
            // 
            // btnGuardar
            // 
            this.btnGuardar.Location = new Point(33, 305);
            this.btnGuardar.Name = "btnGuardar";
            this.btnGuardar.Size = new Size(152, 44);
            this.btnGuardar.TabIndex = 9;
            this.btnGuardar.Text = "Guardar";
            this.btnGuardar.Click += new EventHandler(this.btnGuardar_Click);
            // 
            // btnSalir
            // 
            this.btnSalir.Location = new Point(217, 305);
            this.btnSalir.Name = "btnSalir";
            this.btnSalir.Size = new Size(152, 44);
            this.btnSalir.TabIndex = 10;
            this.btnSalir.Text = "Salir";
            this.btnSalir.Click += new EventHandler(this.btnSalir_Click);
            // 
            // CambiarContrasena
            // 
            this.AcceptButton = this.btnGuardar;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(413, 380);
            this.Controls.Add(this.panelControl1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.IconOptions.Image = Resources.pesa1;
            this.Name = "CambiarContrasena";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Cambiar Contraseña";
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((ISupportInitialize)(this.txtCorreo.Properties)).EndInit();
            ((ISupportInitialize)(this.txtActual.Properties)).EndInit();
            ((ISupportInitialize)(this.txtNueva.Properties)).EndInit();
            ((ISupportInitialize)(this.txtConfirmar.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
