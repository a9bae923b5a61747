/*
 * Plain, settable data holder for a login outcome: success and temporary-password flags, plus the
 * user's id, name, role id and company id.
 */
namespace PalmScale.Forms
{
    /// <summary>
    /// Resultado de LoginRepository.Login.
    /// </summary>
    public class LoginResult
    {
        public bool IsSuccessful { get; set; }
        public bool IsPasswordTemporal { get; set; }
        public int UserId { get; set; }
        public string Name { get; set; }
        public int RolesId { get; set; }
        public int CompanyId { get; set; }
    }
}
