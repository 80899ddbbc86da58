/*
 * One row of the type database: a homologated brake tester type with its homologation and the
 * date (German format, may be empty) until which its approval holds.
 */
using System.Globalization;

namespace BELVORO.Data.Model
{
    public class DatabaseItem
    {
        public string ServiceType { get; set; } = string.Empty;
        public string Manufacturer { get; set; } = string.Empty;
        public string Model { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string TypeLabel { get; set; } = string.Empty;
        public string HomologationNr { get; set; } = string.Empty;
        public DateTime HomologationDate { get; set; }
        public string HomologationBy { get; set; } = string.Empty;
        public string Expires { get; set; } = string.Empty;
        public DateTime LastChange { get; set; }

        /// <summary>
        /// The approval's end; an empty or unreadable Expires never expires.
        /// </summary>
        public DateTime GetExpirationDate()
        {
            return DateTime.TryParse(Expires, CultureInfo.GetCultureInfo("de-DE"), DateTimeStyles.None, out var date) ? date : DateTime.MaxValue;
        }
    }
}
