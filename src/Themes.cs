/*
 * Manages the application skin by swapping the ResourceDictionary at index 0 of
 * Application.Current.Resources.MergedDictionaries. The new dictionary is also merged into each
 * control in Themeables, glass on MainWindow is turned on or off, and ThemeDataChanged is raised.
 * The offered themes are a default that wraps the startup dictionary, WPF system theme
 * dictionaries looked up by resource key, and XAML files in a Themes folder beside the calling
 * assembly. ThemeData is a struct that compares by FilePath and Name and loads its dictionary from
 * FilePath on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Static class for defining themes (skins) for controls & windows
    /// </summary>
    public static class Themes
    {
        #region Themeables

        /// <summary>
        /// A List of Controls that are to be themed
        /// </summary>
        internal static List<System.Windows.Controls.Control> Themeables = new List<System.Windows.Controls.Control>();

        #endregion

        private static ThemeData defaultTheme;
        private static ThemeData aeroTheme;

        /// <summary>
        /// The default theme wraps the first merged dictionary present at startup, so the
        /// application resources must already hold one there. It is the current theme at start.
        /// </summary>
        static Themes()
        {
            _CurrentTheme = defaultTheme = ThemeData.DefaultTheme;
        }

        /// <summary>
        /// Create a theme from the built in windows resources
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pathName"></param>
        /// <returns></returns>
        private static ThemeData GetSystemTheme(string name, string pathName)
        {
            // FindResource throws if the key is absent, and `as` gives null for a non-dictionary.
            // A theme with a null dictionary and no FilePath fails to load in CurrentTheme, so
            // selecting it is ignored.
            ResourceDictionary theme =
                Application.Current.FindResource(pathName) as ResourceDictionary;
            return new ThemeData() { Name = name, dictionary = theme};
        }

        /// <summary>
        /// Gets a list of the installed themes
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<ThemeData> GetInstalledThemes()
        {
            List<ThemeData> themes = new List<ThemeData>();

            //*************************************
            string codeBase = System.Reflection.Assembly.GetCallingAssembly().CodeBase;
            codeBase = codeBase.Replace('/', '\\');
            codeBase = codeBase.Replace("file:", "");
            while (codeBase.StartsWith("\\"))
                codeBase = codeBase.Remove(0, 1);
            codeBase = Path.GetDirectoryName(codeBase);
            //*****************************************

            themes.Add(defaultTheme);
            // Kept in a field so CurrentTheme and GlassEnabled can tell whether Aero is selected.
            aeroTheme = GetSystemTheme("Aero", "aero.normalcolor");
            themes.Add(aeroTheme);
            themes.Add(GetSystemTheme("Classic", "classic"));
            themes.Add(GetSystemTheme("XP Olive Green", "luna.homestead"));
            themes.Add(GetSystemTheme("XP Silver", "luna.metallic"));
            themes.Add(GetSystemTheme("XP Blue", "luna.normalcolor"));
            themes.Add(GetSystemTheme("XP Royale", "royale.normalcolor"));
            // Every file in the Themes folder becomes a theme named after the file without its
            // extension, and is only parsed when selected. A missing folder leaves just the
            // built-in themes.
            try
            {
                string[] themeFiles = Directory.GetFiles(Path.Combine(codeBase, "Themes"));
                foreach (string themeFile in themeFiles)
                    themes.Add(new ThemeData(Path.GetFileNameWithoutExtension(themeFile), themeFile));
            }
            catch
            {
            }
            return themes;
        }

        /// <summary>
        /// Window To Work With
        /// </summary>
        public static Window Window { get; set; }

        public static ThemeData CurrentTheme
        {
            get
            {
                return _CurrentTheme;
            }
            set
            {
                // Comparison goes through Equals on FilePath and Name. Built-in themes have no
                // FilePath, so they differ only by Name.
                if (_CurrentTheme != value)
                {
                    // The new dictionary is read first, so a theme file that is missing, cannot be
                    // parsed or holds no ResourceDictionary leaves the current theme in place.
                    ResourceDictionary dictionary;
                    try
                    {
                        dictionary = value.GetDictionary();
                    }
                    catch { dictionary = null; }
                    if (dictionary == null)
                        return;
                    _CurrentTheme = value;
                    // Only the first merged dictionary is replaced; any others stay in place.
                    Application.Current.Resources.MergedDictionaries.RemoveAt(0);
                    Application.Current.Resources.MergedDictionaries.Insert(0, dictionary);
                    //Set all of the themeables to the new theme.. manually
                    foreach (System.Windows.Controls.Control c in Themeables)
                    {
                        c.Resources.MergedDictionaries.Clear();
                        // value was loaded at the top, so this returns the same dictionary
                        // instance for every control.
                        c.Resources.MergedDictionaries.Add(value.GetDictionary());
                    }
                    //Just block off the Glass Stuff in case they just say .. "Whatever!!!"
                    if ((_CurrentTheme == aeroTheme || _CurrentTheme == defaultTheme) && GlassEnabled)
                        (Application.Current.MainWindow as MainWindow).ActivateGlass();
                    else
                        (Application.Current.MainWindow as MainWindow).DeactivateGlass();

                    // Subscribers receive a null sender.
                    OnThemeDataChanged(new EventArgs());
                }
            }
        }
        private static ThemeData _CurrentTheme;

        public static event EventHandler ThemeDataChanged;
        private static void OnThemeDataChanged(EventArgs e)
        {
            if (ThemeDataChanged != null)
                ThemeDataChanged(null, e);
        }

        public static bool GlassEnabled
        {
            get
            {
                return _GlassEnabled;
            }
            set
            {
                // Glass is toggled only when the flag actually changes. It starts as true.
                if (value != _GlassEnabled)
                {
                    _GlassEnabled = value;
                    if (value && (CurrentTheme == aeroTheme || CurrentTheme == defaultTheme))
                        (Application.Current.MainWindow as MainWindow).ActivateGlass();
                    else
                        (Application.Current.MainWindow as MainWindow).DeactivateGlass();
                }
            }
        }
        private static bool _GlassEnabled = true;
    }
    /// <summary>
    /// Stores a single theme
    /// </summary>
    public struct ThemeData
    {
        /// <summary>
        /// The dictionary starts empty and is read from path on the first GetDictionary call.
        /// </summary>
        public ThemeData(string name, string path)
        {
            dictionary = null;
            _Name = name;
            _FilePath = path;
        }

        internal static ThemeData DefaultTheme
        {
            get
            {
                // Each access builds a new value around whatever dictionary is first in the merged
                // list now. It throws if that list is empty.
                return new ThemeData() { Name = "[Default]", dictionary = Application.Current.Resources.MergedDictionaries[0]};
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        private string _Name;

        public string FilePath
        {
            get
            {
                return _FilePath;
            }
            set
            {
                _FilePath = value;
            }
        }
        private string _FilePath;

        public override string ToString()
        {
            return Name;
        }

        public override int GetHashCode()
        {
            // Hashing on FilePath alone matches Equals, since equal values share a FilePath. Every
            // built-in theme hashes to 0.
            return FilePath != null ? FilePath.GetHashCode() : 0;
        }

        internal ResourceDictionary dictionary;

        /// <summary>
        /// The loaded dictionary is cached only in the ThemeData variable this is called on; copies
        /// of the struct load it again. A file whose root is not a ResourceDictionary gives null,
        /// and the next call reads it again. A missing file makes File.OpenRead throw.
        /// </summary>
        public ResourceDictionary GetDictionary()
        {
            if (dictionary == null)
            {
                using (Stream stream = File.OpenRead(FilePath))
                {
                    dictionary = System.Windows.Markup.XamlReader.Load(stream) as ResourceDictionary;
                }
            }
            return dictionary;
        }

        public override bool Equals(object obj)
        {
            // The loaded dictionary plays no part in equality, so a theme before and after loading
            // compares equal.
            ThemeData td = (ThemeData)obj;
            return ((td.FilePath == FilePath) && (td.Name == Name));
        }

        public static bool operator ==(ThemeData td1, ThemeData td2)
        {
            return td1.Equals(td2);
        }

        public static bool operator !=(ThemeData td1, ThemeData td2)
        {
            return !td1.Equals(td2);
        }
    }

}
