/*
 * Defines a routed UI command that also carries a description, a help link, large and small icons
 * and search keywords. Every constructor adds the new command to Searcher.Items, and the
 * ISearchResult members expose its Text as the name and Keywords as the search terms. The attached
 * Command property connects buttons and menu items to a command through CommandSet. CommandSet
 * sets the element's ICommand and shows the small icon. For command-source controls it also
 * attaches tooltip and enabled-state handlers and records the control in HelpableCommands. Icons
 * are loaded from their paths through App.GetImage on first read and then cached. Element builds a
 * bordered result card once and reuses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;

namespace GarviTo.MediaMaster.UI
{
    public class AutoUICommand : RoutedUICommand, ISearchResult
    {
        /// <summary>
        /// All wiring happens in the change callback CommandSet, so setting this in XAML and
        /// calling SetCommand have the same effect. The default value is null.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command",
           typeof(AutoUICommand), typeof(AutoUICommand), new FrameworkPropertyMetadata(null, CommandSet));

        public static void SetCommand(UIElement element, AutoUICommand value)
        {
            element.SetValue(CommandProperty, value);
        }

        public static AutoUICommand GetCommand(UIElement element)
        {
            return (AutoUICommand)element.GetValue(CommandProperty);
        }

        /// <summary>
        /// Controls that currently have a command set through the attached property. CommandSet
        /// removes a control before adding it again, so its own updates never list a control twice.
        /// </summary>
        internal static List<UIElement> HelpableCommands = new List<UIElement>();

        /// <summary>
        /// The type checks are not exclusive. A ButtonBase or MenuItem that also implements
        /// ICommandSource goes through its own block and then the Control block. Any exception in
        /// the body is swallowed.
        /// </summary>
        private static void CommandSet(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var newVal = e.NewValue as AutoUICommand;

                // The button's existing Content is replaced by the icon. If the command has no
                // small icon, the Image gets a null Source and shows nothing. Setting the command
                // to null clears the content.
                if (obj is ButtonBase)
                {
                    var button = obj as ButtonBase;
                    button.Command = e.NewValue as ICommand;
                    button.Content = newVal == null ? null : new Image()
                    {
                        Source = newVal.SmallIcon,
                        Stretch = Stretch.None
                    };
                }
                if (obj is MenuItem)
                {
                    var item = obj as MenuItem;
                    item.Command = e.NewValue as ICommand;
                    item.Icon = newVal == null ? null : new Image()
                    {
                        Source = newVal.SmallIcon,
                        Stretch = Stretch.None
                    };
                }
                // ButtonBase and MenuItem are both Controls that implement ICommandSource, so they
                // get the icon above and this wiring as well.
                if (obj is Control && obj is ICommandSource)
                {

                    var c = obj as Control;
                    // A null command undoes every change made by the else branch: focus is allowed
                    // again, both handlers are detached, the control leaves the list and the
                    // tooltip is cleared.
                    if (newVal == null)
                    {
                        c.Focusable = true;
                        c.ToolTipOpening -= element_ToolTipOpening;
                        c.IsEnabledChanged -= element_IsEnabledChanged;
                        if (HelpableCommands.Contains(c)) HelpableCommands.Remove(c);
                        c.ToolTip = null;
                    }
                    else
                    {
                        // Command-driven controls are kept from taking focus, so clicking one
                        // leaves keyboard focus where it was. What an earlier command wired is
                        // undone first, so a change of command wires the element only once.
                        c.Focusable = false;
                        c.ToolTipOpening -= element_ToolTipOpening;
                        c.ToolTipOpening += element_ToolTipOpening;
                        c.IsEnabledChanged -= element_IsEnabledChanged;
                        c.IsEnabledChanged += element_IsEnabledChanged;
                        HelpableCommands.Remove(c);
                        if (newVal != ApplicationCommands.Help) HelpableCommands.Add(c);
                        // The tooltip is a ToolTipContent flagged WillBeNotifiedOnOpen.
                        // element_ToolTipOpening calls its NotifyOfOpen each time the tooltip
                        // opens.
                        c.ToolTip = new ToolTipContent()
                        {
                            DisplayedCommand = newVal,
                            WillBeNotifiedOnOpen = true
                        };
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// A shared sentinel object. The locate button in Element passes it as CommandParameter,
        /// while the run button leaves the parameter null, so the two buttons differ only by this
        /// parameter.
        /// </summary>
        public static object locateObject = new object();
        /// <summary>
        /// Dims disabled controls to opacity 0.7 and restores 1 when enabled. A MenuItem is dimmed
        /// as a whole. For a ButtonBase only its UIElement content is dimmed, which is normally the
        /// icon set by CommandSet. Other control types are left unchanged.
        /// </summary>
        private static void element_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                UIElement i;
                if (sender is MenuItem) i = sender as UIElement;
                else if (sender is ButtonBase)
                {
                    ButtonBase b = sender as ButtonBase;
                    if (b.Content is UIElement) i = b.Content as UIElement;
                    else i = null;
                }
                else i = null;
                if (i != null) i.Opacity = (sender as Control).IsEnabled ? 1 : 0.7;
            }
            catch { }
        }

        /// <summary>
        /// The cast assumes ToolTip is still the ToolTipContent that CommandSet assigned.
        /// CommandSet detaches this handler when the command is set back to null.
        /// </summary>
        private static void element_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            ((ToolTipContent)((FrameworkElement)sender).ToolTip).NotifyOfOpen();
        }

        public static ImageSource GetImage(string path)
        {
            return App.GetImage(path);
        }

        /// <summary>
        /// Takes its display text from an existing routed command: the command's Text if it is a
        /// RoutedUICommand, otherwise its Name. It reuses that command's InputGestures collection.
        /// </summary>
        public AutoUICommand(RoutedCommand command, string description, string helpLink, string largeIcon, string smallIcon)
            : this((command is RoutedUICommand ? (command as RoutedUICommand).Text : command.Name), description, helpLink, largeIcon, smallIcon, command.InputGestures)
        {
        }


        public AutoUICommand(string displayText, string desctiption, string helpLink, string largeIcon, string smallIcon, params InputGesture[] gestures)
            : this(displayText, desctiption, helpLink, largeIcon, smallIcon, new InputGestureCollection(gestures))
        { }

        /// <summary>
        /// No icons. The large and small icon paths stay null, so LargeIcon and SmallIcon return
        /// null.
        /// </summary>
        public AutoUICommand(string displayText, string desctiption, string helpLink, params InputGesture[] gestures)
            : this(displayText, desctiption, helpLink, (string)null, (string)null, new InputGestureCollection(gestures))
        { }

        /// <summary>
        /// Same as the first wrapping constructor but with an empty help link, so Element adds no
        /// help button.
        /// </summary>
        public AutoUICommand(RoutedCommand command, string description, string largeIcon, string smallIcon)
            :this((command is RoutedUICommand?(command as RoutedUICommand).Text: command.Name), description, "", largeIcon, smallIcon, command.InputGestures)
        {
        }

        public AutoUICommand(string displayText, string desctiption, string largeIcon, string smallIcon, params InputGesture[] gestures)
            : this(displayText, desctiption, "", largeIcon, smallIcon, new InputGestureCollection(gestures))
        { }

        /// <summary>
        /// Text and description only, with an empty help link, no icons and the given gestures.
        /// </summary>
        public AutoUICommand(string displayText, string desctiption, params InputGesture[] gestures)
            : this(displayText, desctiption, "", (string)null, (string)null, new InputGestureCollection(gestures))
        { }

        /// <summary>
        /// The routed command's Name is the display text with spaces removed, for example "Open
        /// File" becomes "OpenFile". ApplicationCommands is used as the owner type. Keywords starts
        /// with the display text alone. The command adds itself to Searcher.Items on every
        /// construction.
        /// </summary>
        public AutoUICommand(string displayText, string description, string helpLink, string largeIcon, string smallIcon, InputGestureCollection gestures)
            : base(displayText, displayText.Replace(" ", ""), typeof(ApplicationCommands), gestures)
        {
            _Description = description;
            _LargeIconPath = largeIcon;
            _SmallIconPath = smallIcon;
            _HelpLink = helpLink;
            Keywords = new string[] { displayText };
            Searcher.Items.Add(this);
        }

        /// <summary>
        /// Takes ready-made image sources instead of paths. The path fields stay null, so the icon
        /// getters return these sources directly.
        /// </summary>
        public AutoUICommand(string displayText, string description, string helpLink, ImageSource largeIcon, ImageSource smallIcon, InputGestureCollection gestures)
            : base(displayText, displayText.Replace(" ", ""), typeof(ApplicationCommands), gestures)
        {
            _Description = description;
            _LargeIcon = largeIcon;
            _SmallIcon = smallIcon;
            _HelpLink = helpLink;
            Keywords = new string[] { displayText };
            Searcher.Items.Add(this);
        }


        private string _Description;

        public string Description
        {
            get { return _Description; }
        }

        internal string _HelpLink;
        public string HelpLink
        {
            get { return _HelpLink; }
        }

        internal string _LargeIconPath;
        private ImageSource _LargeIcon;
        /// <summary>
        /// Loads the icon on first read and caches it. It returns null when there is neither an
        /// image nor a path. If GetImage returns null, the next read tries to load the path again.
        /// </summary>
        public ImageSource LargeIcon
        {
            get
            {
                if (_LargeIcon != null) return _LargeIcon;
                else if (!string.IsNullOrEmpty(_LargeIconPath)) return _LargeIcon = GetImage(_LargeIconPath);
                else return null;
            }
        }

        internal string _SmallIconPath;
        private ImageSource _SmallIcon;
        public ImageSource SmallIcon
        {
            get
            {
                if (_SmallIcon != null) return _SmallIcon;
                else if (!string.IsNullOrEmpty(_SmallIconPath)) return _SmallIcon = GetImage(_SmallIconPath);
                else return null;
            }
        }



        /// <summary>
        /// The shortcut string is built by ToolTipContent.GetShortcutText from this command.
        /// </summary>
        public string ShortcutText
        {
            get { return ToolTipContent.GetShortcutText(this); }
        }

        string ISearchResult.Name
        {
            get { return this.Text; }
        }

        /// <summary>
        /// Subscriptions are ignored, so no change notification is ever raised for Name.
        /// </summary>
        event EventHandler ISearchResult.NameChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Starts as a one-element array holding the display text. The setter replaces the whole
        /// array, SearchTerms always returns the current one, and SearchTermsChanged is never
        /// raised.
        /// </summary>
        private string[] _Keywords;
        public string[] Keywords
        {
            get { return _Keywords; }
            set { _Keywords = value; }
        }

        IEnumerable<string> ISearchResult.SearchTerms
        {
            get { return this.Keywords; }
        }

        event EventHandler ISearchResult.SearchTermsChanged
        {
            add { }
            remove { }
        }

        private DockPanel element;
        private Border baseElement;
        /// <summary>
        /// The card is built on the first read, and the same Border is returned on every later
        /// read. A WPF element can have only one parent at a time, so it can be shown in only one
        /// place at once.
        /// </summary>
        public UIElement Element
        {
            get
            {
                if (element == null)
                {
                    baseElement = new Border()
                    {
                        BorderBrush = Brushes.LightGray,
                        CornerRadius = new CornerRadius(3),
                        BorderThickness = new Thickness(1)
                    };
                    element = new DockPanel()
                    {
                        Background = Brushes.Transparent
                    };

                    // The large icon is child 0, capped at 32×32 with a 4-unit margin.
                    element.Children.Add(new Image()
                    {
                        Source = this.LargeIcon,
                        Stretch = Stretch.None,
                        MaxHeight = 32,
                        MaxWidth = 32,
                        Margin = new Thickness(4)
                    });

                    StackPanel stackPanel;
                    element.Children.Add(stackPanel = new StackPanel()
                    {
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Center
                    });

                    // The run button goes through SetCommand, so it gets the small icon, the
                    // ToolTipContent tooltip and the enable-state dimming like any other wired
                    // button.
                    var runButton = new Button()
                    {
                        Margin = new Thickness(1)
                    };
                    UI.AutoUICommand.SetCommand(runButton, this);
                    stackPanel.Children.Add(runButton);

                    // The locate button sets Command directly instead of through SetCommand, so it
                    // keeps its own image and plain string tooltip and is not added to
                    // HelpableCommands.
                    stackPanel.Children.Add(new Button()
                    {
                        Margin = new Thickness(1),
                        Command = this,
                        CommandParameter = locateObject,
                        Content = new Image()
                        {
                            Source = GetImage("Icons/Small/GoToSearch.png"),
                            Stretch = Stretch.None
                        },
                        ToolTip = "Show where this command is located so that you will know where to find it without search."
                    });

                    // The help button appears only when HelpLink is non-empty. It carries the
                    // command in Tag so that helpButton_Click can read it back.
                    if (!string.IsNullOrEmpty(this.HelpLink))
                    {
                        Button helpButton;
                        stackPanel.Children.Add(helpButton = new Button()
                        {
                            Margin = new Thickness(1),
                            Tag = this,
                            Content = new Image()
                            {
                                Source = GetImage("Icons/Small/Help.png"),
                                Stretch = Stretch.None
                            },
                            ToolTip = "Click here to show help on this command."
                        });

                        helpButton.Click += helpButton_Click;
                    }

                    DockPanel.SetDock(element.Children[1], Dock.Right);//StackPanel is in index 1, because it was added after the Image control.

                    // The text panel is added last. With DockPanel's default LastChildFill it
                    // takes the space between the icon and the right-docked button column.
                    StackPanel textPanel;
                    element.Children.Add(textPanel = new StackPanel());
                    textPanel.Children.Add(new TextBlock()
                    {
                        FontWeight = FontWeights.Bold,
                        Text = this.Text
                    });

                    textPanel.Children.Add(new TextBlock()
                    {
                        Text = ToolTipContent.GetShortcutText(this)
                    });

                    textPanel.Children.Add(new Separator());

                    textPanel.Children.Add(new TextBlock()
                    {
                        Text = this.Description,
                        TextWrapping = TextWrapping.Wrap
                    });

                    // The Border with rounded corners wraps the whole DockPanel, and callers
                    // receive the Border.
                    baseElement.Child = element;


                }
                return baseElement;
            }
        }

        /// <summary>
        /// Reads the command back from the clicked button's Tag and passes it to
        /// MainWindow.ShowHelp.
        /// </summary>
        void helpButton_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.ShowHelp((sender as Control).Tag as AutoUICommand);
        }
    }
}
