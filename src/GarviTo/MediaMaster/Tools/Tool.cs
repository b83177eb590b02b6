using System.Windows;
using System.Windows.Input;

namespace GarviTo.MediaMaster.Tools
{
    /// <summary>
    /// A tool that works on the focused layer with the mouse
    /// </summary>
    public abstract class Tool
    {
        /// <summary>
        /// The command that makes this tool the current one
        /// </summary>
        public ICommand ActivationCommand { get; protected set; }

        /// <summary>
        /// The kinds of layer the tool works on
        /// </summary>
        public virtual LayerType CompatableLayers
        {
            get { return LayerType.Image | LayerType.Section | LayerType.Shape | LayerType.Text | LayerType.Video; }
        }

        /// <summary>
        /// The mouse position of the event before the last one
        /// </summary>
        public Point MouseLastP { get; private set; }

        /// <summary>
        /// The mouse position of the last event
        /// </summary>
        public Point MouseCurrentP { get; private set; }

        /// <summary>
        /// A button was pressed: both positions start where it was pressed
        /// </summary>
        public virtual void MouseDown(ToolMouseEventArgs p)
        {
            MouseLastP = MouseCurrentP = p.MousePosition;
        }

        public virtual void MouseMove(ToolMouseEventArgs p)
        {
            Record(p);
        }

        /// <summary>
        /// The mouse moved with a button held
        /// </summary>
        public virtual void MouseDrag(ToolMouseEventArgs p)
        {
            Record(p);
        }

        public virtual void MouseUp(ToolMouseEventArgs p)
        {
            Record(p);
        }

        /// <summary>
        /// The cursor to show over the document; null for the default one
        /// </summary>
        public virtual Cursor MouseHover(ToolMouseEventArgs p)
        {
            return null;
        }

        private void Record(ToolMouseEventArgs p)
        {
            MouseLastP = MouseCurrentP;
            MouseCurrentP = p.MousePosition;
        }
    }
}
