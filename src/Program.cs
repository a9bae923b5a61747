using PalmScale.Forms;
using System;
using System.Windows.Forms;

namespace PalmScale
{
    internal static class Program
    {
        /// <summary>
        /// Punto de entrada principal para la aplicación.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Login crea Main al iniciar sesión; al cerrar Main termina la aplicación
            Application.Run(new Login());
        }
    }
}
