/*
 * Hosts one Document in an MDI child window and connects the window, its commands and mouse input
 * to it. The Document setter moves event subscriptions from the old document to the new one, shows
 * the document's Grid as the window content, and sends mouse input on that grid to
 * UICommands.CurrentTool with the keyboard state packed by GetToolArgs. Minimizing and restoring
 * are kept in step both ways between WindowState and Document.IsVisible. Save writes to Filename,
 * or routes to Save As when there is none. Closing saves when a filename is set and then disposes
 * the document. The handlers use Document without a null check, so it must be assigned before the
 * window is resized, minimized or closed.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using GarviTo.MDIHosting;
using System.Windows.Input;
using GarviTo.MediaMaster.Tools;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// UI code for a document window
    /// </summary>
    public class DocumentWindow : MDIChild
    {
        public DocumentWindow()
        {
            // A window resize is pushed into the document as Document.WindowSize.
            SizeChanged += new SizeChangedEventHandler(DocumentWindow_SizeChanged);
            Closed += new RoutedEventHandler(DocumentWindow_Closed);
            WindowStateChanged += new RoutedEventHandler(DocumentWindow_WindowStateChanged);
            // Both bindings use AlwaysCanExecute, so Save and Close are always enabled.
            MakeBinding(ApplicationCommands.Save).Executed += Save_Executed;
            MakeBinding(ApplicationCommands.Close).Executed += Close_Executed;
        }

        void DocumentWindow_WindowStateChanged(object sender, RoutedEventArgs e)
        {
            // Only Minimized hides the document; Normal and Maximized both make it visible.
            Document.IsVisible = WindowState != WindowState.Minimized;
        }

        void DocumentWindow_Closed(object sender, RoutedEventArgs e)
        {
            // A window that never got a filename closes without saving. The document is disposed
            // in either case, after any save.
            if (!string.IsNullOrEmpty(Filename))
                Save();
            Document.Dispose();
        }

        public string Filename
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
            }
        }
        private string filename;

        #region Keyboard & Mouse Commands

        /// <summary>
        /// A window with no filename yet goes through Save As.
        /// </summary>
        void Save_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // SaveAs is raised with this window as its target, so whichever binding handles SaveAs
            // on the route must supply the path.
            if (string.IsNullOrEmpty(Filename))
                ApplicationCommands.SaveAs.Execute(null, this);
            else
                Save();
        }

        private void Save()
        {
            Save(Filename);
        }

        private void Save(string path)
        {
            Document.Save(path);
        }

        void Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Passes no Executed handler. The caller attaches one to the returned binding, as the
        /// constructor does.
        /// </summary>
        private CommandBinding MakeBinding(ICommand command)
        {
            return MakeBinding(command, null);
        }

        private CommandBinding MakeBinding(ICommand command, ExecutedRoutedEventHandler executed)
        {
            return MakeBinding(command, executed, AlwaysCanExecute);
        }

        /// <summary>
        /// A null executed or canExecute handler leaves that event unattached. The binding is added
        /// to this window's CommandBindings, so it only catches commands routed through this
        /// window.
        /// </summary>
        private CommandBinding MakeBinding
            (ICommand command, ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute)
        {
            CommandBinding binding = new CommandBinding();
            binding.Command = command;
            if (executed != null)
                binding.Executed += executed;
            if (canExecute != null)
                binding.CanExecute += canExecute;
            CommandBindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// Used as the CanExecute handler for every binding made through the two shorter
        /// MakeBinding overloads.
        /// </summary>
        void AlwaysCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        #endregion

        private void DocumentWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Dispatcher.Invoke runs the delegate synchronously on the window's dispatcher thread
            // before the handler returns.
            this.Dispatcher.Invoke(new Action(
                () =>
                {
                    Document.WindowSize = Size;
                }
            ));
        }
        #region Document
        /// <summary>
        /// The image being displayed
        /// </summary>
        public Document Document
        {
            get
            {
                return _Document;
            }
            set
            {
                // Detaching from the outgoing document stops it from updating this window's header
                // or state, or from driving tools, after it has been replaced.
                if (_Document != null)
                {
                    _Document.IsVisibleChanged -= _Document_IsVisibleChanged;
                    _Document.NameChanged -= _Document_NameChanged;

                    _Document.IsVisibleChanged -= _Document_IsVisibleChanged;
                    _Document.PanChanged -= _Document_PanChanged;
                    _Document.WindowSizeChanged -= _Document_WindowSizeChanged;
                    _Document.ZoomChanged -= _Document_ZoomChanged;
                    _Document.Children.Changed -= Children_UIChanged;
                    _Document.Grid.MouseDown -= Grid_MouseDown;
                    _Document.Grid.MouseEnter -= Grid_MouseEnter;
                    _Document.Grid.MouseMove -= Grid_MouseMove;
                    _Document.Grid.MouseUp -= Grid_MouseUp;
                }

                _Document = value;

                if (_Document != null)
                {
                    _Document.IsVisibleChanged += _Document_IsVisibleChanged;
                    _Document.NameChanged += _Document_NameChanged;
                    // Called once directly so the header shows the new document's name
                    // immediately, not only after its next rename.
                    _Document_NameChanged(_Document, EventArgs.Empty);

                    _Document.IsVisibleChanged += _Document_IsVisibleChanged;
                    _Document.PanChanged += _Document_PanChanged;
                    _Document.WindowSizeChanged += _Document_WindowSizeChanged;
                    _Document.ZoomChanged += _Document_ZoomChanged;
                    _Document.Children.Changed += Children_UIChanged;

                    //Main Grid
                    Content = _Document.Grid;
                        
                    //Transparent Background for Clicking
                    _Document.Grid.Background = Application.Current.FindResource("transparency") as Brush;

                    // Grid mouse handlers are removed with the other handlers when the document is
                    // replaced.
                    _Document.Grid.MouseDown += Grid_MouseDown;
                    _Document.Grid.MouseEnter += Grid_MouseEnter;
                    _Document.Grid.MouseMove += Grid_MouseMove;
                    _Document.Grid.MouseUp += Grid_MouseUp;
                }
            }
        }
        private Document _Document;
        #endregion
        #region Mouse Events

        /// <summary>
        /// The cursor is refreshed from the tool's MouseHover before MouseUp is delivered. The same
        /// order is used for down and move events.
        /// </summary>
        void Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ToolMouseEventArgs args = GetToolArgs(e);
            if (UICommands.CurrentTool != null)
            {
                (Content as Grid).Cursor = UICommands.CurrentTool.MouseHover(args);
                UICommands.CurrentTool.MouseUp(args);
            }
        }

        void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            ToolMouseEventArgs args = GetToolArgs(e);
            if (UICommands.CurrentTool != null)
            {
                (Content as Grid).Cursor = UICommands.CurrentTool.MouseHover(args);
                // The event counts as a drag only while the grid or one of its descendants holds
                // mouse capture. Otherwise it counts as a plain move.
                if (_Document.Grid.IsMouseCaptureWithin)
                    UICommands.CurrentTool.MouseDrag(args);
                else
                    UICommands.CurrentTool.MouseMove(args);
            }
        }

        /// <summary>
        /// Modifier flags are read from the global Keyboard state at the moment of the event;
        /// Ctrl+Shift held gives Control and Shift true and Alt false. The position is relative to
        /// the content grid, not the window.
        /// </summary>
        public ToolMouseEventArgs GetToolArgs(MouseEventArgs e)
        {
            return new ToolMouseEventArgs
            {
                Alt = (Keyboard.Modifiers & ModifierKeys.Alt) != 0,
                Control = (Keyboard.Modifiers & ModifierKeys.Control) != 0,
                Shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0,
                Spacebar = Keyboard.IsKeyDown(Key.Space),
                MousePosition = e.GetPosition(Content as IInputElement)
            };
        }

        void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            if (UICommands.CurrentTool != null)
                (Content as Grid).Cursor = UICommands.CurrentTool.MouseHover(GetToolArgs(e));
        }

        void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ToolMouseEventArgs args = GetToolArgs(e);
            if (UICommands.CurrentTool != null)
            {
                (Content as Grid).Cursor = UICommands.CurrentTool.MouseHover(args);
                UICommands.CurrentTool.MouseDown(args);
            }
        }

        #endregion

        void _Document_ZoomChanged(object sender, EventArgs e)
        {
        }

        void _Document_WindowSizeChanged(object sender, EventArgs e)
        {
        }

        void _Document_PanChanged(object sender, EventArgs e)
        {
        }

        void Children_UIChanged(object sender, EventArgs e)
        {
        }

        void Zoom_FakeChangedUI(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the document's size back onto the window, the reverse of
        /// DocumentWindow_SizeChanged.
        /// </summary>
        void WindowSize_FakeChangedUI(object sender, EventArgs e)
        {
            Size = Document.WindowSize;
        }

        void PictureRender_FakeChangedUI(object sender, EventArgs e)
        {
        }

        void Pan_FakeChangedUI(object sender, EventArgs e)
        {
        }

        void CurrentSize_FakeChangedUI(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Updates the filename when the name is changed
        /// </summary>
        void _Document_NameChanged(object sender, EventArgs e)
        {
            // The MDI header shows the document's Name.
            Header = Document.Name;
        }

        private void _Document_IsVisibleChanged(object sender, EventArgs e)
        {
            // Becoming visible always restores to Normal, even if the window was maximized before
            // it was minimized.
            if(Document.IsVisible)
                WindowState = WindowState.Normal;
            else
                WindowState = WindowState.Minimized;
        }
    }
}
