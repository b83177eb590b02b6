/*
 * A button whose only content is a 16-pixel-wide image set through Image, with a one-pixel margin,
 * double clicks swallowed and tooltips that stay up while the pointer remains.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace GarviTo.MediaMaster.UI
{
    public class ToolBarButton : Button
    {
        static ToolBarButton()
        {
        }
        public ToolBarButton()
            : base()
        {
            Margin = new Thickness(1);

            image = new Image();
            image.Width = 16;
            Content = image;

            MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(ToolBarButton_MouseDoubleClick);
            ToolTipService.SetShowDuration(this, Int32.MaxValue);

        }

        void ToolBarButton_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking double clicks handled stops handlers that skip handled input from reacting
            // to them.
            e.Handled = true;
        }

        private Image image;
        public ImageSource Image
        {
            get { return image.Source; }
            set { image.Source = value; }
        }
    }
}
