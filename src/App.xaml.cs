using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using GarviTo.MediaMaster.UI.Help;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The main window; set by its constructor.
        /// </summary>
        public new static MainWindow MainWindow;

        /// <summary>
        /// The shared help window; created when the main window has loaded.
        /// </summary>
        public static HelpWindow HelpWindow;

        /// <summary>
        /// The file given after /preview on the command line, or null.
        /// </summary>
        public static string file;

        /// <summary>
        /// The folder that holds the program's executable.
        /// </summary>
        public static string ProgramDirectory
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        /// <summary>
        /// "/preview [file]" shows the file in a preview window; anything else starts the editor.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (e.Args.Length > 0 && string.Equals(e.Args[0], "/preview", StringComparison.OrdinalIgnoreCase))
            {
                file = e.Args.Length > 1 ? e.Args[1] : null;
                new PreviewWindow().Show();
            }
            else
            {
                new MainWindow().Show();
            }
        }

        /// <summary>
        /// Loads an image resource of this assembly; a leading '/' is allowed. Returns null when
        /// the resource is missing.
        /// </summary>
        public static ImageSource GetImage(string path)
        {
            StreamResourceInfo info;
            try
            {
                info = GetResourceStream(GetPackUri(path));
            }
            catch (IOException)
            {
                return null;
            }
            if (info == null) return null;
            using (Stream stream = info.Stream)
            {
                return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
        }

        /// <summary>
        /// The pack URI of a help page, for example "Help/Orb/New.xaml".
        /// </summary>
        public static Uri GetHelpPath(string helpLink)
        {
            return GetPackUri(helpLink);
        }

        private static Uri GetPackUri(string path)
        {
            return new Uri("pack://application:,,,/" + path.TrimStart('/'), UriKind.Absolute);
        }

        /// <summary>
        /// Shows the message and ends the program with the exit code.
        /// </summary>
        public static void ExitWithError(string message, int exitCode)
        {
            ExitWithError(message, exitCode, null);
        }

        /// <summary>
        /// Shows the message, titled with the file when one is given, and ends the program with
        /// the exit code.
        /// </summary>
        public static void ExitWithError(string message, int exitCode, string file)
        {
            string caption = string.IsNullOrEmpty(file) ? "Error" : "Error - " + file;
            MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
            Environment.Exit(exitCode);
        }
    }
}
