/*
 * Shows a borderless dialog that lists the serial ports reported by SerialPortHandler and stores
 * the one the user picks as the COM port. The constructor builds the controls first and then fills
 * the list. Saving checks the selection and, when a previously saved port is open, closes it. It
 * then writes the new name through EnterpriseRepository and, only if that succeeds, to application
 * settings, before closing with OK and Resultado set. Errors are shown as toasts with a beep
 * rather than thrown.
 */
using DevExpress.XtraEditors;
using PalmScale.Repositories;
using PalmScale.Toast;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using PalmScale.Config;
namespace PalmScale.Pesa
{
    public class ChangePortCom : XtraForm
    {
        /// <summary>
        /// Created in the constructor; SaveRecord reads IsPortOpen from this same instance.
        /// </summary>
        private SerialPortHandler _serialPortHandler;
        private EnterpriseRepository enterpriseRepository;
        private PanelControl panelControl1;
        private LabelControl labelControl1;
        private SimpleButton btnGuardarCOM;
        private LookUpEdit cmbPuertoCOM;
        private SimpleButton btnSalir;


        /// <summary>
        /// Set only after a successful save, to the trimmed port name; stays null when the dialog
        /// is closed with Cancel.
        /// </summary>
        public string Resultado { get; private set; } // Propiedad pública

        /// <summary>
        /// Placeholder shown as the only item when no ports exist; SaveRecord rejects it by text so
        /// it can never be stored.
        /// </summary>
        private const string SinPuertos = "No hay puertos disponibles...";

        private IContainer components = null;

        public ChangePortCom()
        {
            // Must run before captura_puerto, which writes to cmbPuertoCOM.
            InitializeComponent();

            _serialPortHandler = new SerialPortHandler();
            enterpriseRepository = new EnterpriseRepository();
            captura_puerto();

        }

        /// <summary>
        /// With ports COM1 and COM3, the list holds both and COM1 is preselected; with none, the
        /// list holds only SinPuertos and no value is set.
        /// </summary>
        private void captura_puerto()
        {
            try
            {
                string[] ports = _serialPortHandler.GetAvailablePorts();
                List<string> items = new List<string>();

                if (ports.Length > 0)
                {
                    items.AddRange(ports); // Agrega los puertos disponibles

                    // Establecer el primer puerto como valor predeterminado
                    cmbPuertoCOM.EditValue = ports[0];
                }
                else
                {
                    // Puedes mostrar un mensaje o dejar el ComboBox vacío
                    items.Add(SinPuertos);
                }

                // Asignar la lista de puertos al ComboBox
                cmbPuertoCOM.Properties.DataSource = items;
            }
            catch (Exception ex)
            {
                // Failures are reported instead of rethrown, so the constructor still completes.
                SystemSounds.Beep.Play();
                ToastManager.ShowError("Error", ex.Message);
            }
        }

        private void SaveRecord()
        {
            try
            {
                // Blank text, or the "no ports" item, is rejected before any port is closed or saved.
                if (!string.IsNullOrEmpty(cmbPuertoCOM.Text.Trim()) && cmbPuertoCOM.Text.Trim() != SinPuertos)
                {
                    // This is the previously saved port, not the one just picked, so the close
                    // below targets the old port.
                    string portName = PalmScale.Properties.Settings.Default.puertoCOM;

                    // Verificar si el puerto está abierto y tiene un nombre válido
                    if (!string.IsNullOrEmpty(portName) && _serialPortHandler.IsPortOpen)
                    {
                        _serialPortHandler.ConfigurePort(portName, 9600, 8);
                        _serialPortHandler.ClosePort();
                        ToastManager.ShowInfo("Puerto cerrado", $"El puerto {portName} ha sido cerrado correctamente.");
                    }

                    // Settings are changed only when the repository reports success, so a failed
                    // update leaves the stored port as it was.
                    bool result = enterpriseRepository.UpddateCOM(this.cmbPuertoCOM.Text.Trim());
                    if (result)
                    {
                        PalmScale.Properties.Settings.Default.puertoCOM = cmbPuertoCOM.Text.Trim();
                        PalmScale.Properties.Settings.Default.Save();

                        Resultado = this.cmbPuertoCOM.Text.Trim();
                        ToastManager.ShowSuccess("Éxito", $"El puerto {this.cmbPuertoCOM.Text.Trim()} ha sido almacenado correctamente.");

                        // Setting DialogResult before Close lets a ShowDialog caller see OK and
                        // then read Resultado.
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                    else
                    {
                        // The form stays open so the user can pick another port.
                        SystemSounds.Beep.Play();
                        ToastManager.ShowError("Error", $"No se puede cambiar el puerto {this.cmbPuertoCOM.Text.Trim()}.");
                    }
                }
                else
                {
                    SystemSounds.Beep.Play();
                    ToastManager.ShowError("Error", "Lo sentimos, debe seleccionar un puerto antes de guardarlo.");
                }
            }
            catch (Exception ex)
            {
                SystemSounds.Beep.Play();
                ToastManager.ShowError("Error", ex.Message);
            }
        }

        private void btnGuardarCOM_Click(object sender, EventArgs e)
        {
            SaveRecord();
        }

        private void btnSalir_Click(object sender, EventArgs e)
        {
            // Resultado is left unset, so callers should check for Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Empty NullText makes an unselected lookup show blank text, which SaveRecord rejects.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChangePortCom));
            this.panelControl1 = new PanelControl();
            this.btnSalir = new SimpleButton();
            this.btnGuardarCOM = new SimpleButton();
            this.cmbPuertoCOM = new LookUpEdit();
            this.labelControl1 = new LabelControl();
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((ISupportInitialize)(this.cmbPuertoCOM.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.btnSalir);
            this.panelControl1.Controls.Add(this.btnGuardarCOM);
            this.panelControl1.Controls.Add(this.cmbPuertoCOM);
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Dock = DockStyle.Fill;
            this.panelControl1.Location = new Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(422, 147);
            this.panelControl1.TabIndex = 0;
            // 
            // btnSalir
            // 
            this.btnSalir.Appearance.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnSalir.Appearance.Options.UseFont = true;
            this.btnSalir.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnSalir.ImageOptions.SvgImage")));
            this.btnSalir.Location = new Point(198, 86);
            this.btnSalir.Name = "btnSalir";
            this.btnSalir.Size = new Size(128, 39);
            this.btnSalir.TabIndex = 9;
            this.btnSalir.Text = "Cerrar";
            this.btnSalir.Click += new EventHandler(this.btnSalir_Click);
            // 
            // btnGuardarCOM
            // 
            this.btnGuardarCOM.Appearance.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnGuardarCOM.Appearance.Options.UseFont = true;
            this.btnGuardarCOM.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnGuardarCOM.ImageOptions.SvgImage")));
            this.btnGuardarCOM.Location = new Point(64, 86);
            this.btnGuardarCOM.Name = "btnGuardarCOM";
            this.btnGuardarCOM.Size = new Size(128, 39);
            this.btnGuardarCOM.TabIndex = 8;
            this.btnGuardarCOM.Text = "Guardar";
            this.btnGuardarCOM.Click += new EventHandler(this.btnGuardarCOM_Click);
            // 
            // cmbPuertoCOM
            // 
            this.cmbPuertoCOM.Location = new Point(27, 44);
            this.cmbPuertoCOM.Name = "cmbPuertoCOM";
            this.cmbPuertoCOM.Properties.Appearance.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbPuertoCOM.Properties.Appearance.Options.UseFont = true;
            this.cmbPuertoCOM.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbPuertoCOM.Properties.ContextImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("cmbPuertoCOM.Properties.ContextImageOptions.SvgImage")));
            this.cmbPuertoCOM.Properties.ContextImageOptions.SvgImageSize = new Size(16, 16);
            this.cmbPuertoCOM.Properties.NullText = "";
            this.cmbPuertoCOM.Size = new Size(360, 26);
            this.cmbPuertoCOM.TabIndex = 7;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new Point(27, 19);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new Size(85, 19);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Puerto COM";
            // 
            // ChangePortCom
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(422, 147);
            this.Controls.Add(this.panelControl1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.IconOptions.Image = PalmScale.Properties.Resources.pesa1;
            this.Name = "ChangePortCom";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ChangePortCom";
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((ISupportInitialize)(this.cmbPuertoCOM.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
