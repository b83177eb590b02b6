/*
 * Holds the settings file location, settings.dat in the program directory, alongside Load and Save
 * entry points.
 */
using System.IO;

namespace GarviTo.MediaMaster.UI
{
    public static class Settings
    {
        public static void Load()
        {

        }

        public static void Save()
        {

        }

        public static string SettingsPath
        {
            get
            {
                return Path.Combine(App.ProgramDirectory, "settings.dat");
            }
        }
    }
}
