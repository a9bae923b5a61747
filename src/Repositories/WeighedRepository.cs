/*
 * Stores and lists weighing records (pesajes) for the session's company. A weighing is first
 * inserted with its entry data and first weight. An update later writes the second weight,
 * peso_total, efectivo, the exit time and the exit operator. Operator and company ids for writes
 * are copied from Settings when the repository is built. Price and weight unit are looked up from
 * Settings.Default.empresa_id on every call. The listing joins customers and users so it can show
 * names instead of ids.
 */
using PalmScale.config;
using PalmScale.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PalmScale.Repositories
{
    internal class WeighedRepository
    {
        private readonly BaseDataAccess _dataAccess;
        /// <summary>
        /// Both ids are copied from Settings when the repository is constructed. An instance
        /// created before the session settings change keeps writing the old operator and company.
        /// </summary>
        int userId = Settings.Default.user_id;
        int CompanyId = Settings.Default.empresa_id;

        public WeighedRepository()
        {
            _dataAccess = new BaseDataAccess();
        }

        /// <summary>
        /// Only the entry side is written: the first weight, entry operator, company and three
        /// timestamps, each from its own DateTime.Now call. cliente goes straight into cliente_id
        /// as trimmed text; a row whose cliente_id matches no customer is left out of the listing
        /// by its inner join. There is no try/catch, so database errors reach the caller unwrapped.
        /// </summary>
        public bool SaveWeighingControl(string operacion, string placa, string producto, string cliente, string conductor, string destino, string procedencia, double primer_pesada, double segunda_pesada, double peso_total, Double efectivo, string observacion)
        {
            string query = @"
            INSERT INTO [dbo].[pesajes] (
                [operacion],
                [placa],
                [producto],
                [cliente_id],
                [conductor],
                [destino],
                [procedencia],
                [observacion],
                [primer_pesada],
                [operador_entrada],
                [enterprise_id],
                [fecha_entrada],
                [created_at],
                [updated_at]
            ) 
            VALUES (
                @operacion,
                @placa,
                @producto,
                @cliente_id,
                @conductor,
                @destino,
                @procedencia,
                @observacion,
                @primer_pesada,
                @operador_entrada,
                @enterprise_id,
                @fecha_entrada,
                @created_at,
                @updated_at
            )";

            var parameters = new Dictionary<string, object>
            {
                { "@operacion", operacion.Trim()},
                { "@placa", placa.Trim()},
                { "@producto", producto.Trim()},
                { "@cliente_id", cliente.Trim()},
                { "@conductor", conductor.Trim()},
                { "@destino", destino.Trim()},
                { "@procedencia", procedencia.Trim()},
                { "@primer_pesada", primer_pesada},
                { "@observacion", observacion.Trim()},
                { "@operador_entrada", userId},
                { "@enterprise_id", CompanyId},
                { "@fecha_registro", DateTime.Now },
                { "@fecha_entrada", DateTime.Now},
                { "@created_at", DateTime.Now},
                { "@updated_at",  DateTime.Now}
            };
            return _dataAccess.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Every call stamps fecha_salida with the current time, so editing an already closed
        /// weighing moves its exit time. operador_salida is set to the instance's user id.
        /// </summary>
        public bool UpdateWeighingControl(int id, string placa, string producto, string conductor, string destino, string procedencia, double primer_pesada, double segunda_pesada, double peso_total, Double efectivo, string observacion)
        {
            try
            {
                // Every listed column is overwritten, including primer_pesada, so the caller must
                // send the whole record, not only the exit fields. operacion and cliente_id keep
                // their inserted values.
                string query = @"
                UPDATE [dbo].[pesajes]
                SET 
                    [placa] = @placa,
                    [producto] = @producto,
                    [conductor] = @conductor,
                    [destino] = @destino,
                    [procedencia] = @procedencia,
                    [primer_pesada] = @primer_pesada,
                    [segunda_pesada] = @segunda_pesada,
                    [peso_total] = @peso_total,
                    [efectivo] = @efectivo,
                    [observacion] = @observacion,
                    [fecha_salida] = @fecha_salida,
                    [operador_salida] = @operador_salida,
                    [updated_at] = @updated_at
                WHERE 
                    [id] = @id";

                var parameters = new Dictionary<string, object>
                {
                    { "@id", id },
                    { "@placa", placa.Trim() },
                    { "@producto", producto.Trim() },
                    { "@conductor", conductor.Trim() },
                    { "@destino", destino.Trim() },
                    { "@procedencia", procedencia.Trim() },
                    { "@primer_pesada", primer_pesada },
                    { "@segunda_pesada", segunda_pesada },
                    { "@peso_total", peso_total },
                    { "@efectivo", efectivo },
                    { "@observacion", observacion.Trim() },
                    { "@fecha_salida", DateTime.Now },
                    { "@operador_salida", userId },
                    { "@updated_at", DateTime.Now }
                };

                // The specific catches come first. An exception thrown inside one of them is not
                // caught again by the later catch of the same try, so each error is wrapped
                // exactly once.
                return _dataAccess.ExecuteNonQuery(query, parameters);
            }
            catch (ArgumentException ex)
            {
                // Manejar errores de validación de parámetros
                throw new Exception("Error de validación: " + ex.Message, ex);
            }
            catch (SqlException ex)
            {
                // Manejar errores específicos de SQL Server
                throw new Exception("Error en la base de datos: " + ex.Message, ex);
            }
            catch (Exception ex)
            {
                // Manejar cualquier otro error
                throw new Exception("Error al actualizar el control de pesaje: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes by id without checking anything first; the bool comes straight from
        /// ExecuteNonQuery, and failures are wrapped with the delete prefix.
        /// </summary>
        public bool DeleteWeighingControl(int id)
        {
            string query = @"
            DELETE FROM [dbo].[pesajes]
            WHERE 
                [id] = @id";

            var parameters = new Dictionary<string, object>
            {
                { "@id", id }
            };

            try
            {
                return _dataAccess.ExecuteNonQuery(query, parameters);
            }
            catch (Exception ex)
            {
                throw new Exception("Error al eliminar el registro de pesaje: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns 0 when no company row matches the session's empresa_id, rather than throwing.
        /// </summary>
        public double GetPrecio()
        {
            double precio = 0;

            string query = @"
            SELECT 
                [price]
            FROM 
                [dbo].[enterprises]
            WHERE 
                [id] = @empresa_id";

            var parameters = new Dictionary<string, object>
            {
                { "@empresa_id", Settings.Default.empresa_id}
            };

            var resultsPrecio = _dataAccess.ExecuteScalarQuery(query, parameters);

            if (resultsPrecio.Count > 0)
            {
                precio = Convert.ToDouble(resultsPrecio[0]["price"]);
            }

            return precio;
        }

        /// <summary>
        /// An empty string means either no company row or a NULL unit, since DBNull.ToString() also
        /// returns an empty string.
        /// </summary>
        public string GetUnidadPeso()
        {
            string unidadPeso = "";
            string query = @"
            SELECT 
                [unit]
            FROM 
                [dbo].[enterprises]
            WHERE 
                [id] = @empresa_id";

            var parameters = new Dictionary<string, object>
            {
                { "@empresa_id", Settings.Default.empresa_id}
            };

            var resultsUnidadPeso = _dataAccess.ExecuteScalarQuery(query, parameters);

            if (resultsUnidadPeso.Count > 0)
            {
                unidadPeso = resultsUnidadPeso[0]["unit"].ToString();
            }

            return unidadPeso;
        }

        /// <summary>
        /// Returns every column of every weighing. Neither this method nor the listing below
        /// filters by enterprise_id.
        /// </summary>
        public DataTable GetBasicWeighingControl()
        {
            string query = @"
            SELECT 
                * 
            FROM 
                [dbo].[pesajes]";

            return _dataAccess.ExecuteQuery(query);
        }

        public DataTable GetCustomer()
        {
            string query = @"
            SELECT 
                 [id], 
                 [name] As 'nombre'
            FROM 
                [dbo].[customers]";

            return _dataAccess.ExecuteQuery(query);
        }

        /// <summary>
        /// With fecha true, rows are limited to created_at BETWEEN the two strings, which is
        /// inclusive at both ends; SQL Server converts the strings to dates. With fecha false, no
        /// WHERE clause is added and parameters stays null. Only one of two fixed texts is ever
        /// appended to the SQL, while the dates are sent as parameters.
        /// </summary>
        public DataTable GetAllWeighingControlWithRoles(bool fecha, string fechai, string fechaf)
        {
            string where = "";
            Dictionary<string, object> parameters = null;
            if (fecha == true)
            {
                where = "WHERE cp.[created_at] BETWEEN @fechai AND @fechaf";
                parameters = new Dictionary<string, object>
                {
                    { "@fechai", fechai },
                    { "@fechaf", fechaf }
                };
            }
            // The inner joins leave out weighings whose customer or entry operator has no matching
            // row. The left join keeps weighings with no exit operator yet, and these show an
            // empty operador_salida.
            string query = @"
            SELECT
                cp.[id] AS 'Id',
                cp.[operacion] AS 'Operación',
                cp.[placa] AS 'Placa',
                cp.[producto] AS 'Producto',
                c.[name] AS 'Cliente',
                cp.[conductor] AS 'Conductor',
                cp.[destino] AS 'Destino',
                cp.[procedencia] AS 'Procedencia',
                cp.[primer_pesada] AS 'Primer Pesada',
                cp.[segunda_pesada] AS 'Segunda Pesada',
                cp.[peso_total] AS 'Peso Total',
                cp.[efectivo] AS 'Efectivo',
                cp.[observacion] AS 'Observación',
                u.[name] AS 'operador_entrada',
                u1.[name] AS 'operador_salida',
                cp.[created_at] AS 'Creado',
                cp.[updated_at] AS 'Última edición'                
            FROM [dbo].[pesajes] AS cp            
            INNER JOIN [dbo].[customers] As c ON cp.[cliente_id] = c.[id]
            INNER JOIN [dbo].[users] AS u ON cp.[operador_entrada] = u.[id]
            LEFT JOIN [dbo].[users] AS u1 ON cp.[operador_salida] = u1.[id]
            " + where;

            // The final SQL text is written to the console on every call before it runs.
            Console.WriteLine(query);
            return _dataAccess.ExecuteQuery(query, parameters);
        }
    }
}
