/*
 * Wraps the BCrypt library for hashing and checking passwords. It also builds random passwords by
 * mapping bytes from a cryptographic random source onto a fixed alphabet.
 */
using System.Security.Cryptography;
using System.Text;

namespace PalmScale
{
    /// <summary>
    /// Contraseñas: hash y verificación con BCrypt, y generación de contraseñas temporales.
    /// </summary>
    public static class PasswordHelper
    {
        /// <summary>
        /// 56 characters, with I, O, l, o, 0 and 1 absent.
        /// </summary>
        private const string Caracteres = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";

        public static string HashPassword(string password)
        {
            return BCrypt.Net.BCrypt.HashPassword(password);
        }

        // Un hash vacío o con formato inválido no coincide con ninguna contraseña
        public static bool VerifyPassword(string password, string hashedPassword)
        {
            try
            {
                return BCrypt.Net.BCrypt.Verify(password, hashedPassword);
            }
            catch (BCrypt.Net.SaltParseException)
            {
                return false;
            }
        }

        /// <summary>
        /// A length of 0 gives an empty string, and a negative length throws when the array is
        /// created.
        /// </summary>
        public static string GenerateRandomPassword(int length)
        {
            var bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            var password = new StringBuilder(length);
            foreach (byte b in bytes)
            {
                // Each byte chooses one character by remainder. For example, byte 200 gives 200 %
                // 56 = 32, which is 'i'.
                password.Append(Caracteres[b % Caracteres.Length]);
            }
            return password.ToString();
        }
    }
}
