using System;
using System.Windows;

namespace GarviTo.MediaMaster.Tools
{
    /// <summary>
    /// The mouse position and the keys held during a mouse event on a document
    /// </summary>
    public class ToolMouseEventArgs : EventArgs
    {
        public bool Alt { get; set; }
        public bool Control { get; set; }
        public bool Shift { get; set; }
        public bool Spacebar { get; set; }
        /// <summary>
        /// Relative to the document's picture
        /// </summary>
        public Point MousePosition { get; set; }
    }
}
