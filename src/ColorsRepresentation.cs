/*
 * Holds a colour as up to sixteen double slots, with slot 0 for alpha and the later slots for the
 * channels of a colour space, each kept as a fraction from 0 to 1. Subclasses set how many slots
 * are valid through ValuesInSpace and which space they are through ColorSpaceIndex. Integer
 * indexes, ColorAxis values and the byte properties all reach the same array through GetValue and
 * SetValue. Those two methods check the index against ValuesInSpace, not against the array length.
 * Load and GetWPFColor convert to and from a WPF Color through the virtual SetRGB and GetRGB.
 */
using System;
using System.Diagnostics;
using System.Windows.Media;

namespace GarviTo.MediaMaster.UI
{
    public class ColorType
    {
        public const byte axisEraser = 240;

        public ColorType()
        {
            Values = new double[16];
            // Slot 0 starts at 1, so a new colour is fully opaque and all channels start at 0.
            Values[0] = 1;
        }

        #region Color Spaces

        public virtual byte ColorSpaceIndex => 0;

        /// <summary>
        /// The space number goes in the high four bits. For example, RGBColor's 1 becomes the
        /// ColorAxis value 16.
        /// </summary>
        public ColorAxis ColorSpace => (ColorAxis)(byte)(ColorSpaceIndex << 4);
        #endregion

        internal double[] Values;

        #region Values

        public virtual byte ValuesInSpace => 0;

        [DebuggerStepThrough]
        public double GetValue(int index)
        {
            // The highest valid index equals ValuesInSpace, because slot 0 is alpha. For RGBColor,
            // indexes 0 to 3 pass.
            if (index < 0 || index > ValuesInSpace)
                throw new IndexOutOfRangeException("The index must be greater that -1 and less than the ValuesInSpace");

            return Values[index];
        }

        [DebuggerStepThrough]
        public static int IndexFromAxis(ColorAxis axis)
        {
            // Alpha maps to slot 0, and other axes map to their axis number plus one. None maps to
            // -1, so GetValue and SetValue throw IndexOutOfRangeException for it.
            if (axis == ColorAxis.Alpha)
                return 0;
            else if (axis == ColorAxis.None)
                return -1;
            else
                return ColorAxisMethods.Axis(axis) + 1;
        }

        [DebuggerStepThrough]
        public double GetValue(ColorAxis axis)
        {
            return GetValue(IndexFromAxis(axis));
        }

        [DebuggerStepThrough]
        public void SetValue(int index, double value)
        {
            if (index < 0 || index > ValuesInSpace)
                throw new IndexOutOfRangeException("The index must be greater that -1 and less than the ValuesInSpace");

            Values[index] = value;
        }

        public double this[int index]
        {
            get
            {
                return GetValue(index);
            }
            set
            {
                SetValue(index, value);
            }
        }

        public double this[ColorAxis axis]
        {
            get
            {
                return GetValue(axis);
            }
            set
            {
                SetValue(axis, value);
            }
        }

        [DebuggerStepThrough]
        public void SetValue(ColorAxis axis, double value)
        {
            SetValue(IndexFromAxis(axis), value);
        }

        public byte Alpha
        {
            get
            {
                // The cast truncates. For example, 0.5 × 255 = 127.5 gives 127, so a byte stored
                // and read back can come out lower.
                return (byte)(GetValue(0) * 255.0);
            }
            set
            {
                SetValue(0, value / 255.0);
            }
        }

        [DebuggerStepThrough]
        public virtual void GetRGB(out byte R, out byte G, out byte B)
        {
            R = (byte)(GetValue(1) * 255.0);
            G = (byte)(GetValue(2) * 255.0);
            B = (byte)(GetValue(3) * 255.0);
        }

        [DebuggerStepThrough]
        public virtual void SetRGB(byte R, byte G, byte B)
        {

        }

        public virtual void Reset()
        {
            // The Alpha setter stores 255 / 255.0 = 1, leaving the colour opaque with every valid
            // channel at 0.
            Alpha = 255;
            for (int i = 1; i <= ValuesInSpace; i++)
                SetValue(i, 0);
        }

        public void Load(Color color)
        {
            // Alpha is set here because SetRGB takes only the three channels.
            Alpha = color.A;
            SetRGB(color.R, color.G, color.B);
        }

        [DebuggerStepThrough]
        public Color GetWPFColor()
        {
            byte r, g, b;
            GetRGB(out r, out g, out b);
            return Color.FromArgb(Alpha, r, g, b);
        }

        public virtual decimal GetMaxValue(int index)
        {
            return new decimal(255);
        }

        public decimal MaxValueOfValue(int index)
        {
            // Slot 0 is alpha, so its limit is 255 whatever a subclass's GetMaxValue returns.
            if (index == 0)
                return new decimal(255);
            else
                return GetMaxValue(index);
        }

        public decimal MaxValueOfValue(ColorAxis axis)
        {
            return MaxValueOfValue(IndexFromAxis(axis));
        }
    }
        #endregion

    public class RGBColor : ColorType
    {
        /// <summary>
        /// Three channels plus alpha gives valid indexes 0 to 3.
        /// </summary>
        public override byte ValuesInSpace => 3;

        public override byte ColorSpaceIndex => 1;

        public override void SetRGB(byte R, byte G, byte B)
        {
            Red = R;
            Green = G;
            Blue = B;
        }

        #region Values

        public byte Red
        {
            get
            {
                return (byte)(GetValue(1) * 255.0);
            }
            set
            {
                // Each channel stores its byte as a fraction of 255, so 255 becomes 1.0 and 0
                // becomes 0.0.
                SetValue(1, value / 255.0);
            }
        }

        public byte Green
        {
            get
            {
                return (byte)(GetValue(2) * 255.0);
            }
            set
            {
                SetValue(2, value / 255.0);
            }
        }

        public byte Blue
        {
            get
            {
                return (byte)(GetValue(3) * 255.0);
            }
            set
            {
                SetValue(3, value / 255.0);
            }
        }
        #endregion
    }
}
