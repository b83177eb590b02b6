/*
 * A button whose template adds an arrow button that toggles a ContextMenu, DropDown, beneath the
 * split button.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for SplitButton.xaml
    /// </summary>
    public partial class SplitButton : Button
    {
        public SplitButton()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty DropDownProperty
            = DependencyProperty.Register("DropDown", typeof(ContextMenu), typeof(SplitButton));
        public ContextMenu DropDown
        {
            get { return GetValue(DropDownProperty) as ContextMenu; }
            set { SetValue(DropDownProperty, value); }
        }

        public static readonly RoutedEvent DropDownClickedEvent =
           EventManager.RegisterRoutedEvent("DropDownClicked", RoutingStrategy.Bubble,
               typeof(RoutedEventHandler), typeof(SplitButton));

        public event RoutedEventHandler DropDownClicked
        {
            add { this.AddHandler(DropDownClickedEvent, value); }
            remove { this.RemoveHandler(DropDownClickedEvent, value); }
        }

        private void split_Click(object sender, RoutedEventArgs e)
        {
            // DropDownClicked is raised before the check below, so handlers can fill the menu
            // first; a missing or empty menu is then not opened.
            RaiseEvent(new RoutedEventArgs(DropDownClickedEvent));

            if (DropDown != null && DropDown.Items.Count > 0)
            {
                // Anchoring to this button with Bottom placement opens the menu under the whole
                // button, and each arrow click toggles it.
                DropDown.PlacementTarget = this;
                DropDown.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                DropDown.IsOpen = !DropDown.IsOpen;
            }
        }
    }
}
