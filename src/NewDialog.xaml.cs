/*
 * Collects a name, a width, a height and a resolution from text boxes and unit combo boxes. When
 * Accept is clicked, it builds a StandardDocument from them and adds it to
 * UICommands.AllDocuments. Both Accept and Cancel end by raising CancelButtonPressed, so a
 * listener cannot tell acceptance from cancellation by that event alone.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GarviTo.MediaMaster;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for NewDialog.xaml
    /// </summary>
    public partial class NewDialog : IOrbMenu
    {
        public NewDialog()
        {
            InitializeComponent();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CancelButtonPressed(this, e);
        }

        public void OnShown() { }

        public void OnHidden() { }

        public event EventHandler CancelButtonPressed;

        /// <summary>
        /// Builds a new value on every read by parsing the boxes with double.Parse in the current
        /// culture, so an empty box or non-numeric text throws FormatException. Each unit is the
        /// combo box's SelectedIndex cast to Unit, which gives -1 when nothing is selected. The
        /// single resolution box feeds both DpiWidth and DpiHeight.
        /// </summary>
        public NewDocumentInfo DocumentInfo
        {
            get
            {
                return new NewDocumentInfo
                {
                    Name = nameTextBox.Text,
                    Width = new Measurment()
                    {
                        Amount = double.Parse(widthTextBox.Text),
                        Unit = (Unit)widthComboBox.SelectedIndex
                    },
                    Height = new Measurment()
                {
                    Amount = double.Parse(heightTextBox.Text),
                    Unit = (Unit)heightComboBox.SelectedIndex
                },
                    DpiHeight = double.Parse(resolutionTextBox.Text),
                    DpiWidth = double.Parse(resolutionTextBox.Text)
                };
            }
        }

        /// <summary>
        /// Any failure, from parsing or from creating the document, is shown in the main window's
        /// status bar; nothing is added and the dialog stays open. The event is raised only after
        /// the document has been added.
        /// </summary>
        private void AcceptButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var doc = new StandardDocument(DocumentInfo);
                UICommands.AllDocuments.Add(doc);
                CancelButtonPressed(this, e);
            }
            catch (Exception ex)
            {
                (Application.Current.MainWindow as MainWindow).ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, null);
            }
        }
    }
}
