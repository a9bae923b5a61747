using System.Configuration;

namespace PalmScale.Properties
{
    internal sealed partial class Settings
    {
        public Settings()
        {
            // Mono guarda vacía toda configuración que nunca se asignó (la que conserva su valor por
            // defecto); se asignan todas antes de guardar para que Save() no las borre.
            this.SettingsSaving += (sender, e) =>
            {
                foreach (SettingsProperty property in this.Properties)
                {
                    this[property.Name] = this[property.Name];
                }
            };
        }
    }
}
