/*
 * Keeps an HSV colour in step with the WPF Color dependency property and draws it as a hue bar, a
 * saturation/value area and a transparency bar. Mouse handlers capture the pointer on a bar or on
 * the area, turn the pointer position into a 0–1 fraction on one axis, write it into the shared
 * HSV value and push it back out through Color. The codeChanged flag marks writes that come from
 * the picker itself. For those, the property-changed path raises ColorChanged without reloading
 * the HSV value from the RGB colour it was just built from. Writes from outside do reload it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker : UserControl
    {
        public ColorPicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True only while UpdateVisuals(bool) writes Color, so RaiseColorChangedEvent skips
        /// reloading color from the RGB result and the HSV numbers just set by the mouse stay
        /// exactly as they are.
        /// </summary>
        private bool codeChanged = false;
        /// <summary>
        /// Working HSV value that every mouse handler edits and every visual is drawn from; Color
        /// is derived from it, except when Color is set from outside.
        /// </summary>
        private HSVColor color = new HSVColor();
        private void ColorPicker_ColorChanged(object sender, RoutedEventArgs e)
        {
            // Only outside writes reload the HSV value from Color; internal writes already hold
            // the exact HSV numbers.
            if (!codeChanged)
                color.Load(Color);

            UpdateVisuals();
        }

        private void UpdateVisuals(bool colorChanged)
        {
            codeChanged = colorChanged;
            // Writing Color fires the property-changed callback while the flag is set; the redraw
            // below still runs because an unchanged Color fires no callback.
            Color = this.color.GetWPFColor();
            UpdateVisuals();
            codeChanged = false;
        }

        private void UpdateVisuals()
        {
            var previewColor = new HSVColor();
            previewColor.Value = previewColor.Saturation = 1;
            
            // The alpha cursor is stroked in the opposite hue of the current colour so it stays
            // visible against the bar; this is taken before the hue is clamped.
            var cursorColor = new SolidColorBrush(HSVColor.OppisiteHue(color.GetWPFColor()));

            // Hue is kept in 0–360, and the two star rows then split the bar so the cursor at the
            // top of the second row marks it, e.g. hue 90 gives 90* and 270*, a quarter of the way
            // down.
            color.Hue = Math.Min(Math.Max(color.Hue, 0), 360);
            hueBefore.Height = new GridLength(color.Hue, GridUnitType.Star);
            hueAfter.Height = new GridLength(360 - color.Hue, GridUnitType.Star);
            previewColor.Hue = color.Hue;
            // The area's right-hand stop shows the pure hue at full saturation and value.
            colorStop.Color = previewColor.GetWPFColor();

            saturationBefore.Width = new GridLength(color.Saturation, GridUnitType.Star);
            saturationAfter.Width = new GridLength(1 - color.Saturation, GridUnitType.Star);
            // valueAfter is the area's first row, so a higher value puts the cursor higher; value
            // 0.75 gives the top row 0.25* and the cursor sits a quarter of the way down.
            valueBefore.Height = new GridLength(color.Value, GridUnitType.Star);
            valueAfter.Height = new GridLength(1 - color.Value, GridUnitType.Star);

            previewColor.Saturation = color.Saturation;
            previewColor.Value = color.Value;
            // The alpha bar runs from the current saturation and value with alpha 0 at the top
            // (stop 1) to the same colour with a fresh HSVColor's own alpha at the bottom (stop
            // 2).
            alphaColorStop2.Color = previewColor.GetWPFColor();
            previewColor.Alpha = 0;
            alphaColorStop1.Color = previewColor.GetWPFColor();
            alphaBefore.Height = new GridLength(color[ColorAxis.Alpha], GridUnitType.Star);
            alphaAfter.Height = new GridLength(1 - color[ColorAxis.Alpha], GridUnitType.Star);

            alphaCursor.Stroke = cursorColor;
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Color.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(ColorPicker),
                new PropertyMetadata(Colors.Red, ColorPropertyChanged));

        /// <summary>
        /// Every change of Color, whether from code, binding or the picker, passes through here and
        /// raises ColorChanged.
        /// </summary>
        private static void ColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as ColorPicker).RaiseColorChangedEvent();
        }
        public static readonly RoutedEvent ColorChangedEvent =
           EventManager.RegisterRoutedEvent("ColorChanged", RoutingStrategy.Bubble,
               typeof(RoutedEventHandler), typeof(ColorPicker));

        public event RoutedEventHandler ColorChanged
        {
            add { this.AddHandler(ColorChangedEvent, value); }
            remove { this.RemoveHandler(ColorChangedEvent, value); }
        }

        private void RaiseColorChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ColorChangedEvent);
            RaiseEvent(newEventArgs);

            // For an outside change this reloads the HSV value and redraws; during an internal
            // write the caller redraws itself.
            if (!codeChanged)
                ColorPicker_ColorChanged(null, null);
        }

        /// <summary>
        /// Clamps the pointer's Y to the element's height and stores it as a fraction on the given
        /// axis, e.g. Y 50 on a 200-high bar gives 0.25, or 0.75 if inverted; the position is
        /// returned so the caller can reuse X.
        /// </summary>
        private Point SetVal(ColorAxis axis, UIElement element, MouseEventArgs e, bool invert)
        {
            Point position;
            color[axis] = Math.Min(Math.Max((position = e.GetPosition(element)).Y, 0), element.RenderSize.Height) / element.RenderSize.Height;

            if (invert)
                color[axis] = 1 - color[axis];

            return position;
        }

        private void SetHue(MouseEventArgs e)
        {
            SetVal(ColorAxis.Hue, hueBar, e, false);
            UpdateVisuals(true);
        }

        private void SetColor(MouseEventArgs e)
        {
            // Y sets value, inverted so the top is 1, and X, clamped to the width, sets saturation
            // as a fraction, e.g. X 30 of 120 gives 0.25.
            color[ColorAxis.Saturation] = Math.Min(Math.Max(SetVal(ColorAxis.Value, colorArea, e, true).X, 0), colorArea.RenderSize.Width) / colorArea.RenderSize.Width;
            UpdateVisuals(true);
        }

        private void SetAlpha(MouseEventArgs e)
        {
            SetVal(ColorAxis.Alpha, alphaBar, e, false);
            UpdateVisuals(true);
        }

        /// <summary>
        /// Drags on the hue bar only while it holds the capture taken in hueBar_MouseDown.
        /// </summary>
        private void hueBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (hueBar.IsMouseCaptured)
                SetHue(e);
        }

        private void colorArea_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                SetColor(e);
            // Capture keeps MouseMove arriving while dragging outside the area; MouseMove acts
            // only while captured, and MouseUp releases it.
            colorArea.CaptureMouse();
        }

        private void colorArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (colorArea.IsMouseCaptured)
                SetColor(e);
        }

        private void alphaBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                SetAlpha(e);
            alphaBar.CaptureMouse();
        }

        private void alphaBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (alphaBar.IsMouseCaptured)
                SetAlpha(e);
        }

        private void alphaBar_MouseUp(object sender, MouseButtonEventArgs e)
        {
            alphaBar.ReleaseMouseCapture();
        }

        private void colorArea_MouseUp(object sender, MouseButtonEventArgs e)
        {
            colorArea.ReleaseMouseCapture();
        }

        private void hueBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                SetHue(e);
            hueBar.CaptureMouse();
        }

        private void hueBar_MouseUp(object sender, MouseButtonEventArgs e)
        {
            hueBar.ReleaseMouseCapture();
        }
    }
}
