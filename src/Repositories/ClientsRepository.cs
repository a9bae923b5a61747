/*
 * Stores, edits, deletes and lists rows of the customers table, keeping the RTN column unique
 * across customers. Saving with a blank RTN fills it with a random five-digit value not yet in
 * use. Saving with a taken RTN returns false, while updating to a taken RTN throws. Every call
 * goes through one BaseDataAccess instance, whose existence checks rethrow SQL errors and whose
 * writes report them by returning false. Text fields are trimmed before they are written.
 */
using PalmScale.config;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PalmScale.Repositories
{
    class ClientsRepository
    {
        private readonly BaseDataAccess _dataAccess;
        /// <summary>
        /// Read from the settings once, when the repository is built, so a later change to the
        /// setting is not seen by this instance. Every inserted customer is stamped with this
        /// value.
        /// </summary>
        int userId = Properties.Settings.Default.user_id;
        public ClientsRepository()
        {
            _dataAccess = new BaseDataAccess();
        }
        public bool SaveClient(string nombre, string rtn, string telefono, string correo, string direccion)
        {
            try
            {
                // Verifica si no se ha ingresado un RTN
                if (string.IsNullOrWhiteSpace(rtn))
                {
                    // Generar un RTN único si no se ha ingresado uno
                    rtn = GenerateUniqueRtn();
                }
                else
                {
                    // Verificar si el RTN ya está registrado
                    string queryCheckRtn = @"
                    SELECT 
                        [id]
                    FROM 
                        [dbo].[customers]
                    WHERE 
                        [rtn] = @rtn";

                    // The RTN is compared trimmed, the same form that gets inserted, so " 123 "
                    // and "123" count as the same.
                    var checkParameters = new Dictionary<string, object>
                    {
                        { "@rtn", rtn.Trim() }
                    };

                    var result = _dataAccess.ExecuteScalarQuery(queryCheckRtn, checkParameters);
                    if (result.Count > 0)
                    {
                        // A taken RTN yields false rather than an exception, unlike UpdateClient,
                        // which throws for the same case.
                        return false; // El RTN ya está registrado
                    }
                }

                // Inserta el nuevo cliente con o sin RTN generado
                string query = @"
                INSERT INTO [dbo].[customers] (
                    [name],
                    [rtn],
                    [email],
                    [phone],
                    [address],
                    [user_id],
                    [created_at],
                    [updated_at]
                )
                VALUES(
                    @name,
                    @rtn,
                    @email,
                    @phone,                    
                    @address,
                    @user_id,
                    @created_at,
                    @updated_at
                )";

                // Name and address go through Utility.ToTitleCase after trimming, while phone and
                // email are only trimmed. A null argument makes Trim throw, which the catch below
                // logs and rethrows.
                var parameters = new Dictionary<string, object>
                {
                    { "@name", Utility.ToTitleCase(nombre.Trim()) },
                    { "@rtn", rtn.Trim() },
                    { "@phone", telefono.Trim() },
                    { "@email", correo.Trim() },
                    { "@address", Utility.ToTitleCase(direccion.Trim()) },
                    { "@user_id", userId },
                    { "@created_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") },
                    { "@updated_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") }
                };

                return _dataAccess.ExecuteNonQuery(query, parameters);
            }
            catch (Exception ex)
            {
                // Logs the full exception and rethrows it unchanged, so a SqlException from an RTN
                // check reaches the caller as is.
                Console.WriteLine(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Draws numbers from 10000 to 99999 and queries customers for each until one has no match,
        /// so the loop runs again on every collision. For example, a first draw of 48213 that
        /// already exists forces another draw.
        /// </summary>
        private string GenerateUniqueRtn()
        {
            string generatedRtn = "";
            bool isUnique = false;
            Random random = new Random();

            while (!isUnique)
            {
                // Genera un número aleatorio de 5 dígitos
                generatedRtn = random.Next(10000, 100000).ToString();

                // Verifica si el RTN generado ya está registrado
                string queryCheckRtn = @"
                SELECT 
                    [id]
                FROM 
                    [dbo].[customers]
                WHERE 
                    [rtn] = @rtn";

                var checkParameters = new Dictionary<string, object>
                {
                    { "@rtn", generatedRtn }
                };

                var result = _dataAccess.ExecuteScalarQuery(queryCheckRtn, checkParameters);
                if (result.Count == 0)
                {
                    isUnique = true; // El RTN es único, salimos del bucle
                }
            }

            return generatedRtn;
        }

        /// <summary>
        /// Looks up the stored RTN first and checks uniqueness only when the trimmed new RTN
        /// differs from it. It then overwrites name, RTN, phone, address and updated_at, and leaves
        /// email as it is.
        /// </summary>
        public bool UpdateClient(int id, string name, string phone, string address, string newRtn)
        {
            string currentRtn = "";
            try
            {
                // Obtener el cliente existente por su ID y el RTN actual
                string queryGetCurrentRtn = @"
                SELECT 
                    [id],
                    [rtn]
                FROM 
                    [dbo].[customers]
                WHERE 
                    [id] = @id";

                var parameters = new Dictionary<string, object>
                {
                    { "@id", id }
                };

                var result = _dataAccess.ExecuteScalarQuery(queryGetCurrentRtn, parameters);

                // Si no encontramos ningún cliente con ese ID, lanzamos un error
                if (result.Count == 0)
                {
                    throw new Exception("El cliente no existe.");
                }

                // Guardamos el RTN actual del cliente para comparar
                currentRtn = result[0]["rtn"].ToString();

                // Verificar si el nuevo RTN es diferente al actual
                if (!currentRtn.Equals(newRtn.Trim()))
                {
                    // Verificar si el nuevo RTN ya está en uso por algún otro cliente
                    string queryCheckRtn = @"
                    SELECT 
                        [id]
                    FROM 
                        [dbo].[customers]
                    WHERE 
                        [rtn] = @rtn";

                    var checkParameters = new Dictionary<string, object>
                    {
                        { "@rtn", newRtn.Trim() }
                    };

                    // The search does not exclude this customer's own id. That causes no false
                    // match, because it only runs when the new RTN differs from the stored one.
                    var checkResult = _dataAccess.ExecuteScalarQuery(queryCheckRtn, checkParameters);

                    // Si encontramos el RTN, lo que significa que está en uso por otro cliente
                    if (checkResult.Count > 0)
                    {
                        throw new Exception("El nuevo RTN ya está en uso por otro cliente.");
                    }
                }

                // Actualiza el cliente con los nuevos valores
                string queryUpdate = @"
                UPDATE [dbo].[customers]
                SET 
                    [name] = @name,
                    [rtn] = @rtn,
                    [phone] = @phone,
                    [address] = @address,
                    [updated_at] = @updated_at
                WHERE 
                    [id] = @id";

                var updateParameters = new Dictionary<string, object>
                {
                    { "@id", id },
                    { "@name", Utility.ToTitleCase(name.Trim()) },
                    { "@rtn", newRtn.Trim() },
                    { "@phone", phone.Trim() },
                    { "@address", address.Trim() },
                    { "@updated_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") }
                };

                return _dataAccess.ExecuteNonQuery(queryUpdate, updateParameters);
            }
            catch (Exception ex)
            {
                // Every failure, including the not-found and RTN-in-use exceptions thrown above,
                // is wrapped with a prefixed message, and the original is kept as InnerException.
                throw new Exception("Error al actualizar el cliente: " + ex.Message, ex);
            }
        }


        public bool DeleteClient(int id)
        {
            try
            {
                // Consulta SQL para eliminar un cliente
                string query = @"
                DELETE FROM [dbo].[customers]
                WHERE 
                    [id] = @id";

                var parameters = new Dictionary<string, object>
                {
                    { "@id", id }
                };

                // True even when no row had this id, since the data layer reports success once the
                // command runs. A SqlException gives false after an error toast.
                bool result = _dataAccess.ExecuteNonQuery(query, parameters);
                return result;
            }
            catch (Exception ex)
            {
                // Relanza el error con el contexto de la operación
                throw new Exception("Error al eliminar el cliente: " + ex.Message, ex);
            }
        }
        public DataTable GetBasicClients()
        {
            // Returns every column of customers unaltered. On a SqlException the data layer
            // returns null, which is passed straight back.
            string query = @"
            SELECT 
                * 
            FROM 
                [dbo].[customers]";

            // Ejecutar la consulta y obtener el resultado
            var resultTable = _dataAccess.ExecuteQuery(query, null);

            return resultTable;
        }
        /// <summary>
        /// Only id and name, with name renamed nombre.
        /// </summary>
        public DataTable GetClients()
        {
            string query = @"
            SELECT 
                [id], 
                [name] As 'nombre' 
            FROM 
               [dbo].[customers]";

            // Ejecutar la consulta y obtener el resultado en un DataTable
            var resultTable = _dataAccess.ExecuteQuery(query, null);

            return resultTable;
        }
        public DataTable GetAllClient()
        {
            // The inner join on users drops any customer whose user_id has no matching user row,
            // and the aliases become the DataTable column names.
            string query = @"
            SELECT 
                c.[id] AS 'Id',
                c.[name] AS 'Nombre',
                c.[rtn] AS 'RTN',
                c.[phone] AS 'Teléfono',
                c.[email] AS 'Correo',
                c.[address] AS 'Dirección',
                u.[name] AS 'Usuario',
                c.[created_at] AS 'Creado',
                c.[updated_at] AS 'Última edición'
            FROM 
                [dbo].[customers] AS c
            INNER JOIN 
                [dbo].[users] AS u ON c.user_id = u.id";

            // Ejecutar la consulta y obtener el resultado en un DataTable
            var resultTable = _dataAccess.ExecuteQuery(query, null);

            return resultTable;
        }
    }
}
