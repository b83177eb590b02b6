using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GarviTo.MediaMaster.UI;

namespace GarviTo.MediaMaster
{
    /// <summary>
    /// A picture made of layers
    /// </summary>
    public class Document : ILayersWindowItem, ISearchResult, IDisposable
    {
        private readonly Grid grid;
        private readonly EventList<Layer> children = new EventList<Layer>();

        /// <summary>
        /// A document of the given name and size in pixels. It is searchable from the start, so
        /// it is named before it joins the searched items.
        /// </summary>
        protected Document(string name, double width, double height)
        {
            this.name = name;
            grid = new Grid() { ClipToBounds = true, Width = width, Height = height };
            // Holding the mouse while a button is down lets the document window tell a drag from a
            // move.
            grid.MouseDown += grid_MouseDown;
            grid.MouseUp += grid_MouseUp;

            // A replaced layer leaves and the new one comes in, so the grid and the layers'
            // parents follow each change.
            children.AddAndRemoveOnSet = true;
            children.ItemAdded += children_ItemAdded;
            children.ItemRemoved += children_ItemRemoved;
            children.ItemsCleared += children_ItemsCleared;

            Searcher.Items.Add(this);
        }

        /// <summary>
        /// The picture: the elements of the layers in the order of <see cref="Children"/>
        /// </summary>
        public Grid Grid
        {
            get { return grid; }
        }

        /// <summary>
        /// The layers, bottom first
        /// </summary>
        public EventList<Layer> Children
        {
            get { return children; }
        }

        void grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            grid.CaptureMouse();
        }

        void grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released && e.MiddleButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Released)
                grid.ReleaseMouseCapture();
        }

        void children_ItemAdded(object sender, EventList<Layer>.ListEventArgs e)
        {
            e.Item.Parent = this;
            grid.Children.Insert(e.Index, e.Item.Element);
            Searcher.Items.Add(e.Item);
            if (SubItemAdded != null)
                SubItemAdded(this, new EventList<ILayersWindowItem>.ListEventArgs(e.Item, e.Index));
        }

        void children_ItemRemoved(object sender, EventList<Layer>.ListEventArgs e)
        {
            grid.Children.Remove(e.Item.Element);
            if (e.Item.Parent == this)
                e.Item.Parent = null;
            Searcher.Items.Remove(e.Item);
            // Dropping the focused layer is announced, so the effects editor lets it go.
            if (UICommands.FocusedLayer == e.Item)
                UICommands.FocusedLayer = null;
            if (SubItemRemoved != null)
                SubItemRemoved(this, new EventList<ILayersWindowItem>.ListEventArgs(e.Item, e.Index));
        }

        void children_ItemsCleared(object sender, EventArgs e)
        {
            grid.Children.Clear();
            if (SubItemsClear != null)
                SubItemsClear(this, EventArgs.Empty);
        }

        #region Name
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    if (element != null)
                        element.Content = value;
                    if (NameChanged != null)
                        NameChanged(this, EventArgs.Empty);
                    if (SearchTermsChanged != null)
                        SearchTermsChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler NameChanged;
        #endregion

        #region WindowSize
        private Size windowSize;
        /// <summary>
        /// The size of the window showing the document
        /// </summary>
        public Size WindowSize
        {
            get { return windowSize; }
            set
            {
                if (windowSize != value)
                {
                    windowSize = value;
                    if (WindowSizeChanged != null)
                        WindowSizeChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler WindowSizeChanged;
        #endregion

        public event EventHandler PanChanged;

        #region Zoom
        private double zoom = 1;
        /// <summary>
        /// How many times its size the picture is shown. The grid is scaled for display only, so
        /// the layers and a saved file keep the picture's own size.
        /// </summary>
        public double Zoom
        {
            get { return zoom; }
            set
            {
                if (zoom != value)
                {
                    zoom = value;
                    grid.LayoutTransform = new ScaleTransform(value, value);
                    if (ZoomChanged != null)
                        ZoomChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler ZoomChanged;
        #endregion

        #region ILayersWindowItem
        private bool isVisible = true;
        /// <summary>
        /// False while the document's window is minimised
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    if (IsVisibleChanged != null)
                        IsVisibleChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler IsVisibleChanged;

        private bool isSelected;
        /// <summary>
        /// Kept in step with <see cref="UICommands.SelectedDocuments"/>
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    UICommands.KeepSelection(UICommands.SelectedDocuments, this, value);
                    if (IsSelectedChanged != null)
                        IsSelectedChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler IsSelectedChanged;

        public bool CanRename
        {
            get { return true; }
        }

        public event EventList<ILayersWindowItem>.ListEventHandler SubItemAdded;
        public event EventList<ILayersWindowItem>.ListEventHandler SubItemRemoved;
        public event EventList<ILayersWindowItem>.ListEventHandler SubItemSet;
        public event EventHandler SubItemsClear;
        #endregion

        #region ISearchResult
        public IEnumerable<string> SearchTerms
        {
            get { return new string[] { Name }; }
        }
        public event EventHandler SearchTermsChanged;

        private Button element;
        /// <summary>
        /// A button with the document's name that focuses the document
        /// </summary>
        public UIElement Element
        {
            get
            {
                if (element == null)
                {
                    element = new Button() { Content = Name };
                    element.Click += (sender, e) => UICommands.FocusedDocument = this;
                }
                return element;
            }
        }
        #endregion

        /// <summary>
        /// Writes the picture to a PNG file. Without a path nothing is written.
        /// </summary>
        public void Save(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;

            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)Math.Ceiling(grid.Width), (int)Math.Ceiling(grid.Height), 96, 96, PixelFormats.Pbgra32);
            // The layers are drawn one by one, at their places in the grid, so the checkerboard
            // background that shows transparency is left out of the file.
            foreach (UIElement layerElement in grid.Children)
                bitmap.Render(layerElement);

            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (FileStream stream = File.Create(path))
                encoder.Save(stream);
        }

        /// <summary>
        /// Takes the document out of the program's lists and focus
        /// </summary>
        public void Dispose()
        {
            UICommands.AllDocuments.Remove(this);
            UICommands.KeepSelection(UICommands.SelectedDocuments, this, false);
            Searcher.Items.Remove(this);
            foreach (Layer layer in children)
                Searcher.Items.Remove(layer);
            if (UICommands.FocusedDocument == this)
                UICommands.FocusedDocument = null;
        }
    }
}
