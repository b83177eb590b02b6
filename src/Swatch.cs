using System;
using System.Windows.Media;

namespace GarviTo.MediaMaster
{
    /// <summary>
    /// A named brush kept in a palette
    /// </summary>
    public class Swatch
    {
        /// <summary>
        /// A list of swatches
        /// </summary>
        public class SwatchCollection : EventList<Swatch>
        {
        }

        private static readonly SwatchCollection swatches = new SwatchCollection();
        private static readonly SwatchCollection recentSwatches = new SwatchCollection();

        /// <summary>
        /// The palette shared by the whole program
        /// </summary>
        public static SwatchCollection Swatches
        {
            get { return swatches; }
        }

        /// <summary>
        /// The swatches picked lately, latest first
        /// </summary>
        public static SwatchCollection RecentSwatches
        {
            get { return recentSwatches; }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    if (NameChanged != null)
                        NameChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler NameChanged;

        public Brush Brush { get; set; }
    }
}
