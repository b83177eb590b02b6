using System;

namespace GarviTo.MediaMaster
{
    /// <summary>
    /// A document made from the new document dialog's choices
    /// </summary>
    public class StandardDocument : Document
    {
        public StandardDocument(NewDocumentInfo info)
            : base(info.Name, ToPixels(info.Width, info.DpiWidth), ToPixels(info.Height, info.DpiHeight))
        {
        }

        /// <summary>
        /// A picture is a whole number of pixels
        /// </summary>
        private static double ToPixels(Measurment length, double dpi)
        {
            return Math.Round(length.ToPixels(dpi));
        }
    }
}
