/*
 * The user's settings, kept as camelCase JSON in settings.json: the auditor's profile, language
 * and mode, the licence state seen at the last check, the database version and the window
 * placement, and the DLoc under which the validator's links register with NETMAN. The DI
 * container holds one instance; Update copies a file's values into it.
 */
using System.Text.Json.Serialization;
using BELVORO.Data.Enums;

namespace BELVORO.Data.Model
{
    public class Settings
    {
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string Organization { get; set; } = string.Empty;
        public string Branch { get; set; } = string.Empty;
        public string Street { get; set; } = string.Empty;
        public string Housenumber { get; set; } = string.Empty;
        public string Zip { get; set; } = string.Empty;
        public string City { get; set; } = string.Empty;
        public string Telephone { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public Language Language { get; set; }
        public Mode Mode { get; set; }
        public bool ModeIsEnabled { get; set; }
        /// <summary>
        /// The outcome of this run's licence validation; never read from the file, so that no
        /// settings file can open the program before the validation has answered.
        /// </summary>
        [JsonIgnore]
        public bool IsLicensed { get; set; }
        public string Licensee { get; set; } = string.Empty;
        public DateTime LicenseValidUntil { get; set; }
        public string CertificateThumbprint { get; set; } = string.Empty;
        public string DLoc { get; set; } = "LSV";
        public string LsVersion { get; set; } = typeof(Settings).Assembly.GetName().Version?.ToString(3) ?? string.Empty;
        public int DatabaseVersion { get; set; }
        public string DatabaseCreated { get; set; } = string.Empty;
        public DateTime LastInternetAccess { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Maximized { get; set; }

        /// <summary>
        /// The culture name for the chosen language; empty for the system's own.
        /// </summary>
        public string GetCulture() => Language switch
        {
            Language.German => "de-DE",
            Language.English => "en-US",
            _ => string.Empty
        };

        public void Update(Settings other)
        {
            foreach (var property in typeof(Settings).GetProperties().Where(p => p.CanWrite))
            {
                property.SetValue(this, property.GetValue(other));
            }
        }
    }
}
