/*
 * Draws a shadow under the picture: the picture's alpha, moved 5 pixels along Direction, tinted
 * with Color and blurred a little. Direction is in degrees counter-clockwise from the right, so
 * the default 315 puts the shadow below and to the right.
 */
using System;
using System.Windows.Media;

namespace GarviTo.MediaMaster.PEffects
{
    public class DropShadowPEffect : PEffect
    {
        /// <summary>
        /// How far, in pixels, the shadow is moved from the picture
        /// </summary>
        private const int ShadowDepth = 5;

        /// <summary>
        /// The radius of the box blur that softens the shadow
        /// </summary>
        private const int BlurRadius = 2;

        public DropShadowPEffect()
        {
            Name = "Drop Shadow";
        }

        private Color _Color = Colors.Black;

        /// <summary>
        /// The colour of the shadow; its alpha scales the shadow's opacity
        /// </summary>
        public Color Color
        {
            get
            {
                return _Color;
            }
            set
            {
                if (_Color != value)
                {
                    _Color = value;
                    OnChanged(EventArgs.Empty);
                }
            }
        }

        private double _Direction = 315;

        /// <summary>
        /// The direction of the shadow from the picture in degrees
        /// </summary>
        public double Direction
        {
            get
            {
                return _Direction;
            }
            set
            {
                if (_Direction != value)
                {
                    _Direction = value;
                    OnChanged(EventArgs.Empty);
                }
            }
        }

        public override void Apply(byte[] bgra, int width, int height)
        {
            double radians = Direction * Math.PI / 180;
            // Screen y grows downward, so an upward direction is a negative step.
            int dx = (int)Math.Round(ShadowDepth * Math.Cos(radians));
            int dy = -(int)Math.Round(ShadowDepth * Math.Sin(radians));

            byte[] shadow = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                int sy = y - dy;
                if (sy < 0 || sy >= height)
                    continue;
                for (int x = 0; x < width; x++)
                {
                    int sx = x - dx;
                    if (sx < 0 || sx >= width)
                        continue;
                    int d = (y * width + x) * 4;
                    shadow[d] = Color.B;
                    shadow[d + 1] = Color.G;
                    shadow[d + 2] = Color.R;
                    shadow[d + 3] = (byte)(bgra[(sy * width + sx) * 4 + 3] * Color.A / 255);
                }
            }
            BoxBlur(shadow, width, height, BlurRadius);

            // The picture goes over the shadow, and the result replaces the picture.
            DrawOver(bgra, shadow);
            Buffer.BlockCopy(shadow, 0, bgra, 0, shadow.Length);
        }
    }
}
