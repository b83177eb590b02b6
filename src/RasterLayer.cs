using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GarviTo.MediaMaster.PEffects;

namespace GarviTo.MediaMaster
{
    /// <summary>
    /// A layer holding a picture
    /// </summary>
    public class RasterLayer : Layer
    {
        private readonly Grid innerGrid = new Grid();
        private readonly Image image;
        /// <summary>
        /// The effects whose changes are being followed
        /// </summary>
        private readonly List<PEffect> followedEffects = new List<PEffect>();
        /// <summary>
        /// The transparent margin, in pixels, left around the picture for the effects to draw
        /// into: the farthest reach, Bloom's glow of three 3-pixel blur passes (the drop shadow
        /// reaches its 5-pixel shift and a 2-pixel blur)
        /// </summary>
        private const int EffectMargin = 9;

        public RasterLayer()
        {
            image = new Image()
            {
                Stretch = Stretch.None,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top
            };
            innerGrid.Children.Add(image);
            Element.Children.Add(innerGrid);

            Effects.Changed += Effects_Changed;
        }

        /// <summary>
        /// Holds the picture and anything drawn over it
        /// </summary>
        public Grid InnerGrid
        {
            get { return innerGrid; }
        }

        private ImageSource source;
        /// <summary>
        /// The picture before the effects
        /// </summary>
        public ImageSource Source
        {
            get { return source; }
            set
            {
                source = value;
                Redraw();
            }
        }

        void Effects_Changed(object sender, EventArgs e)
        {
            foreach (PEffect effect in followedEffects)
            {
                effect.Changed -= effect_Changed;
            }
            followedEffects.Clear();
            foreach (PEffect effect in Effects)
            {
                // Changed is raised by every effect property and by IsVisible.
                effect.Changed += effect_Changed;
                followedEffects.Add(effect);
            }
            Redraw();
        }

        void effect_Changed(object sender, EventArgs e)
        {
            Redraw();
        }

        /// <summary>
        /// Shows Source with each visible effect applied in order
        /// </summary>
        private void Redraw()
        {
            List<PEffect> visibleEffects = Effects.Where(effect => effect.IsVisible).ToList();
            image.Margin = new Thickness();
            if (source == null || visibleEffects.Count == 0)
            {
                image.Source = source;
                return;
            }

            BitmapSource bitmap = (BitmapSource)source;
            FormatConvertedBitmap converted = new FormatConvertedBitmap(bitmap, PixelFormats.Bgra32, null, 0);
            int width = converted.PixelWidth + 2 * EffectMargin;
            int height = converted.PixelHeight + 2 * EffectMargin;
            int stride = width * 4;
            byte[] pixels = new byte[stride * height];
            converted.CopyPixels(new Int32Rect(0, 0, converted.PixelWidth, converted.PixelHeight), pixels, stride, (EffectMargin * width + EffectMargin) * 4);

            foreach (PEffect effect in visibleEffects)
                effect.Apply(pixels, width, height);

            // The source's resolution keeps the picture at the size Source has, and the margin, taken
            // off on every side, keeps it where it was.
            double marginX = EffectMargin * 96 / bitmap.DpiX;
            double marginY = EffectMargin * 96 / bitmap.DpiY;
            image.Margin = new Thickness(-marginX, -marginY, -marginX, -marginY);
            image.Source = BitmapSource.Create(width, height, bitmap.DpiX, bitmap.DpiY, PixelFormats.Bgra32, null, pixels, stride);
        }
    }
}
