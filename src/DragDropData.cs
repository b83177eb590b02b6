using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Wraps an IDataObject (DataObject itself is sealed) and adds typed access to the brushes,
    /// colors, pens, files and images that are dragged or copied. Every IDataObject member is
    /// forwarded to the wrapped object.
    /// </summary>
    public class DragDropData : IDataObject
    {
        private readonly IDataObject data;

        /// <summary>
        /// Wraps a new, empty DataObject.
        /// </summary>
        public DragDropData()
            : this(new DataObject())
        {
        }

        public DragDropData(IDataObject data)
        {
            this.data = data;
        }

        /// <summary>
        /// The current contents of the clipboard.
        /// </summary>
        public static DragDropData Clipboard
        {
            get { return new DragDropData(System.Windows.Clipboard.GetDataObject()); }
        }

        private static Dictionary<string, Color> _NamedColors;
        /// <summary>
        /// Every property of Colors, by name.
        /// </summary>
        public static Dictionary<string, Color> NamedColors
        {
            get
            {
                if (_NamedColors == null)
                {
                    Dictionary<string, Color> colors = new Dictionary<string, Color>();
                    foreach (PropertyInfo property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
                        if (property.PropertyType == typeof(Color))
                            colors[property.Name] = (Color)property.GetValue(null, null);
                    _NamedColors = colors;
                }
                return _NamedColors;
            }
        }

        /// <summary>
        /// True when a Brush is stored, or a Color (read back as a SolidColorBrush).
        /// </summary>
        public bool ContainsBrush
        {
            get { return data.GetDataPresent(typeof(Brush)) || data.GetDataPresent(typeof(Color)); }
        }

        /// <summary>
        /// Stored under the Brush type. When only a Color is stored, reads a SolidColorBrush of it.
        /// </summary>
        public Brush Brush
        {
            get
            {
                if (data.GetDataPresent(typeof(Brush)))
                    return data.GetData(typeof(Brush)) as Brush;
                if (data.GetDataPresent(typeof(Color)))
                    return new SolidColorBrush((Color)data.GetData(typeof(Color)));
                return null;
            }
            set { data.SetData(typeof(Brush), value); }
        }

        /// <summary>
        /// True when a Color is stored, or a SolidColorBrush (whose color is read back).
        /// </summary>
        public bool ContainsColor
        {
            get { return data.GetDataPresent(typeof(Color)) || data.GetData(typeof(Brush)) is SolidColorBrush; }
        }

        /// <summary>
        /// Stored under the Color type. When only a SolidColorBrush is stored, reads its color;
        /// with neither, reads the default (transparent black).
        /// </summary>
        public Color Color
        {
            get
            {
                if (data.GetDataPresent(typeof(Color)))
                    return (Color)data.GetData(typeof(Color));
                SolidColorBrush brush = data.GetData(typeof(Brush)) as SolidColorBrush;
                if (brush != null)
                    return brush.Color;
                return default(Color);
            }
            set { data.SetData(typeof(Color), value); }
        }

        public bool ContainsPen
        {
            get { return data.GetDataPresent(typeof(Pen)); }
        }

        public bool ContainsFiles
        {
            get { return data.GetDataPresent(DataFormats.FileDrop); }
        }

        public bool ContainsImage
        {
            get { return data.GetDataPresent(DataFormats.Bitmap); }
        }

        /// <summary>
        /// The bitmap stored (DataFormats.Bitmap), or null.
        /// </summary>
        public BitmapSource Image
        {
            get { return data.GetData(DataFormats.Bitmap) as BitmapSource; }
        }

        /// <summary>
        /// True when data is stored under the type T.
        /// </summary>
        public bool ContainsGeneric<T>()
        {
            return data.GetDataPresent(typeof(T));
        }

        /// <summary>
        /// The data stored under the type T, or default(T) when there is none of that type.
        /// </summary>
        public T GetData<T>()
        {
            object value = data.GetData(typeof(T));
            return value is T ? (T)value : default(T);
        }

        #region IDataObject

        public object GetData(string format)
        {
            return data.GetData(format);
        }

        public object GetData(Type format)
        {
            return data.GetData(format);
        }

        public object GetData(string format, bool autoConvert)
        {
            return data.GetData(format, autoConvert);
        }

        public bool GetDataPresent(string format)
        {
            return data.GetDataPresent(format);
        }

        public bool GetDataPresent(Type format)
        {
            return data.GetDataPresent(format);
        }

        public bool GetDataPresent(string format, bool autoConvert)
        {
            return data.GetDataPresent(format, autoConvert);
        }

        public string[] GetFormats()
        {
            return data.GetFormats();
        }

        public string[] GetFormats(bool autoConvert)
        {
            return data.GetFormats(autoConvert);
        }

        public void SetData(object data)
        {
            this.data.SetData(data);
        }

        public void SetData(string format, object data)
        {
            this.data.SetData(format, data);
        }

        public void SetData(Type format, object data)
        {
            this.data.SetData(format, data);
        }

        public void SetData(string format, object data, bool autoConvert)
        {
            this.data.SetData(format, data, autoConvert);
        }

        #endregion
    }
}
