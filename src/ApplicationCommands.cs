/*
 * Builds a fixed catalog of the program's UI commands. Each command is created once in a static
 * readonly field and exposed through a matching get-only property. A field holds either a display
 * name or a built-in WPF command, plus a description, help page and icon paths, input gestures and
 * usually keywords. Field initializers run in declaration order, and several call the private Make
 * helpers, which derive the help and icon paths from a name. After every field exists, the static
 * constructor removes the orb menu and search commands from Searcher.Items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;


namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Because the class has an explicit static constructor, it is initialized on the first access
    /// to any of its members. At that point every field below is built in the order it is declared,
    /// and then the constructor body runs.
    /// </summary>
    public static class ApplicationCommands
    {
        #region Variable: _SetToDefaultColors
        /// <summary>
        /// This constructor form takes the display name, description, help page path, large and
        /// small icon paths, then the gestures. This field has one gesture, Alt+Home; later fields
        /// pass two or three.
        /// </summary>
        private static readonly AutoUICommand _SetToDefaultColors = new AutoUICommand(
            "Set To Default Colors",
            "Sets Color 1 to black and Color 2 to white as the default colors.",
            "Help/SetToDefaultColors.xaml",
            "Icons/Large/SetToDefaultColors.png",
            "Icons/Small/SetToDefaultColors.png",
            new KeyGesture(Key.Home, ModifierKeys.Alt));
        #endregion
        #region Variable: _SwitchColors
        /// <summary>
        /// Ctrl+Home, so this command and the one above share the Home key and differ only by
        /// modifier.
        /// </summary>
        private static readonly AutoUICommand _SwitchColors = new AutoUICommand(
            "Switch Colors",
            "Switches Color 1 and Color 2 so that the color in Color 1 moves to Color 2 and the color in Color 2 moves to Color 1.",
            "Help/SetToDefaultColors.xaml",
            "Icons/Large/SwitchColors.png",
            "Icons/Small/SwitchColors.png",
            new KeyGesture(Key.Home, ModifierKeys.Control));
        #endregion
        #region Variable: _OrbMenu
        /// <summary>
        /// The same .ico file is used as both the large and the small icon; the gesture is Alt+F.
        /// </summary>
        private static readonly AutoUICommand _OrbMenu = new AutoUICommand(
            "Orb Menu",
            "Opens or closes the orb menu to show the various options for managing documents. Serves a similar purpose the the file menu in classic style programs.",
            "Help/OrbMenu.xaml",
            "Icons/MediaMaster.ico",
            "Icons/MediaMaster.ico",
            new KeyGesture(Key.F, ModifierKeys.Alt));
        #endregion
        /// <summary>
        /// The fully qualified System.Windows.Input.ApplicationCommands is required here. Inside
        /// this class the bare name ApplicationCommands resolves to this class, so
        /// ApplicationCommands.New would mean the New property defined below. This form passes the
        /// built-in WPF command in place of a name and takes no gesture argument. The object
        /// initializer then assigns Keywords after the constructor returns.
        /// </summary>
        private static readonly AutoUICommand _New = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.New,
            "Creates a new document to work with. Opens a new document window to allow the cutomization of the document.",
            "Help/Orb/New.xaml",
            "Icons/Large/New.png",
            "Icons/Small/New.png")
        { Keywords = new string[] { "New", "File", "Document", "Create", "Make" } };
        private static readonly AutoUICommand _Open = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.Open,
            "Opens the open window to allow opening an existing document.",
            "Help/Orb/Open.xaml",
            "Icons/Large/Open.png",
            "Icons/Small/Open.png")
        { Keywords = new string[] { "Open", "File", "Document", "Load", "Get" } };
        private static readonly AutoUICommand _Save = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.Save,
            "Saves the current document to the last location it was saved. If the document has not yet been saved, the save window apears.",
            "Help/Orb/Save.xaml",
            "Icons/Large/Save.png",
            "Icons/Small/Save.png")
        { Keywords = new string[] { "Save", "File", "Document", "Store" } };
        /// <summary>
        /// There is no built-in counterpart passed here, so this uses the name-based form and
        /// supplies its own Ctrl+Shift+S gesture. Its keywords also include "Save", which matches
        /// the base Save command's first keyword.
        /// </summary>
        private static readonly AutoUICommand _SaveAs = new AutoUICommand(
          "Save As",
           "Opens the save window to allow saving the current document to the specified location.",
           "Help/Orb/SaveAs.xaml",
           "Icons/Large/SaveAs.png",
           "",
           new KeyGesture(Key.S, ModifierKeys.Control | ModifierKeys.Shift))
        { Keywords = new string[] { "Save As", "File", "Document", "Store", "Filename", "Save" } };
        private static readonly AutoUICommand _Print = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.Print,
            "Opens the print window to allow the current document to be printed.",
            "Help/Orb/Print.xaml",
            "Icons/Large/Print.png",
            "Icons/Small/Print.png")
        { Keywords = new string[] { "Print", "File", "Document", "Paper", "Printer", "Ink", "Toner" } };
        private static readonly AutoUICommand _PrintPreview = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.PrintPreview,
            "Opens the print window in the preview mode to show how the document will look when it is printed",
            "Help/Orb/PrintPreview.xaml",
            "Icons/Large/PrintPreview.png",
            "Icons/Small/PrintPreview.png")
        { Keywords = new string[] { "Print Preview", "File", "Document", "Preview", "Output", "Printer", "See", "View" } };
        #region Variable: _Settings
        /// <summary>
        /// Name-based form with Ctrl+K. Its help page sits under Help/Orb with the document
        /// commands around it.
        /// </summary>
        private static readonly AutoUICommand _Settings = new AutoUICommand(
            "Settings",
            "Opens the settings window to allow changing how this program works.",
            "Help/Orb/Settings.xaml",
            "Icons/Large/Settings.png",
            "Icons/Small/Settings.png",
            new KeyGesture(Key.K, ModifierKeys.Control))
            { Keywords = new string[] { "Settings", "Tools", "Options", "Properties", "Theme" } };
        #endregion
        private static readonly AutoUICommand _Properties = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.Properties,
            "Displays properties for the current document and allows the editing of them.",
            "Help/Orb/Properties.xaml",
            "Icons/Large/Properties.png",
            "Icons/Small/Properties.png")
        { Keywords = new string[] { "Properties", "Document", "File" } };

        #region Variable: _Tools
        /// <summary>
        /// Alt+T. The keyword array lists "Tools" twice as given.
        /// </summary>
        private static readonly AutoUICommand _Tools = new AutoUICommand(
            "Tools",
            "Displays commands usefull for performing specialized tasks.",
            "Help/Orb/Tools.xaml",
            "Icons/Large/Tools.png",
            "Icons/Small/Tools.png",
            new KeyGesture(Key.T, ModifierKeys.Alt))
        { Keywords = new string[] { "Tools", "Tools", "Commands" } };
        #endregion
        #region Variable: _Search
        /// <summary>
        /// Ctrl+F. This is one of the two commands the static constructor takes out of
        /// Searcher.Items.
        /// </summary>
        private static readonly AutoUICommand _Search = new AutoUICommand(
            "Search",
            "Displays the search bar to help find commands, tools, layers, and other elements of the program.",
            "Help/Orb/Search.xaml",
            "Icons/Large/Search.png",
            "Icons/Small/Search.png",
            new KeyGesture(Key.F, ModifierKeys.Control))
        { Keywords = new string[] { "Search", "Find" } };
        #endregion
        /// <summary>
        /// The editing commands from here to _Redo wrap built-in WPF commands and keep their help
        /// pages under Help/Toolbar rather than Help/Orb.
        /// </summary>
        private static readonly AutoUICommand _Cut = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.Cut,
            "Removes the current selection from the document, placing it in the system clipboard.",
            "Help/Toolbar/Cut.xaml",
            "Icons/Large/Cut.png",
            "Icons/Small/Cut.png")
        { Keywords = new string[] { "Cut", "Edit", "Clipboard", "Remove", "Delete" } };
        private static readonly AutoUICommand _Copy = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.Copy,
            "Places a copy of the current selection in the system clipboard.",
            "Help/Toolbar/Copy.xaml",
            "Icons/Large/Copy.png",
            "Icons/Small/Copy.png")
        { Keywords = new string[] { "Copy", "Edit", "Clipboard", "Duplicate" } };
        private static readonly AutoUICommand _Paste = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.Paste,
            "Places the contents of the system clipboard in to the current document.",
            "Help/Toolbar/Paste.xaml",
            "Icons/Large/Paste.png",
            "Icons/Small/Paste.png")
        { Keywords = new string[] { "Paste", "Edit", "Clipboard", "Insert", "Add" } };
        private static readonly AutoUICommand _Delete = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.Delete,
            "Removes the current selection from the document.",
            "Help/Toolbar/Delete.xaml",
            "Icons/Large/Delete.png",
            "Icons/Small/Delete.png")
        { Keywords = new string[] { "Delete", "Edit", "Remove" } };
        private static readonly AutoUICommand _Undo = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.Undo,
            "Undoes the last action that was performed. This does not include changing settings, swatches, or the view.",
            "Help/Toolbar/Undo.xaml",
            "Icons/Large/Undo.png",
            "Icons/Small/Undo.png")
        { Keywords = new string[] { "Undo", "Edit" } };
        private static readonly AutoUICommand _Redo = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.Redo,
            "Redoes the last action that was performed. This does not include changing settings, swatches, or the view.",
            "Help/Toolbar/Redo.xaml",
            "Icons/Large/Redo.png",
            "Icons/Small/Redo.png")
        { Keywords = new string[] { "Redo", "Edit" } };
        /// <summary>
        /// The icon file names in this selection group do not follow the command names. SelectAll
        /// uses ArrowCursor, and the two commands below use DarkArrowCursor and InvertArrowCursor.
        /// </summary>
        private static readonly AutoUICommand _SelectAll = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.SelectAll,
            "Selects everything in the currently active layer.",
            "Help/Toolbar/SelectAll.xaml",
            "Icons/Large/ArrowCursor.png",
            "Icons/Small/ArrowCursor.png")
        { Keywords = new string[] { "Select All", "Edit", "Select", "All", "Selection" } };
        #region Variable: _SelectNone
        /// <summary>
        /// Name-based form bound to Ctrl+D, with no built-in counterpart.
        /// </summary>
        private static readonly AutoUICommand _SelectNone = new AutoUICommand(
            "Select None",
            "Makes the selection nothing",
            "Help/Toolbar/SelectNone.xaml",
            "Icons/Large/DarkArrowCursor.png",
            "Icons/Small/DarkArrowCursor.png",
            new KeyGesture(Key.D, ModifierKeys.Control))
        { Keywords = new string[] { "Select None", "Edit", "Select", "None", "Remove", "Empty", "Selection" } };
        #endregion
        #region Variable: _SelectInverse
        /// <summary>
        /// Name-based form bound to Ctrl+I.
        /// </summary>
        private static readonly AutoUICommand _SelectInverse = new AutoUICommand(
            "Select Inverse",
            "Inverts the selection so that things that are selected are not, and those that are not selected are.",
            "Help/Toolbar/SelectInverse.xaml",
            "Icons/Large/InvertArrowCursor.png",
            "Icons/Small/InvertArrowCursor.png",
            new KeyGesture(Key.I, ModifierKeys.Control))
        { Keywords = new string[] { "Select Inverse", "Edit", "Select", "Inverse", "Invert", "Swap", "Selection" } };
        #endregion

        /// <summary>
        /// The help page is Help/Help.xaml at the top of the help folder, not inside a subfolder.
        /// </summary>
        private static readonly AutoUICommand _Help = new AutoUICommand(
            System.Windows.Input.ApplicationCommands.Help,
            "Provides help for any questions or problems you may have while using this program. This is a great place for beginers as it has an orientation tutoiral to intorduce you to the program.",
            "Help/Help.xaml",
            "Icons/Large/Help.png",
            "Icons/Small/Help.png")
        { Keywords = new string[] { "Help", "Assist", "Instructions", "Getting Started" } };

        #region Variable: _About
        /// <summary>
        /// This goes through the Make overload that takes a gesture array followed by params
        /// keywords. That overload forwards with help and icons both true, giving
        /// Help/Commands/About.xaml, Icons/Large/About.png and Icons/Small/About.png. The three
        /// trailing strings become Keywords. The gestures must be an explicit array because the
        /// keywords take the params slot. The only gesture is Shift+F1.
        /// </summary>
        private static readonly AutoUICommand _About = Make(
            "About",
            "Shows a window that provides information about this program.",
            new InputGesture[] { new KeyGesture(Key.F1, ModifierKeys.Shift) },
            "About", "Version", "Information");
        #endregion
        #region Variable: _Updates
        /// <summary>
        /// Same route as _About. "Updates" yields Help/Commands/Updates.xaml,
        /// Icons/Large/Updates.png and Icons/Small/Updates.png, with the keywords "Update" and
        /// "Upgrade". The gesture is Ctrl+F1, against Shift+F1 for _About.
        /// </summary>
        private static readonly AutoUICommand _Updates = Make(
            "Updates",
            "Shows a window that provides a way to update or upgrade MediaMaster. Please note that upgrades will require a payment to install.",
            new InputGesture[] { new KeyGesture(Key.F1, ModifierKeys.Control) },
            "Update", "Upgrade");
        #endregion
        #region Variable: _FullScreen

        /// <summary>
        /// There are two separate gestures, F11 alone and Alt+Enter, and each one invokes this same
        /// command.
        /// </summary>
        private static readonly AutoUICommand _FullScreen = new AutoUICommand(
            "Full Screen",
            "Puts the program into full screen display. This feature is usefull for presentations.",
            "Help/View/FullScreen.xaml",
            "Icons/Large/Fullscreen.png",
            "Icons/Small/Fullscreen.png",
            new KeyGesture(Key.F11), new KeyGesture(Key.Enter, ModifierKeys.Alt));
        #endregion
        #region Variable: _MenuBar

        /// <summary>
        /// Three KeyGestures with no modifiers: F10, the right Alt key and the left Alt key. Either
        /// Alt key alone maps here.
        /// </summary>
        private static readonly AutoUICommand _MenuBar = new AutoUICommand(
            "Menu Bar",
            "Displays the classic menu bar to help users that are not comfortable with the orb",
            "Help/View/MenuBar.xaml",
            "Icons/Large/MenuBar.png",
            "Icons/Small/MenuBar.png",
            new KeyGesture(Key.F10), new KeyGesture(Key.RightAlt), new KeyGesture(Key.LeftAlt));
        #endregion

        #region Variable: _ZoomIn
        /// <summary>
        /// With Ctrl held, both OemPlus on the main keyboard and Add on the numeric keypad map
        /// here, and only the first carries the display text "Ctrl+Plus". The mouse gesture makes
        /// Ctrl+left click zoom in.
        /// </summary>
        private static readonly AutoUICommand _ZoomIn = new AutoUICommand(
            "Zoom In",
            "Zooms into the current document to allow viewing at a closer perspective.",
            "Help/Nav/ZoomIn.xaml",
            "Icons/Large/ZoomIn.png",
            "Icons/Small/ZoomIn.png",
            new KeyGesture(Key.OemPlus, ModifierKeys.Control, "Ctrl+Plus"),
            new KeyGesture(Key.Add, ModifierKeys.Control, ""),
            new MouseGesture(MouseAction.LeftClick, ModifierKeys.Control));
        #endregion
        #region Variable: _ZoomOut
        /// <summary>
        /// This mirrors _ZoomIn with the minus keys. Its mouse gesture adds Alt to Ctrl, so the Alt
        /// modifier is what separates zooming out from zooming in with the mouse.
        /// </summary>
        private static readonly AutoUICommand _ZoomOut = new AutoUICommand(
            "Zoom Out",
            "Zooms out of the current document to allow viewing more of the document.",
            "Help/Nav/ZoomOut.xaml",
            "Icons/Large/ZoomOut.png",
            "Icons/Small/ZoomOut.png",
            new KeyGesture(Key.OemMinus, ModifierKeys.Control, "Ctrl+Minus"),
            new KeyGesture(Key.Subtract, ModifierKeys.Control, ""),
            new MouseGesture(MouseAction.LeftClick, ModifierKeys.Alt | ModifierKeys.Control));
        #endregion
        #region Variable: _ZoomNormal
        /// <summary>
        /// D0 is the 0 key on the top row and NumPad0 is the keypad one, and both need Ctrl. The
        /// middle double-click has no modifier.
        /// </summary>
        private static readonly AutoUICommand _ZoomNormal = new AutoUICommand(
            "Zoom 100%",
            "Zooms the document to 100% to allow viewing it at the actual size.",
            "Help/Nav/ZoomNorm.xaml",
            "Icons/Large/Zoom100.png",
            "Icons/Small/Zoom100.png",
            new KeyGesture(Key.D0, ModifierKeys.Control),
            new KeyGesture(Key.NumPad0, ModifierKeys.Control),
            new MouseGesture(MouseAction.MiddleDoubleClick));
        #endregion

        #region Variable: _NewRasterLayer
        /// <summary>
        /// The layer-creation commands from here to _NewGroupLayer keep their help under
        /// Help/LayersWindow. Their gestures are Ctrl+L, Ctrl+Alt+V, Ctrl+Alt+S, Ctrl+T and Ctrl+G.
        /// </summary>
        private static readonly AutoUICommand _NewRasterLayer = new AutoUICommand(
            "New Raster Layer",
            "Creates a new raster layer.",
            "Help/LayersWindow/NewRasterLayer.xaml",
            "Icons/Large/NewRasterLayer.png",
            "Icons/Small/NewRasterLayer.png",
            new KeyGesture(Key.L, ModifierKeys.Control));
        #endregion
        #region Variable: _NewVectorLayer
        private static readonly AutoUICommand _NewVectorLayer = new AutoUICommand(
            "New Vector Layer",
            "Creates a new vector layer.",
            "Help/LayersWindow/NewVectorLayer.xaml",
            "Icons/Large/NewVectorLayer.png",
            "Icons/Small/NewVectorLayer.png",
            new KeyGesture(Key.V, ModifierKeys.Alt | ModifierKeys.Control));
        #endregion
        #region Variable: _NewShapeLayer
        private static readonly AutoUICommand _NewShapeLayer = new AutoUICommand(
            "New Shape Layer",
            "Creates a new shape layer.",
            "Help/LayersWindow/NewShapeLayer.xaml",
            "Icons/Large/NewShapeLayer.png",
            "Icons/Small/NewShapeLayer.png",
            new KeyGesture(Key.S, ModifierKeys.Alt | ModifierKeys.Control));
        #endregion
        #region Variable: _NewTextLayer
        private static readonly AutoUICommand _NewTextLayer = new AutoUICommand(
            "New Text Layer",
            "Creates a new text layer.",
            "Help/LayersWindow/NewTextLayer.xaml",
            "Icons/Large/NewTextLayer.png",
            "Icons/Small/NewTextLayer.png",
            new KeyGesture(Key.T, ModifierKeys.Control));
        #endregion
        #region Variable: _NewGroupLayer
        private static readonly AutoUICommand _NewGroupLayer = new AutoUICommand(
            "New Layer Group",
            "Creates a new layer group.",
            "Help/LayersWindow/NewGroupLayer.xaml",
            "Icons/Large/NewGroupLayer.png",
            "Icons/Small/NewGroupLayer.png",
            new KeyGesture(Key.G, ModifierKeys.Control));
        #endregion
        #region Variable: _DeleteLayer
        /// <summary>
        /// Overload resolution picks the Make that takes a bool help and a string icons. The help
        /// link still derives from the name, giving Help/Commands/DeleteLayer.xaml. The icons come
        /// from the "Delete" string, giving Icons/Large/Delete.png and Icons/Small/Delete.png. The
        /// only gesture is the Delete key with no modifier.
        /// </summary>
        private static readonly AutoUICommand _DeleteLayer = Make(
            "Delete Layer",
            "Deletes the selected layers",
            true,
            "Delete",
            new KeyGesture(Key.Delete));
        #endregion
        #region Variable: _RenameLayer
        /// <summary>
        /// Same overload as _DeleteLayer. This gives Help/Commands/RenameLayer.xaml and the icons
        /// Icons/Large/Rename.png and Icons/Small/Rename.png, bound to F2.
        /// </summary>
        private static readonly AutoUICommand _RenameLayer = Make(
            "Rename Layer",
            "Puts the focused layer into rename mode so that it may be renamed.",
            true,
            "Rename",
            new KeyGesture(Key.F2));
        #endregion

        #region Variable: _Close
        /// <summary>
        /// The shortest Make form, with name, description and gestures only and no keywords. It
        /// yields Help/Commands/Close.xaml, Icons/Large/Close.png and Icons/Small/Close.png, bound
        /// to Ctrl+F4.
        /// </summary>
        private static readonly AutoUICommand _Close = Make(
            "Close",
            "Closes the current document.",
            new KeyGesture(Key.F4, ModifierKeys.Control));
        #endregion
        #region Variable: _CloseAll
        /// <summary>
        /// Make strips the space from "Close All", giving Help/Commands/CloseAll.xaml,
        /// Icons/Large/CloseAll.png and Icons/Small/CloseAll.png. The gesture adds Shift to Close's
        /// Ctrl+F4.
        /// </summary>
        private static readonly AutoUICommand _CloseAll = Make(
            "Close All",
            "Closes all documents that are currently open in this window.",
            new KeyGesture(Key.F4, ModifierKeys.Control | ModifierKeys.Shift));
        #endregion
        /// <summary>
        /// This runs once, after all field initializers above, so OrbMenu and Search already return
        /// built instances when they are handed to Searcher.Items.Remove. The orb menu and search
        /// commands are taken out of that collection, while the other commands here are left as
        /// they are.
        /// </summary>
        static ApplicationCommands()
        {
            Searcher.Items.Remove(OrbMenu);
            Searcher.Items.Remove(Search);
        }

        #region Constructor Template: AutoUICommand Make(string name, string description, params InputGesture[] gestures)
        /// <summary>
        /// Convenience form that forwards with help and icons both true. A command made this way
        /// gets a help link and both icon paths derived from its name, and it gets no keywords.
        /// </summary>
        private static AutoUICommand Make(string name, string description, params InputGesture[] gestures)
        {
            return Make(name, description, true, true, gestures);
        }
        #endregion
        #region Constructor Template: AutoUICommand Make(string name, string description, bool help, bool icons, params InputGesture[] gestures)
        /// <summary>
        /// Builds the command from name, description and gestures, then fills in derived paths as
        /// the flags ask. Spaces are stripped from the name, so "Close All" becomes CloseAll in
        /// Help/Commands/CloseAll.xaml and in both icon paths. When a flag is false, the matching
        /// fields are not assigned here and keep what the AutoUICommand constructor gave them.
        /// Replace is called on name whenever either flag is true, so name must not be null then.
        /// </summary>
        private static AutoUICommand Make(string name, string description, bool help, bool icons, params InputGesture[] gestures)
        {
            AutoUICommand results = new AutoUICommand(name, description, gestures);
            if (help) results._HelpLink = "Help/Commands/" + name.Replace(" ", "") + ".xaml";
            if (icons)
            {
                results._LargeIconPath = "Icons/Large/" + name.Replace(" ", "") + ".png";
                results._SmallIconPath = "Icons/Small/" + name.Replace(" ", "") + ".png";
            }
            return results;
        }
        #endregion
        #region Constructor Template: AutoUICommand Make(string name, string description, bool help, string icons, params InputGesture[] gestures)
        /// <summary>
        /// Unlike the bool version, this takes the icon file name from the icons string, with
        /// spaces stripped the same way, while the help link still comes from name. Both icon paths
        /// are always assigned, so icons must not be null. For example, _RenameLayer passes
        /// "Rename" and gets Icons/Small/Rename.png.
        /// </summary>
        private static AutoUICommand Make(string name, string description, bool help, string icons, params InputGesture[] gestures)
        {
            AutoUICommand results = new AutoUICommand(name, description, gestures);
            if (help) results._HelpLink = "Help/Commands/" + name.Replace(" ", "") + ".xaml";
            results._LargeIconPath = "Icons/Large/" + icons.Replace(" ", "") + ".png";
            results._SmallIconPath = "Icons/Small/" + icons.Replace(" ", "") + ".png";
            return results;
        }
        #endregion

        #region Constructor Template: AutoUICommand Make(string name, string description, InputGesture[] gestures, params string[] keywords)
        /// <summary>
        /// Keyword-taking counterpart of the three-argument Make. Gestures come as an explicit
        /// array because params is taken by the keywords. It forwards with help and icons both
        /// true.
        /// </summary>
        private static AutoUICommand Make(string name, string description, InputGesture[] gestures, params string[] keywords)
        {
            return Make(name, description, true, true, gestures, keywords);
        }
        #endregion
        #region Constructor Template: AutoUICommand Make(string name, string description, bool help, bool icons, InputGesture[] gestures, params string[] keywords)
        /// <summary>
        /// Derives paths exactly like the gesture-only bool overload, then stores the keywords
        /// array as Keywords. When a caller passes no keywords, C# supplies an empty array, so
        /// Keywords is set to an empty array rather than left untouched.
        /// </summary>
        private static AutoUICommand Make(string name, string description, bool help, bool icons, InputGesture[] gestures, params string[] keywords)
        {
            AutoUICommand results = new AutoUICommand(name, description, gestures);
            if (help) results._HelpLink = "Help/Commands/" + name.Replace(" ", "") + ".xaml";
            if (icons)
            {
                results._LargeIconPath = "Icons/Large/" + name.Replace(" ", "") + ".png";
                results._SmallIconPath = "Icons/Small/" + name.Replace(" ", "") + ".png";
            }
            results.Keywords = keywords;
            return results;
        }
        #endregion
        #region Constructor Template: AutoUICommand Make(string name, string description, bool help, string icons, InputGesture[] gestures, params string[] keywords)
        /// <summary>
        /// Combines the string-icons path derivation with keyword assignment. The icon name comes
        /// from icons, the help link from name, and the params keywords array becomes Keywords.
        /// </summary>
        private static AutoUICommand Make(string name, string description, bool help, string icons, InputGesture[] gestures, params string[] keywords)
        {
            AutoUICommand results = new AutoUICommand(name, description, gestures);
            if (help) results._HelpLink = "Help/Commands/" + name.Replace(" ", "") + ".xaml";
            results._LargeIconPath = "Icons/Large/" + icons.Replace(" ", "") + ".png";
            results._SmallIconPath = "Icons/Small/" + icons.Replace(" ", "") + ".png";
            results.Keywords = keywords;
            return results;
        }
        #endregion

        /// <summary>
        /// Each property returns its field's single instance, so every caller, binding or handler
        /// shares one AutoUICommand object per command. Reading any of these properties for the
        /// first time triggers the class initialization, if nothing else has done so already.
        /// </summary>
        public static AutoUICommand SetToDefaultColors { get { return _SetToDefaultColors; } }
        public static AutoUICommand SwitchColors { get { return _SwitchColors; } }
        /// <summary>
        /// This instance and the one behind Search are the two that the static constructor removes
        /// from Searcher.Items.
        /// </summary>
        public static AutoUICommand OrbMenu { get { return _OrbMenu; } }

        /// <summary>
        /// Of the properties in this group, SaveAs and Settings return name-based commands, while
        /// the rest return commands built around built-in WPF commands.
        /// </summary>
        public static AutoUICommand New { get { return _New; } }
        public static AutoUICommand Open { get { return _Open; } }
        public static AutoUICommand Save { get { return _Save; } }
        public static AutoUICommand SaveAs { get { return _SaveAs; } }
        public static AutoUICommand Print { get { return _Print; } }
        public static AutoUICommand PrintPreview { get { return _PrintPreview; } }
        public static AutoUICommand Settings { get { return _Settings; } }
        public static AutoUICommand Properties { get { return _Properties; } }

        public static AutoUICommand Tools { get { return _Tools; } }
        public static AutoUICommand Search { get { return _Search; } }
        public static AutoUICommand Cut { get { return _Cut; } }
        public static AutoUICommand Copy { get { return _Copy; } }
        public static AutoUICommand Paste { get { return _Paste; } }
        public static AutoUICommand Delete { get { return _Delete; } }
        public static AutoUICommand Undo { get { return _Undo; } }
        public static AutoUICommand Redo { get { return _Redo; } }
        public static AutoUICommand SelectAll { get { return _SelectAll; } }
        public static AutoUICommand SelectNone { get { return _SelectNone; } }
        public static AutoUICommand SelectInverse { get { return _SelectInverse; } }
        public static AutoUICommand Help { get { return _Help; } }
        /// <summary>
        /// About and Updates, like DeleteLayer, RenameLayer, Close and CloseAll below, return
        /// commands built through Make, so their help and icon paths were derived rather than
        /// written out.
        /// </summary>
        public static AutoUICommand About { get { return _About; } }
        public static AutoUICommand Updates { get { return _Updates; } }

        /// <summary>
        /// These view and zoom commands each carry two or three gestures, so one instance answers
        /// several keys or mouse actions.
        /// </summary>
        public static AutoUICommand FullScreen { get { return _FullScreen; } }
        public static AutoUICommand MenuBar { get { return _MenuBar; } }
        public static AutoUICommand ZoomIn { get { return _ZoomIn; } }
        public static AutoUICommand ZoomOut { get { return _ZoomOut; } }
        public static AutoUICommand ZoomNormal { get { return _ZoomNormal; } }

        /// <summary>
        /// These layer-creation commands are all name-based with a single keyboard gesture each.
        /// </summary>
        public static AutoUICommand NewRasterLayer { get { return _NewRasterLayer; } }
        public static AutoUICommand NewVectorLayer { get { return _NewVectorLayer; } }
        public static AutoUICommand NewShapeLayer { get { return _NewShapeLayer; } }
        public static AutoUICommand NewTextLayer { get { return _NewTextLayer; } }
        public static AutoUICommand NewGroupLayer { get { return _NewGroupLayer; } }

        /// <summary>
        /// Both commands were built by the Make overload that takes separate icon names, so their
        /// icon files do not match their command names.
        /// </summary>
        public static AutoUICommand DeleteLayer { get { return _DeleteLayer; } }
        public static AutoUICommand RenameLayer { get { return _RenameLayer; } }

        /// <summary>
        /// Close and CloseAll share F4 with Ctrl and differ only by Shift.
        /// </summary>
        public static AutoUICommand Close { get { return _Close; } }
        public static AutoUICommand CloseAll { get { return _CloseAll; } }
    }
}
