using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Rich tooltip of a command: its text in bold, its shortcut, its description and its large
    /// icon.
    /// </summary>
    public class ToolTipContent : ToolTip
    {
        private AutoUICommand _DisplayedCommand;
        /// <summary>
        /// The command shown. Unless WillBeNotifiedOnOpen is set, the tip is filled at once.
        /// </summary>
        public AutoUICommand DisplayedCommand
        {
            get { return _DisplayedCommand; }
            set
            {
                _DisplayedCommand = value;
                if (!WillBeNotifiedOnOpen) Fill();
            }
        }

        /// <summary>
        /// When true, the tip is filled only when NotifyOfOpen is called, so the icons of commands
        /// whose tips are never opened are never loaded.
        /// </summary>
        public bool WillBeNotifiedOnOpen { get; set; }

        /// <summary>
        /// Called as the tip opens; fills it from DisplayedCommand.
        /// </summary>
        public void NotifyOfOpen()
        {
            Fill();
        }

        private void Fill()
        {
            AutoUICommand command = DisplayedCommand;
            if (command == null)
            {
                Content = null;
                return;
            }

            DockPanel panel = new DockPanel()
            {
                MaxWidth = 320
            };

            ImageSource icon = command.LargeIcon;
            if (icon != null)
            {
                Image image = new Image()
                {
                    Source = icon,
                    Stretch = Stretch.None,
                    Margin = new Thickness(0, 0, 6, 0),
                    VerticalAlignment = VerticalAlignment.Top
                };
                DockPanel.SetDock(image, Dock.Left);
                panel.Children.Add(image);
            }

            StackPanel textPanel = new StackPanel();
            textPanel.Children.Add(new TextBlock()
            {
                Text = command.Text,
                FontWeight = FontWeights.Bold
            });

            string shortcut = GetShortcutText(command);
            if (shortcut != "")
                textPanel.Children.Add(new TextBlock()
                {
                    Text = shortcut
                });

            if (!string.IsNullOrEmpty(command.Description))
                textPanel.Children.Add(new TextBlock()
                {
                    Text = command.Description,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(0, 4, 0, 0)
                });
            panel.Children.Add(textPanel);

            Content = panel;
        }

        /// <summary>
        /// The display text of the command's first input gesture, such as "Ctrl+O" or
        /// "Ctrl+LeftClick"; "" when the command has no gesture.
        /// </summary>
        public static string GetShortcutText(RoutedCommand command)
        {
            if (command == null || command.InputGestures.Count == 0)
                return "";

            InputGesture gesture = command.InputGestures[0];
            if (gesture is KeyGesture)
                return (gesture as KeyGesture).GetDisplayStringForCulture(CultureInfo.CurrentUICulture);
            if (gesture is MouseGesture)
            {
                MouseGesture mouse = gesture as MouseGesture;
                string action = mouse.MouseAction.ToString();
                if (mouse.Modifiers == ModifierKeys.None)
                    return action;
                return new ModifierKeysConverter().ConvertToString(mouse.Modifiers) + "+" + action;
            }
            return "";
        }
    }
}
