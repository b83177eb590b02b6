using System;
using System.Windows;
using System.Windows.Controls;

namespace GarviTo.MediaMaster.UI.Help
{
    /// <summary>
    /// Page shown by the help window when a help page cannot be shown; it displays the message of
    /// the exception that stopped it.
    /// </summary>
    public class HelpError : Page
    {
        private readonly TextBlock messageTextBlock;

        public HelpError()
        {
            Title = "Error";
            StackPanel panel = new StackPanel()
            {
                Margin = new Thickness(8)
            };
            panel.Children.Add(new TextBlock()
            {
                Text = "This help page could not be shown.",
                FontWeight = FontWeights.Bold,
                Margin = new Thickness(0, 0, 0, 4)
            });
            panel.Children.Add(messageTextBlock = new TextBlock()
            {
                TextWrapping = TextWrapping.Wrap
            });
            Content = panel;
        }

        private Exception _Exception;
        /// <summary>
        /// The exception whose message the page shows.
        /// </summary>
        public Exception Exception
        {
            get { return _Exception; }
            set
            {
                _Exception = value;
                messageTextBlock.Text = value == null ? "" : value.Message;
            }
        }
    }
}
