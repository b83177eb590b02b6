/*
 * Edits a Color through child ColorValue controls in the colorValues panel, where child i shows
 * channel i of the ColorType _Type. The Color dependency property is the source of truth. Its
 * changes raise the bubbling ColorChanged event and refresh the children through Update, and child
 * edits flow back into Color through colorValue_ValueChanged. The updating flag stops these two
 * paths from driving each other in a loop.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// A control with 3 colorvalues & hexcode... used for RGB/Hex, HSV Colors
    /// </summary>
    public partial class ColorValueEditor : UserControl
    {
        public ColorValueEditor()
        {
            InitializeComponent();
            Update();
        }

        /// <summary>
        /// Child controls map to this type's channels by index.
        /// </summary>
        private ColorType _Type = new RGBColor();

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Color.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), 
            typeof(ColorValueEditor), 
            new PropertyMetadata(Colors.White, ColorPropertyChanged));

        private static void ColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as ColorValueEditor).RaiseColorChangedEvent();
        }

        public event RoutedEventHandler ColorChanged
        {
            add
            {
                AddHandler(ColorChangedEvent, value);
            }
            remove
            {
                RemoveHandler(ColorChangedEvent, value);
            }
        }

        public static readonly RoutedEvent ColorChangedEvent =
            EventManager.RegisterRoutedEvent("ColorChanged", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(ColorValueEditor));

        private void RaiseColorChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ColorChangedEvent);
            RaiseEvent(newEventArgs);
            // A change made from the children sets Color and lands here. Update then rewrites the
            // child values, and the ValueChanged events that follow return early because updating
            // is set.
            if (!updating)
                Update();
        }
        private bool updating;

        private void Update()
        {
            if (updating)
                return;
            updating = true;

            _Type.Load(Color);

            // Each channel fraction d is shown scaled by GetMaxValue(i); with a maximum of 255,
            // 0.5 displays as 127.5.
            for (int i = 0; i < colorValues.Children.Count; i++)
            {
                ColorValue c = colorValues.Children[i] as ColorValue;
                
                double d = _Type[i];
                c.Value = d * (double)_Type.GetMaxValue(i);
                // From the second child on, alpha is forced to 255, so those gradients are opaque.
                // The first child's gradient keeps the loaded alpha.
                if (i > 0)
                    _Type.Alpha = 255;
                c.OpositeColor = HSVColor.OppisiteHue(Color);
                // The gradient runs from this channel at 0 to this channel at 1 with the other
                // channels fixed. d is then put back so later children see the real color.
                _Type[i] = 0;
                c.GradientStart = _Type.GetWPFColor();
                _Type[i] = 1;
                c.GradientEnd = _Type.GetWPFColor();
                _Type[i] = d;
            }
            updating = false;
        }

        void colorValue_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (updating)
                return;
            //This could be optimized by just doing this to the colors that are changed
            for (int i = 0; i < colorValues.Children.Count; i++)
            {
                ColorValue c = colorValues.Children[i] as ColorValue;
               // Turns the displayed value back into a fraction by dividing by MaxValueOfValue(i).
               _Type[i] = c.Value / (double)_Type.MaxValueOfValue(i);
            }

            // Setting Color fires ColorPropertyChanged, which raises ColorChanged and runs Update
            // to re-sync every child.
            Color = _Type.GetWPFColor();
        }

        private void acceptValue(object sender, EventArgs e)
        {
            // ValueAccepted is raised with this editor as sender, not the control that raised
            // acceptValue.
            OnValueAccepted(e);
        }

        public event EventHandler ValueAccepted;
        protected virtual void OnValueAccepted(EventArgs e)
        {
            if (ValueAccepted != null)
                ValueAccepted(this, e);
        }

    }
}
