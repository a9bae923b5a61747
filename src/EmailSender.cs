/*
 * Sends three plain-text account emails through Send, which reads the stored SMTP settings again
 * on each call. Send needs a non-blank server, port and user plus a password entry, and uses the
 * SMTP user as the sender. It throws when any of these is missing. Only the change confirmation
 * skips sending, and only when no settings at all are stored.
 */
using PalmScale.Repositories;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace PalmScale
{
    /// <summary>
    /// Correos a los usuarios, con la configuración SMTP guardada (EmailRepository.GetEmailSettings)
    /// y enviados igual que EmailRepository.TestEmailConfiguration. Los errores se lanzan al llamador.
    /// </summary>
    internal class EmailSender
    {
        public void SendPasswordRecoveryEmail(string email, string newPassword, string nombre)
        {
            Send(email, "Recuperación de contraseña - PalmScale",
                $"Hola {nombre},\n\nSe generó una contraseña temporal para tu cuenta: {newPassword}\n\n" +
                "Al iniciar sesión se te pedirá cambiarla.\n\nPalmScale");
        }

        public void SendPasswordChangeConfirmationEmail(string email, string nombre)
        {
            // El primer administrador cambia su contraseña antes de que exista configuración de
            // correo; el aviso se omite entonces, el cambio ya quedó guardado.
            if (new EmailRepository().GetEmailSettings().Count == 0)
            {
                // Settings that are present but incomplete still reach Send and make it throw.
                return;
            }
            Send(email, "Contraseña actualizada - PalmScale",
                $"Hola {nombre},\n\nLa contraseña de tu cuenta se cambió correctamente.\n\n" +
                "Si no realizaste este cambio, comunícate con el administrador.\n\nPalmScale");
        }

        /// <summary>
        /// Arguments go name, email, password, unlike the recovery email's order of email,
        /// password, name.
        /// </summary>
        public void SendWelcomeEmail(string name, string email, string password)
        {
            Send(email, "Bienvenido a PalmScale",
                $"Hola {name},\n\nSe creó tu cuenta en PalmScale.\nUsuario: {email}\nContraseña: {password}\n\nPalmScale");
        }

        private void Send(string to, string subject, string body)
        {
            Dictionary<string, string> settings = new EmailRepository().GetEmailSettings();
            string server, port, user, pass;
            // SmtpPass only has to exist and may be blank. SmtpPort must parse as an int, so "587"
            // works and "abc" throws a FormatException.
            if (!settings.TryGetValue("SmtpServer", out server) || string.IsNullOrWhiteSpace(server) ||
                !settings.TryGetValue("SmtpPort", out port) || string.IsNullOrWhiteSpace(port) ||
                !settings.TryGetValue("SmtpUser", out user) || string.IsNullOrWhiteSpace(user) ||
                !settings.TryGetValue("SmtpPass", out pass))
            {
                throw new Exception("No hay configuración de correo. Configure el servidor SMTP en Correo.");
            }

            // Both the message and the client are disposed after sending, and also when Send
            // throws.
            using (MailMessage mailMessage = new MailMessage(user, to, subject, body) { IsBodyHtml = false })
            using (SmtpClient smtpClient = new SmtpClient(server, int.Parse(port)))
            {
                smtpClient.Credentials = new NetworkCredential(user, pass);
                smtpClient.EnableSsl = true;
                smtpClient.Send(mailMessage);
            }
        }
    }
}
