using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.Globalization;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for NumericUpDown.xaml
    /// </summary>
    public partial class NumericUpDown : UserControl
    {
        private static readonly RoutedUICommand _NumberUpCommand = new RoutedUICommand("NumberUp", "NumberUp", typeof(NumericUpDown), new InputGestureCollection(new[] { new KeyGesture(Key.Up), new KeyGesture(Key.PageUp) }));
        private static readonly RoutedUICommand _NumberDownCommand = new RoutedUICommand("NumberDown", "NumberDown", typeof(NumericUpDown), new InputGestureCollection(new[] { new KeyGesture(Key.Down), new KeyGesture(Key.PageDown) }));
        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(NumericUpDown), new UIPropertyMetadata(0.0, ValueProperty_Changed));
        private static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumericUpDown));
        /// <summary>
        /// Identifies the <see cref="MaxValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(NumericUpDown), new UIPropertyMetadata(0.0, MaxValueProperty_Changed));
        private static readonly RoutedEvent MaxValueChangedEvent = EventManager.RegisterRoutedEvent("MaxValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumericUpDown));
        /// <summary>
        /// Identifies the <see cref="MinValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(NumericUpDown), new UIPropertyMetadata(0.0, MinValueProperty_Changed));
        private static readonly RoutedEvent MinValueChangedEvent = EventManager.RegisterRoutedEvent("MinValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumericUpDown));
        /// <summary>
        /// Identifies the <see cref="Decimals"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DecimalsProperty = DependencyProperty.Register("Decimals", typeof(int), typeof(NumericUpDown), new UIPropertyMetadata(0, DecimalsProperty_Changed));
        private static readonly RoutedEvent DecimalsChangedEvent = EventManager.RegisterRoutedEvent("DecimalsChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumericUpDown));

        /// <summary>
        /// Intializes a new instance of <see cref="NumericUpDown"/>
        /// </summary>
        public NumericUpDown()
        {
            InitializeComponent();
            ValueChanged += NumericUpDown_ValueChanged;
        }

        /// <summary>
        /// Ensures only valid values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumericUpDown_ValueChanged(object sender, RoutedEventArgs e)
        {
            // The value is read once so both limit checks test the value as it was set; each
            // assignment below raises ValueChanged again, re-entering this handler until the value
            // is in range and rounded.
            double v = Value;

            if (v > MaxValue)
                Value = MaxValue;

            if (v < MinValue)
                Value = MinValue;

            // Rounds to Decimals places, so with Decimals 1 a value of 2.46 becomes 2.5.
            Value = Math.Round(Value, Decimals);

            // Keeps the text box in step with every accepted value, including clamped and rounded
            // ones. Text is written and read with the invariant culture, since the box takes only a
            // point as the decimal separator.
            numberBox.Text = Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the value to the next higher value in increments of 1
        /// </summary>
        public static RoutedUICommand NumberUpCommand { get { return _NumberUpCommand; } }

        /// <summary>
        /// Sets the value to the next lower value in increments of 1
        /// </summary>
        public static RoutedUICommand NumberDownCommand { get { return _NumberDownCommand; } }

        /// <summary>
        /// Determines whether or not the <see cref="NumberUpCommand"/> can be executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disables stepping up at the maximum; clamping in the ValueChanged handler still
            // catches anything above it.
            e.CanExecute = Value < MaxValue;
        }

        /// <summary>
        /// Executes the <see cref="NumberUpCommand"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Steps from the text as typed, so unconfirmed input is counted; unparsable text
                // falls back to stepping the stored value.
                Value = double.Parse(numberBox.Text, CultureInfo.InvariantCulture) + 1;
            }
            catch
            {
                Value += 1;
            }
        }

        /// <summary>
        /// Determines whether or not the <see cref="NumberDownCommand"/> can be executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Value > MinValue;
        }

        /// <summary>
        /// Executes the <see cref="NumberDownCommand"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Value = double.Parse(numberBox.Text, CultureInfo.InvariantCulture) - 1;
            }
            catch
            {
                Value -= 1;
            }
        }

        /// <summary>
        /// The value
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void ValueProperty_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as FrameworkElement).RaiseEvent(new RoutedEventArgs(ValueChangedEvent));
        }

        /// <summary>
        /// Occurs when <see cref="Value"/> changes
        /// </summary>
        public event RoutedEventHandler ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// The maximum value the user can select
        /// </summary>
        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        private static void MaxValueProperty_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as FrameworkElement).RaiseEvent(new RoutedEventArgs(MaxValueChangedEvent));
        }

        /// <summary>
        /// Occurs when <see cref="MaxValue"/> changes
        /// </summary>
        public event RoutedEventHandler MaxValueChanged
        {
            add { AddHandler(MaxValueChangedEvent, value); }
            remove { RemoveHandler(MaxValueChangedEvent, value); }
        }

        /// <summary>
        /// The minimum value the user can select
        /// </summary>
        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        private static void MinValueProperty_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as FrameworkElement).RaiseEvent(new RoutedEventArgs(MinValueChangedEvent));
        }

        /// <summary>
        /// Occurs when <see cref="MinValue"/> changes
        /// </summary>
        public event RoutedEventHandler MinValueChanged
        {
            add { AddHandler(MinValueChangedEvent, value); }
            remove { RemoveHandler(MinValueChangedEvent, value); }
        }

        /// <summary>
        /// The amount of decimals allowed. <code>0</code> means only whole numbers
        /// </summary>
        public int Decimals
        {
            get { return (int)GetValue(DecimalsProperty); }
            set { SetValue(DecimalsProperty, value); }
        }

        private static void DecimalsProperty_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as FrameworkElement).RaiseEvent(new RoutedEventArgs(DecimalsChangedEvent));
        }

        /// <summary>
        /// Occurs when <see cref="Decimals"/> changes
        /// </summary>
        public event RoutedEventHandler DecimalsChanged
        {
            add { AddHandler(DecimalsChangedEvent, value); }
            remove { RemoveHandler(DecimalsChangedEvent, value); }
        }

        private void numberBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                // Parsing the text commits it; unparsable text is replaced with the current value,
                // and ValueAccepted is then not raised.
                Value = double.Parse(numberBox.Text, CultureInfo.InvariantCulture);
                OnValueAccepted(EventArgs.Empty);
            }
            catch
            {
                numberBox.Text = Value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private EventHandler _ValueAcceptedHandlers;
        /// <summary>
        /// Occurs after the value of <see cref="NumericUpDown"/> is accepted
        /// </summary>
        public event EventHandler ValueAccepted
        {
            add { _ValueAcceptedHandlers = (EventHandler)Delegate.Combine(_ValueAcceptedHandlers, value); }
            remove { _ValueAcceptedHandlers = (EventHandler)Delegate.Remove(_ValueAcceptedHandlers, value); }
        }

        /// <summary>
        /// Raises the ValueAccepted event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnValueAccepted(EventArgs e)
        {
            if (_ValueAcceptedHandlers != null)
                _ValueAcceptedHandlers(this, e);
        }

        private void numberBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return commits the typed text as leaving the box would.
            if (e.Key == Key.Return)
                numberBox_LostKeyboardFocus(sender, null);

            // Arrow and page keys step here directly, besides the command gestures bound to the
            // same keys.
            if (e.Key == Key.Up || e.Key == Key.PageUp)
                UpCommand_Executed(sender, null);

            if (e.Key == Key.Down || e.Key == Key.PageDown)
                DownCommand_Executed(sender, null);

            switch (e.Key)
            {
                case Key.Decimal:
                case Key.OemPeriod:
                    // A decimal point is allowed only when decimals are permitted and none is
                    // present yet.
                    if (Decimals == 0 || numberBox.Text.Contains('.'))
                        e.Handled = true;
                    break;
                case Key.Back:
                case Key.Delete:
                case Key.OemClear:
                    break;
                case Key.D0:
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                case Key.NumPad0:
                case Key.NumPad1:
                case Key.NumPad2:
                case Key.NumPad3:
                case Key.NumPad4:
                case Key.NumPad5:
                case Key.NumPad6:
                case Key.NumPad7:
                case Key.NumPad8:
                case Key.NumPad9:
                case Key.NumLock:
                    // Number of integer digits that MaxValue has; a MaxValue of 250 gives
                    // floor(2.39) + 1 = 3, so a fourth digit is refused.
                    int maxSize = (int)Math.Floor(Math.Log10(MaxValue)) + 1;

                    if (numberBox.Text.Contains('.'))
                    {
                        // Digits after the point are not limited; before it a digit is refused once
                        // the integer digits reach maxSize, unless a selection will be replaced.
                        if (numberBox.SelectionStart <= numberBox.Text.IndexOf('.') && numberBox.SelectionLength == 0)
                            e.Handled = numberBox.Text.IndexOf('.') >= maxSize;
                    }
                    else if (numberBox.SelectionLength == 0 && numberBox.Text.Length >= maxSize)
                        e.Handled = true;
                    break;
                default:
                    // Every other key is swallowed, so letters, signs and other symbols cannot be
                    // typed.
                    e.Handled = true;
                    break;
            }
        }

        private void RepeatButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing a step button confirms the stepped value as the end of that change.
            OnValueAccepted(EventArgs.Empty);
        }
    }
}
