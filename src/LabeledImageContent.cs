/*
 * A horizontal StackPanel that shows an image followed by a vertically centred text label 5 units
 * to its right. Source, Stretch and Text pass straight through to the two children. ToString
 * returns the label text, so list controls that display items as text show the label.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarviTo.MediaMaster.UI
{
    public class LabeledImageContent : StackPanel
    {
        /// <summary>
        /// Both children are public fields, so callers can style the image or text block directly.
        /// </summary>
        public Image image;
        public TextBlock textBlock;

        public LabeledImageContent()
        {
            this.Orientation = Orientation.Horizontal;
            image = new Image()
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left
            };

            textBlock = new TextBlock()
            {
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                TextAlignment = System.Windows.TextAlignment.Center,
                Margin = new System.Windows.Thickness(5, 0, 0, 0)
            };

            this.Children.Add(image);
            this.Children.Add(textBlock);
        }

        public ImageSource Source
        {
            get { return image.Source; }
            set { image.Source = value; }
        }

        public Stretch Stretch
        {
            get { return image.Stretch; }
            set { image.Stretch = value; }
        }

        public string Text
        {
            get { return textBlock.Text; }
            set { textBlock.Text = value; }
        }

        public override string ToString()
        {
            return this.Text;
        }
    }
}
