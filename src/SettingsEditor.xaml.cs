/*
 * Mirrors the glass flag and the installed themes from Themes each time the page is shown. Every
 * change the user makes is written straight back to Themes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GarviTo.MediaMaster;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for SettingsEditor.xaml
    /// </summary>
    public partial class SettingsEditor : IOrbMenu
    {
        public SettingsEditor()
        {
            InitializeComponent();
        }

        public void OnShown()
        {
            // Setting the checkbox and the selected index here fires their handlers, which write
            // the same values back to Themes.
            glassCheckBox.IsChecked = Themes.GlassEnabled;
            themeListBox.Items.Clear();
            foreach (var theme in Themes.GetInstalledThemes())
                themeListBox.Items.Add(theme);
            for (int i = 0; i < themeListBox.Items.Count; i++)
                if (themeListBox.Items[i] is ThemeData && (ThemeData)themeListBox.Items[i] == Themes.CurrentTheme)
                    themeListBox.SelectedIndex = i;
        }

        public void OnHidden() { }

        public event EventHandler CancelButtonPressed;

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CancelButtonPressed(this, EventArgs.Empty);
        }

        private void glassCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // One handler serves both Checked and Unchecked, so the flag follows the box in both
            // directions.
            Themes.GlassEnabled = (bool)glassCheckBox.IsChecked;
        }

        private void themeListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (themeListBox.SelectedItem != null)
                Themes.CurrentTheme = (ThemeData)themeListBox.SelectedItem;
        }
    }
}
