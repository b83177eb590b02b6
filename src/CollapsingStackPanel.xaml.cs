/*
 * Horizontal stack panel that, whenever its render size changes, shows all its children again and
 * then hides the widest of them one at a time until their combined width fits.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarviTo.MediaMaster.UI
{
    public class CollapsingStackPanel : StackPanel
    {
        public CollapsingStackPanel()
            : base()
        {
            Orientation = Orientation.Horizontal;
        }

        public static readonly DependencyProperty GroupProperty =
            DependencyProperty.RegisterAttached("Group", typeof(int), typeof(CollapsingStackPanel));

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            double width = 0;
            Size baseSize = RenderSize;

            foreach(UIElement child in Children)
            {
                // A child collapsed by an earlier, narrower size is shown again; it keeps the
                // RenderSize from when it was last arranged.
                child.Visibility = Visibility.Visible;
                // Each child is measured against an equal share of the width, but the sum uses
                // RenderSize, the size from the last arrange.
                child.Measure(new Size(baseSize.Width/Children.Count, baseSize.Height));
                width += child.RenderSize.Width;
            }

            // E.g. width 300 with children of 120, 100 and 90 (310): the 120 one is collapsed,
            // leaving 190, and the loop stops; if no visible child is left, the break ends it.
            while (width > baseSize.Width)
            {
                UIElement largest = null;

                foreach(UIElement child in Children)
                {
                    if (child.Visibility != Visibility.Collapsed && (largest == null || child.RenderSize.Width > largest.RenderSize.Width))
                        largest = child;
                }

                if(largest != null)
                {
                    // The width is taken first, since a collapsed element reports a zero RenderSize.
                    width -= largest.RenderSize.Width;
                    largest.Visibility = Visibility.Collapsed;
                }
                else
                {
                    break;
                }
            }
        }
    }
}
