/*
 * Implements three ColorType colour spaces, HSV, CMYK and LAB, each converting between its own
 * axes and 8-bit RGB through GetRGB and SetRGB overrides. Every axis is kept through the base
 * GetValue/SetValue by index. The HSV and CMYK properties rescale on the way in and out (hue by
 * 360, CMYK channels by 255), so the stored value is a fraction, while the LAB properties store
 * their axes as given. ColorSpaceIndex and ValuesInSpace tell the base which space an instance
 * holds and how many axes it uses. LABColor overrides only GetRGB.
 */
using System;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows;
using GarviTo.MediaMaster.Tools;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// HSV colour whose hue is exposed in degrees and whose saturation and value are exposed in
    /// 0..1. All three sit on axes 1 to 3 of the base.
    /// </summary>
    public class HSVColor : ColorType
    {
        /// <summary>
        /// Returns the oposite hue of a Color.
        /// </summary>
        /// <param name="color">The color as a WPF Color structure.</param>
        /// <returns>The reverse hue as a WPF Color structure.</returns>
        public static Color OppisiteHue(Color color)
        {
            // Only the hue of the input survives. Alpha, saturation and value are forced to full,
            // so the colour rebuilt below is the pure hue. Each channel is then inverted. For
            // example, any reddish input gives (255,0,0), which becomes (0,255,255).
            HSVColor hsv = HSVColor.FromRGB(color);
            hsv.Alpha = 255;
            hsv.Saturation = hsv.Value = 1;
            Color c = hsv.GetWPFColor();
            c.R = (byte)(255 - c.R);
            c.G = (byte)(255 - c.G);
            c.B = (byte)(255 - c.B);
            return c;
        }
        /// <summary>
        /// Create a new HSV color based on an RGB WPF Color
        /// </summary>
        /// <param name="c">The RGB color as a WPF Color structure to derive
        /// the new HSV color from.</param>
        /// <returns>HSV color that represents the same color as the input Color</returns>
        public static HSVColor FromRGB(Color c)
        {
            HSVColor ret = new HSVColor();
            ret.Load(c);
            return ret;
        }

        /// <summary>
        /// Converts RGB Color space to HSV Color space
        /// </summary>
        /// <param name="r">The value of the red color channel component (0.0 - 1.0)</param>
        /// <param name="g">The value of the green color channel component (0.0 - 1.0)</param>
        /// <param name="b">The value of the blue color channel component (0.0 - 1.0)</param>
        /// <param name="h">(output) Hue (H) value (0.0 - 360.0)</param>
        /// <param name="s">(output) Saturation (S) value (0.0 - 1.0)</param>
        /// <param name="v">(output) Value (V) value (0.0 - 1.0)</param>

        private static void RGBToHSV(double r, double g, double b, out double h, out double s, out double v)
        {
            // The brightest channel becomes the value and the spread between brightest and darkest
            // sets the saturation. For example, r=1, g=0.5, b=0 gives v=1, delta=1 and s=1.
            double min = Math.Min(Math.Min(r, g), b);
            double max = Math.Max(Math.Max(r, g), b);

            v = max;

            double delta = max - min;

            // Black has no defined hue, so the hue is reported as -1 and the saturation as 0.
            if (max == 0)
            {
                s = 0;
                h = -1;
                return;
            }
            s = delta / max;

            // The sector offset comes from the channel that is the maximum. In the example above,
            // r is the maximum, so h=(0.5-0)/1=0.5, which becomes 30 degrees.
            if (delta == 0)
                h = 0;
            else if (r == max)
                h = (g - b) / delta;
            else if (g == max)
                h = 2 + (b - r) / delta;
            else
                h = 4 + (r - g) / delta;
            h = h * 60;
            // Negative results occur when red is the maximum and blue exceeds green. For example,
            // r=1, g=0, b=0.5 gives -0.5, then -30, then 330.
            if (h < 0)
                h = h + 360;
        }

        /// <summary>
        /// Returns the appropriate HSV color space ID code.
        /// </summary>
        public override byte ColorSpaceIndex
        {
            get { return 2; }
        }

        /// <summary>
        /// Returns the amount of values belonging to this color space.
        /// </summary>
        public override byte ValuesInSpace
        {
            get { return 3; }
        }

        /// <summary>
        /// Returns or sets the RGB values of the control color, using the algoritm defined
        /// inhernetly by this color space.
        /// </summary>
        public override void GetRGB(out byte R, out byte G, out byte B)
        {
            double h = Hue;
            int i;
            double f, p, q, t;

            // With no saturation the hue is ignored and all three channels get the same grey
            // level.
            if (Saturation == 0)
            {
                // Achromatic Color
                B = R = G = (byte)(Value * 255);
                return;
            }

            // Chromatic Color
            h = h % 360 / 60;                   // Convert Hue Sector to 0 ... 5 (360 is 0)
            // i selects one of six 60-degree sectors and f is the position within it. Hue 90 gives
            // h=1.5, i=1 and f=0.5.
            i = (int)Math.Floor(h);             // Get Integral Part
            f = h - i;                          // Get Fragment Part

            // With S=1, V=1 and f=0.5, these give p=0, q=0.5 and t=0.5. Sector 1 then yields R=127
            // (the byte cast truncates 127.5), G=255 and B=0.
            p = Value * (1 - Saturation);
            q = Value * (1 - Saturation * f);
            t = Value * (1 - Saturation * (1 - f));

            switch (i)
            {
                case 0: R = (byte)(Value * 255); G = (byte)(t * 255); B = (byte)(p * 255); break;
                case 1: R = (byte)(q * 255); G = (byte)(Value * 255); B = (byte)(p * 255); break;
                case 2: R = (byte)(p * 255); G = (byte)(Value * 255); B = (byte)(t * 255); break;
                case 3: R = (byte)(p * 255); G = (byte)(q * 255); B = (byte)(Value * 255); break;
                case 4: R = (byte)(t * 255); G = (byte)(p * 255); B = (byte)(Value * 255); break;
                // The default branch handles sector 5 (300 up to 360 degrees).
                default: R = (byte)(Value * 255); G = (byte)(p * 255); B = (byte)(q * 255); break;
            }
        }
        /// <summary>
        /// Returns or sets the RGB values of the control color, using the algoritm defined
        /// inhernetly by this color space.
        /// </summary>
        public override void SetRGB(byte R, byte G, byte B)
        {
            double red = R / 255.0;
            double green = G / 255.0;
            double blue = B / 255.0;
            double h, s, v;
            // Channels are normalised to 0..1 before conversion. The resulting hue, possibly -1
            // for black, goes through the Hue setter, which divides it by 360.
            RGBToHSV(red, green, blue, out h, out s, out v);
            Hue = h;
            Saturation = s;
            Value = v;
        }
        /// <summary>
        /// Clears this control to it's default values.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Hue 0 with full saturation and value. Through GetRGB this is pure red: case 0 with
            // f=0 gives t=p=0.
            SetValue(1, 0);
            SetValue(2, 1);
            SetValue(3, 1);
        }


        /// <summary>
        /// Gets or sets the hue of this HSV color
        /// </summary>
        public double Hue
        {
            // The base holds the hue as a fraction of a full turn, so stored 0.25 reads as 90
            // degrees.
            get { return GetValue(1) *360; }
            set { SetValue(1, value / 360.0); }
        }
        /// <summary>
        /// Gets or sets the saturation of this HSV color
        /// </summary>
        public double Saturation
        {
            get { return GetValue(2); }
            set { SetValue(2, value); }
        }
        /// <summary>
        /// Gets or sets the value axis of this HSV color
        /// </summary>
        public double Value
        {
            get { return GetValue(3); }
            set { SetValue(3, value); }
        }
        /// <summary>
        /// Axis 1 (hue) ranges up to 360 degrees. Every other axis reports a maximum of 1.
        /// </summary>
        public override decimal GetMaxValue(int index)
        {
            if(index == 1)
              return 360;
            return 1;
        }
    }
    /// <summary>
    /// Represents a CMYK color control and provides methods to manipulate the control.
    /// </summary>
    public class CMYKColor : ColorType
    {
        /// <summary>
        /// Returns the appropriate CMYK color space ID code.
        /// </summary>
        public override byte ColorSpaceIndex
        {
            get { return 3; }
        }
        /// <summary>
        /// Returns an integer value representing the number of values defined by this CMYK color.
        /// </summary>
        public override byte ValuesInSpace
        {
            get { return 4; }
        }
        /// <summary>
        /// Gets or sets the cyan value of this CMYK Color. This allows it to be bound to other
        /// components.
        /// </summary>
        public byte Cyan
        {
            // Each channel is stored as value/255 and read back through a truncating byte cast.
            get { return (byte)(GetValue(1) * 255); }
            set { SetValue(1, value / 255.0); }
        }
        /// <summary>
        /// Gets or sets the magenta value of this CMYK Color. This allows it to be bound to other
        /// components.
        /// </summary>
        public byte Magenta
        {
            get { return (byte)(GetValue(2) * 255); }
            set { SetValue(2, value / 255.0); }
        }
        /// <summary>
        /// Gets or sets the yellow value of this CMYK Color. This allows it to be bound to other
        /// components.
        /// </summary>
        public byte Yellow
        {
            get { return (byte)(GetValue(3) * 255); }
            set { SetValue(3, value / 255.0); }
        }
        /// <summary>
        /// Gets or sets the key value of this CMYK Color. This allows it to be bound to other
        /// components.
        /// </summary>
        public byte Key
        {
            get { return (byte)(GetValue(4) * 255); }
            set { SetValue(4, value / 255.0); }
        }
        /// <summary>
        /// Returns or sets the RGB values of the control color, using the algoritm defined
        /// inhernetly by this color space.
        /// </summary>
        public override void GetRGB(out byte R, out byte G, out byte B)
        {
            // Each RGB channel is 255 minus its ink and the key, floored at 0. For example, Cyan 0
            // with Key 55 gives R=200.
            int r = 255 - Cyan - Key;
            int g = 255 - Magenta - Key;
            int b = 255 - Yellow - Key;

            R = (r > 0) ? (byte)r : (byte)0;
            G = (g > 0) ? (byte)g : (byte)0;
            B = (b > 0) ? (byte)b : (byte)0;
        }
        /// <summary>
        /// Returns or sets the RGB values of the control color, using the algoritm defined
        /// inhernetly by this color space.
        /// </summary>
        public override void SetRGB(byte R, byte G, byte B)
        {
            // Key must be assigned first, because the next three lines read it back through its
            // getter. For R=200, G=100, B=50: Key=50, Cyan=5, Magenta=105 and Yellow=155.
            Key = Math.Min(Math.Min(R,G),B);
            int c = 255 - R - Key;
            int m = 255 - G - Key;
            int y = 255 - B - Key;

            Cyan = (c > 0) ? (byte)c : (byte)0;
            Magenta = (m > 0) ? (byte)m : (byte)0;
            Yellow = (y > 0) ? (byte)y : (byte)0;
        }
    }
    /// <summary>
    /// Represents a LAB color control and provides methods to manipulate the control.
    /// </summary>
    public class LABColor : ColorType
    {
        /// <summary>
        /// Scale factor applied to lightness and to both chroma terms in GetRGB.
        /// </summary>
        const double H = 15;
        /// <summary>
        /// Returns the appropriate LAB color space ID code.
        /// </summary>
        public override byte ColorSpaceIndex
        {
            get { return 4; }
        }
        /// <summary>
        /// Returns an integer value representing the number of values defined by this LAB color.
        /// </summary>
        public override byte ValuesInSpace
        {
            get { return 3; }
        }
        /// <summary>
        /// Clears this control to it's default values.
        /// </summary>
        public override void Reset()
        {
            // base.Reset sets full alpha and zeroes the L, A and B axes; lightness then goes to
            // the middle.
            base.Reset();
            Alpha = 255;
            Lightness = 0.5;
        }
        /// <summary>
        /// Converts LAB Color space values to RGB Color space values.
        /// </summary>
        /// <param name="R">The resulting conversion value of the control's red color channel.</param>
        /// <param name="G">The resulting conversion value of the control's green color channel.</param>
        /// <param name="B">The resulting conversion value of the control's blue color channel.</param>
        public override void GetRGB(out byte R, out byte G, out byte B)
        {
            // y is 1.5 times the lightness. The A and B terms are scaled by it, so with zero
            // lightness both vanish.
            double y = (H * Lightness) / 10;
            double x = (H * (A) / 17.5) * (H * Lightness) / 10;
            double z = (H * (this.B) / 7) * (H * Lightness) / 10;
            // Squaring y gives the luminance term shared by all three components. For example,
            // Lightness 0.5 with A=B=0 gives y=0.75 and ySquared=0.5625, so the X and Z terms become
            // 0.5625/1.020 and 0.5625/0.847.
            double ySquared = Math.Pow(y, 2);
            double xNew = (x + ySquared) / 1.020;
            double zNew = -(z - ySquared) / 0.847;

            // The temporaries are reassigned so that the matrix below reads the finished X, Y and
            // Z values.
            x = xNew;
            y = ySquared;
            z = zNew;

            // Linear combination of X, Y and Z into linear red, green and blue using the sRGB
            // matrix.
            double r = x * 3.2406 + y * -1.5372 + z * -0.4986;
            double g = x * -0.9689 + y * 1.8758 + z * 0.0415;
            double b = x * 0.0557 + y * -0.2040 + z * 1.0570;

            // sRGB transfer curve: values at or below the threshold are scaled linearly, and
            // larger ones follow the 1/2.4 power curve.
            if (r > 0.0031308)
                r = 1.055 * Math.Pow(r, (1 / 2.4)) - 0.055;
            else
                r = 12.92 * r;
            if (g > 0.0031308)
                g = 1.055 * Math.Pow(g, (1 / 2.4)) - 0.055;
            else
                g = 12.92 * g;
            if (b > 0.0031308)
                b = 1.055 * Math.Pow(b, (1 / 2.4)) - 0.055;
            else
                b = 12.92 * b;

            // Values outside 0..1 are clamped first so the byte cast cannot wrap; the cast then
            // truncates toward zero rather than rounding.
            R = (byte)(Math.Max(0, Math.Min(1, r)) * 255);
            G = (byte)(Math.Max(0, Math.Min(1, g)) * 255);
            B = (byte)(Math.Max(0, Math.Min(1, b)) * 255);
        }

        /// <summary>
        /// Gets or sets the lightness value of this LAB Color. This allows it to be bound to other
        /// components.
        /// </summary>
        public double Lightness
        {
            // These axes are addressed by ColorAxis members and are stored without any rescaling.
            get { return GetValue(ColorAxis.LABColorSpace_L); }
            set { SetValue(ColorAxis.LABColorSpace_L, value); }
        }
        /// <summary>
        /// Gets or sets the A value of this LAB Color. This allows it to be bound to other
        /// components.
        /// </summary>
        public double A
        {
            get { return GetValue(ColorAxis.LABColorSpace_A); }
            set { SetValue(ColorAxis.LABColorSpace_A, value); }
        }
        /// <summary>
        /// Gets or sets the B value of this LAB Color. This allows it to be bound to other
        /// components.
        /// </summary>
        public double B
        {
            get { return GetValue(ColorAxis.LABColorSpace_B); }
            set { SetValue(ColorAxis.LABColorSpace_B, value); }
        }
    }
}
