using System.Text.RegularExpressions;

namespace PalmScale
{
    public static class EmailValidator
    {
        // usuario@dominio.ext, sin espacios
        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
