// Stand-in for the DevExpress WinForms controls (DevExpress is not served by any registry here),
// written from the callers: the splash form shows while its parent form loads.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraSplashScreen
{
    public class SplashScreen : XtraForm
    {
        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
        }
    }

    public class SplashScreenManager : Component
    {
        private Form splash;

        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
        {
            parentForm.Load += (s, e) => { splash = (Form)Activator.CreateInstance(splashFormType); splash.Show(); };
            parentForm.Shown += (s, e) => CloseSplash();
            parentForm.FormClosed += (s, e) => CloseSplash();
        }

        public int ClosingDelay { get; set; }

        private void CloseSplash()
        {
            splash?.Close();
            splash = null;
        }
    }
}
