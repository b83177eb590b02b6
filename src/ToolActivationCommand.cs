/*
 * Holds several WPF code-behind classes. A command switches UICommands.CurrentTool and is
 * registered on the main window when it is constructed. Two orb panels expose a Cancel event for
 * their host and are refreshed through the IOrbMenu OnShown/OnHidden hooks; the print panel
 * rebuilds its printer list each time it is shown. A checkbox editor reports every toggle through
 * ValueChanged. The preview window loads App.file into an image on load and exits with a code if
 * no file is given or it cannot be read.
 */
using System.Windows.Input;
using GarviTo.MediaMaster.Tools;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Command bound to one Tool. Executing it makes that tool current.
    /// </summary>
    public class ToolActivationCommand : AutoUICommand
    {
        Tool tool;
        public ToolActivationCommand(Tool t, string name, string description, string helpLink, string largeIcon, string smallIcon, params InputGesture[] gestures)
            : base(name, description, helpLink, largeIcon, smallIcon, gestures)
        {
            tool = t;

            // The binding is added to App.MainWindow in the constructor, so the main window must
            // exist before any instance is created. The command is handled only where that
            // window's bindings are in scope.
            CommandBinding binding = new CommandBinding(this);
            binding.CanExecute += binding_CanExecute;
            binding.Executed +=binding_Executed;
            App.MainWindow.CommandBindings.Add(binding);
        }

        void binding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            UICommands.CurrentTool = tool;
        }

        void binding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is always enabled.
            e.CanExecute = true;
        }
    }

    public partial class PrintDialog : IOrbMenu
    {
        /// <summary>
        /// Occurs when the user clicked the Cancel button.
        /// </summary>
        public event System.EventHandler CancelButtonPressed;
        public PrintDialog()
        {
            InitializeComponent();
        }

        private void RefreshPrinters(object sender, System.Windows.RoutedEventArgs e)
        {
            // The selected name is captured before Clear, which discards the current selection.
            string selectedPrinter = PrintersList.SelectedItem != null ? ((PrintersList.SelectedItem as System.Windows.Controls.ComboBoxItem).Content as LabeledImageContent).Text : null;
            // The default queue's name decides both which icon a row gets and which row is the
            // fallback selection.
            // The print server and queues hold native handles, so each is disposed once read.
            System.Printing.PrintQueue defQueue = System.Printing.LocalPrintServer.GetDefaultPrintQueue();
            string defPrinter = defQueue.Name;
            defQueue.Dispose();
            PrintersList.Items.Clear();

            System.Printing.LocalPrintServer ps = new System.Printing.LocalPrintServer();
            // Lists both locally installed queues and connections to shared printers.
            var pqs = ps.GetPrintQueues(new System.Printing.EnumeratedPrintQueueTypes[] { System.Printing.EnumeratedPrintQueueTypes.Local, System.Printing.EnumeratedPrintQueueTypes.Connections });
            foreach (var pq in pqs)
            {
                System.Windows.Controls.ComboBoxItem item = new System.Windows.Controls.ComboBoxItem();
                LabeledImageContent content = new LabeledImageContent();
                content.Text = pq.Name;
                string imageName = "Printer" + ((defPrinter == pq.Name) ? "Default" : "");
                content.Source = AutoUICommand.GetImage("OrbDialogs/" + imageName + ".png");
                item.Content = content;
                PrintersList.Items.Add(item);
                // The previous choice is kept if a queue name matches it. Otherwise, when nothing
                // was selected, the default printer is chosen. If neither applies, the list is
                // left without a selection.
                if (selectedPrinter == pq.Name || (string.IsNullOrEmpty(selectedPrinter) && imageName == "PrinterDefault"))
                    PrintersList.SelectedIndex = PrintersList.Items.IndexOf(item);
                pq.Dispose();
            }
            ps.Dispose();
        }

        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Assumes the host has attached a handler before the button can be clicked.
            CancelButtonPressed(this, e);
        }


        public void OnShown()
        {
            // The printer list is rebuilt every time the panel is shown, so newly installed
            // printers and default changes appear.
            this.RefreshPrinters(this, new System.Windows.RoutedEventArgs());
        }

        public void OnHidden()
        {
        }
    }
    public partial class BoolEditor: GarviTo.MediaMaster.UI.IEffectPropertyEditor
    {
        public event System.EventHandler ValueChanged;
        public BoolEditor()
        {
            InitializeComponent();
        }
        protected virtual void OnValueChanged(System.EventArgs e)
        {
            if (ValueChanged != null)
                this.ValueChanged(this, e);
        }

        public object Value
        {
            get
            {
                // IsChecked is a nullable bool, and the cast requires it to hold a value. The
                // setter likewise requires a bool.
                return (bool)checkbox.IsChecked;
            }
            set
            {
                checkbox.IsChecked = (bool)value;
            }
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the control's own Tag property.
        /// </summary>
        object IEffectPropertyEditor.Tag
        {
            get
            {
                return this.Tag;
            }
            set
            {
                this.Tag=value;
            }
        }
        
        /// <summary>
        /// Wired to both Checked and Unchecked in the markup, so every toggle raises ValueChanged.
        /// </summary>
        private void checkbox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            OnValueChanged(e);
        }

        public string DisplayName
        {
            get
            {
                // The label is read back as text from the checkbox content.
                return checkbox.Content.ToString();
            }
            set
            {
                checkbox.Content = value;
            }
        }
    }
    public partial class DocumentProperties: IOrbMenu
    {
        /// <summary>
        /// Occurs when the user clicked the Cancel button.
        /// </summary>
        public event System.EventHandler CancelButtonPressed;
        public DocumentProperties()
        {
            InitializeComponent();
        }

        #region IOrbMenu Members

        /// <summary>
        /// Shown and hidden hooks do nothing for this panel.
        /// </summary>
        public void OnShown()
        {
        }

        public void OnHidden()
        {
        }

        #endregion

        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CancelButtonPressed(this, e);
        }
    }
    public partial class PreviewWindow : System.Windows.Window
    {

        public PreviewWindow()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // extend the glass frame into client area, if glass is supported.
            if (GlassExtender.SetGlassMargins(this, new System.Windows.Thickness(-1)))
            {
                // The background is made transparent only when the glass margins were applied, so
                // the glass shows through.
                Background = System.Windows.Media.Brushes.Transparent;
                // follow Aero theme changes.
                GlassExtender.SubscribeEvents(this);
            }

            // Display the file
            if (string.IsNullOrEmpty(App.file))
            {
                // Exit code 1 means no file was given. Code 2 below means loading the preview
                // failed.
                App.ExitWithError("Must specify a file in order to open the preview window", 1);
            }
            try
            {
                System.Windows.Media.ImageSource icon;
                // The same preview image serves as both the displayed picture and the window icon.
                image.Source = icon = UICommands.GetPreview(App.file);
                Icon = icon;
            }
            catch
            {
                // Any exception while loading is reported with the file path and exit code 2.
                App.ExitWithError(string.Format("Could not open the file: \"{0}\". Make sure the file it not protected and that it exists", App.file), 2, App.file);
            }
        }
    }
}
