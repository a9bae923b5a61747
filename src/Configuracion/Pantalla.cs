using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using PalmScale.Toast;
using System;
using System.Data;
using System.Windows.Forms;

namespace PalmScale.Configuracion
{
    /// <summary>
    /// Pasos comunes de las pantallas de Configuración: validar campos, ejecutar una llamada al
    /// repositorio con su aviso, y leer la fila elegida de la lista.
    /// </summary>
    internal static class Pantalla
    {
        public static bool CampoVacio(Control campo, string nombre)
        {
            if (!string.IsNullOrWhiteSpace(campo.Text))
                return false;
            ToastManager.ShowError("Campo vacío", "El campo " + nombre + " no puede quedar vacío, por favor corregir.");
            campo.Focus();
            return true;
        }

        public static bool HaySeleccion(int idSeleccionado, string mensaje)
        {
            if (idSeleccionado > 0)
                return true;
            ToastManager.ShowError("Sin selección", mensaje);
            return false;
        }

        /// <summary>
        /// Runs one repository call, shows its result or its exception's message, clears the
        /// fields after a success and reloads the list.
        /// </summary>
        public static void Ejecutar(Func<bool> accion, string exito, string fallo, Action limpiar, Action cargarDatos)
        {
            try
            {
                if (accion())
                {
                    ToastManager.ShowSuccess("Éxito", exito);
                    limpiar();
                }
                else
                {
                    ToastManager.ShowError("Error", fallo);
                }
            }
            catch (Exception ex)
            {
                ToastManager.ShowError("Error", ex.Message);
            }
            cargarDatos();
        }

        public static string Celda(GridView vista, int fila, string campo)
        {
            return Convert.ToString(vista.GetRowCellValue(fila, campo));
        }

        /// <summary>Selects the lookup item whose display name ("nombre") is the given one.</summary>
        public static void Elegir(LookUpEdit campo, object nombre)
        {
            campo.EditValue = null;
            DataTable tabla = campo.Properties.DataSource as DataTable;
            if (tabla != null)
                foreach (DataRow fila in tabla.Rows)
                    if (Convert.ToString(fila["nombre"]) == Convert.ToString(nombre))
                        campo.EditValue = fila["id"];
        }
    }
}
