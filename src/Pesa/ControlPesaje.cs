/*
 * Weighing screen built around one record at a time. Load fills the client list, the weight unit
 * and today's dates, lists every weighing, then opens the scale. Readings arrive on another thread
 * and are passed to the UI thread into pesoActual. Capturar copies that reading into the first or
 * second weight, depending on idPesaje. Guardar inserts a new weigh-in or updates the picked row.
 * A row click loads a record and sets idPesaje, and Limpiar sets it back to 0 so the next capture
 * starts a new weigh-in. Closing the window detaches from the scale and closes the port.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using PalmScale.Config;
using PalmScale.Properties;
using PalmScale.Repositories;
using PalmScale.Toast;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace PalmScale.Pesa
{
    /// <summary>
    /// Weighing screen: a truck is weighed in (first weight) and later picked from the list and
    /// weighed out (second weight, total and cash). The live weight comes from the scale on
    /// Settings.puertoCOM; only one window is open at a time (FormControlPesaje).
    /// </summary>
    public class ControlPesaje : XtraForm
    {
        /// <summary>
        /// Shared by FormControlPesaje. It is replaced only after the window it holds has been
        /// disposed.
        /// </summary>
        private static ControlPesaje instancia;

        // Repositorios
        private WeighedRepository weighedRepository;
        /// <summary>
        /// Owned by this form. It is subscribed in the constructor, then unsubscribed and closed in
        /// ControlPesaje_FormClosed.
        /// </summary>
        private SerialPortHandler _serialPortHandler;

        /// <summary>
        /// Also read by gridView1_RowClick, which maps a row's client name back to its id.
        /// </summary>
        private DataTable clientes;
        /// <summary>
        /// Appended by Formato to every shown weight. It stays empty if Load fails before reading
        /// it.
        /// </summary>
        private string unidad = "";
        // Last weight read from the scale; null until the first line arrives.
        private double? pesoActual;
        // Id of the weighing picked in the list; 0 means a new weigh-in.
        private int idPesaje;
        /// <summary>
        /// Numeric values behind the read-only boxes. Guardar sends these, not the box text, and
        /// Limpiar sets all four to 0.
        /// </summary>
        private double primerPesada, segundaPesada, pesoTotal, efectivo;

        private LabelControl lblOperacion, lblPlaca, lblProducto, lblCliente, lblConductor, lblDestino,
            lblProcedencia, lblObservacion, lblPrimerPesada, lblSegundaPesada, lblPesoTotal, lblEfectivo,
            lblPeso, lblDesde, lblHasta;
        private TextEdit txtOperacion, txtPlaca, txtProducto, txtConductor, txtDestino, txtProcedencia,
            txtObservacion, txtPrimerPesada, txtSegundaPesada, txtPesoTotal, txtEfectivo;
        private LookUpEdit cmbCliente;
        private SimpleButton btnCapturar, btnGuardar, btnEliminar, btnLimpiar, btnPuerto, btnFiltrar, btnTodos;
        private DateEdit dtDesde, dtHasta;
        private GridControl gridControl1;
        private GridView gridView1;
        private IContainer components = null;

        /// <summary>
        /// Returns the open window, or a new one when none is open or the last one was closed.
        /// </summary>
        public static ControlPesaje FormControlPesaje()
        {
            // A disposed form cannot be shown again, so a new one is built in its place.
            if (instancia == null || instancia.IsDisposed)
            {
                instancia = new ControlPesaje();
            }
            return instancia;
        }

        /// <summary>
        /// Private so that windows are only created through FormControlPesaje.
        /// </summary>
        private ControlPesaje()
        {
            InitializeComponent();
            weighedRepository = new WeighedRepository();
            _serialPortHandler = new SerialPortHandler();
            _serialPortHandler.WeightReceived += SerialPortHandler_WeightReceived;
        }

        /// <summary>
        /// AbrirPuerto sits outside the try, so the scale is still opened when loading data fails.
        /// </summary>
        private void ControlPesaje_Load(object sender, EventArgs e)
        {
            try
            {
                clientes = weighedRepository.GetCustomer();
                cmbCliente.Properties.DataSource = clientes;
                unidad = weighedRepository.GetUnidadPeso();
                dtDesde.DateTime = dtHasta.DateTime = DateTime.Today;
                // false lists every weighing, with no date filter.
                CargarPesajes(false);
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
            AbrirPuerto();
        }

        /// <summary>
        /// (Re)opens the scale on the saved port (ConfigurePort closes an open one); a failure is
        /// only reported, the screen still works without a live weight.
        /// </summary>
        private void AbrirPuerto()
        {
            string puerto = Settings.Default.puertoCOM;
            try
            {
                if (string.IsNullOrEmpty(puerto))
                {
                    throw new InvalidOperationException("no hay un puerto configurado.");
                }
                _serialPortHandler.ConfigurePort(puerto, 9600, 8);
                _serialPortHandler.OpenPort();
                // The title shows which port is in use. The catch below replaces it when opening
                // fails.
                Text = "Control de Pesaje - " + puerto;
            }
            catch (Exception ex)
            {
                Text = "Control de Pesaje - sin báscula";
                ToastManager.ShowError("Báscula", $"No se pudo abrir el puerto {puerto}: {ex.Message}");
            }
        }

        private void SerialPortHandler_WeightReceived(double peso)
        {
            // Raised on the port's reader thread: the label changes on the UI thread.
            try
            {
                // BeginInvoke needs a window handle. Before one exists, or after disposal, the
                // reading is dropped.
                if (IsHandleCreated && !IsDisposed)
                {
                    BeginInvoke(new Action(() =>
                    {
                        // pesoActual is only written here on the UI thread, so btnCapturar_Click
                        // reads it without locking.
                        pesoActual = peso;
                        lblPeso.Text = "Peso actual: " + Formato(peso);
                    }));
                }
            }
            catch (InvalidOperationException)
            {
                // The window closed while the line was read.
            }
        }

        private string Formato(double peso)
        {
            // Uses two decimals in the current culture. For example, 1234.5 with unit kg shows as
            // "1,234.50 kg" under en-US.
            return peso.ToString("N2") + " " + unidad;
        }

        private static double Numero(object valor)
        {
            // Null and DBNull read as 0. gridView1_RowClick takes a second weight of 0 to mean the
            // truck has not been weighed out yet.
            return valor == null || valor is DBNull ? 0 : Convert.ToDouble(valor);
        }

        private void btnCapturar_Click(object sender, EventArgs e)
        {
            if (pesoActual == null)
            {
                ToastManager.ShowError("Sin peso", "No se ha recibido ningún peso de la báscula.");
                return;
            }
            try
            {
                // With no row picked, the reading is the first weight. Otherwise it is the second
                // weight and the totals are recomputed. Capturing again overwrites the earlier
                // value.
                if (idPesaje == 0)
                {
                    primerPesada = pesoActual.Value;
                    txtPrimerPesada.Text = Formato(primerPesada);
                }
                else
                {
                    segundaPesada = pesoActual.Value;
                    Calcular();
                }
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
        }

        /// <summary>
        /// Peso total is the larger weight less the smaller; efectivo is that times the company price.
        /// </summary>
        private void Calcular()
        {
            // The order of the two weights does not matter. For example, 30000 and 12000 give
            // 18000 either way, and at a price of 0.5 efectivo is 9000. GetPrecio is read on each
            // call, so the current price is used.
            pesoTotal = Math.Max(primerPesada, segundaPesada) - Math.Min(primerPesada, segundaPesada);
            efectivo = pesoTotal * weighedRepository.GetPrecio();
            txtSegundaPesada.Text = Formato(segundaPesada);
            txtPesoTotal.Text = Formato(pesoTotal);
            txtEfectivo.Text = efectivo.ToString("N2");
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            try
            {
                // Destino, procedencia and observación may stay empty. The client must be picked
                // in the lookup.
                if (txtOperacion.Text.Trim() == "" || txtPlaca.Text.Trim() == "" || txtProducto.Text.Trim() == ""
                    || cmbCliente.EditValue == null || txtConductor.Text.Trim() == "")
                {
                    ToastManager.ShowError("Campo vacío", "Operación, placa, producto, cliente y conductor no pueden quedar vacíos, por favor corregir.");
                    return;
                }
                // A new weigh-in needs a first weight, and a picked row needs a second one. Both
                // were set only by Capturar or by a row click.
                if ((idPesaje == 0 ? primerPesada : segundaPesada) <= 0)
                {
                    ToastManager.ShowError("Campo vacío", idPesaje == 0 ? "Debe capturar la primera pesada." : "Debe capturar la segunda pesada.");
                    return;
                }
                // An insert stores 0 for second weight, total and cash. An update does not pass
                // operation or client, so edits to those two boxes are not stored by this call.
                bool result = idPesaje == 0
                    ? weighedRepository.SaveWeighingControl(txtOperacion.Text, txtPlaca.Text, txtProducto.Text, cmbCliente.EditValue.ToString(),
                        txtConductor.Text, txtDestino.Text, txtProcedencia.Text, primerPesada, 0, 0, 0, txtObservacion.Text)
                    : weighedRepository.UpdateWeighingControl(idPesaje, txtPlaca.Text, txtProducto.Text, txtConductor.Text, txtDestino.Text,
                        txtProcedencia.Text, primerPesada, segundaPesada, pesoTotal, efectivo, txtObservacion.Text);
                if (result)
                {
                    ToastManager.ShowSuccess("Éxito", idPesaje == 0 ? "La entrada ha sido registrada." : "La salida ha sido registrada.");
                    // Clearing returns the form to a new weigh-in. The reload lists every
                    // weighing, which drops any date filter in use.
                    Limpiar();
                    CargarPesajes(false);
                }
                else
                {
                    ToastManager.ShowError("Error", "No fue posible guardar el pesaje.");
                }
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
        }

        private void btnEliminar_Click(object sender, EventArgs e)
        {
            // idPesaje is only non-zero after a row click.
            if (idPesaje == 0)
            {
                ToastManager.ShowError("Error", "Debe seleccionar un pesaje de la lista.");
                return;
            }
            try
            {
                if (weighedRepository.DeleteWeighingControl(idPesaje))
                {
                    ToastManager.ShowSuccess("Éxito", "El pesaje ha sido eliminado.");
                    Limpiar();
                    CargarPesajes(false);
                }
                else
                {
                    ToastManager.ShowError("Error", "No fue posible eliminar el pesaje.");
                }
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
        }

        private void btnLimpiar_Click(object sender, EventArgs e)
        {
            Limpiar();
        }

        private void Limpiar()
        {
            idPesaje = 0;
            primerPesada = segundaPesada = pesoTotal = efectivo = 0;
            // Reaches only TextEdit controls placed directly on the form, the read-only weight
            // boxes included. The client lookup is reset by value on the next line.
            foreach (TextEdit t in Controls.OfType<TextEdit>())
            {
                t.Text = "";
            }
            cmbCliente.EditValue = null;
        }

        private void gridView1_RowClick(object sender, RowClickEventArgs e)
        {
            // Negative handles are not data rows, so there is nothing to load.
            if (e.RowHandle < 0)
            {
                return;
            }
            try
            {
                // Clearing first keeps values from a previously picked row from remaining. If a
                // conversion below throws, idPesaje stays 0.
                Limpiar();
                Func<string, object> celda = campo => gridView1.GetRowCellValue(e.RowHandle, campo);
                Func<string, string> texto = campo => Convert.ToString(celda(campo));
                idPesaje = Convert.ToInt32(celda("Id"));
                txtOperacion.Text = texto("Operación");
                txtPlaca.Text = texto("Placa");
                txtProducto.Text = texto("Producto");
                txtConductor.Text = texto("Conductor");
                txtDestino.Text = texto("Destino");
                txtProcedencia.Text = texto("Procedencia");
                txtObservacion.Text = texto("Observación");
                // The grid holds the client name, not the id. With no match the lookup stays
                // empty, and with duplicate names the last match wins.
                foreach (DataRow row in clientes.Rows)
                {
                    if (row["nombre"].ToString() == texto("Cliente"))
                    {
                        cmbCliente.EditValue = row["id"];
                    }
                }
                primerPesada = Numero(celda("Primer Pesada"));
                txtPrimerPesada.Text = Formato(primerPesada);
                segundaPesada = Numero(celda("Segunda Pesada"));
                // A second weight of 0 means the weighing is still open. Capturar then fills in
                // the second weight.
                if (segundaPesada > 0)
                {
                    Calcular();
                }
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
        }

        /// <summary>
        /// Fills the list: every weighing, or (fecha true) those created between the two dates, both days included.
        /// </summary>
        private void CargarPesajes(bool fecha)
        {
            string desde = null, hasta = null;
            if (fecha)
            {
                // Day D becomes the range from D 00:00:00 to D 23:59:59, so both ends cover whole
                // days. Invariant culture keeps the digits and separators fixed.
                desde = dtDesde.DateTime.ToString("yyyy-MM-dd 00:00:00", CultureInfo.InvariantCulture);
                hasta = dtHasta.DateTime.ToString("yyyy-MM-dd 23:59:59", CultureInfo.InvariantCulture);
            }
            DataTable pesajes = weighedRepository.GetAllWeighingControlWithRoles(fecha, desde, hasta);
            // A null result is still bound below, which leaves the grid empty.
            if (pesajes == null)
            {
                ToastManager.ShowError("Error", "No fue posible cargar los pesajes.");
            }
            gridControl1.DataSource = pesajes;
        }

        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            // Only the dates are compared, so the same day on both pickers is allowed.
            if (dtDesde.DateTime.Date > dtHasta.DateTime.Date)
            {
                ToastManager.ShowError("Fechas", "La fecha desde no puede ser mayor que la fecha hasta.");
                return;
            }
            CargarPesajes(true);
            // RowCount is read after binding, so it reports the filtered result.
            ToastManager.ShowInfo("Filtro", $"{gridView1.RowCount} pesajes del {dtDesde.DateTime:dd/MM/yyyy} al {dtHasta.DateTime:dd/MM/yyyy}.");
        }

        private void btnTodos_Click(object sender, EventArgs e)
        {
            CargarPesajes(false);
        }

        private void btnPuerto_Click(object sender, EventArgs e)
        {
            using (ChangePortCom changePortCom = new ChangePortCom())
            {
                // The port is reopened only when the dialog is accepted.
                if (changePortCom.ShowDialog(this) == DialogResult.OK)
                {
                    AbrirPuerto();
                }
            }
        }

        private void ControlPesaje_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaching before closing keeps a late reading from reaching the closing form.
            _serialPortHandler.WeightReceived -= SerialPortHandler_WeightReceived;
            _serialPortHandler.ClosePort();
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
            this.lblOperacion = new LabelControl();
            this.lblPlaca = new LabelControl();
            this.lblProducto = new LabelControl();
            this.lblCliente = new LabelControl();
            this.lblConductor = new LabelControl();
            this.lblDestino = new LabelControl();
            this.lblProcedencia = new LabelControl();
            this.lblObservacion = new LabelControl();
            this.lblPrimerPesada = new LabelControl();
            this.lblSegundaPesada = new LabelControl();
            this.lblPesoTotal = new LabelControl();
            this.lblEfectivo = new LabelControl();
            this.lblPeso = new LabelControl();
            this.lblDesde = new LabelControl();
            this.lblHasta = new LabelControl();
            this.txtOperacion = new TextEdit();
            this.txtPlaca = new TextEdit();
            this.txtProducto = new TextEdit();
            this.cmbCliente = new LookUpEdit();
            this.txtConductor = new TextEdit();
            this.txtDestino = new TextEdit();
            this.txtProcedencia = new TextEdit();
            this.txtObservacion = new TextEdit();
            this.txtPrimerPesada = new TextEdit();
            this.txtSegundaPesada = new TextEdit();
            this.txtPesoTotal = new TextEdit();
            this.txtEfectivo = new TextEdit();
            this.btnCapturar = new SimpleButton();
            this.btnGuardar = new SimpleButton();
            this.btnEliminar = new SimpleButton();
            this.btnLimpiar = new SimpleButton();
            this.btnPuerto = new SimpleButton();
            this.dtDesde = new DateEdit();
            this.dtHasta = new DateEdit();
            this.btnFiltrar = new SimpleButton();
            this.btnTodos = new SimpleButton();
            this.gridControl1 = new GridControl();
            this.gridView1 = new GridView();
            ((ISupportInitialize)(this.cmbCliente.Properties)).BeginInit();
            ((ISupportInitialize)(this.gridControl1)).BeginInit();
            ((ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            this.lblOperacion.Location = new Point(15, 10);
            this.lblOperacion.Name = "lblOperacion";
            this.lblOperacion.Text = "Operación";
            this.lblPlaca.Location = new Point(225, 10);
            this.lblPlaca.Name = "lblPlaca";
            this.lblPlaca.Text = "Placa";
            this.lblProducto.Location = new Point(435, 10);
            this.lblProducto.Name = "lblProducto";
            this.lblProducto.Text = "Producto";
            this.lblCliente.Location = new Point(645, 10);
            this.lblCliente.Name = "lblCliente";
            this.lblCliente.Text = "Cliente";
            this.lblConductor.Location = new Point(15, 60);
            this.lblConductor.Name = "lblConductor";
            this.lblConductor.Text = "Conductor";
            this.lblDestino.Location = new Point(225, 60);
            this.lblDestino.Name = "lblDestino";
            this.lblDestino.Text = "Destino";
            this.lblProcedencia.Location = new Point(435, 60);
            this.lblProcedencia.Name = "lblProcedencia";
            this.lblProcedencia.Text = "Procedencia";
            this.lblObservacion.Location = new Point(645, 60);
            this.lblObservacion.Name = "lblObservacion";
            this.lblObservacion.Text = "Observación";
            this.lblPrimerPesada.Location = new Point(15, 110);
            this.lblPrimerPesada.Name = "lblPrimerPesada";
            this.lblPrimerPesada.Text = "Primer pesada";
            this.lblSegundaPesada.Location = new Point(225, 110);
            this.lblSegundaPesada.Name = "lblSegundaPesada";
            this.lblSegundaPesada.Text = "Segunda pesada";
            this.lblPesoTotal.Location = new Point(435, 110);
            this.lblPesoTotal.Name = "lblPesoTotal";
            this.lblPesoTotal.Text = "Peso total";
            this.lblEfectivo.Location = new Point(645, 110);
            this.lblEfectivo.Name = "lblEfectivo";
            this.lblEfectivo.Text = "Efectivo";
            this.lblPeso.Location = new Point(625, 178);
            this.lblPeso.Name = "lblPeso";
            this.lblPeso.Size = new Size(260, 23);
            this.lblPeso.Text = "Peso actual: ---";
            this.lblDesde.Location = new Point(15, 215);
            this.lblDesde.Name = "lblDesde";
            this.lblDesde.Size = new Size(45, 20);
            this.lblDesde.Text = "Desde";
            this.lblHasta.Location = new Point(255, 215);
            this.lblHasta.Name = "lblHasta";
            this.lblHasta.Size = new Size(45, 20);
            this.lblHasta.Text = "Hasta";
            this.txtOperacion.Location = new Point(15, 34);
            this.txtOperacion.Name = "txtOperacion";
            this.txtOperacion.Size = new Size(200, 20);
            this.txtOperacion.TabIndex = 0;
            this.txtPlaca.Location = new Point(225, 34);
            this.txtPlaca.Name = "txtPlaca";
            this.txtPlaca.Size = new Size(200, 20);
            this.txtPlaca.TabIndex = 1;
            this.txtProducto.Location = new Point(435, 34);
            this.txtProducto.Name = "txtProducto";
            this.txtProducto.Size = new Size(200, 20);
            this.txtProducto.TabIndex = 2;
            this.txtConductor.Location = new Point(15, 84);
            this.txtConductor.Name = "txtConductor";
            this.txtConductor.Size = new Size(200, 20);
            this.txtConductor.TabIndex = 4;
            this.txtDestino.Location = new Point(225, 84);
            this.txtDestino.Name = "txtDestino";
            this.txtDestino.Size = new Size(200, 20);
            this.txtDestino.TabIndex = 5;
            this.txtProcedencia.Location = new Point(435, 84);
            this.txtProcedencia.Name = "txtProcedencia";
            this.txtProcedencia.Size = new Size(200, 20);
            this.txtProcedencia.TabIndex = 6;
            this.txtObservacion.Location = new Point(645, 84);
            this.txtObservacion.Name = "txtObservacion";
            this.txtObservacion.Size = new Size(240, 20);
            this.txtObservacion.TabIndex = 7;
            this.txtPrimerPesada.Location = new Point(15, 134);
            this.txtPrimerPesada.Name = "txtPrimerPesada";
            this.txtPrimerPesada.ReadOnly = true;
            this.txtPrimerPesada.Size = new Size(200, 20);
            this.txtSegundaPesada.Location = new Point(225, 134);
            this.txtSegundaPesada.Name = "txtSegundaPesada";
            this.txtSegundaPesada.ReadOnly = true;
            this.txtSegundaPesada.Size = new Size(200, 20);
            this.txtPesoTotal.Location = new Point(435, 134);
            this.txtPesoTotal.Name = "txtPesoTotal";
            this.txtPesoTotal.ReadOnly = true;
            this.txtPesoTotal.Size = new Size(200, 20);
            this.txtEfectivo.Location = new Point(645, 134);
            this.txtEfectivo.Name = "txtEfectivo";
            this.txtEfectivo.ReadOnly = true;
            this.txtEfectivo.Size = new Size(240, 20);
            // 
            // cmbCliente
            // 
            this.cmbCliente.Location = new Point(645, 34);
            this.cmbCliente.Name = "cmbCliente";
            this.cmbCliente.Properties.DisplayMember = "nombre";
            this.cmbCliente.Properties.ValueMember = "id";
            this.cmbCliente.Properties.NullText = "";
            this.cmbCliente.Size = new Size(240, 21);
            this.cmbCliente.TabIndex = 3;
            this.btnCapturar.Location = new Point(15, 170);
            this.btnCapturar.Name = "btnCapturar";
            this.btnCapturar.Size = new Size(110, 32);
            this.btnCapturar.TabIndex = 8;
            this.btnCapturar.Text = "Capturar";
            this.btnCapturar.Click += new EventHandler(this.btnCapturar_Click);
            this.btnGuardar.Location = new Point(135, 170);
            this.btnGuardar.Name = "btnGuardar";
            this.btnGuardar.Size = new Size(110, 32);
            this.btnGuardar.TabIndex = 9;
            this.btnGuardar.Text = "Guardar";
            this.btnGuardar.Click += new EventHandler(this.btnGuardar_Click);
            this.btnEliminar.Location = new Point(255, 170);
            this.btnEliminar.Name = "btnEliminar";
            this.btnEliminar.Size = new Size(110, 32);
            this.btnEliminar.TabIndex = 10;
            this.btnEliminar.Text = "Eliminar";
            this.btnEliminar.Click += new EventHandler(this.btnEliminar_Click);
            this.btnLimpiar.Location = new Point(375, 170);
            this.btnLimpiar.Name = "btnLimpiar";
            this.btnLimpiar.Size = new Size(110, 32);
            this.btnLimpiar.TabIndex = 11;
            this.btnLimpiar.Text = "Limpiar";
            this.btnLimpiar.Click += new EventHandler(this.btnLimpiar_Click);
            this.btnPuerto.Location = new Point(495, 170);
            this.btnPuerto.Name = "btnPuerto";
            this.btnPuerto.Size = new Size(110, 32);
            this.btnPuerto.TabIndex = 12;
            this.btnPuerto.Text = "Puerto";
            this.btnPuerto.Click += new EventHandler(this.btnPuerto_Click);
            this.dtDesde.Location = new Point(65, 212);
            this.dtDesde.Name = "dtDesde";
            this.dtDesde.Size = new Size(180, 20);
            this.dtDesde.TabIndex = 13;
            this.dtHasta.Location = new Point(305, 212);
            this.dtHasta.Name = "dtHasta";
            this.dtHasta.Size = new Size(180, 20);
            this.dtHasta.TabIndex = 14;
            this.btnFiltrar.Location = new Point(495, 208);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new Size(100, 28);
            this.btnFiltrar.TabIndex = 15;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.Click += new EventHandler(this.btnFiltrar_Click);
            this.btnTodos.Location = new Point(605, 208);
            this.btnTodos.Name = "btnTodos";
            this.btnTodos.Size = new Size(100, 28);
            this.btnTodos.TabIndex = 16;
            this.btnTodos.Text = "Todos";
            this.btnTodos.Click += new EventHandler(this.btnTodos_Click);
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridControl1.Location = new Point(15, 248);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new Size(870, 380);
            this.gridControl1.TabIndex = 17;
            this.gridControl1.ViewCollection.AddRange(new BaseView[] { this.gridView1 });
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.RowClick += new RowClickEventHandler(this.gridView1_RowClick);
            // 
            // ControlPesaje
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(900, 640);
            this.Controls.AddRange(new Control[] {
                this.lblOperacion, this.lblPlaca, this.lblProducto, this.lblCliente, this.lblConductor, this.lblDestino,
                this.lblProcedencia, this.lblObservacion, this.lblPrimerPesada, this.lblSegundaPesada, this.lblPesoTotal,
                this.lblEfectivo, this.lblPeso, this.lblDesde, this.lblHasta, this.txtOperacion,
                this.txtPlaca, this.txtProducto, this.cmbCliente, this.txtConductor, this.txtDestino, this.txtProcedencia,
                this.txtObservacion, this.txtPrimerPesada, this.txtSegundaPesada, this.txtPesoTotal, this.txtEfectivo,
                this.btnCapturar, this.btnGuardar, this.btnEliminar, this.btnLimpiar, this.btnPuerto, this.dtDesde,
                this.dtHasta, this.btnFiltrar, this.btnTodos, this.gridControl1 });
            this.IconOptions.Image = Resources.pesa1;
            this.Name = "ControlPesaje";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Control de Pesaje";
            this.Load += new EventHandler(this.ControlPesaje_Load);
            this.FormClosed += new FormClosedEventHandler(this.ControlPesaje_FormClosed);
            ((ISupportInitialize)(this.cmbCliente.Properties)).EndInit();
            ((ISupportInitialize)(this.gridControl1)).EndInit();
            ((ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
