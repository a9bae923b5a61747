/*
 * Backs the login and password screens with SQL against the users table, always looking a user up
 * by email. Login joins the user's role and company and checks the typed password against the
 * stored hash through PasswordHelper. RecoverPassword stores a new random password with
 * password_temporal set to true and mails it. ChangePassword checks the current password, stores
 * the new one and writes password_temporal back to false, which is what Login reports as
 * IsPasswordTemporal. Every public method except TestConnection rethrows any failure as a new
 * Exception with its own Spanish message prefix.
 */
using PalmScale;
using PalmScale.config;
using PalmScale.Forms;
using PalmScale.Properties;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace PalmScale.Repositories
{
    internal class LoginRepository
    {
        /// <summary>
        /// One data-access object and one mail sender are created per repository and shared by all
        /// its methods.
        /// </summary>
        private readonly BaseDataAccess _dataAccess;
        private readonly EmailSender emailSender;

        public LoginRepository()
        {
            _dataAccess = new BaseDataAccess();
            emailSender = new EmailSender();
        }

        // Método para realizar el login con roles incluidos en la misma consulta
        public LoginResult Login(string username, string password)
        {
            try
            {
                // The left joins keep a user who lacks a role_users or enterprise_users row, so the
                // null checks below can report it. A user with several roles or companies yields
                // several rows, and only the first is used.
                string query = @"
                 SELECT
                    u.[id],            
                    u.[name],
                    u.[password],
                    u.[password_temporal],
                    r.id AS 'roles_id',
                    eu.[enterprise_id]
                FROM 
                    [dbo].[users] AS u
                LEFT JOIN 
                    [dbo].[role_users] AS ru ON ru.user_id = u.id
                LEFT JOIN 
                    [dbo].[roles] AS r ON ru.role_id = r.id
                LEFT JOIN 
                    [dbo].[enterprise_users] AS eu ON u.[id] = eu.[user_id]
                WHERE 
                    [email]= @email";

                // The trimmed username is matched against the email column, so the login field
                // expects an email address. No row means an unknown email, which returns an
                // unsuccessful result instead of throwing.
                var parameters = new Dictionary<string, object>
                {
                    { "@email", username.Trim() }
                };

                var results = _dataAccess.ExecuteScalarQuery(query, parameters);

                // The company and role checks run before the password is verified, and they throw.
                // A user missing either one gets that message even with a wrong password, and when
                // both are missing the company message is the one shown.
                if (results.Count > 0)
                {
                    // Validar si la columna 'enterprise_id' no esté NULL
                    if (results[0]["enterprise_id"] == DBNull.Value)
                        throw new Exception("Error: El usuario no tiene asignada una empresa, por favor corregir.");

                    // Validar si la columna 'roles_id' no esté NULL
                    if (results[0]["roles_id"] == DBNull.Value)
                        throw new Exception("Error: El usaurio no tiene asignado un rol, por favor corregir.");

                    // The column holds a hash written through PasswordHelper.HashPassword. It is
                    // only ever compared through VerifyPassword, never against the typed text.
                    string storedHashedPassword = results[0]["password"].ToString();
                    // Set by recovery and for a new administrator: the password must be changed.
                    var passwordTemporal = results[0]["password_temporal"] as bool? == true;

                    // The earlier as-bool? test turns DBNull or any non-bool value into false, so
                    // only a stored true flags the password as temporary.
                    if (PasswordHelper.VerifyPassword(password, storedHashedPassword))
                    {
                        // All ids come from the first row through Convert.ToInt32. The null checks
                        // above guarantee that roles_id and enterprise_id can be converted.
                        return new LoginResult
                        {
                            IsSuccessful = true,
                            IsPasswordTemporal = passwordTemporal,
                            UserId = Convert.ToInt32(results[0]["id"]),
                            Name = results[0]["name"].ToString(),
                            RolesId = Convert.ToInt32(results[0]["roles_id"]),
                            CompanyId = Convert.ToInt32(results[0]["enterprise_id"])
                        };
                    }
                    else
                    {
                        // A wrong password and an unknown email return the same bare result, so
                        // the caller cannot tell them apart from the return value.
                        return new LoginResult { IsSuccessful = false }; // Contraseña incorrecta
                    }
                }
                else
                {
                    return new LoginResult { IsSuccessful = false }; // Usuario no encontrado
                }
            }
            catch (Exception ex)
            {
                // Every failure above, including the company and role messages, reaches the caller
                // as one Exception made of this prefix plus the original message text. The other
                // methods here also attach the original exception as its inner exception.
                throw new Exception("Error al intentar iniciar sesión: " + ex.Message);
            }
        }

        /// <summary>
        /// Replaces the user's password with a random one and mails the plain text to that address.
        /// The steps run in order: validate the address, confirm it is registered, store the new
        /// hash with password_temporal set, then send the mail. The method returns true or throws;
        /// it never returns false.
        /// </summary>
        public bool RecoverPassword(string email)
        {
            try
            {
                // Validar correo electrónico
                if (string.IsNullOrEmpty(email) || !EmailValidator.IsValidEmail(email))
                {
                    // This is thrown inside the try, so the caller receives it wrapped by the
                    // catch below as a plain Exception, not as an ArgumentException.
                    throw new ArgumentException("El correo proporcionado es nulo o inválido.");
                }

                // Verificar si el correo existe en la base de datos
                string checkQuery = @"
                SELECT 
                    [id],
                    [name]
                FROM 
                   [dbo].[users]
                WHERE 
                    [email] = @Email";

                var checkParameters = new Dictionary<string, object>
                {
                    { "@Email", email.Trim() }
                };

                var result = _dataAccess.ExecuteScalarQuery(checkQuery, checkParameters);
                if (result.Count == 0)
                {
                    throw new InvalidOperationException("El correo electrónico no está registrado.");
                }

                string nombreDeUsuario = result[0]["name"].ToString();
                // Generar nueva contraseña temporal
                string newPassword = PasswordHelper.GenerateRandomPassword(8);
                // The plain password is kept only to go into the mail; the database receives just
                // its hash.
                string newPasswordHashed = PasswordHelper.HashPassword(newPassword);

                // Actualizar la contraseña en la base de datos
                string updateQuery = @"
                UPDATE [dbo].[users]
                SET 
                    [password] = @NewPassword,
                    [password_temporal] = @password_temporal
                WHERE 
                    [email] = @Email
                ";

                // ChangePassword is the method that writes this flag back to false.
                var updateParameters = new Dictionary<string, object>
                {
                    { "@NewPassword", newPasswordHashed },
                    { "@Email", email.Trim() },
                    { "@password_temporal", true}
                };

                // The mail is sent only after the update reports success, so no user is mailed a
                // password that was never stored. If sending the mail throws, the new hash stays
                // stored and the caller gets the wrapped error.
                bool success = _dataAccess.ExecuteNonQuery(updateQuery, updateParameters);

                // Enviar correo de recuperación de contraseña
                if (success)
                {
                    // Enviar correo al usuario

                    emailSender.SendPasswordRecoveryEmail(email, newPassword, nombreDeUsuario);

                    return true;
                }
                else
                {
                    // A false update result is turned into an exception, so it also ends in the
                    // catch below.
                    throw new Exception("No se pudo actualizar la contraseña en la base de datos.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error al intentar recuperar la contraseña: " + ex.Message, ex);
            }
        }

        // Método para cambiar la contraseña
        public bool ChangePassword(string email, string currentPassword, string newPassword)
        {
            // Unlike RecoverPassword, a false update result is returned instead of thrown. The
            // confirmation mail is sent only when the update reports true.
            try
            {
                // Validar parámetros
                if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(currentPassword) || string.IsNullOrEmpty(newPassword))
                {
                    throw new ArgumentException("Todos los campos son obligatorios.");
                }

                // Consultar la contraseña y el nombre del usuario
                string checkQuery = @"
                SELECT 
                    [password],
                    [name]
                FROM 
                    [dbo].[users]
                WHERE 
                    [email] = @Email";

                var checkParameters = new Dictionary<string, object>
                {
                    { "@Email", email.Trim() }
                };

                var result = _dataAccess.ExecuteScalarQuery(checkQuery, checkParameters);
                if (result.Count == 0)
                {
                    throw new InvalidOperationException("El correo electrónico no está registrado.");
                }

                string nombreDeUsuario = result[0]["name"].ToString();
                string storedHashedPassword = result[0]["password"].ToString();

                // Verificar la contraseña actual
                if (!PasswordHelper.VerifyPassword(currentPassword, storedHashedPassword))
                {
                    // The catch below rewraps this exception, so the caller sees
                    // UnauthorizedAccessException only as the InnerException.
                    throw new UnauthorizedAccessException("La contraseña actual es incorrecta.");
                }

                // Actualizar la contraseña
                string newPasswordHashed = PasswordHelper.HashPassword(newPassword);

                string updateQuery = @"
                UPDATE [dbo].[users]
                SET 
                    [password] = @NewPassword,
                    [password_temporal] = @passwordTemporal
                WHERE 
                    [email] = @Email";

                var updateParameters = new Dictionary<string, object>
                {
                    { "@NewPassword", newPasswordHashed },
                    { "@Email", email.Trim() },
                    { "@passwordTemporal", false},
                };

                bool success = _dataAccess.ExecuteNonQuery(updateQuery, updateParameters);
                if (success)
                {
                    // Enviar correo de confirmación
                    emailSender.SendPasswordChangeConfirmationEmail(email, nombreDeUsuario);
                }

                return success;
            }
            catch (Exception ex)
            {
                throw new Exception("Error al intentar cambiar la contraseña: " + ex.Message, ex);
            }
        }

        // Método para validar la contraseña actual
        public bool ValidateCurrentPassword(string email, string currentPassword)
        {
            // Runs the same lookup as ChangePassword but writes nothing. An unknown email throws,
            // wrapped by the catch, while a wrong password simply returns false.
            try
            {
                // Validar parámetros
                if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(currentPassword))
                {
                    throw new ArgumentException("El correo y la contraseña actual son obligatorios.");
                }

                // Obtener la contraseña almacenada
                string query = @"
                SELECT 
                    [password]
                FROM 
                    [dbo].[users]
                WHERE 
                    [email] = @Email";

                var parameters = new Dictionary<string, object>
                {
                    { "@Email", email.Trim() }
                };

                var result = _dataAccess.ExecuteScalarQuery(query, parameters);
                if (result.Count == 0)
                {
                    throw new InvalidOperationException("El correo electrónico no está registrado.");
                }

                string storedHashedPassword = result[0]["password"].ToString();

                // Verificar la contraseña actual
                return PasswordHelper.VerifyPassword(currentPassword, storedHashedPassword);
            }
            catch (Exception ex)
            {
                throw new Exception("Error al validar la contraseña actual: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// This call has no try/catch, so anything thrown by the data-access object reaches the
        /// caller unchanged.
        /// </summary>
        public bool TestConnection()
        {
            return _dataAccess.TestConnection();
        }
    }
}
