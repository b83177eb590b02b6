/*
 * Edits an angle in degrees through a round dial with a needle and a NumericUpDown that mirror
 * each other. The Angle dependency property drives both: its change callback raises AngleChanged,
 * turns the needle and copies the angle into the number box. The number box's own change handler
 * writes back to Angle. Dragging on the dial with the left button computes the angle from the
 * pointer's position around the dial centre, and holding Shift snaps it to 45-degree steps.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GarviTo.MediaMaster.UI
{
	/// <summary>
	/// Interaction logic for AngleEditor.xaml
	/// </summary>
	public partial class AngleEditor:IEffectPropertyEditor
	{
		public AngleEditor()
		{
			this.InitializeComponent();
		}
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double), typeof(AngleEditor),
            new PropertyMetadata(0.0, AnglePropertyChanged));

        /// <summary>
        /// WPF calls this only when the stored value actually changes, which ends the round trip
        /// through number.Value and number_ValueChanged.
        /// </summary>
        private static void AnglePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as AngleEditor).RaiseAngleChangedEvent();
        }

        public static readonly RoutedEvent AngleChangedEvent =
            EventManager.RegisterRoutedEvent("AngleChanged", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(AngleEditor));

        public event RoutedEventHandler AngleChanged
        {
            add { AddHandler(AngleChangedEvent, value); }
            remove { RemoveHandler(AngleChangedEvent, value); }
        }

        private void RaiseAngleChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(AngleChangedEvent);
            RaiseEvent(newEventArgs);
            OnValueChanged(EventArgs.Empty);
            // The needle hangs downward from the dial centre, and RotateTransform turns clockwise.
            // This mapping makes 0 point right and 90 point up: Angle 90 gives a transform of 180,
            // which turns the downward needle upward.
            transform.Angle = 360 - Angle - 90;
            number.Value = Angle;
        }

        private void angleGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            angleGrid.CaptureMouse();
        }

        private void angleGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (angleGrid.IsMouseCaptured && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                Point p = e.GetPosition(angleGrid);
                double x = p.X - angleGrid.Height / 2;
                double y = p.Y - angleGrid.Width / 2;
                double rotateAmount = 0;

                // Screen y grows downward, so a pointer straight above the centre gives an atan2
                // of -90. FitAngle makes that 270, and Angle becomes 90, matching the needle
                // mapping.
                Angle = 360 - FitAngle(Math.Atan2(y, x) * 180 / Math.PI + rotateAmount);
                // Snapping rounds to the nearest multiple of 45, so 100 becomes 90 and 113 becomes
                // 135. It runs after the first assignment, so AngleChanged can fire twice for one
                // move.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.None)
                    Angle = Math.Round(Angle / 45) * 45;
            }
        }

        /// <summary>
        /// Fits <code>angle</code> between 0 and 360.
        /// </summary>
        public static double FitAngle(double angle)
        {
            // Both ends are kept as given, so 0 stays 0 and 360 stays 360, while -30 becomes 330
            // and 720 becomes 360.
            while (angle > 360)
                angle -= 360;
            while (angle < 0)
                angle += 360;
            return angle;
        }

        private void number_ValueChanged(object sender, RoutedEventArgs e)
        {
            Angle = number.Value;
        }

        private void angleGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            angleGrid.ReleaseMouseCapture();
        }

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        object IEffectPropertyEditor.Value
        {
            get
            {
                return Angle;
            }
            set
            {
                // The value must be a boxed double; any other type, including a boxed int, throws
                // InvalidCastException.
                Angle = (double)value;
            }
        }

        public string DisplayName
        {
            get
            {
                return text.Text;
            }
            set
            {
                text.Text = value;
            }
        }
        object IEffectPropertyEditor.Tag
        {
            get
            {
                return Tag;
            }
            set
            {
                Tag = value;
            }
        }
    }
}
