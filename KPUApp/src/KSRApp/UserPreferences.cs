using Microsoft.Win32;

namespace KSRApp.Helpers
{
    // The program's saved choices, kept in the registry under HKCU\Software\KPUApp. A new
    // instance holds the saved values, so saving one field keeps the others.
    public class UserPreferences
    {
        private const string KeyPath = @"Software\KPUApp";

        public UserPreferences()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                PgrmTagType = (string)key.GetValue(nameof(PgrmTagType), string.Empty);
                PgrmComPort = (string)key.GetValue(nameof(PgrmComPort), string.Empty);
                PgrmDataDirectory = (string)key.GetValue(nameof(PgrmDataDirectory), string.Empty);
            }
        }

        public string PgrmTagType { get; set; }
        public string PgrmComPort { get; set; }
        public string PgrmDataDirectory { get; set; }

        public void Save()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(nameof(PgrmTagType), PgrmTagType ?? string.Empty);
                key.SetValue(nameof(PgrmComPort), PgrmComPort ?? string.Empty);
                key.SetValue(nameof(PgrmDataDirectory), PgrmDataDirectory ?? string.Empty);
            }
        }
    }
}
