/*
 * Swirls the picture about its centre. Each pixel is turned by Angle at the centre, fading to no
 * turn at the corners, and the turn changes direction from one ring band to the next. Pixels are
 * taken from the nearest source pixel; what comes from outside the picture is transparent.
 */
using System;

namespace GarviTo.MediaMaster.PEffects
{
    public class BandedSwirlPEffect : PEffect
    {
        /// <summary>
        /// How many ring bands there are between the centre and a corner
        /// </summary>
        private const int Bands = 8;

        public BandedSwirlPEffect()
        {
            Name = "Banded Swirl";
        }

        private double _Angle = 90;

        /// <summary>
        /// The turn at the centre in degrees
        /// </summary>
        public double Angle
        {
            get
            {
                return _Angle;
            }
            set
            {
                if (_Angle != value)
                {
                    _Angle = value;
                    OnChanged(EventArgs.Empty);
                }
            }
        }

        public override void Apply(byte[] bgra, int width, int height)
        {
            double cx = (width - 1) / 2.0;
            double cy = (height - 1) / 2.0;
            double maxRadius = Math.Sqrt(cx * cx + cy * cy);
            if (maxRadius == 0)
                return;
            double bandWidth = maxRadius / Bands;
            double turn = Angle * Math.PI / 180;

            byte[] source = (byte[])bgra.Clone();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double ox = x - cx;
                    double oy = y - cy;
                    double radius = Math.Sqrt(ox * ox + oy * oy);
                    double amount = turn * (1 - radius / maxRadius);
                    if ((int)(radius / bandWidth) % 2 == 1)
                        amount = -amount;

                    // The pixel shown here is the one that the turn brings here.
                    double angle = Math.Atan2(oy, ox) - amount;
                    int sx = (int)Math.Round(cx + radius * Math.Cos(angle));
                    int sy = (int)Math.Round(cy + radius * Math.Sin(angle));

                    int d = (y * width + x) * 4;
                    if (sx < 0 || sx >= width || sy < 0 || sy >= height)
                    {
                        bgra[d] = bgra[d + 1] = bgra[d + 2] = bgra[d + 3] = 0;
                    }
                    else
                    {
                        Buffer.BlockCopy(source, (sy * width + sx) * 4, bgra, d, 4);
                    }
                }
            }
        }
    }
}
