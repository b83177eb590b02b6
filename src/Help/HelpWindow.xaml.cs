/*
 * Help viewer that navigates a Frame to pages whose URIs come from App.GetHelpPath, starting at
 * the home page. A failure to resolve a path, or a failed navigation, shows a HelpError page
 * holding the exception. Each loaded Page sets the window title. Closing is cancelled while cancel
 * is true and the window is hidden, so the same instance can be shown again.
 */
using System;
using System.Linq;
using System.Windows;

namespace GarviTo.MediaMaster.UI.Help
{
    /// <summary>
    /// Interaction logic for HelpWindow.xaml
    /// </summary>
    public partial class HelpWindow : Window
    {
        public HelpWindow()
        {
            InitializeComponent();
            GoHome();
        }

        /// <summary>
        /// Left true, every close request only hides the window; setting it false lets a close go
        /// through.
        /// </summary>
        internal bool cancel = true;
        public void GoTo(string helpLink)
        {
            try
            {
                Uri nextPage = App.GetHelpPath(helpLink);
                // Exceptions thrown here, such as from resolving the path, are shown in the frame
                // instead of being raised.
                frame.Navigate(nextPage);
            }
            catch (Exception ex)
            {
                //This is in case some file is missing/etc from the help window
                ShowErrorPage(ex);
            }
        }

        private void ShowErrorPage(Exception ex)
        {
            frame.Navigate(new HelpError() { Exception = ex });
        }

        public void GoHome()
        {
            GoTo("Help/Home.xaml");
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = cancel;
            // Hide runs whether or not the close was cancelled.
            Hide();
        }

        private void frame_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Change the title of the help window based on the page title
            if (e.Content is System.Windows.Controls.Page)
            {
                System.Windows.Controls.Page p = e.Content as System.Windows.Controls.Page;
                // A page titled "Home" gives the title "MediaMaster Help - Home". Content that is
                // not a Page leaves the title unchanged.
                Title = "MediaMaster Help - " + p.Title;
            }
        }

        private void frame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            ShowErrorPage(e.Exception);
        }

    }
}
