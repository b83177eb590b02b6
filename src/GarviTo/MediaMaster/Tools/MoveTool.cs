/*
 * Moves the focused layer and works on image, section, shape, text and video layers. Its
 * constructor creates a Move activation command bound to Alt+V. Each drag event shifts the layer's
 * TranslateT by the step between the tool's last and current mouse positions.
 */
using System.Windows;
using System.Windows.Input;
using GarviTo.MediaMaster.UI;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

namespace GarviTo.MediaMaster.Tools
{
    public class MoveTool : Tool
    {
        private static Cursor hoverCursor;

        static MoveTool()
        {
        }
        /// <summary>
        /// The field is static, so each new MoveTool overwrites the command stored by any earlier
        /// instance.
        /// </summary>
        static UI.ToolActivationCommand command;
        public MoveTool()
            : base()
        {
            command = new UI.ToolActivationCommand(this, "Move", "Does stuff, I hope.", "Help/Toolbar/Cut.xaml", "Icons/Large/Move.png", "Icons/Small/Move.png", new System.Windows.Input.KeyGesture(Key.V, ModifierKeys.Alt));
            ActivationCommand = command;
        }

        public override LayerType CompatableLayers
        {
            get
            {
                return LayerType.Image | LayerType.Section | LayerType.Shape | LayerType.Text | LayerType.Video;
            }
        }

        public override void MouseDrag(ToolMouseEventArgs p)
        {
            base.MouseDrag(p);
            // The step is the current mouse position minus the last one, added to both axes of the
            // focused layer's TranslateT on every drag event.
            Vector move = Point.Subtract(MouseCurrentP, MouseLastP);
            UICommands.FocusedLayer.TranslateT.X += move.X;
            UICommands.FocusedLayer.TranslateT.Y += move.Y;
        }

        public override Cursor MouseHover(ToolMouseEventArgs p)
        {
            return hoverCursor;
        }

        public override void MouseUp(ToolMouseEventArgs p)
        {
            base.MouseUp(p);
        }
    }
}
