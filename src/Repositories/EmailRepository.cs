/*
 * Keeps the SMTP settings in the email_settings table and checks them by sending a test message.
 * SaveEmail inserts only into an empty table, so later edits go through UpdateEmail by id.
 * GetEmailSettings reads back the newest row under keys that match TestEmailConfiguration's
 * parameter names. Database work goes through one BaseDataAccess instance, while the test talks
 * directly to the SMTP server and reports the outcome as a text message instead of throwing.
 */
using PalmScale.config;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;

namespace PalmScale.Repositories
{
    class EmailRepository
    {
        private readonly BaseDataAccess _dataAccess;
        public EmailRepository()
        {
            _dataAccess = new BaseDataAccess();
        }
        public bool SaveEmail(string smtp_server, string smtp_port, string email_address, string email_password)
        {
            // Verificar si ya existe un registro en la tabla email_settings
            string checkQuery = @"
            SELECT 
                [id]
            FROM [dbo].[email_settings]";

            // Any row at all blocks the insert, not only one for the same address, so this method
            // never adds a second row.
            var checkResult = _dataAccess.ExecuteScalarQuery(checkQuery, null);

            // Si no hay registros, proceder a insertar
            if (checkResult.Count == 0)
            {
                // Consulta SQL para insertar los datos en email_settings
                string insertQuery = @"
                INSERT INTO [dbo].[email_settings] (
                    [smtp_server],
                    [smtp_port],
                    [email_address],
                    [email_password],
                    [user_id],
                    [created_at],
                    [updated_at]
                )
                VALUES (
                    @smtp_server,
                    @smtp_port,
                    @email_address,
                    @email_password,
                    @user_id,
                    @created_at,
                    @updated_at
                )";

                // The user id is read from the settings at the moment of saving, and the port and
                // password are stored as trimmed text.
                var insertParameters = new Dictionary<string, object>
                {
                    { "@smtp_server", smtp_server.Trim() },
                    { "@smtp_port", smtp_port.Trim() },
                    { "@email_address", email_address.Trim() },
                    { "@email_password", email_password.Trim() },
                    { "@user_id", Properties.Settings.Default.user_id },
                    { "@created_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") },
                    { "@updated_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") }
                };

                return _dataAccess.ExecuteNonQuery(insertQuery, insertParameters);
            }
            // False here means a row already existed; a failed insert also returns false.
            return false;
        }
        /// <summary>
        /// Overwrites the row with the given id, and like the other writes it returns true even if
        /// no row had that id.
        /// </summary>
        public bool UpdateEmail(int id, string smtp_server, string smtp_port, string email_address, string email_password)
        {
            string query = @"
            UPDATE [dbo].[email_settings]
            SET 
                [smtp_server] = @smtp_server,
                [smtp_port] = @smtp_port,
                [email_address] = @email_address,
                [email_password] = @email_password,
                [updated_at] = @updated_at
            WHERE 
                [id] = @Id";

            // Parámetros para la consulta de actualización
            var parameters = new Dictionary<string, object>
            {
                { "@Id", id },
                { "@smtp_server", smtp_server.Trim() },
                { "@smtp_port", smtp_port.Trim() },
                { "@email_address", email_address.Trim() },
                { "@email_password", email_password.Trim() },
                { "@updated_at", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") }
            };

            // Ejecutar la consulta y devolver el resultado
            return _dataAccess.ExecuteNonQuery(query, parameters);
        }
        /// <summary>
        /// Sends a plain-text message from and to SmtpUser through SmtpServer on the given port,
        /// with SSL on and the given credentials. It returns a Spanish status string for success
        /// and for each kind of failure.
        /// </summary>
        public string TestEmailConfiguration(string SmtpServer, string SmtpUser, string SmtpPort, string SmtpPass)
        {
            try
            {
                // Creamos el mensaje de correo de prueba
                string subject = "Prueba de Configuración de Correo";
                string body = "Este es un correo de prueba para verificar la configuración del servidor SMTP.";

                using (MailMessage mailMessage = new MailMessage
                {
                    From = new MailAddress(SmtpUser),
                    To = { SmtpUser },
                    Subject = subject,
                    Body = body,
                    IsBodyHtml = false
                })
                {
                    // int.Parse throws FormatException on a non-numeric port, which lands in the
                    // general catch and comes back as an error message.
                    using (SmtpClient smtpClient = new SmtpClient(SmtpServer, int.Parse(SmtpPort)))
                    {
                        smtpClient.Credentials = new NetworkCredential(SmtpUser, SmtpPass);
                        smtpClient.EnableSsl = true; // Asegúrate de usar SSL/TLS si es necesario

                        smtpClient.Send(mailMessage);
                    }
                }

                // Si el correo fue enviado con éxito
                return "La configuración ingresada es correcta.";
            }
            catch (SmtpException smtpEx)
            {
                // Manejamos errores específicos de SMTP
                if (smtpEx.Message.Contains("authentication"))
                {
                    // Matching is on the exception text and is case-sensitive, so a message with
                    // "Authentication" capitalized falls through to a later branch.
                    return "Error: La autenticación falló. Asegúrate de que el usuario y la contraseña sean correctos.";
                }
                else if (smtpEx.Message.Contains("client not permitted") || smtpEx.Message.Contains("authentication"))
                {
                    return "Error: El cliente no está autorizado para enviar correos. Verifica la configuración de acceso a aplicaciones de terceros.";
                }
                else
                {
                    // Any other SMTP failure returns the server's own message.
                    return $"Error de SMTP: {smtpEx.Message}";
                }
            }
            catch (Exception ex)
            {
                // Manejamos errores generales
                return $"Error al probar la configuración del correo: {ex.Message}";
            }
        }
        public Dictionary<string, string> GetEmailSettings()
        {
            string query = @"
            SELECT 
                [smtp_server],
                [smtp_port],
                [email_address],
                [email_password]
            FROM 
                [dbo].[email_settings]
            ORDER BY 
                [created_at] DESC";

            // ORDER BY created_at DESC puts the newest row first, and only that row is used.
            List<Dictionary<string, object>> result = _dataAccess.ExecuteScalarQuery(query);

            Dictionary<string, string> emailSettings = new Dictionary<string, string>();

            // With no rows the dictionary comes back empty, so callers have to check for the keys
            // before reading them.
            if (result.Count > 0)
            {
                var row = result[0];
                emailSettings["SmtpServer"] = row["smtp_server"].ToString();
                emailSettings["SmtpPort"] = row["smtp_port"].ToString();
                emailSettings["SmtpUser"] = row["email_address"].ToString();
                emailSettings["SmtpPass"] = row["email_password"].ToString();
            }

            return emailSettings;
        }
        public DataTable GetAllEmails()
        {
            // Names the palmscale database explicitly rather than using the connection's default
            // database, and returns the password column along with the rest.
            string query = @"
            SELECT 
				 [id] AS 'Id',
                [smtp_server] AS 'SMTP Server',
                [smtp_port]  AS 'SMTP Port',
                [email_address]  AS 'SMTP User',
                [email_password] AS 'SMTP Pass',
                [created_at] AS 'Creado',
                [updated_at] AS 'Última edición'
            FROM 
                [palmscale].[dbo].[email_settings]";

            // Ejecutar la consulta y obtener el resultado en un DataTable
            var resultTable = _dataAccess.ExecuteQuery(query, null);

            return resultTable;
        }
    }
}
