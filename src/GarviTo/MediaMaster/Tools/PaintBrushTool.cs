/*
 * A brush tool that, on mouse down, lays a transparent ink canvas drawing red 100-wide strokes
 * over the focused raster layer's inner grid, and on mouse up stops the canvas taking input and
 * drops its reference.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarviTo.MediaMaster.UI;
namespace GarviTo.MediaMaster.Tools
{
    public abstract class PaintBrushTool : BrushTool
	{
		public PaintBrushTool() { }
		private InkCanvas canvas;
		public override void MouseDown(ToolMouseEventArgs p) {
			base.MouseDown(p);
			// The cast throws if the focused layer is not a RasterLayer.
			RasterLayer layer = (RasterLayer)UICommands.FocusedLayer;
			canvas = new InkCanvas(){Background = Brushes.Transparent, DefaultDrawingAttributes = new System.Windows.Ink.DrawingAttributes() {
				Color = Colors.Red,
				Width = 100
			}};
			layer.InnerGrid.Children.Add(canvas);
		}
		public override void MouseUp(ToolMouseEventArgs p) {
			base.MouseUp(p);
			canvas.IsHitTestVisible = false;
			canvas = null;
		}
	}
}
