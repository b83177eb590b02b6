/*
 * An orb-menu page whose cancel button raises CancelButtonPressed, with this control as the
 * sender. OnShown and OnHidden do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for Tools.xaml
    /// </summary>
    public partial class Tools : UserControl, IOrbMenu
    {
        public Tools()
        {
            InitializeComponent();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CancelButtonPressed(this, e);
        }

        public void OnShown()
        {
        }

        public void OnHidden()
        {
        }

        #region IOrbMenu Members

        /// <summary>
        /// Raised from CancelButton_Click, passing the click's RoutedEventArgs as the event
        /// arguments.
        /// </summary>
        public event EventHandler CancelButtonPressed;

        #endregion
    }
}
