using System.Globalization;
using System.Reflection;

namespace PalmScale
{
    /// <summary>
    /// Utilidades generales: versión del sistema y formato de textos.
    /// </summary>
    public static class Utility
    {
        // Versión del ensamblado que se muestra en la barra de estado
        public static string GetCurrentPublishVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        // "juan perez" -> "Juan Perez"
        public static string ToTitleCase(string texto)
        {
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(texto.ToLower());
        }

        // "control-pesaje" -> "controlpesaje"
        public static string RemoveHyphensAndDots(string texto)
        {
            return texto.Replace("-", "").Replace(".", "");
        }
    }
}
