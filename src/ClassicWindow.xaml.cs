/*
 * Handles the commands bound to the classic window and its closing, with a single help window held
 * by App shared across calls. Every CanExecute handler sets CanExecute to true, so each bound
 * command stays enabled. Only the Help, exit and closing handlers act: they show the help window,
 * or close it along with this window.
 */
using System.Windows;
using System.Windows.Input;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for ClassicWindow.xaml
    /// </summary>
    public partial class ClassicWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ClassicWindow"/>
        /// </summary>
        public ClassicWindow()
        {
            InitializeComponent();
        }

        private void CutCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void CutCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Setting CanExecute to true with no checks keeps Cut enabled whatever the current
            // selection or focus; the other CanExecute handlers below do the same.
            e.CanExecute = true;
        }

        private void CopyCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void CopyCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void PasteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void PasteCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void DeleteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void DeleteCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void UndoCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void UndoCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void RedoCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void RedoCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void SelectAllCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void SelectAllCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void SelectNoneCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void SelectNoneCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void SelectInverseCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void SelectInverseCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void HelpCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Show alone may leave an already open help window behind others. Activate then brings
            // that same App instance to the front and gives it focus.
            App.HelpWindow.Show();
            App.HelpWindow.Activate();
        }

        private void HelpCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The flag on the shared help window is cleared before Close is called, so it already
            // reads false while that window closes.
            App.HelpWindow.cancel = false;
            App.HelpWindow.Close();

            // e.Cancel is never set here, so the close goes on after the window is hidden.
            Hide();
        }

        private void exitMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Closing, so exiting from the menu also closes the help window through
            // Window_Closing.
            Close();
        }
    }
}
