/*
 * Shows a swatch collection as 18-pixel rounded rectangles inside bordered cells in a wrap panel.
 * The panel copies the collection's add, remove and clear events, and grows or shrinks the
 * affected cell over 0.1 s. Each rectangle has a context menu to rename or remove its swatch. A
 * click released inside the rectangle raises SwatchPicked. Dragging a rectangle outside its bounds
 * starts a drag that carries the brush, the swatch and this collection. Dropping on a cell inserts
 * before or after it, depending on which half it lands on; dropping on empty panel area appends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace GarviTo.MediaMaster.UI
{
    public class SwatchesView : UserControl
    {
        public SwatchesView()
        {
            ScrollViewer s = new ScrollViewer();
            Content = s;
            // layoutPanel must exist before SubscribeLayout attaches its drag handlers.
            s.Content = layoutPanel = new WrapPanel();
            s.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

            SubscribeLayout();
        }

        private Panel layoutPanel;

        #region Swatches

        private Swatch.SwatchCollection _Swatches;

        public Swatch.SwatchCollection Swatches
        {
            get
            {
                return _Swatches;
            }
            set
            {
                // The old collection is unhooked first, so its later changes no longer touch this
                // panel.
                if (_Swatches != null)
                {
                    _Swatches.ItemAdded -= _Swatches_ItemAdded;
                    _Swatches.ItemRemoved -= _Swatches_ItemRemoved;
                    _Swatches.ItemsCleared -= _Swatches_ItemsCleared;
                }

                _Swatches = value;

                // The panel is rebuilt from scratch, and a null collection leaves it empty.
                layoutPanel.Children.Clear();

                if (_Swatches != null)
                {
                    foreach (var swatch in value)
                        layoutPanel.Children.Add(CreateElement(swatch));

                    _Swatches.ItemAdded += _Swatches_ItemAdded;
                    _Swatches.ItemRemoved += _Swatches_ItemRemoved;
                    _Swatches.ItemsCleared += _Swatches_ItemsCleared;
                }
            }
        }

        void _Swatches_ItemsCleared(object sender, EventArgs e)
        {
            layoutPanel.Children.Clear();
        }

        /// <summary>
        /// The element stays in the panel until the 0.1 s width animation ends, so for that time
        /// panel indexes are one ahead of collection indexes after the removed item; PanelIndex
        /// skips such elements.
        /// </summary>
        void _Swatches_ItemRemoved(object sender, EventList<Swatch>.ListEventArgs e)
        {
            // With only a To value of 0, the width animates from its current value down to zero.
            DoubleAnimation removeAni = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.1)));
            UIElement element = layoutPanel.Children[PanelIndex(e.Index)];
            // The cleared flags stop the leaving cell from taking drops or clicks, and mark it for
            // PanelIndex to skip.
            element.AllowDrop = false;
            element.IsHitTestVisible = false;
            removeAni.Completed += (s, ea) =>
            {
                // The cell is removed by reference, because its index may shift while the
                // animation runs.
                layoutPanel.Children.Remove(element);
            };

            element.BeginAnimation(FrameworkElement.WidthProperty, removeAni);
        }

        /// <summary>
        /// The panel index of the element at a collection index, counting only elements that are
        /// not shrinking away (those are no longer hit-test visible); past the end it is the
        /// panel's count.
        /// </summary>
        int PanelIndex(int index)
        {
            // Example: the children are A, B and C, with B shrinking, and the index is 1. A is
            // visible, so index goes from 1 to 0 without a match. B is skipped without touching
            // index. C matches 0, so the result is 2.
            int i = 0;
            for (; i < layoutPanel.Children.Count; i++)
                if (layoutPanel.Children[i].IsHitTestVisible && index-- == 0)
                    break;
            return i;
        }

        void _Swatches_ItemAdded(object sender, EventList<Swatch>.ListEventArgs e)
        {
            FrameworkElement element;

            // The new cell goes before the cell that now sits at that collection index, ahead of
            // any shrinking cells after it.
            layoutPanel.Children.Insert(PanelIndex(e.Index),  element = CreateElement(e.Item));

            element.BeginAnimation(FrameworkElement.WidthProperty, new DoubleAnimation(0, 18, new Duration(TimeSpan.FromSeconds(0.1))));
        }

        private FrameworkElement CreateElement(Swatch swatch)
        {
            // The transparent background makes the whole cell hit-testable for drag events. The
            // red border only becomes visible when the drag handlers give it thickness as an
            // insertion marker.
            Border ret = new Border()
            {
                AllowDrop = true,
                Width = 18,
                Height = 18,
                BorderBrush = Brushes.Red,
                Background = transparentBrush
            };

            Rectangle rect = new Rectangle();
            ret.Child = rect;
            rect.RadiusX = 2;
            rect.RadiusY = 2;
            rect.StrokeThickness = 2.0;

            rect.Margin = new Thickness(1);
            rect.ToolTip = swatch.Name;
            rect.Fill = swatch.Brush;
            // The swatch in Tag is how the drag, pick and drop handlers find the swatch behind a
            // rectangle.
            rect.Tag = swatch;

            var menu = rect.ContextMenu = new ContextMenu();

            #region Rename Swatch

            StackPanel renamePanel = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
            };

            renamePanel.Children.Add(new TextBlock()
            {
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                Text = "Name:",
                Margin = new Thickness(3)
            });

            var renameBox = new TextBox()
            {
                Text = swatch.Name,
                Tag = swatch
            };

            renamePanel.Children.Add(renameBox);
            menu.Items.Add(new MenuItem()
            {
                Header = renamePanel,
                Icon = new Image() { Source = AutoUICommand.GetImage("/Icons/Small/Rename.png") }
            });

            // Typing renames the swatch and updates the tooltip at once. The NameChanged handler
            // below carries renames made elsewhere back into the box.
            renameBox.TextChanged += (sender, e) =>
            {
                rect.ToolTip = swatch.Name = renameBox.Text;
            };

            swatch.NameChanged += (sender, e) =>
            {
                renameBox.Text = swatch.Name;
            };

            #endregion

            var rem = new MenuItem();
            rem.Icon = new Image() { Source = AutoUICommand.GetImage("/Icons/Small/Delete.png") };
            rem.Header = "Remove";
            rem.Click += (sender, e) =>
                {
                    Swatches.Remove(swatch);
                };

            menu.Items.Add(rem);

            ret.DragEnter += new DragEventHandler(border_DragEnter);
            // DragOver uses the same handler, so the marker moves as the pointer crosses between a
            // cell's halves.
            ret.DragOver += new DragEventHandler(border_DragEnter);
            ret.DragLeave += new DragEventHandler(border_DragLeave);
            ret.Drop += new DragEventHandler(border_Drop);

            rect.MouseLeftButtonDown += Child_MouseLeftButtonDown;
            rect.MouseLeftButtonUp += Child_MouseLeftButtonUp;
            rect.MouseMove += Child_MouseMove;

            return ret;
        }

        void border_Drop(object sender, DragEventArgs e)
        {
            // The insertion marker is cleared first, so it is gone whatever branch the drop takes.
            border_DragLeave(sender, e);

            Border targetBorder = sender as Border;
            DragDropData data = new DragDropData(e.Data);
            // A drop on the right half targets the slot after the cell. For example, the right
            // half of the cell at index 2 gives 3.
            int targetIndex = layoutPanel.Children.IndexOf(targetBorder)
            + (e.GetPosition(targetBorder).X > targetBorder.RenderSize.Width / 2 ? 1 : 0);

            if (data.ContainsGeneric<Swatch>())
            {
                Swatch swatch = data.GetData(typeof(Swatch)) as Swatch;
                // Dropping a swatch on its own cell changes nothing.
                if (((targetBorder.Child as FrameworkElement).Tag as Swatch) == swatch)
                    return;

                if (Swatches.Contains(swatch))
                {
                    // Removal shifts later items left, so a target after the swatch moves back by
                    // one. Example: in a b c d e, moving b onto d's right half gives 4 then 3, and
                    // the list becomes a c d b e.
                    if (Swatches.IndexOf(swatch) < targetIndex)
                        targetIndex--;
                    Swatches.Remove(swatch);
                }

                Swatches.Insert(targetIndex, swatch);
            }
            else if (data.ContainsBrush)
            {
                Brush brush = data.Brush;

                // A plain brush becomes a new swatch named by its ToString text.
                Swatch s = new Swatch()
                {
                    Name = brush.ToString(),
                    Brush = brush
                };

                Swatches.Insert(targetIndex, s);
            }
            else
                e.Effects = DragDropEffects.None;
        }

        void border_DragLeave(object sender, DragEventArgs e)
        {
            Border targetBorder = sender as Border;
            targetBorder.BorderThickness = new Thickness();

            // The neighbours are cleared too, because DragEnter may have drawn half of the marker
            // on them. The casts rely on every child being a Border from CreateElement.
            if (layoutPanel.Children.IndexOf(targetBorder) < layoutPanel.Children.Count - 1)
                (layoutPanel.Children[layoutPanel.Children.IndexOf(targetBorder) + 1] as Border).BorderThickness = new Thickness();
            if (layoutPanel.Children.IndexOf(targetBorder) > 0)
                (layoutPanel.Children[layoutPanel.Children.IndexOf(targetBorder) - 1] as Border).BorderThickness = new Thickness();
        }

        void border_DragEnter(object sender, DragEventArgs e)
        {
            Border targetBorder = sender as Border;
            if (e.GetPosition(targetBorder).X > targetBorder.RenderSize.Width / 2)
            {
                // On the right half, the marker is a line on this cell's right edge and the next
                // cell's left edge. The previous cell's line is cleared in case the pointer came
                // from the left half.
                targetBorder.BorderThickness = new Thickness(0, 0, 1, 0);

                if (layoutPanel.Children.IndexOf(targetBorder) < layoutPanel.Children.Count - 1)
                    (layoutPanel.Children[layoutPanel.Children.IndexOf(targetBorder) + 1] as Border).BorderThickness = new Thickness(1, 0, 0, 0);
                if (layoutPanel.Children.IndexOf(targetBorder) > 0)
                    (layoutPanel.Children[layoutPanel.Children.IndexOf(targetBorder) - 1] as Border).BorderThickness = new Thickness(0);
            }
            else
            {
                // On the left half, the line is mirrored: this cell's left edge and the previous
                // cell's right edge, with the next cell cleared.
                targetBorder.BorderThickness = new Thickness(1, 0, 0, 0);

                if (layoutPanel.Children.IndexOf(targetBorder) > 0)
                    (layoutPanel.Children[layoutPanel.Children.IndexOf(targetBorder) - 1] as Border).BorderThickness = new Thickness(0, 0, 1, 0);
                if (layoutPanel.Children.IndexOf(targetBorder) < layoutPanel.Children.Count - 1)
                    (layoutPanel.Children[layoutPanel.Children.IndexOf(targetBorder) + 1] as Border).BorderThickness = new Thickness(0);
            }
        }

        void Child_MouseMove(object sender, MouseEventArgs e)
        {
            Rectangle rect = sender as Rectangle;

            // A pointer outside the rectangle only reaches this handler while the mouse is
            // captured from the button press, so a drag starts only after a press followed by
            // leaving the rectangle.
            if (new Rect(rect.RenderSize).Contains(e.GetPosition(rect)) == false)
            {
                LinearGradientBrush highlightBrush = new LinearGradientBrush();
                highlightBrush.GradientStops.Add(new GradientStop(Colors.LightBlue, 0));
                highlightBrush.GradientStops.Add(new GradientStop(Colors.Blue, 0.5));
                highlightBrush.GradientStops.Add(new GradientStop(Colors.LightBlue, 1));

                rect.Stroke = highlightBrush;

                DragDropData data = new DragDropData();

                Swatch swatch = rect.Tag as Swatch;

                data.Brush = swatch.Brush;
                data.SetData(typeof(Swatch), swatch);
                // The source collection travels with the data, so a panel drop can take the swatch
                // out of where it came from.
                data.SetData(Swatches);

                // DoDragDrop does not return until the drag ends, so the highlight stroke stays
                // for the whole drag and is cleared afterwards.
                DragDrop.DoDragDrop(rect, data, DragDropEffects.All);
                rect.Stroke = null;
            }
        }

        void Child_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Rectangle rect = sender as Rectangle;
            if (rect.IsMouseCaptured)
            {
                rect.ReleaseMouseCapture();
                // SwatchPicked fires only when this rectangle holds the capture and the button is
                // released inside it. Releasing outside cancels the pick.
                if (new Rect(rect.RenderSize).Contains(e.GetPosition(rect)))
                    if (SwatchPicked != null)
                        SwatchPicked(this, rect.Tag as Swatch);
            }
        }

        public event SwatchPickedEventHandler SwatchPicked;

        void Child_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as IInputElement).CaptureMouse();
        }

        #endregion

        #region Layout

        void SubscribeLayout()
        {
            // The transparent background lets empty areas of the panel receive drag events. This
            // runs again for the new panel after ConvertToStackPanel.
            layoutPanel.AllowDrop = true;
            layoutPanel.Background = transparentBrush;
            layoutPanel.DragEnter += layoutPanel_DragEnter;
            layoutPanel.DragOver += layoutPanel_DragEnter;
            layoutPanel.DragLeave += layoutPanel_DragLeave;
            layoutPanel.Drop += layoutPanel_Drop;
        }

        void layoutPanel_Drop(object sender, DragEventArgs e)
        {
            layoutPanel_DragLeave(sender, e);

            // Drops on a cell also reach the panel handler. This check leaves those drops to
            // border_Drop, so they are not also appended here.
            if (IsDragDirectlyOver(e) == false)
                return;

            DragDropData data = new DragDropData(e.Data);
            Swatch.SwatchCollection collection;

            if (data.ContainsGeneric<Swatch.SwatchCollection>())
                collection = data.GetData<Swatch.SwatchCollection>();
            else
                collection = null;

            if (data.ContainsGeneric<Swatch>())
            {
                Swatch swatch = data.GetData(typeof(Swatch)) as Swatch;

                // The swatch is taken out of its source collection first. When the source is this
                // same collection, the drop moves the swatch to the end.
                if (collection != null && collection.Contains(swatch))
                    collection.Remove(swatch);

                Swatches.Add(swatch);
            }
            else if (data.ContainsBrush)
            {
                Brush brush = data.Brush;

                Swatch s = new Swatch()
                {
                    Name = brush.ToString(),
                    Brush = brush
                };

                Swatches.Add(s);
            }
            else
                e.Effects = DragDropEffects.None;
        }

        void layoutPanel_DragLeave(object sender, DragEventArgs e)
        {
            layoutPanel.Background = transparentBrush;
        }

        void layoutPanel_DragEnter(object sender, DragEventArgs e)
        {
            // The panel turns blue only while the pointer is over empty space, not over a cell.
            layoutPanel.Background = IsDragDirectlyOver(e) ? Brushes.Blue : transparentBrush;
        }

        bool IsDragDirectlyOver(DragEventArgs e)
        {
            // Each child is tested in its own coordinates against its rendered size. A hit on any
            // child means the pointer is not over empty panel space.
            foreach (UIElement element in layoutPanel.Children)
                if (new Rect(element.RenderSize).Contains(e.GetPosition(element)))
                    return false;

            return true;
        }

        #endregion

        static SolidColorBrush transparentBrush = Brushes.Transparent;

        public void ConvertToStackPanel()
        {
            // A second call does nothing.
            if (layoutPanel is StackPanel)
                return;

            Panel backup = layoutPanel;
            layoutPanel = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
                Height = 20//Height of 1
            };

            // The cells are copied out and the old panel is cleared before they are re-added,
            // because an element can have only one parent panel.
            List<UIElement> elements = backup.Children.Cast<UIElement>().ToList();
            backup.Children.Clear();

            foreach (UIElement element in elements)
                layoutPanel.Children.Add(element);

            // The stack panel replaces the scroll viewer as Content. From here on, the view has a
            // single fixed-height row.
            Content = layoutPanel;

            SubscribeLayout();
        }
    }
}
