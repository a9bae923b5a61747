using PalmScale.config;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PalmScale.Repositories
{
    class EnterpriseRepository
    {
        private readonly BaseDataAccess _dataAccess;
        /// <summary>
        /// Read from settings once, when the repository is constructed.
        /// </summary>
        int userId = Properties.Settings.Default.user_id;
        public EnterpriseRepository()
        {
            _dataAccess = new BaseDataAccess();
        }
        /// <summary>
        /// Inserts only when no enterprise has the trimmed RTN. A duplicate, a false from
        /// ExecuteNonQuery (already reported with a toast) and any other error all surface as an
        /// exception prefixed "Error en Guardar Registros: ".
        /// </summary>
        public bool SaveEnterprise(string name, string rtn, string phone, string email, string address, string com, string unit, double price)
        {
            try
            {
                string checkQuery = @"
                SELECT 
                    [id]
                FROM 
                    [dbo].[enterprises]
                WHERE 
                    [rtn] = @rtn";

                var checkParameters = new Dictionary<string, object>
                {
                    { "@rtn", rtn.Trim() }
                };

                        var checkResult = _dataAccess.ExecuteScalarQuery(checkQuery, checkParameters);

                        // Si no existe, proceder a insertar
                        if (checkResult.Count == 0)
                        {
                            // Consulta SQL para insertar datos en la tabla enterprises
                            string query = @"
                        INSERT INTO [dbo].[enterprises] (
                             [name],
                             [rtn],
                             [email],
                             [phone],
                             [address],
                             [com],
                             [unit],
                             [price],
                             [user_id],
                             [created_at],
                             [updated_at]
                        ) 
                        VALUES (
                            @name,
                            @rtn,
                            @email,
                            @phone,
                            @address,
                            @com,
                            @unit,
                            @price,
                            @user_id,
                            @created_at,
                            @updated_at
                        )";


                    // Parámetros para la consulta de inserción
                    var parameters = new Dictionary<string, object>
                    {
                        { "@name", Utility.ToTitleCase(name.Trim()) },
                        { "@rtn", rtn.Trim() },
                        { "@email", email.Trim() },
                        { "@phone", phone.Trim() },
                        { "@address", Utility.ToTitleCase(address.Trim()) },
                        { "@com", com.Trim() },
                        { "@unit", unit.Trim() },
                        { "@price", price },
                        { "@user_id", userId },
                        { "@created_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") },
                        { "@updated_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") }
                    };

                    // Ejecutar la consulta de inserción
                    if (!_dataAccess.ExecuteNonQuery(query, parameters))
                    {
                        // Si ocurrió un error, lanzar una excepción con el mensaje
                        throw new Exception("Error al insertar el registro de la empresa.");
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    // Si ya existe una empresa con el mismo RTN, lanzamos la excepción
                    throw new Exception("La empresa con el RTN " + rtn + " ya existe.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error en Guardar Registros: " + ex.Message, ex);
            }
        }
        /// <summary>
        /// Throws, wrapped with "Error al actualizar registros: ", when the id does not exist or
        /// the new RTN belongs to another enterprise. When the RTN is unchanged, the column is left
        /// out of the update entirely.
        /// </summary>
        public bool UpdateEnterprise(int id, string name, string rtn, string phone, string email, string address, string com, string unit, double price)
        {
            try
            {
                string currentRtn = "";
                // Paso 1: Obtener el RTN actual de la empresa
                string getRtnQuery = @"
                SELECT 
                    [id],
                    [rtn]
                FROM 
                    [dbo].[enterprises]
                WHERE 
                    [id] = @id";

                var getRtnParameters = new Dictionary<string, object>
                {
                    { "@id", id }
                };

                var getRtnResult = _dataAccess.ExecuteScalarQuery(getRtnQuery, getRtnParameters);

                // Si la empresa existe, obtener el RTN actual
                if (getRtnResult.Count > 0)
                {
                    currentRtn = getRtnResult[0]["rtn"].ToString();
                }
                else
                {
                    throw new Exception("La empresa no existe en la base de datos.");
                }

                // Paso 2: Verificar si el RTN es diferente al actual
                if (!currentRtn.Equals(rtn.Trim()))
                {
                    // Consulta SQL para verificar si el nuevo RTN ya está registrado
                    string checkQuery = @"
                    SELECT
                        [id]
                    FROM 
                        [dbo].[enterprises]
                    WHERE 
                        [rtn] = @rtn AND [id] <> @id";  // Verificamos que el RTN no pertenezca a otra empresa

                    var checkParameters = new Dictionary<string, object>
                    {
                        { "@rtn", rtn.Trim() },
                        { "@id", id }  // Excluimos la empresa actual del check
                    };

                    var checkResult = _dataAccess.ExecuteScalarQuery(checkQuery, checkParameters);

                    // Si el RTN ya está en la base de datos para otra empresa, lanzamos una excepción
                    if (checkResult.Count > 0)
                    {
                        throw new Exception("El RTN ingresado ya está registrado para otra empresa.");
                    }

                    // Paso 3: Actualizar todos los campos (incluso el RTN si no está duplicado)
                    string updateQuery = @"
                    UPDATE [dbo].[enterprises]
                    SET 
                        [name] = @name,
                        [rtn] = @rtn,  -- Actualizar el RTN porque es diferente y no está duplicado
                        [phone] = @phone,
                        [email] = @email,
                        [address] = @address,
                        [com] = @com,
                        [unit] = @unit,
                        [price] = @price,
                        [updated_at] = @updated_at
                    WHERE 
                        [id] = @id";

                    var updateParameters = new Dictionary<string, object>
                    {
                        { "@id", id },
                        { "@name", name.Trim() },
                        { "@rtn", rtn.Trim() },  // Actualizamos el RTN
                        { "@phone", phone.Trim() },
                        { "@email", email.Trim() },
                        { "@address", address.Trim() },
                        { "@com", com },
                        { "@unit", unit.Trim() },
                        { "@price", price },
                        { "@updated_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") }
                    };

                    // Ejecutar la consulta de actualización con todos los campos actualizados
                    return _dataAccess.ExecuteNonQuery(updateQuery, updateParameters);
                }
                else
                {
                    // Si el RTN es igual (no cambió), no lo actualizamos
                    string updateQueryWithoutRtn = @"
                    UPDATE [dbo].[enterprises]
                    SET 
                        [name] = @name,
                        [phone] = @phone,
                        [email] = @email,
                        [address] = @address,
                        [com] = @com,
                        [unit] = @unit,
                        [price] = @price,
                        [updated_at] = @updated_at
                    WHERE 
                        [id] = @id";

                    var updateParameters = new Dictionary<string, object>
                    {
                        { "@id", id },
                        { "@name", name.Trim() },
                        { "@phone", phone.Trim() },
                        { "@email", email.Trim() },
                        { "@address", address.Trim() },
                        { "@com", com },
                        { "@unit", unit.Trim() },
                        { "@price", price },
                        { "@updated_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") }
                    };

                    // Ejecutar la consulta de actualización sin modificar el RTN
                    return _dataAccess.ExecuteNonQuery(updateQueryWithoutRtn, updateParameters);
                }
            }
            catch (Exception ex)
            {
                // Manejar cualquier error y lanzar excepción
                throw new Exception("Error al actualizar registros: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Targets the enterprise whose id is in the empresa_id setting, not one given by the
        /// caller. Returns true even when no row has that id.
        /// </summary>
        public bool UpddateCOM(string com)
        {
            // Consulta SQL para actualizar el puerto en la tabla enterprises
            string query = @"
            UPDATE [dbo].[enterprises]
            SET 
                [com] = @com
            WHERE 
                [id] = @empresa_id 
            ";

            // Parámetros para la consulta de actualización
            var parameters = new Dictionary<string, object>
            {
                { "@empresa_id", Properties.Settings.Default.empresa_id },
                { "@com", com}
            };

            // Ejecutar la consulta de actualización
            return _dataAccess.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// A SQL error, such as a rejected delete, shows a toast and returns false. An id with no
        /// row returns true.
        /// </summary>
        public bool DeleteEnterprise(int id)
        {
            // Consulta SQL para eliminar un registro de la tabla enterprises
            string query = @"
                DELETE FROM [dbo].[enterprises]
                WHERE 
                    [id] = @id";

            // Parámetros para la consulta de eliminación
            var parameters = new Dictionary<string, object>
            {
                { "@id", id }
            };

            // Ejecutar la consulta de eliminación
            return _dataAccess.ExecuteNonQuery(query, parameters);
        }
        public DataTable GetBasicEnterprise()
        {
            string query = @"
            SELECT 
                * 
            FROM 
                [dbo].[enterprises]";

            // Ejecutar la consulta y obtener el resultado
            var resultTable = _dataAccess.ExecuteQuery(query, null);

            return resultTable;
        }
        /// <summary>
        /// The inner join leaves out enterprises whose user_id has no matching user. The aliases
        /// become the column names of the returned table.
        /// </summary>
        public DataTable GetAllEnterprise()
        {
            string query = @"
            SELECT 
                c.[id] AS 'Id',
                c.[name] AS 'Empresa',
                c.[rtn] AS 'RTN',
                c.[phone] AS 'Teléfono',
                c.[email] AS 'Correo',
                c.[address] AS 'Dirección',
                c.[com] AS 'Puerto',
                c.[unit] AS 'Unidad de Peso',
                c.[price] AS 'Precio',
                u.[name] AS 'Usuario Sistema',
				c.[created_at] AS 'Creado',
				c.[updated_at] AS 'Última edición'
            FROM [dbo].[enterprises] AS c
            INNER JOIN [dbo].[users] AS u ON c.[user_id] = u.[id]";

            // Ejecutar la consulta y obtener el resultado en un DataTable
            var resultTable = _dataAccess.ExecuteQuery(query, null);

            return resultTable;
        }
    }
}
