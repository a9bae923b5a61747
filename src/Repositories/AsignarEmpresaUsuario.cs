/*
 * Reads companies, users and their links from the enterprise_users table, and adds a link after
 * checking that the same company and user pair is not already stored. Each method builds a query
 * and hands it to one BaseDataAccess made with the instance, which opens its own connection for
 * each call.
 */
using PalmScale.config;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PalmScale.Repositories
{
    class AsignarEmpresaUsuario
    {
        /// <summary>
        /// Built in the constructor, which throws if the connection settings are blank.
        /// </summary>
        private readonly BaseDataAccess _dataAccess;
        public AsignarEmpresaUsuario()
        {
            _dataAccess = new BaseDataAccess();
        }
        /// <summary>
        /// Returns only id and name, with name renamed nombre in the DataTable.
        /// </summary>
        public DataTable GetEnterprise()
        {
            string query = @"
            SELECT 
                 [id], 
                 [name] As 'nombre'
            FROM 
                [dbo].[enterprises]";

            DataTable result = _dataAccess.ExecuteQuery(query);
            return result;
        }
        public DataTable GetUser()
        {
            string query = @"
            SELECT 
                 [id], 
                 [name] As 'nombre'
            FROM 
                [dbo].[users]";

            DataTable result = _dataAccess.ExecuteQuery(query);
            return result;
        }
        public DataTable GetAllEnterpriseUser()
        {
            // The inner joins drop any link whose company or user row is missing, and the Spanish
            // aliases become the DataTable column names.
            string query = @"
            SELECT 
				 eu.[id],
                 e.[name] AS 'empresa',
                 u.[name] AS 'usuario',
                 eu.[created_at] As 'Creado',
                 eu.[updated_at] AS 'Última edición'
            FROM [dbo].[enterprise_users] AS eu
            INNER JOIN [dbo].[enterprises] AS e ON eu.[enterprise_id] = e.[id]
            INNER JOIN [dbo].[users] AS u ON eu.[user_id] = u.[id]";

            DataTable result = _dataAccess.ExecuteQuery(query);
            return result;
        }

        /// <summary>
        /// Links a user to a company; a pair already linked is refused with an exception.
        /// </summary>
        public bool SaveEnterpriseUser(int enterpriseId, int userId)
        {
            string checkQuery = @"
            SELECT 
                 [id]
            FROM 
                [dbo].[enterprise_users]
            WHERE 
                [enterprise_id] = @enterprise_id AND [user_id] = @user_id";

            // The one dictionary feeds both the duplicate check and the insert, and both
            // timestamps are local time written as text with milliseconds.
            var parameters = new Dictionary<string, object>
            {
                { "@enterprise_id", enterpriseId },
                { "@user_id", userId },
                { "@created_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") },
                { "@updated_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") }
            };

            // Any row for the pair means the link exists, so the exception stops the insert. A
            // SqlException from the check is rethrown by the data layer.
            if (_dataAccess.ExecuteScalarQuery(checkQuery, parameters).Count > 0)
            {
                throw new Exception("El usuario ya está asignado a esta empresa.");
            }

            string query = @"
            INSERT INTO [dbo].[enterprise_users] (
                 [enterprise_id],
                 [user_id],
                 [created_at],
                 [updated_at]
            )
            VALUES (
                 @enterprise_id,
                 @user_id,
                 @created_at,
                 @updated_at
            )";

            // True once the insert runs. On a SqlException the data layer shows an error toast and
            // this returns false.
            return _dataAccess.ExecuteNonQuery(query, parameters);
        }
    }
}
