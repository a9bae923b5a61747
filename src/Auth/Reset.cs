/*
 * A borderless password-reset window where the user enters an email address and presses the reset
 * button, which passes the trimmed address to LoginRepository.RecoverPassword. Each outcome is
 * reported as a toast notification, and on success the form closes itself shortly afterwards.
 * Leaving the email box marks a malformed address with error text but never blocks the focus
 * change. The repository is created once, after the controls are built.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using PalmScale.Loaders;
using PalmScale.Properties;
using PalmScale.Repositories;
using PalmScale.Toast;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PalmScale.Auth
{
    public class Reset : XtraForm
    {
        // Repositorios
        private LoginRepository lognRepository;

        private PictureEdit peImage;
        private PanelControl panelControl2;
        private LabelControl labelControl2;
        private PictureEdit pictureEdit1;
        private SimpleButton btnSalir;
        private SimpleButton btnReset;
        private TextEdit txtCorreo;
        private LabelControl labelControl1;
        private PanelControl panelControl1;
        private PictureEdit pictureEdit2;
        private IContainer components = null;

        public Reset()
        {
            InitializeComponent();
            lognRepository = new LoginRepository();
        }

        private void btnSalir_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Reset_Load(object sender, EventArgs e)
        {
            // BeginInvoke queues the focus call until after Load returns and the form is shown,
            // because a control on a form that is not yet visible may not accept focus.
            this.BeginInvoke(new Action(() => txtCorreo.Focus()));
        }

        private void txtCorreo_Validating(object sender, CancelEventArgs e)
        {
            string typedEmail = txtCorreo.Text;
            // An empty box is skipped here; RecoveryPassword reports an empty field on its own,
            // and RecoverPassword refuses an invalid address. ErrorText is cleared first so a
            // corrected address loses the mark; it never cancels leaving the box.
            txtCorreo.ErrorText = "";
            if (!string.IsNullOrEmpty(typedEmail))
            {
                if(!EmailValidator.IsValidEmail(typedEmail))
                {
                    txtCorreo.ErrorText = "El correo electrónico ingresado no es válido.";
                }
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            RecoveryPassword();
        }

        private void RecoveryPassword()
        {
            try
            {
                // Whitespace-only input counts as empty: "   " trims to "" and shows the
                // empty-field toast without calling the repository.
                if(!String.IsNullOrEmpty(txtCorreo.Text.Trim()))
                {
                    bool response = lognRepository.RecoverPassword(txtCorreo.Text.Trim());

                    if(response)
                    {
                        ToastManager.ShowSuccess("Contraseña Reiniciada", "Su contraseña se ha reiniciado y se ha enviado a su correo " + txtCorreo.Text.Trim());
                        // A Windows Forms timer ticks on the UI thread, so Close runs about 500 ms
                        // after the success toast rather than at once.
                        Timer timer = new Timer();
                        timer.Interval = 500;
                        timer.Tick += (s, ev) =>
                        {
                            Close();
                            timer.Stop();
                        };
                        timer.Start();
                    }
                    else
                    {
                        ToastManager.ShowError("Error", "No fue posible reiniciar su contraseña");
                    }
                    
                }
                else
                {
                    ToastManager.ShowError("Campo vacío", "El campo correo no puede quedar en vacío por favor corregir");
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while recovering the password or showing a toast is
                // reported as its message instead of leaving the click handler.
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

        /// <summary>
        /// Docking is resolved in reverse order of Controls.Add, so panelControl1, added last,
        /// claims its 200 px on the left first, and panelControl2 fills the remaining 413 px.
        /// </summary>
        private void InitializeComponent()
        {
            SplashScreenManager splashScreenManager1 = new SplashScreenManager(this, typeof(SplashScreen1), true, true);
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Reset));
            this.peImage = new PictureEdit();
            this.panelControl2 = new PanelControl();
            this.labelControl2 = new LabelControl();
            this.pictureEdit1 = new PictureEdit();
            this.btnSalir = new SimpleButton();
            this.btnReset = new SimpleButton();
            this.txtCorreo = new TextEdit();
            this.labelControl1 = new LabelControl();
            this.panelControl1 = new PanelControl();
            this.pictureEdit2 = new PictureEdit();
            ((ISupportInitialize)(this.peImage.Properties)).BeginInit();
            ((ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
            ((ISupportInitialize)(this.txtCorreo.Properties)).BeginInit();
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((ISupportInitialize)(this.pictureEdit2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // splashScreenManager1
            // 
            splashScreenManager1.ClosingDelay = 500;
            // 
            // peImage
            // 
            this.peImage.Dock = DockStyle.Fill;
            this.peImage.EditValue = resources.GetObject("peImage.EditValue");
            this.peImage.Location = new Point(2, 2);
            this.peImage.Name = "peImage";
            this.peImage.Properties.AllowFocused = false;
            this.peImage.Properties.Appearance.BackColor = Color.Transparent;
            this.peImage.Properties.Appearance.Options.UseBackColor = true;
            this.peImage.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.peImage.Properties.ShowMenu = false;
            this.peImage.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.peImage.Properties.SvgImageColorizationMode = SvgImageColorizationMode.None;
            this.peImage.Size = new Size(196, 305);
            this.peImage.TabIndex = 10;
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.labelControl2);
            this.panelControl2.Controls.Add(this.pictureEdit1);
            this.panelControl2.Controls.Add(this.btnSalir);
            this.panelControl2.Controls.Add(this.btnReset);
            this.panelControl2.Controls.Add(this.txtCorreo);
            this.panelControl2.Controls.Add(this.labelControl1);
            this.panelControl2.Dock = DockStyle.Fill;
            this.panelControl2.Location = new Point(200, 0);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new Size(413, 309);
            this.panelControl2.TabIndex = 3;
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new Font("Tahoma", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Location = new Point(117, 140);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new Size(226, 23);
            this.labelControl2.TabIndex = 12;
            this.labelControl2.Text = "Restablecer Contraseña";
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.EditValue = resources.GetObject("pictureEdit1.EditValue");
            this.pictureEdit1.Location = new Point(177, 25);
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Properties.AllowFocused = false;
            this.pictureEdit1.Properties.Appearance.BackColor = Color.Transparent;
            this.pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEdit1.Properties.ShowMenu = false;
            this.pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.pictureEdit1.Properties.SvgImageColorizationMode = SvgImageColorizationMode.None;
            this.pictureEdit1.Size = new Size(109, 95);
            this.pictureEdit1.TabIndex = 11;
            // 
            // btnSalir
            // 
            this.btnSalir.Appearance.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnSalir.Appearance.Options.UseFont = true;
            this.btnSalir.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnSalir.ImageOptions.SvgImage")));
            this.btnSalir.Location = new Point(217, 242);
            this.btnSalir.Name = "btnSalir";
            this.btnSalir.Size = new Size(152, 44);
            this.btnSalir.TabIndex = 6;
            this.btnSalir.Text = "Salir";
            this.btnSalir.Click += new EventHandler(this.btnSalir_Click);
            // 
            // btnReset
            // 
            this.btnReset.Appearance.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnReset.Appearance.Options.UseFont = true;
            this.btnReset.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnReset.ImageOptions.SvgImage")));
            this.btnReset.Location = new Point(33, 242);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new Size(152, 44);
            this.btnReset.TabIndex = 5;
            this.btnReset.Text = "Restablecer";
            this.btnReset.Click += new EventHandler(this.btnReset_Click);
            // 
            // txtCorreo
            // 
            this.txtCorreo.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtCorreo.Location = new Point(33, 193);
            this.txtCorreo.Name = "txtCorreo";
            this.txtCorreo.Properties.Appearance.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtCorreo.Properties.Appearance.Options.UseFont = true;
            this.txtCorreo.Properties.ContextImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("txtCorreo.Properties.ContextImageOptions.SvgImage")));
            this.txtCorreo.Size = new Size(336, 36);
            this.txtCorreo.TabIndex = 3;
            this.txtCorreo.Validating += new CancelEventHandler(this.txtCorreo_Validating);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new Point(33, 168);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new Size(48, 19);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Correo";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.pictureEdit2);
            this.panelControl1.Controls.Add(this.peImage);
            this.panelControl1.Dock = DockStyle.Left;
            this.panelControl1.Location = new Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(200, 309);
            this.panelControl1.TabIndex = 2;
            // 
            // pictureEdit2
            // 
            this.pictureEdit2.EditValue = resources.GetObject("pictureEdit2.EditValue");
            this.pictureEdit2.Location = new Point(46, 106);
            this.pictureEdit2.Name = "pictureEdit2";
            this.pictureEdit2.Properties.AllowFocused = false;
            this.pictureEdit2.Properties.Appearance.BackColor = Color.Transparent;
            this.pictureEdit2.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEdit2.Properties.ShowMenu = false;
            this.pictureEdit2.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.pictureEdit2.Properties.SvgImageColorizationMode = SvgImageColorizationMode.None;
            this.pictureEdit2.Size = new Size(109, 95);
            this.pictureEdit2.TabIndex = 12;
            // 
            // Reset
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(613, 309);
            this.Controls.Add(this.panelControl2);
            this.Controls.Add(this.panelControl1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.IconOptions.Image = Resources.pesa1;
            this.Name = "Reset";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Reset";
            this.Load += new EventHandler(this.Reset_Load);
            ((ISupportInitialize)(this.peImage.Properties)).EndInit();
            ((ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
            ((ISupportInitialize)(this.txtCorreo.Properties)).EndInit();
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureEdit2.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
