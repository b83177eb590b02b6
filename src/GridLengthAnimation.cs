using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Animates a GridLength (such as a column's Width) from its current value to To, in To's unit.
    /// </summary>
    public class GridLengthAnimation : AnimationTimeline
    {
        // A dependency property, so the frozen copy the clock runs keeps it.
        public static readonly DependencyProperty ToProperty = DependencyProperty.Register("To",
            typeof(GridLength), typeof(GridLengthAnimation));

        public GridLength To
        {
            get { return (GridLength)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        public override Type TargetPropertyType
        {
            get { return typeof(GridLength); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new GridLengthAnimation();
        }

        /// <summary>
        /// Moves from the animated property's value when the animation started to To by the clock's
        /// progress; the start value is read as a number in To's unit, so 0* to 140* at half way
        /// gives 70*.
        /// </summary>
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
        {
            double from = ((GridLength)defaultOriginValue).Value;
            double progress = animationClock.CurrentProgress ?? 0;
            return new GridLength(from + (To.Value - from) * progress, To.GridUnitType);
        }
    }
}
