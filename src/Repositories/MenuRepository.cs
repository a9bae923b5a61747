/*
 * Builds the sorted list of menu names that a role may see from the JSON permissions stored on its
 * roles row.
 */
using Newtonsoft.Json;
using PalmScale.config; // Para acceder a las configuraciones
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace PalmScale.Repositories
{
    internal class MenuRepository
    {
        private readonly BaseDataAccess _dataAccess;

        public MenuRepository()
        {
            _dataAccess = new BaseDataAccess();
        }

        /// <summary>
        /// The permissions are read as a flat JSON object of strings. Only keys that start with
        /// platform. and have the value "1" are kept. For example, in
        /// {"platform.x":"1","platform.y":"0","other.z":"1"} only x passes, after the prefix is cut
        /// and the rest goes through Utility.RemoveHyphensAndDots.
        /// </summary>
        public List<string> ObtenerNombresMenusDesdePermisos(int rolId)
        {
            string query = @"
            SELECT 
                r.[permissions]
            FROM 
                [dbo].[roles] r
            WHERE 
                r.[id] = @RolId";

            var parameters = new Dictionary<string, object>
            {
                { "@RolId", rolId }
            };

            var results = _dataAccess.ExecuteScalarQuery(query, parameters);
            var permissions = JsonConvert.DeserializeObject<Dictionary<string, string>>(results[0]["permissions"].ToString());

            var nombresMenus = new List<string>();
            foreach (var permiso in permissions)
            {
                if (permiso.Key.StartsWith("platform.") && permiso.Value == "1")
                {
                    string nombreMenu = Utility.RemoveHyphensAndDots(permiso.Key.Substring("platform.".Length));
                    nombresMenus.Add(nombreMenu);
                }
            }

            // Ordenar alfabéticamente
            nombresMenus.Sort();

            // The list is sorted with the default culture-aware string comparer, and duplicate
            // names are kept.
            return nombresMenus;
        }

    }
}
