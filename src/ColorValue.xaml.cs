/*
 * Shows a horizontal gradient bar with a marker whose position follows a value held by the
 * embedded NumericUpDown. Value, MinValue, MaxValue and Decimals all read and write that control,
 * and ValueChanged subscribes directly to its event. Every change, whether typed or dragged,
 * therefore ends in Update repositioning the marker. Dragging on the bar sets the value from the
 * pointer while the mouse is captured, and ValueAccepted fires on release or when the up-down
 * control accepts a value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for ColorValue.xaml
    /// </summary>
    public partial class ColorValue : UserControl
    {
        public ColorValue()
        {
            InitializeComponent();
            // Because ValueChanged forwards to upDown, this handler is attached to the inner
            // control's event, and its sender is upDown rather than this control.
            ValueChanged += ColorValue_ValueChanged;
            upDown.ValueAccepted += upDown_ValueAccepted;
        }

        void upDown_ValueAccepted(object sender, EventArgs e)
        { 
            OnValueAccepted(e);
        }
        
        void ColorValue_ValueChanged(object sender, RoutedEventArgs e)
        {
            Update();
        }

        public System.Windows.Media.Color OpositeColor
        {
            get
            {
                // Returns black whenever the marker fill is not a solid brush.
                return marker.Fill is SolidColorBrush ? (marker.Fill as SolidColorBrush).Color : Colors.Black;
            }
            set
            {
                marker.Fill = new System.Windows.Media.SolidColorBrush(value);
            }
        }

        public System.Windows.Media.Color GradientStart
        {
            get
            {
                return gradientStop1.Color;
            }
            set
            {
                gradientStop1.Color = value;
            }
        }

        public System.Windows.Media.Color GradientEnd
        {
            get
            {
                return gradientStop2.Color;
            }
            set
            {
                gradientStop2.Color = value;
            }
        }

        public double MaxValue
        {
            get
            {
                return upDown.MaxValue;
            }
            set
            {
                upDown.MaxValue = value;
            }
        }

        /// <summary>
        /// Splits the free space between two star-sized columns on either side of the fixed-width
        /// marker column. With a range of 0 to 255 and Value 64, the columns get 64* and 191*, so
        /// the marker sits about a quarter of the way along.
        /// </summary>
        private void Update()
        {
            markerLocation.Width = new GridLength(Value - MinValue, GridUnitType.Star);
            markerMax.Width = new GridLength(MaxValue - Value, GridUnitType.Star);
        }

        public double MinValue
        {
            get
            {
                return upDown.MinValue;
            }
            set
            {
                upDown.MinValue = value;
            }
        }

        public double Value
        {
            get
            {
                return upDown.Value;
            }
            set
            {
                upDown.Value = value;
            }
        }

        public int Decimals
        {
            get
            {
                return upDown.Decimals;
            }
            set
            {
                upDown.Decimals = value;
            }
        }

        /// <summary>
        /// Handlers are stored on upDown, not on this control, so removing one needs the same
        /// delegate that was added.
        /// </summary>
        public event RoutedEventHandler ValueChanged 
        {
            add
            {
                upDown.ValueChanged += value;
            }
            remove
            {
                upDown.ValueChanged -= value;
            }
        }

        public event EventHandler ValueAccepted;

        protected virtual void OnValueAccepted(EventArgs e)
        {
            if (ValueAccepted != null)
                ValueAccepted(this, e);
        }

        /// <summary>
        /// Capturing keeps MouseMove events arriving after the pointer leaves the bar, so a drag
        /// continues until the button is released.
        /// </summary>
        private void bar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bar.CaptureMouse();
            MoveValue(e);
        }

        private void bar_MouseMove(object sender, MouseEventArgs e)
        {
            if(bar.IsMouseCaptured)
                MoveValue(e);
        }

        private void MoveValue(MouseEventArgs e)
        {
            // Maps the pointer's x offset linearly onto the range: on a bar 200 wide with a range
            // of 0 to 255, x = 50 gives 63.75. While the mouse is captured, x can be negative or
            // beyond the width, so the value passed to upDown can fall outside MinValue to
            // MaxValue.
            Value = MinValue + e.GetPosition(bar).X / bar.RenderSize.Width * (MaxValue - MinValue);
        }

        private void bar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bar.ReleaseMouseCapture();
            OnValueAccepted(EventArgs.Empty);
        }
    }
}
