/*
 * About window that, once loaded, extends glass over the bottom strip left bare by its white
 * content grid, and whose buttons and links close it, open the shared help window, show a single
 * updates window or open a web address.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for aboutWindow.xaml
    /// </summary>
    public partial class aboutWindow : Window
    {
        public aboutWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // grid.Margin (0,0,0,44) becomes the glass margins, so glass fills the 44-pixel strip
            // behind the buttons; dragging and the transparent background are set up only when
            // this succeeds.
            if (GlassExtender.SetGlassMargins(this, grid.Margin))
            {
                GlassExtender.SubscribeEvents(this);
                Background = Brushes.Transparent;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            App.HelpWindow.Show();
            App.HelpWindow.Activate();
        }

        public void CheckForUpdates_Click(object sender, RoutedEventArgs e)
        {
            CheckForUpdates_Click();
        }

        /// <summary>
        /// Static so other code can call it; reuses an UpdatesWindow already open, the last one
        /// found, or creates one, then brings it forward.
        /// </summary>
        public static void CheckForUpdates_Click()
        {
            UpdatesWindow updatesWindow = null;
            foreach (Window window in Application.Current.Windows)
                if (window is UpdatesWindow)
                    updatesWindow = window as UpdatesWindow;

            if (updatesWindow == null)
                updatesWindow = new UpdatesWindow();

            updatesWindow.Show();
            updatesWindow.Activate();
        }

        private void TermsOfUseLink_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("The terms of use will show up in help.");
        }

        private void WebLink_Click(object sender, RoutedEventArgs e)
        {
            // Opens the clicked link's address with the shell's default handler.
            System.Diagnostics.Process.Start((sender as System.Windows.Documents.Hyperlink).NavigateUri.OriginalString);
        }
    }
}
