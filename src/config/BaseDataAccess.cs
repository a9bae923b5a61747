/*
 * Wraps SQL Server access for the repositories. The constructor builds a connection string from
 * four application settings and throws if any is blank, and every query method then opens, uses
 * and disposes its own SqlConnection. Parameters arrive as a name-to-value dictionary and are
 * bound with AddWithValue. The methods differ in how they fail: ExecuteScalarQuery rethrows SQL
 * errors and ExecuteNonQuery shows a toast and returns false. ExecuteQuery, ExecuteStoredProcedure
 * and ExecuteInsertAndGetId log to the console and return null or false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PalmScale.Toast;

namespace PalmScale.config
{
    class BaseDataAccess
    {
        /// <summary>
        /// Set once in the constructor and never changed, so settings edited later only apply to
        /// instances created afterwards.
        /// </summary>
        private readonly string connectionString;
        public BaseDataAccess()
        {
            // Both catch blocks only log and rethrow, so a failing constructor still reaches the
            // repository that creates this instance.
            try
            {
                // Construye la cadena de conexión usando los datos de Properties.Settings
                connectionString = BuildConnectionString();

                // Verifica que la cadena de conexión no esté vacía o nula
                if (string.IsNullOrEmpty(connectionString))
                {
                    throw new ArgumentException("Los parámetros de conexión no están configurados en Properties.Settings.");
                }
            }
            catch (ArgumentException ex)
            {
                // Manejar error específico de parámetros faltantes
                Console.WriteLine(ex.Message);
                throw; // Vuelve a lanzar la excepción tras el log
            }
            catch (Exception ex)
            {
                // Manejar excepciones generales
                Console.WriteLine(ex.ToString());
                throw;
            }
        }

        // Método para construir la cadena de conexión usando Properties.Settings
        private string BuildConnectionString()
        {
            // Accede a las configuraciones definidas en Settings.settings
            if (string.IsNullOrWhiteSpace(Properties.Settings.Default.data_base_server) ||
                string.IsNullOrWhiteSpace(Properties.Settings.Default.data_base) ||
                string.IsNullOrWhiteSpace(Properties.Settings.Default.data_base_user) ||
                string.IsNullOrWhiteSpace(Properties.Settings.Default.data_base_password))
            {
                // Throwing here makes the constructor fail, so no instance exists unless server,
                // database, user and password are all set.
                throw new ArgumentException("Uno o más parámetros de conexión están vacíos en Properties.Settings.");
            }

            // Construir la cadena de conexión con los parámetros obtenidos
            return $"Server={Properties.Settings.Default.data_base_server};Database={Properties.Settings.Default.data_base};User Id={Properties.Settings.Default.data_base_user};Password={Properties.Settings.Default.data_base_password};Connection Timeout=30;";
        }

        /// <summary>
        /// Prints the connection string with the password replaced by asterisks, then tries to open
        /// a connection. Only a SqlException turns into false; other exceptions reach the caller.
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                // Imprime la cadena de conexión sin la contraseña para depuración
                SqlConnectionStringBuilder safeBuilder = new SqlConnectionStringBuilder(connectionString) { Password = "****" };
                Console.WriteLine(safeBuilder.ConnectionString);

                // Intenta abrir una conexión
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    return true;
                }
            }
            catch (SqlException ex)
            {
                // Maneja excepciones específicas de SQL y muestra en consola
                Console.WriteLine("Error al probar la conexión: " + ex.Message);
                return false;
            }
        }

        public bool ExecuteNonQuery(string query, Dictionary<string, object> parameters = null)
        {
            // The using block closes the connection even when an exception other than SqlException
            // escapes.
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                try
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        // Adoptar parámetros si se proporcionan
                        if (parameters != null)
                        {
                            foreach (var param in parameters)
                            {
                                // AddWithValue infers the SQL type from each value's .NET type, so
                                // the timestamp strings the repositories pass are bound as text.
                                cmd.Parameters.AddWithValue(param.Key, param.Value);
                            }
                        }
                        // The affected row count is discarded, so an UPDATE or DELETE that matches
                        // no row still returns true.
                        cmd.ExecuteNonQuery();
                    }
                    return true;
                }
                catch (SqlException ex)
                {
                    // Only SqlException is caught here. The user sees a toast and the caller gets
                    // false, while other exceptions propagate.
                    ToastManager.ShowError("Error al ejecutar la consulta: " + ex.Message);
                    return false;
                }
            }
        }
        public bool ExecuteInsertAndGetId(string query, Dictionary<string, object> parameters, out int? insertedId)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                try
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        // Adoptar parámetros si se proporcionan
                        if (parameters != null)
                        {
                            foreach (var param in parameters)
                            {
                                cmd.Parameters.AddWithValue(param.Key, param.Value);
                            }
                        }

                        // Ejecutar la consulta y obtener el ID insertado
                        cmd.CommandText += "; SELECT SCOPE_IDENTITY();";
                        // The appended SELECT SCOPE_IDENTITY() returns the identity value the
                        // insert created in this batch, and ExecuteScalar takes the first column
                        // of the first row.
                        object id = cmd.ExecuteScalar();
                        // SCOPE_IDENTITY is NULL when the insert made no identity value, for
                        // example on a table without an identity column, which gives null and a
                        // false return. Otherwise the decimal it returns is converted to int.
                        insertedId = id == null || id is DBNull ? (int?)null : Convert.ToInt32(id);
                        return insertedId.HasValue;
                    }
                }
                catch (SqlException ex)
                {
                    // Manejo de errores
                    Console.WriteLine("Error al ejecutar la consulta: " + ex.Message);
                    // The out parameter has to be assigned on every path, so a failure sets it to
                    // null.
                    insertedId = null;
                    return false;
                }
            }
        }

        /// <summary>
        /// Reads every row of the result into a dictionary keyed by column name and returns an
        /// empty list when nothing matches. Repositories use Count as an existence check and [0]
        /// for the first row.
        /// </summary>
        public List<Dictionary<string, object>> ExecuteScalarQuery(string query, Dictionary<string, object> parameters = null)
        {
            var result = new List<Dictionary<string, object>>();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                try
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        // Adoptar parámetros si se proporcionan
                        if (parameters != null)
                        {
                            foreach (var param in parameters)
                            {
                                cmd.Parameters.AddWithValue(param.Key, param.Value);
                            }
                        }

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // Leer los datos en una lista de diccionarios
                            while (reader.Read())
                            {
                                var row = new Dictionary<string, object>();
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    string columnName = reader.GetName(i);
                                    // NULL columns come back as DBNull.Value, not null.
                                    object columnValue = reader.GetValue(i);
                                    // If two columns share a name, the later one overwrites the
                                    // earlier one in the row.
                                    row[columnName] = columnValue;
                                }
                                result.Add(row);
                            }
                        }
                    }
                }
                catch (SqlException ex)
                {
                    Console.WriteLine("Error al ejecutar la consulta: " + ex.Message);
                    throw; // Un error no debe confundirse con una consulta sin filas
                }
            }

            return result;
        }
        /// <summary>
        /// Fills a DataTable through SqlDataAdapter. On a SqlException it logs and returns null, so
        /// the repositories' list methods may hand null to their callers.
        /// </summary>
        public DataTable ExecuteQuery(string query, Dictionary<string, object> parameters = null)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                try
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        // Adoptar parámetros si se proporcionan
                        if (parameters != null)
                        {
                            foreach (var param in parameters)
                            {
                                cmd.Parameters.AddWithValue(param.Key, param.Value);
                            }
                        }

                        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                        DataTable resultTable = new DataTable();
                        adapter.Fill(resultTable);
                        return resultTable;
                    }
                }
                catch (SqlException ex)
                {
                    Console.WriteLine("Error al ejecutar la consulta: " + ex.Message);
                    return null;
                }
            }
        }
        /// <summary>
        /// Runs a stored procedure by name. Every exception, including a NullReferenceException
        /// from a null parameter dictionary, is logged and returns null.
        /// </summary>
        public DataTable ExecuteStoredProcedure(string nombreProcedimiento, Dictionary<string, object> parametros)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                try
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand(nombreProcedimiento, conn))
                    {
                        // Configurar el comando como un procedimiento almacenado
                        cmd.CommandType = CommandType.StoredProcedure;

                        // Añadir parámetros
                        foreach (var param in parametros)
                        {
                            cmd.Parameters.AddWithValue(param.Key, param.Value);
                        }

                        // Ejecutar el procedimiento almacenado y obtener los resultados en un DataTable
                        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                        DataTable resultTable = new DataTable();
                        adapter.Fill(resultTable);

                        return resultTable;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error al ejecutar el procedimiento almacenado: " + ex.Message);
                    return null;
                }
            }
        }
    }
}
