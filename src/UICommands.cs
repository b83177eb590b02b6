using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GarviTo.MediaMaster.Tools;

namespace GarviTo.MediaMaster
{
    /// <summary>
    /// The state the whole program shares: colours, documents, selection, focus and the current
    /// tool. Each Changed event is raised with a null sender.
    /// </summary>
    public static class UICommands
    {
        private static readonly EventList<Document> allDocuments = new EventList<Document>();
        private static readonly EventList<Document> selectedDocuments = new EventList<Document>();
        private static readonly EventList<Layer> selectedLayers = new EventList<Layer>();

        /// <summary>
        /// Every open document
        /// </summary>
        public static EventList<Document> AllDocuments
        {
            get { return allDocuments; }
        }

        public static EventList<Document> SelectedDocuments
        {
            get { return selectedDocuments; }
        }

        public static EventList<Layer> SelectedLayers
        {
            get { return selectedLayers; }
        }

        #region Color1
        private static Brush _Color1;
        /// <summary>
        /// The first (fill) colour
        /// </summary>
        public static Brush Color1
        {
            get { return _Color1; }
            set
            {
                if (_Color1 != value)
                {
                    _Color1 = value;
                    Raise(Color1Changed);
                }
            }
        }
        public static event EventHandler Color1Changed;
        #endregion

        #region Color2
        private static Pen _Color2;
        /// <summary>
        /// The second (stroke) colour
        /// </summary>
        public static Pen Color2
        {
            get { return _Color2; }
            set
            {
                if (_Color2 != value)
                {
                    _Color2 = value;
                    Raise(Color2Changed);
                }
            }
        }
        public static event EventHandler Color2Changed;
        #endregion

        #region FocusedDocument
        private static Document _FocusedDocument;
        public static Document FocusedDocument
        {
            get { return _FocusedDocument; }
            set
            {
                if (_FocusedDocument != value)
                {
                    _FocusedDocument = value;
                    DropForeignFocusedLayer();
                    Raise(FocusedDocumentChanged);
                }
            }
        }
        public static event EventHandler FocusedDocumentChanged;

        /// <summary>
        /// A focused layer always belongs to the focused document. One that does not is dropped
        /// without an event, since FocusedLayerChanged handlers read its Parent.
        /// </summary>
        internal static void DropForeignFocusedLayer()
        {
            if (_FocusedLayer != null && _FocusedLayer.Parent != _FocusedDocument)
                _FocusedLayer = null;
        }
        #endregion

        #region FocusedLayer
        private static Layer _FocusedLayer;
        public static Layer FocusedLayer
        {
            get { return _FocusedLayer; }
            set
            {
                if (_FocusedLayer != value)
                {
                    _FocusedLayer = value;
                    Raise(FocusedLayerChanged);
                }
            }
        }
        public static event EventHandler FocusedLayerChanged;
        #endregion

        #region CurrentTool
        private static Tool _CurrentTool;
        /// <summary>
        /// The tool that gets the mouse events of the document windows
        /// </summary>
        public static Tool CurrentTool
        {
            get { return _CurrentTool; }
            set
            {
                if (_CurrentTool != value)
                {
                    _CurrentTool = value;
                    Raise(CurrentToolChanged);
                }
            }
        }
        public static event EventHandler CurrentToolChanged;
        #endregion

        /// <summary>
        /// The first frame of an image file, decoded at once. Throws when the file cannot be read
        /// or is no image.
        /// </summary>
        public static ImageSource GetPreview(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                BitmapDecoder decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                BitmapFrame frame = decoder.Frames[0];
                frame.Freeze();
                return frame;
            }
        }

        /// <summary>
        /// Keeps a selection list in step with an item's IsSelected: a selected item is added when
        /// absent, an unselected one leaves with every copy
        /// </summary>
        internal static void KeepSelection<T>(EventList<T> selection, T item, bool selected)
        {
            if (!selected)
                while (selection.Remove(item))
                {
                }
            else if (!selection.Contains(item))
                selection.Add(item);
        }

        private static void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(null, EventArgs.Empty);
        }
    }
}
