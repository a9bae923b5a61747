/*
 * Borderless 260×100 loading window, centered on screen, with two fixed labels: the application
 * title and a loading message. The constructor builds the layout through InitializeComponent, and
 * Dispose also releases the component container when one exists.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PalmScale.Loaders
{
    /// <summary>
    /// Pantalla de carga que muestra SplashScreenManager mientras se abre un formulario.
    /// </summary>
    public class SplashScreen1 : SplashScreen
    {
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private IContainer components = null;

        public SplashScreen1()
        {
            InitializeComponent();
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
            this.labelControl1 = new LabelControl();
            this.labelControl2 = new LabelControl();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new Point(24, 24);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new Size(200, 20);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Palm Scale";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new Point(24, 60);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new Size(200, 20);
            this.labelControl2.TabIndex = 1;
            this.labelControl2.Text = "Cargando...";
            // 
            // SplashScreen1
            // 
            this.ClientSize = new Size(260, 100);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SplashScreen1";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SplashScreen1";
            this.ResumeLayout(false);
        }
    }
}
