/*
 * Edits a gradient's stops as triangle markers along a strip, and each marker's Tag holds its
 * stop. Dragging a marker moves its offset, and dragging it well outside the control removes the
 * stop and carries its colour away. A colour dropped on a marker recolours it, a colour dropped on
 * the strip adds a stop, and a gradient brush replaces the whole collection. Previews raise
 * PreviewGradientChanged or PreviewCanceled, and commits raise GradientChanged. The fields
 * draggingStop, previousStops and codeChanged hold the state of a drag in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Media3D;
using System.Windows.Media.Effects;
using System.IO;
using Path = System.Windows.Shapes.Path;

namespace GarviTo.MediaMaster.UI
{
	/// <summary>
	/// Interaction logic for GradientEditor.xaml
	/// </summary>
	public partial class GradientEditor : UserControl
	{
		/// <summary>
		/// This is how many pixels the pointer may stray past each edge before a marker drag
		/// becomes a drag-out.
		/// </summary>
		const int dragMargin = 30;

		public GradientEditor()
		{
			InitializeComponent();
			this.GradientStops.Changed += new EventHandler(this.GradientStops_Changed);
			// Each Add fires Changed, so both default stops already have markers when the
			// constructor ends.
			this.GradientStops.Add(new GradientStop(Colors.White, 0.0));
			this.GradientStops.Add(new GradientStop(Colors.Black, 1.0));

			this.QueryContinueDrag += new QueryContinueDragEventHandler(this.path_QueryContinueDrag);
		}

		/// <summary>
		/// This is true while a marker is held with the mouse. Offset changes from that drag then
		/// skip LoadStops, which would clear the grid and discard the captured marker.
		/// </summary>
		bool codeChanged = false;

		private void GradientStops_Changed(object sender, EventArgs e)
		{
			if (!this.codeChanged)
				LoadStops();

			// Every change, including those made mid-drag, counts as a preview. GradientChanged
			// waits for mouse-up or a drop.
			this.OnPreviewGradientChanged(e);
		}

		public event EventHandler GradientChanged;

		protected virtual void OnGradientChanged(EventArgs e)
		{
			if (this.GradientChanged != null)
				this.GradientChanged(this, e);

			// A commit is also reported as a preview, so preview listeners see every change.
			this.OnPreviewGradientChanged(e);
		}

		public event EventHandler PreviewGradientChanged;

		protected virtual void OnPreviewGradientChanged(EventArgs e)
		{
			if (this.PreviewGradientChanged != null)
				this.PreviewGradientChanged(this, e);
		}

		public event EventHandler PreviewCanceled;

		protected virtual void OnPreviewCanceled(EventArgs e)
		{
			if (this.PreviewCanceled != null)
				this.PreviewCanceled(this, e);
		}

		public GradientStopCollection GradientStops
		{
			get
			{
				return this.gradientBrush.GradientStops;
			}
			set
			{
				// The Changed subscription moves from the old collection to the new one.
				// GradientChanged is not raised here.
				if (this.GradientStops != null)
					this.GradientStops.Changed -= this.GradientStops_Changed;
				this.gradientBrush.GradientStops = value;
				if (this.GradientStops != null)
					this.GradientStops.Changed += this.GradientStops_Changed;
				this.LoadStops();
			}
		}

		private void LoadStops()
		{
			if (this.gradientStopGrid == null)
				return;

			// The markers are rebuilt from scratch, one per stop in collection order, and the old
			// markers and their handlers are dropped.
			this.gradientStopGrid.Children.Clear();

			if (this.GradientStops != null)
			{
				foreach (GradientStop stop in this.GradientStops)
				{
					this.gradientStopGrid.Children.Add(this.CreateElement(stop));
				}
			}
		}

		private void ReloadPoints()
		{
			foreach (FrameworkElement element in this.gradientStopGrid.Children)
				this.ReloadPoints(element);
		}

		private void ReloadPoints(FrameworkElement element)
		{
			// The left margin puts the apex at the stop's offset. With gridWidth 200 and Offset
			// 0.25 the margin is 50.
			element.Margin = new Thickness(this.gridWidth * (element.Tag as GradientStop).Offset, 0, 0, 0);
		}

		private Path CreateElement(GradientStop stop)
		{
			// The triangle is 12 wide and 9 tall with its apex at (0,0), pointing up at the margin
			// position. Fill copies the colour at creation, so a later colour change shows only
			// after a rebuild.
			Path path = new Path
			{
				AllowDrop = true,
				Tag = stop,
				Data = new PathGeometry(new PathFigure[]
				{
					new PathFigure
					(
						new Point(-6, 9), new PathSegment[]
						{
							new LineSegment(new Point(6, 9), true),
							new LineSegment(new Point(0, 0), true)
						}, 
						true
					)
				}),
				Fill = new SolidColorBrush(stop.Color),
				Stroke = Brushes.Black,
				Effect = new DropShadowEffect { Color = Colors.White, ShadowDepth = 0},
				StrokeThickness = 1,
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Top,
				Margin = new Thickness(this.gridWidth * stop.Offset,0,0,0)
			};

			path.MouseLeftButtonDown += new MouseButtonEventHandler(path_MouseLeftButtonDown);
			path.MouseLeftButtonUp += new MouseButtonEventHandler(path_MouseLeftButtonUp);
			path.MouseMove += new MouseEventHandler(path_MouseMove);
			path.DragEnter += new DragEventHandler(path_DragEnter);
			// DragOver reuses the enter handler, which records previousColor on DragEnter alone, so
			// the colour from before the preview is the one restored.
			path.DragOver += new DragEventHandler(path_DragEnter);
			path.DragLeave += new DragEventHandler(path_DragLeave);
			path.GiveFeedback += new GiveFeedbackEventHandler(path_GiveFeedback);
			path.QueryContinueDrag += new QueryContinueDragEventHandler(path_QueryContinueDrag);
			path.Drop += new DragEventHandler(path_Drop);

			return path;
		}

		void path_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
		}

		private void path_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			// Copy is tested first, so a drag that allows both copy and move shows the copy
			// cursor.
			if ((e.Effects & DragDropEffects.Copy) != 0)
				Mouse.SetCursor(new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/Icons/ArrowCopy.cur")).Stream));
			else if ((e.Effects & DragDropEffects.Move) != 0)
				Mouse.SetCursor(new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/Icons/ArrowCut.cur")).Stream));
			else
				Mouse.SetCursor(Cursors.Arrow);
			// These lines keep the system from replacing the cursor just set.
			e.UseDefaultCursors = false;
			e.Handled = true;
		}

		void path_Drop(object sender, DragEventArgs e)
		{
			// The marker already shows the dropped colour from the enter handler. Clearing
			// draggingStop keeps that colour instead of restoring previousColor.
			this.draggingStop = null;
			this.OnGradientChanged(EventArgs.Empty);
		}

		void path_DragLeave(object sender, DragEventArgs e)
		{
			this.draggingStop.Color = this.previousColor;
			this.draggingStop = null;
			this.OnPreviewCanceled(EventArgs.Empty);
		}

		GradientStop draggingStop;
		Color previousColor;

		private void path_DragEnter(object sender, DragEventArgs e)
		{
			DragDropData data = new DragDropData(e.Data);
			// With draggingStop set, UserControl_DragEnter returns early, and UserControl_DragOver
			// moves this stop with the pointer if those handlers run for this drag.
			GradientStop stop = this.draggingStop = (sender as Path).Tag as GradientStop;
			if (e.RoutedEvent == DragDrop.DragEnterEvent)
				this.previousColor = stop.Color;
			stop.Color = data.Color;
		}

		private void path_MouseMove(object sender, MouseEventArgs e)
		{
			Path path = sender as Path;
			if (!path.IsMouseCaptured)
				return;

			// A colour drag from outside is using draggingStop, so marker moves wait until it
			// ends.
			if (this.draggingStop != null)
				return;

			Point p = e.GetPosition(this.gradientStopGrid);
			GradientStop stop = path.Tag as GradientStop;
			// The offset is clamped to 0..1. With gridWidth 200, x 250 gives 1 and x -10 gives 0.
			stop.Offset = Math.Max(0, Math.Min(p.X / this.gridWidth, 1));
			this.ReloadPoints(path);

			// This is the control's bounds grown by dragMargin on every side. For a 200 by 40
			// control, x from -30 to 230 and y from -30 to 70 keep the drag local.
			if (!new Rect(-dragMargin, -dragMargin, this.RenderSize.Width + dragMargin * 2, this.RenderSize.Height + dragMargin * 2).Contains(e.GetPosition(this)))
			{
				DragDropData data = new DragDropData();
				data.Color = stop.Color;
				// codeChanged is still true, so the Changed event this fires does not rebuild, and
				// the marker is removed by hand. DoDragDrop blocks until the drop or cancel.
				this.GradientStops.Remove(stop);
				this.gradientStopGrid.Children.Remove(path);
				DragDrop.DoDragDrop(path, data, DragDropEffects.Copy | DragDropEffects.Move);
				// The marker left the grid with the capture, so its mouse-up never comes to clear
				// the flag.
				this.codeChanged = false;
				this.OnGradientChanged(EventArgs.Empty);
			}
		}

		private void path_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Path path = sender as Path;
			this.codeChanged = false;
			this.OnGradientChanged(EventArgs.Empty);
			path.ReleaseMouseCapture();
		}

		private void path_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Path path = sender as Path;
			this.codeChanged = true;
			path.CaptureMouse();
		}

		private double gridWidth
		{
			// This is the usable strip width. With Width 220, a left margin of 10 and a right
			// margin of 10, it is 199.
			get { return this.Width - this.gradientStopGrid.Margin.Left - this.gradientRect.Margin.Right - 1; }
		}

		/// <summary>
		/// Marker positions depend on gridWidth, so they are placed again on load, on resize and
		/// after every layout pass.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.ReloadPoints();
		}

		private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.ReloadPoints();
		}

		private void UserControl_LayoutUpdated(object sender, EventArgs e)
		{
			this.ReloadPoints();
		}

		/// <summary>
		/// This holds the collection displaced by a dropped gradient brush until the drag ends. A
		/// non-null value marks a whole-gradient preview.
		/// </summary>
		System.Windows.Media.GradientStopCollection previousStops;

		private void UserControl_DragEnter(object sender, DragEventArgs e)
		{
			if (this.draggingStop != null)
				return;

			DragDropData data = new DragDropData(e.Data);
			if (data.ContainsBrush && data.Brush is GradientBrush)
			{
				previousStops = this.GradientStops;
				// The setter rewires Changed and builds markers for the previewed gradient.
				this.GradientStops = (data.Brush as GradientBrush).GradientStops;
			}
			else if (data.ContainsColor)
			{
				// This temporary stop starts at offset 0 and is moved to the pointer.
				// UserControl_DragOver keeps it there, and UserControl_DragLeave removes it.
				GradientStop stop = this.draggingStop = new GradientStop(data.Color, 0);
				this.GradientStops.Add(stop);
				this.LoadStops();

				Point p = e.GetPosition(this.gradientStopGrid);
				stop.Offset = Math.Max(0, Math.Min(p.X / this.gridWidth, 1));
				this.ReloadPoints();
			}
			else
				e.Effects = DragDropEffects.None;
		}

		/// <summary>
		/// During a whole-gradient preview there is no temporary stop to move, and a drag that
		/// brought no colour is not taken.
		/// </summary>
		private void UserControl_DragOver(object sender, DragEventArgs e)
		{
			if (this.previousStops != null)
				return;

			GradientStop stop = this.draggingStop;
			if (stop == null)
			{
				e.Effects = DragDropEffects.None;
				return;
			}

			Point p = e.GetPosition(this.gradientStopGrid);
			stop.Offset = Math.Max(0, Math.Min(p.X / this.gridWidth, 1));
			this.ReloadPoints();
		}

		private void UserControl_DragLeave(object sender, DragEventArgs e)
		{
			// Either preview is undone here, by dropping the temporary stop or by restoring the
			// saved collection.
			if (this.draggingStop != null)
				this.GradientStops.Remove(this.draggingStop);

			if (this.previousStops != null)
				this.GradientStops = this.previousStops;

			this.LoadStops();
			this.draggingStop = null;
			this.previousStops = null;
			this.OnPreviewCanceled(EventArgs.Empty);
		}

		private void UserControl_Drop(object sender, DragEventArgs e)
		{
			// Clearing both fields keeps the previewed stop or gradient as the new value.
			this.draggingStop = null;
			this.previousStops = null;
			this.OnGradientChanged(EventArgs.Empty);
		}
	}
}
