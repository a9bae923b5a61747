/*
 * Creates, changes and deletes system users and lists them with their role. Load fills the role
 * lookup and then the grid, each guarded separately. Clicking a row stores its Id in
 * idSeleccionado and copies name, email and role into the fields; Modificar and Eliminar act on
 * that id, and Guardar ignores it. Each action runs through Pantalla.Ejecutar, which shows the
 * outcome, calls Limpiar only on success and reloads the grid every time. Limpiar resets
 * idSeleccionado to 0, so another change needs a new row click.
 */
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
    /// System users: lists them with their role and saves (the repository mails the new user a
    /// password), changes or deletes the one shown in the fields.
    /// </summary>
    public class Usuarios : XtraForm
    {
        // Repositorios
        private UserRepository userRepository;

        // Id del usuario elegido en la lista (0 = ninguno)
        private int idSeleccionado;

        private LabelControl lblNombre;
        private TextEdit txtNombre;
        private LabelControl lblCorreo;
        private TextEdit txtCorreo;
        private LabelControl lblRol;
        private LookUpEdit cmbRol;
        private SimpleButton btnGuardar;
        private SimpleButton btnModificar;
        private SimpleButton btnEliminar;
        private SimpleButton btnLimpiar;
        private GridControl gridControl1;
        private GridView gridView1;
        private IContainer components = null;

        public Usuarios()
        {
            InitializeComponent();
            userRepository = new UserRepository();
        }

        private void Usuarios_Load(object sender, EventArgs e)
        {
            try
            {
                // Roles need "nombre" and "id" columns; Pantalla.Elegir can only select a role
                // when this source is a DataTable.
                cmbRol.Properties.DataSource = userRepository.GetRoles();
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
            CargarDatos();
        }

        private void CargarDatos()
        {
            try
            {
                gridControl1.DataSource = userRepository.GetAllUsersWithRoles();
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
        }

        private bool ValidarCampos()
        {
            if (Pantalla.CampoVacio(txtNombre, "nombre") || Pantalla.CampoVacio(txtCorreo, "correo") || Pantalla.CampoVacio(cmbRol, "rol"))
                return false;
            if (!EmailValidator.IsValidEmail(txtCorreo.Text.Trim()))
            {
                ToastManager.ShowError("Correo inválido", "El correo electrónico ingresado no es válido.");
                return false;
            }
            return true;
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            if (ValidarCampos())
                Pantalla.Ejecutar(() => userRepository.SaveUser(txtNombre.Text, txtCorreo.Text, Convert.ToInt32(cmbRol.EditValue)),
                    "El usuario " + txtNombre.Text.Trim() + " se ha guardado; su contraseña se envió a " + txtCorreo.Text.Trim() + ".", "No fue posible guardar el usuario.", Limpiar, CargarDatos);
        }

        private void btnModificar_Click(object sender, EventArgs e)
        {
            // HaySeleccion runs first, so while idSeleccionado is 0 the fields are not validated
            // and only the selection toast appears.
            if (Pantalla.HaySeleccion(idSeleccionado, "Seleccione un usuario de la lista.") && ValidarCampos())
                Pantalla.Ejecutar(() => userRepository.UpdateUser(idSeleccionado, txtNombre.Text, txtCorreo.Text, Convert.ToInt32(cmbRol.EditValue)),
                    "El usuario " + txtNombre.Text.Trim() + " se ha modificado correctamente.", "No fue posible modificar el usuario.", Limpiar, CargarDatos);
        }

        /// <summary>
        /// Success is reported whenever DeleteUser returns without throwing.
        /// </summary>
        private void btnEliminar_Click(object sender, EventArgs e)
        {
            // DeleteUser throws a message listing the records that keep the user.
            if (Pantalla.HaySeleccion(idSeleccionado, "Seleccione un usuario de la lista."))
                Pantalla.Ejecutar(() => { userRepository.DeleteUser(idSeleccionado); return true; },
                    "El usuario " + txtNombre.Text.Trim() + " se ha eliminado correctamente.", "No fue posible eliminar el usuario.", Limpiar, CargarDatos);
        }

        private void btnLimpiar_Click(object sender, EventArgs e)
        {
            Limpiar();
        }

        /// <summary>
        /// Setting idSeleccionado to 0 makes Modificar and Eliminar refuse until another row is
        /// clicked.
        /// </summary>
        private void Limpiar()
        {
            txtNombre.Text = "";
            txtCorreo.Text = "";
            cmbRol.EditValue = null;
            idSeleccionado = 0;
            txtNombre.Focus();
        }

        private void gridView1_RowClick(object sender, RowClickEventArgs e)
        {
            // Negative handles do not refer to data rows, so group or special rows change nothing.
            if (e.RowHandle < 0)
                return;
            idSeleccionado = Convert.ToInt32(gridView1.GetRowCellValue(e.RowHandle, "Id"));
            // Celda turns a null cell into an empty string.
            txtNombre.Text = Pantalla.Celda(gridView1, e.RowHandle, "Nombre");
            txtCorreo.Text = Pantalla.Celda(gridView1, e.RowHandle, "Correo");
            // The list shows the role's name; the lookup is set by the matching id.
            Pantalla.Elegir(cmbRol, gridView1.GetRowCellValue(e.RowHandle, "Rol"));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is not editable, so clicks only select rows. The row click reads the Id,
        /// Nombre, Correo and Rol fields of the grid's data.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblNombre = new LabelControl();
            this.txtNombre = new TextEdit();
            this.lblCorreo = new LabelControl();
            this.txtCorreo = new TextEdit();
            this.lblRol = new LabelControl();
            this.cmbRol = new LookUpEdit();
            this.btnGuardar = new SimpleButton();
            this.btnModificar = new SimpleButton();
            this.btnEliminar = new SimpleButton();
            this.btnLimpiar = new SimpleButton();
            this.gridControl1 = new GridControl();
            this.gridView1 = new GridView();
            ((ISupportInitialize)(this.cmbRol.Properties)).BeginInit();
            ((ISupportInitialize)(this.gridControl1)).BeginInit();
            ((ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();

            this.lblNombre.Location = new Point(20, 15);
            this.lblNombre.Name = "lblNombre";
            this.lblNombre.Size = new Size(200, 16);
            this.lblNombre.Text = "Nombre";

            this.txtNombre.Location = new Point(20, 33);
            this.txtNombre.Name = "txtNombre";
            this.txtNombre.Size = new Size(260, 22);
            this.txtNombre.TabIndex = 0;

            this.lblCorreo.Location = new Point(300, 15);
            this.lblCorreo.Name = "lblCorreo";
            this.lblCorreo.Size = new Size(200, 16);
            this.lblCorreo.Text = "Correo";

            this.txtCorreo.Location = new Point(300, 33);
            this.txtCorreo.Name = "txtCorreo";
            this.txtCorreo.Size = new Size(260, 22);
            this.txtCorreo.TabIndex = 1;

            this.lblRol.Location = new Point(20, 65);
            this.lblRol.Name = "lblRol";
            this.lblRol.Size = new Size(200, 16);
            this.lblRol.Text = "Rol";

            this.cmbRol.Location = new Point(20, 83);
            this.cmbRol.Name = "cmbRol";
            this.cmbRol.Properties.DisplayMember = "nombre";
            this.cmbRol.Properties.NullText = "";
            this.cmbRol.Properties.ValueMember = "id";
            this.cmbRol.Size = new Size(260, 22);
            this.cmbRol.TabIndex = 2;

            this.btnGuardar.Location = new Point(20, 125);
            this.btnGuardar.Name = "btnGuardar";
            this.btnGuardar.Size = new Size(110, 32);
            this.btnGuardar.TabIndex = 3;
            this.btnGuardar.Text = "Guardar";
            this.btnGuardar.Click += new EventHandler(this.btnGuardar_Click);

            this.btnModificar.Location = new Point(140, 125);
            this.btnModificar.Name = "btnModificar";
            this.btnModificar.Size = new Size(110, 32);
            this.btnModificar.TabIndex = 4;
            this.btnModificar.Text = "Modificar";
            this.btnModificar.Click += new EventHandler(this.btnModificar_Click);

            this.btnEliminar.Location = new Point(260, 125);
            this.btnEliminar.Name = "btnEliminar";
            this.btnEliminar.Size = new Size(110, 32);
            this.btnEliminar.TabIndex = 5;
            this.btnEliminar.Text = "Eliminar";
            this.btnEliminar.Click += new EventHandler(this.btnEliminar_Click);

            this.btnLimpiar.Location = new Point(380, 125);
            this.btnLimpiar.Name = "btnLimpiar";
            this.btnLimpiar.Size = new Size(110, 32);
            this.btnLimpiar.TabIndex = 6;
            this.btnLimpiar.Text = "Limpiar";
            this.btnLimpiar.Click += new EventHandler(this.btnLimpiar_Click);

            this.gridControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridControl1.Location = new Point(20, 175);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new Size(640, 370);
            this.gridControl1.TabIndex = 7;
            this.gridControl1.ViewCollection.AddRange(new BaseView[] { this.gridView1 });

            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.RowClick += new RowClickEventHandler(this.gridView1_RowClick);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(680, 560);
            this.Controls.AddRange(new Control[] { this.lblNombre, this.txtNombre, this.lblCorreo, this.txtCorreo, this.lblRol, this.cmbRol, this.btnGuardar, this.btnModificar, this.btnEliminar, this.btnLimpiar, this.gridControl1 });
            this.Name = "Usuarios";
            this.Text = "Usuarios";
            this.Load += new EventHandler(this.Usuarios_Load);
            ((ISupportInitialize)(this.cmbRol.Properties)).EndInit();
            ((ISupportInitialize)(this.gridControl1)).EndInit();
            ((ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
