using System.Windows;
using System.Windows.Controls;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// A small indeterminate progress bar, shown while some work of unknown length runs (for
    /// example FileToolTip summing a folder's size).
    /// </summary>
    public class Wait : ProgressBar
    {
        public Wait()
        {
            IsIndeterminate = true;
            Width = 48;
            Height = 12;
            Margin = new Thickness(0, 0, 4, 0);
            VerticalAlignment = VerticalAlignment.Center;
        }
    }
}
