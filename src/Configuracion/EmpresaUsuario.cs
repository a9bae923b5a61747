/*
 * Links a chosen company to a chosen user and lists the existing links in a read-only grid. On
 * load both lookups are filled from the repository and then the grid is loaded, each in its own
 * try, so a failed lookup load still leaves the grid loaded. Guardar requires both lookups, saves
 * their ids, clears them on success and reloads the grid after any attempt. Clicking a grid row
 * puts that row's company and user back into the lookups by matching names.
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
    /// "Asignar Empresa": links a user to a company (sign-in needs that link) and lists the links.
    /// </summary>
    public class EmpresaUsuario : XtraForm
    {
        // Repositorios
        private AsignarEmpresaUsuario asignarRepository;

        private LabelControl lblEmpresa;
        private LookUpEdit cmbEmpresa;
        private LabelControl lblUsuario;
        private LookUpEdit cmbUsuario;
        private SimpleButton btnGuardar;
        private SimpleButton btnLimpiar;
        private GridControl gridControl1;
        private GridView gridView1;
        private IContainer components = null;

        public EmpresaUsuario()
        {
            InitializeComponent();
            asignarRepository = new AsignarEmpresaUsuario();
        }

        private void EmpresaUsuario_Load(object sender, EventArgs e)
        {
            try
            {
                // Both lookups show the "nombre" column and store the "id" column, so each source
                // needs both; row clicks can map names back only when the source is a DataTable.
                cmbEmpresa.Properties.DataSource = asignarRepository.GetEnterprise();
                cmbUsuario.Properties.DataSource = asignarRepository.GetUser();
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
            // Outside the try, so the grid is loaded even when the lookup lists fail.
            CargarDatos();
        }

        private void CargarDatos()
        {
            try
            {
                gridControl1.DataSource = asignarRepository.GetAllEnterpriseUser();
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
        }

        /// <summary>
        /// Returns true and reports the field when no item is chosen; a null EditValue is the empty
        /// state that Limpiar sets.
        /// </summary>
        private bool CampoVacio(LookUpEdit campo, string nombre)
        {
            if (campo.EditValue != null)
                return false;
            ToastManager.ShowError("Campo vacío", "Debe seleccionar " + nombre + ", por favor corregir.");
            campo.Focus();
            return true;
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            // With ||, an empty company stops the check there, so only one toast appears and the
            // company field gets focus.
            if (CampoVacio(cmbEmpresa, "una empresa") || CampoVacio(cmbUsuario, "un usuario"))
                return;
            try
            {
                // EditValue holds the chosen row's id; a false result gives the generic error, and
                // a thrown exception shows its own message.
                if (asignarRepository.SaveEnterpriseUser(Convert.ToInt32(cmbEmpresa.EditValue), Convert.ToInt32(cmbUsuario.EditValue)))
                {
                    // The lookup texts are read before Limpiar empties them.
                    ToastManager.ShowSuccess("Éxito", "El usuario " + cmbUsuario.Text + " se ha asignado a la empresa " + cmbEmpresa.Text + ".");
                    Limpiar();
                }
                else
                {
                    ToastManager.ShowError("Error", "No fue posible asignar la empresa al usuario.");
                }
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
            // Runs after a success, a false result or an exception.
            CargarDatos();
        }

        private void btnLimpiar_Click(object sender, EventArgs e)
        {
            Limpiar();
        }

        private void Limpiar()
        {
            cmbEmpresa.EditValue = null;
            cmbUsuario.EditValue = null;
            cmbEmpresa.Focus();
        }

        private void gridView1_RowClick(object sender, RowClickEventArgs e)
        {
            if (e.RowHandle < 0)
                return;
            // The list shows names only (no link is changed here); the lookups are set by the
            // matching ids.
            Pantalla.Elegir(cmbEmpresa, gridView1.GetRowCellValue(e.RowHandle, "empresa"));
            // Elegir first sets the lookup to null, so a name missing from the list leaves it
            // empty instead of keeping the previous choice.
            Pantalla.Elegir(cmbUsuario, gridView1.GetRowCellValue(e.RowHandle, "usuario"));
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
            this.lblEmpresa = new LabelControl();
            this.cmbEmpresa = new LookUpEdit();
            this.lblUsuario = new LabelControl();
            this.cmbUsuario = new LookUpEdit();
            this.btnGuardar = new SimpleButton();
            this.btnLimpiar = new SimpleButton();
            this.gridControl1 = new GridControl();
            this.gridView1 = new GridView();
            ((ISupportInitialize)(this.cmbEmpresa.Properties)).BeginInit();
            ((ISupportInitialize)(this.cmbUsuario.Properties)).BeginInit();
            ((ISupportInitialize)(this.gridControl1)).BeginInit();
            ((ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();

            this.lblEmpresa.Location = new Point(20, 15);
            this.lblEmpresa.Name = "lblEmpresa";
            this.lblEmpresa.Size = new Size(200, 16);
            this.lblEmpresa.Text = "Empresa";

            this.cmbEmpresa.Location = new Point(20, 33);
            this.cmbEmpresa.Name = "cmbEmpresa";
            this.cmbEmpresa.Properties.DisplayMember = "nombre";
            this.cmbEmpresa.Properties.NullText = "";
            this.cmbEmpresa.Properties.ValueMember = "id";
            this.cmbEmpresa.Size = new Size(260, 22);
            this.cmbEmpresa.TabIndex = 0;

            this.lblUsuario.Location = new Point(300, 15);
            this.lblUsuario.Name = "lblUsuario";
            this.lblUsuario.Size = new Size(200, 16);
            this.lblUsuario.Text = "Usuario";

            this.cmbUsuario.Location = new Point(300, 33);
            this.cmbUsuario.Name = "cmbUsuario";
            this.cmbUsuario.Properties.DisplayMember = "nombre";
            this.cmbUsuario.Properties.NullText = "";
            this.cmbUsuario.Properties.ValueMember = "id";
            this.cmbUsuario.Size = new Size(260, 22);
            this.cmbUsuario.TabIndex = 1;

            this.btnGuardar.Location = new Point(20, 75);
            this.btnGuardar.Name = "btnGuardar";
            this.btnGuardar.Size = new Size(110, 32);
            this.btnGuardar.TabIndex = 2;
            this.btnGuardar.Text = "Guardar";
            this.btnGuardar.Click += new EventHandler(this.btnGuardar_Click);

            this.btnLimpiar.Location = new Point(140, 75);
            this.btnLimpiar.Name = "btnLimpiar";
            this.btnLimpiar.Size = new Size(110, 32);
            this.btnLimpiar.TabIndex = 3;
            this.btnLimpiar.Text = "Limpiar";
            this.btnLimpiar.Click += new EventHandler(this.btnLimpiar_Click);

            this.gridControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridControl1.Location = new Point(20, 125);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new Size(640, 420);
            this.gridControl1.TabIndex = 4;
            this.gridControl1.ViewCollection.AddRange(new BaseView[] { this.gridView1 });

            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.RowClick += new RowClickEventHandler(this.gridView1_RowClick);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(680, 560);
            this.Controls.AddRange(new Control[] { this.lblEmpresa, this.cmbEmpresa, this.lblUsuario, this.cmbUsuario, this.btnGuardar, this.btnLimpiar, this.gridControl1 });
            this.Name = "EmpresaUsuario";
            this.Text = "Asignar Empresa";
            this.Load += new EventHandler(this.EmpresaUsuario_Load);
            ((ISupportInitialize)(this.cmbEmpresa.Properties)).EndInit();
            ((ISupportInitialize)(this.cmbUsuario.Properties)).EndInit();
            ((ISupportInitialize)(this.gridControl1)).EndInit();
            ((ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
