using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using PalmScale.Repositories;
using PalmScale.Toast;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PalmScale.Configuracion
{
    /// <summary>
    /// SMTP settings the program sends its mail with: saves the first ones, changes the picked row
    /// and tests the typed values by sending a message to the account itself.
    /// </summary>
    public class Correo : XtraForm
    {
        // Repositorios
        private EmailRepository emailRepository;

        // Id de la configuración elegida en la lista (0 = ninguna)
        private int idSeleccionado;

        private LabelControl lblServidor;
        private TextEdit txtServidor;
        private LabelControl lblPuerto;
        private TextEdit txtPuerto;
        private LabelControl lblCorreo;
        private TextEdit txtCorreo;
        private LabelControl lblContrasena;
        private TextEdit txtContrasena;
        private SimpleButton btnGuardar;
        private SimpleButton btnModificar;
        private SimpleButton btnProbar;
        private SimpleButton btnLimpiar;
        private GridControl gridControl1;
        private GridView gridView1;
        private IContainer components = null;

        public Correo()
        {
            InitializeComponent();
            emailRepository = new EmailRepository();
        }

        private void Correo_Load(object sender, EventArgs e)
        {
            CargarDatos();
        }

        private void CargarDatos()
        {
            try
            {
                gridControl1.DataSource = emailRepository.GetAllEmails();
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
        }

        private bool ValidarCampos()
        {
            int puerto;
            if (Pantalla.CampoVacio(txtServidor, "servidor SMTP") || Pantalla.CampoVacio(txtPuerto, "puerto") || Pantalla.CampoVacio(txtCorreo, "correo") || Pantalla.CampoVacio(txtContrasena, "contraseña"))
                return false;
            if (!int.TryParse(txtPuerto.Text.Trim(), out puerto) || puerto <= 0 || puerto > 65535)
            {
                ToastManager.ShowError("Puerto inválido", "El puerto " + txtPuerto.Text.Trim() + " no es un número de puerto válido.");
                return false;
            }
            return true;
        }

        private void Guardar()
        {
            try
            {
                bool result = idSeleccionado > 0
                    ? emailRepository.UpdateEmail(idSeleccionado, txtServidor.Text, txtPuerto.Text, txtCorreo.Text, txtContrasena.Text)
                    : emailRepository.SaveEmail(txtServidor.Text, txtPuerto.Text, txtCorreo.Text, txtContrasena.Text);
                if (result)
                {
                    ToastManager.ShowSuccess("Éxito", "La configuración de correo se ha guardado correctamente.");
                    Limpiar();
                }
                else if (idSeleccionado > 0)
                {
                    ToastManager.ShowError("Error", "No fue posible modificar la configuración de correo.");
                }
                else
                {
                    // SaveEmail answers false once a configuration exists.
                    ToastManager.ShowError("Configuración existente", "Ya existe una configuración de correo; selecciónela en la lista y use Modificar.");
                }
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
            CargarDatos();
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            if (ValidarCampos())
                Guardar();
        }

        private void btnModificar_Click(object sender, EventArgs e)
        {
            if (Pantalla.HaySeleccion(idSeleccionado, "Seleccione una configuración de la lista.") && ValidarCampos())
                Guardar();
        }

        private void btnProbar_Click(object sender, EventArgs e)
        {
            if (!ValidarCampos())
                return;
            try
            {
                Cursor = Cursors.WaitCursor;
                string mensaje = emailRepository.TestEmailConfiguration(txtServidor.Text.Trim(), txtCorreo.Text.Trim(), txtPuerto.Text.Trim(), txtContrasena.Text);
                if (mensaje.StartsWith("Error"))
                    ToastManager.ShowError("Prueba fallida", mensaje);
                else
                    ToastManager.ShowSuccess("Prueba exitosa", mensaje);
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnLimpiar_Click(object sender, EventArgs e)
        {
            Limpiar();
        }

        private void Limpiar()
        {
            foreach (TextEdit campo in new[] { txtServidor, txtPuerto, txtCorreo, txtContrasena })
                campo.Text = "";
            idSeleccionado = 0;
            txtServidor.Focus();
        }

        private void gridView1_RowClick(object sender, RowClickEventArgs e)
        {
            if (e.RowHandle < 0)
                return;
            idSeleccionado = Convert.ToInt32(gridView1.GetRowCellValue(e.RowHandle, "Id"));
            txtServidor.Text = Pantalla.Celda(gridView1, e.RowHandle, "SMTP Server");
            txtPuerto.Text = Pantalla.Celda(gridView1, e.RowHandle, "SMTP Port");
            txtCorreo.Text = Pantalla.Celda(gridView1, e.RowHandle, "SMTP User");
            txtContrasena.Text = Pantalla.Celda(gridView1, e.RowHandle, "SMTP Pass");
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
            this.lblServidor = new LabelControl();
            this.txtServidor = new TextEdit();
            this.lblPuerto = new LabelControl();
            this.txtPuerto = new TextEdit();
            this.lblCorreo = new LabelControl();
            this.txtCorreo = new TextEdit();
            this.lblContrasena = new LabelControl();
            this.txtContrasena = new TextEdit();
            this.btnGuardar = new SimpleButton();
            this.btnModificar = new SimpleButton();
            this.btnProbar = new SimpleButton();
            this.btnLimpiar = new SimpleButton();
            this.gridControl1 = new GridControl();
            this.gridView1 = new GridView();
            ((ISupportInitialize)(this.gridControl1)).BeginInit();
            ((ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();

            this.lblServidor.Location = new Point(20, 15);
            this.lblServidor.Name = "lblServidor";
            this.lblServidor.Size = new Size(200, 16);
            this.lblServidor.Text = "Servidor SMTP";

            this.txtServidor.Location = new Point(20, 33);
            this.txtServidor.Name = "txtServidor";
            this.txtServidor.Size = new Size(260, 22);
            this.txtServidor.TabIndex = 0;

            this.lblPuerto.Location = new Point(300, 15);
            this.lblPuerto.Name = "lblPuerto";
            this.lblPuerto.Size = new Size(200, 16);
            this.lblPuerto.Text = "Puerto";

            this.txtPuerto.Location = new Point(300, 33);
            this.txtPuerto.Name = "txtPuerto";
            this.txtPuerto.Size = new Size(120, 22);
            this.txtPuerto.TabIndex = 1;

            this.lblCorreo.Location = new Point(20, 65);
            this.lblCorreo.Name = "lblCorreo";
            this.lblCorreo.Size = new Size(200, 16);
            this.lblCorreo.Text = "Correo";

            this.txtCorreo.Location = new Point(20, 83);
            this.txtCorreo.Name = "txtCorreo";
            this.txtCorreo.Size = new Size(260, 22);
            this.txtCorreo.TabIndex = 2;

            this.lblContrasena.Location = new Point(300, 65);
            this.lblContrasena.Name = "lblContrasena";
            this.lblContrasena.Size = new Size(200, 16);
            this.lblContrasena.Text = "Contraseña";

            this.txtContrasena.Location = new Point(300, 83);
            this.txtContrasena.Name = "txtContrasena";
            this.txtContrasena.Properties.UseSystemPasswordChar = true;
            this.txtContrasena.Size = new Size(260, 22);
            this.txtContrasena.TabIndex = 3;

            this.btnGuardar.Location = new Point(20, 125);
            this.btnGuardar.Name = "btnGuardar";
            this.btnGuardar.Size = new Size(110, 32);
            this.btnGuardar.TabIndex = 4;
            this.btnGuardar.Text = "Guardar";
            this.btnGuardar.Click += new EventHandler(this.btnGuardar_Click);

            this.btnModificar.Location = new Point(140, 125);
            this.btnModificar.Name = "btnModificar";
            this.btnModificar.Size = new Size(110, 32);
            this.btnModificar.TabIndex = 5;
            this.btnModificar.Text = "Modificar";
            this.btnModificar.Click += new EventHandler(this.btnModificar_Click);

            this.btnProbar.Location = new Point(260, 125);
            this.btnProbar.Name = "btnProbar";
            this.btnProbar.Size = new Size(110, 32);
            this.btnProbar.TabIndex = 6;
            this.btnProbar.Text = "Probar";
            this.btnProbar.Click += new EventHandler(this.btnProbar_Click);

            this.btnLimpiar.Location = new Point(380, 125);
            this.btnLimpiar.Name = "btnLimpiar";
            this.btnLimpiar.Size = new Size(110, 32);
            this.btnLimpiar.TabIndex = 7;
            this.btnLimpiar.Text = "Limpiar";
            this.btnLimpiar.Click += new EventHandler(this.btnLimpiar_Click);

            this.gridControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridControl1.Location = new Point(20, 175);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new Size(640, 370);
            this.gridControl1.TabIndex = 8;
            this.gridControl1.ViewCollection.AddRange(new BaseView[] { this.gridView1 });

            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.RowClick += new RowClickEventHandler(this.gridView1_RowClick);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(680, 560);
            this.Controls.AddRange(new Control[] { this.lblServidor, this.txtServidor, this.lblPuerto, this.txtPuerto, this.lblCorreo, this.txtCorreo, this.lblContrasena, this.txtContrasena, this.btnGuardar, this.btnModificar, this.btnProbar, this.btnLimpiar, this.gridControl1 });
            this.Name = "Correo";
            this.Text = "Correo";
            this.Load += new EventHandler(this.Correo_Load);
            ((ISupportInitialize)(this.gridControl1)).EndInit();
            ((ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
