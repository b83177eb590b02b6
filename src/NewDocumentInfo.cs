using System;

namespace GarviTo.MediaMaster
{
    /// <summary>
    /// What a new document is made from: its name, its size and its resolution
    /// </summary>
    public class NewDocumentInfo
    {
        public string Name { get; set; }
        public Measurment Width { get; set; }
        public Measurment Height { get; set; }
        /// <summary>
        /// Dots per inch across
        /// </summary>
        public double DpiWidth { get; set; }
        /// <summary>
        /// Dots per inch down
        /// </summary>
        public double DpiHeight { get; set; }
    }

    /// <summary>
    /// A length in some unit
    /// </summary>
    public class Measurment
    {
        public double Amount { get; set; }
        public Unit Unit { get; set; }

        /// <summary>
        /// The length in pixels at the given resolution (dots per inch)
        /// </summary>
        public double ToPixels(double dpi)
        {
            switch (Unit)
            {
                case Unit.Pixel:
                    return Amount;
                case Unit.Inch:
                    return Amount * dpi;
                case Unit.Centimeter:
                    return Amount / 2.54 * dpi;
                default:
                    throw new InvalidOperationException("Unknown unit: " + Unit);
            }
        }
    }

    /// <summary>
    /// Units of length, in the order the new document dialog lists them
    /// </summary>
    public enum Unit
    {
        Pixel,
        Inch,
        Centimeter
    }

    [Flags]
    public enum LayerType
    {
        Image = 1,
        Section = 2,
        Shape = 4,
        Text = 8,
        Video = 16
    }
}
