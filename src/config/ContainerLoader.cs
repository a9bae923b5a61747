using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace PalmScale.Config
{
    /// <summary>
    /// Muestra un formulario dentro de un contenedor de Main, en lugar del que hubiera antes.
    /// </summary>
    public static class ContainerLoader
    {
        public static void LoadXtraFormIntoContainer(XtraForm form, Control container)
        {
            // Liberar el formulario anterior
            while (container.Controls.Count > 0)
            {
                container.Controls[0].Dispose();
            }

            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Dock = DockStyle.Fill;
            container.Controls.Add(form);
            form.Show();
        }
    }
}
