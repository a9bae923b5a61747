/*
 * Manages user accounts for the user administration screens. It creates a user with a random
 * password and a role link, edits a user's name, email and role, and deletes a user only when none
 * of four related tables refers to them. It also lists users and roles for display. Unless the
 * session's role (Settings.Default.roles_id) is the role whose slug is Super Admin, both lists
 * hide that role and its users. New users receive their plain password by mail, while the database
 * keeps only its hash.
 */
using PalmScale.config;
using PalmScale.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PalmScale.Repositories
{
    internal class UserRepository
    {
        private readonly BaseDataAccess _dataAccess;
        private readonly EmailSender emailSender;

        public UserRepository()
        {
            _dataAccess = new BaseDataAccess();
            emailSender = new EmailSender();
        }

        /// <summary>
        /// The duplicate check matches on the trimmed name, not on the email; this method never
        /// checks whether the email is already used. If the name is found, the method throws, and
        /// the catch below turns that into "Error al guardar el usuario: El usuario ... ya existe."
        /// </summary>
        public bool SaveUser(string name, string email, int rolId)
        {
            try
            {
                string queryName = @"
                SELECT 
                    [id]
                FROM 
                    [dbo].[users]
                WHERE 
                    [name] = @nombre";

                var parameters = new Dictionary<string, object>
                    {
                        { "@nombre", name.Trim() }
                    };
                var resultNombre = _dataAccess.ExecuteScalarQuery(queryName, parameters);

                if (resultNombre.Count == 0)
                {
                    // The plain password exists only inside this call: its hash goes into the
                    // users row and the plain text goes into the welcome mail.
                    string password = PasswordHelper.GenerateRandomPassword(8);
                    string hashedPassword = PasswordHelper.HashPassword(password);

                    // Inserción del nuevo usuario en la tabla 'users'
                    string queryUser = @"
                    INSERT INTO [dbo].[users] (
                        [name],
                        [email],
                        [password],
                        [created_at],
                        [updated_at]
                    ) 
                    OUTPUT INSERTED.id
                    VALUES (
                        @name,
                        @email,
                        @password,
                        @created_at,
                        @updated_at
                    )";

                    // The name is checked in trimmed form but stored through Utility.ToTitleCase,
                    // while the welcome mail gets the name exactly as passed in. Both timestamps
                    // are text in yyyy/MM/dd HH:mm:ss:fff form, each from its own DateTime.Now
                    // call.
                    var parametersUser = new Dictionary<string, object>
                    {
                        { "@name", Utility.ToTitleCase(name.Trim()) },
                        { "@email", email.Trim() },
                        { "@password", hashedPassword },
                        { "@created_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") },
                        { "@updated_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") }
                    };

                    // ExecuteInsertAndGetId fills this from the OUTPUT INSERTED.id clause. It
                    // becomes the role link's user_id only when the insert reports success.
                    int? newUserId;

                    // Ejecutar la inserción y obtener el ID del nuevo usuario
                    bool result = _dataAccess.ExecuteInsertAndGetId(queryUser, parametersUser, out newUserId);

                    if (result == true)
                    {
                        // Inserción en la tabla 'role_users'
                        string queryRolUser = @"
                        INSERT INTO [dbo].[role_users] (
                            [user_id],
                            [role_id]
                        )
                        VALUES (
                            @user_id,
                            @role_id
                        )";

                        var parametersRolUser = new Dictionary<string, object>
                        {
                            { "@user_id", newUserId },
                            { "@role_id", rolId }
                        };

                        // The user row and the role link are separate statements with no
                        // transaction; if this insert fails, the user stays without a role and
                        // would then not be able to log in: the login reports the missing role.
                        _dataAccess.ExecuteNonQuery(queryRolUser, parametersRolUser);

                        // Enviar correo de bienvenida
                        emailSender.SendWelcomeEmail(name, email, password);
                    }

                    // If the insert reports false, no role link or mail is attempted and false is
                    // returned.
                    return result;
                }
                else
                {
                    throw new Exception("El usuario " + name + " ya existe.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error al guardar el usuario: " + ex.Message, ex);
            }
        }


        /// <summary>
        /// Also moves the user's role_users row to the given role.
        /// </summary>
        public bool UpdateUser(int id, string name, string email, int rolId)
        {
            try
            {
                // Both UPDATE statements run in one batch with shared parameters, so @id selects
                // both the users row and that user's role_users rows. A user with several role
                // rows has all of them set to the new role. Unlike SaveUser, the name is stored
                // trimmed but not title-cased.
                string query = @"
                UPDATE [dbo].[users]
                SET 
                    [name] = @name,
                    [email] = @email, -- Aseguramos que se actualice el correo también
                    [updated_at] = @updated_at
                WHERE 
                    [id] = @id;
                UPDATE [dbo].[role_users] SET [role_id] = @role_id WHERE [user_id] = @id";

                var parameters = new Dictionary<string, object>
                {
                    { "@id", id },
                    { "@role_id", rolId },
                    { "@name", name.Trim() },
                    { "@email", email.Trim() },
                    { "@updated_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") }
                };

                bool success = _dataAccess.ExecuteNonQuery(query, parameters);
                // A false result is read as "no such user" and turned into an exception, so the
                // method returns only true or throws.
                if (!success)
                {
                    throw new Exception($"No se encontró un usuario con ID {id} para actualizar.");
                }

                return success;
            }
            catch (Exception ex)
            {
                throw new Exception("Error al actualizar el usuario: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Refuses to delete while any related record exists. All reasons found are joined with
        /// spaces into one exception message, so a user with both mail settings and weighings gets
        /// both sentences. This method has no try/catch, so that exception and any database error
        /// reach the caller unwrapped.
        /// </summary>
        public void DeleteUser(int id)
        {
            List<string> relatedRecords = HasRelatedRecords(id);

            // Si hay registros relacionados, construir un mensaje
            if (relatedRecords.Count > 0)
            {
                throw new Exception(string.Join(" ", relatedRecords));
            }

            string query = @"
            DELETE FROM [dbo].[users]
            WHERE 
                [id] = @id";

            var parameters = new Dictionary<string, object>
            {
                { "@id", id }
            };

            _dataAccess.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Runs four separate COUNT(*) queries, and all four run even after one finds records, so
        /// every reason can be shown at once. A weighing counts whether the user was its entry
        /// operator or its exit operator.
        /// </summary>
        private List<string> HasRelatedRecords(int userId)
        {
            List<string> relatedRecords = new List<string>();

            // Verificar si hay registros relacionados en email_settings
            string emailQuery = "SELECT COUNT(*) AS total FROM [dbo].[email_settings] WHERE [user_id] = @userId";
            // This one dictionary is reused for all four queries, since each of them names its
            // parameter @userId.
            var emailParameters = new Dictionary<string, object> { { "@userId", userId } };
            var emailResults = _dataAccess.ExecuteScalarQuery(emailQuery, emailParameters);
            if (emailResults.Count > 0 && Convert.ToInt32(emailResults[0]["total"]) > 0)
            {
                relatedRecords.Add("No se puede eliminar el usuario porque tiene configuraciones de correo asociadas.");
            }

            // Verificar si hay pesajes relacionados en pesajes
            string pesajeQuery = "SELECT COUNT(*) AS total FROM [dbo].[pesajes] WHERE [operador_entrada] = @userId OR [operador_salida] = @userId";
            var pesajeResults = _dataAccess.ExecuteScalarQuery(pesajeQuery, emailParameters);
            if (pesajeResults.Count > 0 && Convert.ToInt32(pesajeResults[0]["total"]) > 0)
            {
                relatedRecords.Add("No se puede eliminar el usuario porque tiene pesajes asociados.");
            }

            // Verificar si hay clientes relacionados en customers
            string clienteQuery = "SELECT COUNT(*) AS total FROM [dbo].[customers] WHERE [user_id] = @userId";
            var clienteResults = _dataAccess.ExecuteScalarQuery(clienteQuery, emailParameters);
            if (clienteResults.Count > 0 && Convert.ToInt32(clienteResults[0]["total"]) > 0)
            {
                relatedRecords.Add("No se puede eliminar el usuario porque tiene clientes asociados.");
            }

            // Verificar si hay empresas relacionadas en enterprises
            string empresaQuery = "SELECT COUNT(*) AS total FROM [dbo].[enterprises] WHERE [user_id] = @userId";
            var empresaResults = _dataAccess.ExecuteScalarQuery(empresaQuery, emailParameters);
            if (empresaResults.Count > 0 && Convert.ToInt32(empresaResults[0]["total"]) > 0)
            {
                relatedRecords.Add("No se puede eliminar el usuario porque tiene empresas asociadas.");
            }

            // Retornar la lista de registros relacionados encontrados
            return relatedRecords;
        }

        /// <summary>
        /// Runs synchronously and returns every column of every user row, with no role filter.
        /// </summary>
        public DataTable GetBasicUsersAsync()
        {
            string query = @"
            SELECT 
                * 
            FROM 
                [dbo].[users]";

            return _dataAccess.ExecuteQuery(query);
        }

        public DataTable GetRoles()
        {
            // Each call runs an extra query to find the Super Admin id; the result is not cached.
            int superAdminRoleId = GetSuperAdminRoleId();
            int currentUserRoleId = Settings.Default.roles_id;

            string query = @"
            SELECT 
                 [id], 
                 [slug] AS 'nombre'
            FROM 
                [dbo].[roles]
            WHERE 
                (@isSuperAdmin = 1 OR [id] != @superAdminRoleId)";

            // Worked case: if Super Admin has id 1 and the session's role is 3, isSuperAdmin is 0
            // and every role except id 1 is returned. With a session role of 1, the condition
            // holds for every row. If no Super Admin role exists, the id is 0, so a session role
            // of 0 also counts as super admin.
            bool isSuperAdmin = (currentUserRoleId == superAdminRoleId);

            var parameters = new Dictionary<string, object>
            {
                { "isSuperAdmin", isSuperAdmin ? 1 : 0 },
                { "superAdminRoleId", superAdminRoleId }
            };

            return _dataAccess.ExecuteQuery(query, parameters);
        }

        /// <summary>
        /// The inner joins leave out users without a role_users row and repeat a user once for each
        /// role row. The Super Admin filter works the same way as in GetRoles.
        /// </summary>
        public DataTable GetAllUsersWithRoles()
        {
            int superAdminRoleId = GetSuperAdminRoleId();
            int currentUserRoleId = Settings.Default.roles_id;
            string query = @"
            SELECT 
                  u.id AS 'Id',
                  u.[name] AS 'Nombre',
                  u.[email] AS 'Correo',
                  r.slug AS 'Rol',
                  u.[created_at] AS 'Creado',
                  u.[updated_at] AS 'Última edición'
            FROM [dbo].[users] AS u
            INNER JOIN [dbo].[role_users] AS ru ON ru.user_id = u.id
            INNER JOIN [dbo].[roles] AS r ON ru.role_id = r.id
            WHERE 
                (@isSuperAdmin = 1 OR r.id != @superAdminRoleId)";

            bool isSuperAdmin = (currentUserRoleId == superAdminRoleId);

            var parameters = new Dictionary<string, object>
            {
                { "isSuperAdmin", isSuperAdmin ? 1 : 0 },
                { "superAdminRoleId", superAdminRoleId }
            };

            return _dataAccess.ExecuteQuery(query, parameters);
        }


        /// <summary>
        /// Looks the role up by the literal slug Super Admin and returns the first match's id, or 0
        /// when no role has that slug.
        /// </summary>
        public int GetSuperAdminRoleId()
        {
            string query = @"
            SELECT 
                [id] 
            FROM 
                [dbo].[roles] 
            WHERE 
                [slug] = 'Super Admin'";

            DataTable dt = _dataAccess.ExecuteQuery(query);

            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0]["id"]);
            }
            else
            {
                return 0;
            }
        }
    }
}
