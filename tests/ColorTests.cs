/*
 * Tests the colour models (RGB, HSV, CMYK and LAB) as they convert to and from RGB bytes. They
 * also cover how values are indexed by axis and how large each value can be.
 */
using System;
using GarviTo.MediaMaster.UI;
using Xunit;

namespace Tests
{
    public class ColorTests
    {
        /// <summary>
        /// Reads the colour back as one array so that a whole triple can be compared in a single
        /// Assert.Equal.
        /// </summary>
        private static byte[] RGB(ColorType color)
        {
            byte r, g, b;
            color.GetRGB(out r, out g, out b);
            return new[] { r, g, b };
        }

        [Fact]
        public void RGBRoundTripsEveryByte()
        {
            RGBColor color = new RGBColor();
            // The three channels run up, down and at half rate, so every byte value passes through
            // red and green.
            for (int i = 0; i < 256; i++)
            {
                color.SetRGB((byte)i, (byte)(255 - i), (byte)(i / 2));
                Assert.Equal(new[] { (byte)i, (byte)(255 - i), (byte)(i / 2) }, RGB(color));
            }
        }

        [Fact]
        public void HSVConvertsBothWays()
        {
            HSVColor color = new HSVColor();
            color.SetRGB(200, 100, 50);
            // With max 200 and min 50, saturation is (200-50)/200 = 0.75 and value is 200/255. Red
            // is the maximum, so hue is 60*(100-50)/150 = 20.
            Assert.Equal(20, color.Hue, 6);
            Assert.Equal(0.75, color.Saturation, 6);
            Assert.Equal(200 / 255.0, color.Value, 6);
            Assert.Equal(new byte[] { 200, 100, 50 }, RGB(color));

            // A red maximum with blue above green wraps below 0 to the top of the circle.
            color.SetRGB(255, 0, 127);
            // 60*(0-127)/255 is about -29.9, and adding 360 gives about 330.1, which matches 330
            // at zero decimal places.
            Assert.Equal(330, color.Hue, 0);

            color.Hue = 90;
            color.Saturation = 1;
            color.Value = 1;
            // Hue 90 falls in the second sector, where red is 255*(1-0.5) = 127.5; the expected
            // 127 shows that the result is truncated.
            Assert.Equal(new byte[] { 127, 255, 0 }, RGB(color));
        }

        [Fact]
        public void HSVHueAt360IsRed()
        {
            HSVColor color = new HSVColor();
            color.Hue = 360;
            color.Saturation = 1;
            color.Value = 1;
            // A hue of 360 wraps back to red instead of landing past the last sector.
            Assert.Equal(new byte[] { 255, 0, 0 }, RGB(color));
        }

        [Fact]
        public void HSVRoundTripLosesAtMostTheTruncatedUnit()
        {
            HSVColor color = new HSVColor();
            // A step of 15 reaches 255 exactly (17*15), so both extremes are included: 18 values
            // per channel, 5832 colours in all.
            for (int r = 0; r < 256; r += 15)
                for (int g = 0; g < 256; g += 15)
                    for (int b = 0; b < 256; b += 15)
                    {
                        color.SetRGB((byte)r, (byte)g, (byte)b);
                        byte[] back = RGB(color);
                        // Truncation can only lower a channel, so each value read back is the same
                        // or one less, never more.
                        Assert.InRange(r - back[0], 0, 1);
                        Assert.InRange(g - back[1], 0, 1);
                        Assert.InRange(b - back[2], 0, 1);
                    }
        }

        [Fact]
        public void HSVGreyAndBlackHaveNoSaturation()
        {
            HSVColor color = new HSVColor();
            color.SetRGB(128, 128, 128);
            Assert.Equal(0, color.Saturation);
            Assert.Equal(new byte[] { 128, 128, 128 }, RGB(color));
            color.SetRGB(0, 0, 0);
            // Black has no defined hue, and the model stores -1 for it.
            Assert.Equal(-1, color.Hue, 6);
            Assert.Equal(new byte[] { 0, 0, 0 }, RGB(color));
            // Reset gives full red.
            color.Reset();
            Assert.Equal(new byte[] { 255, 0, 0 }, RGB(color));
        }

        [Fact]
        public void CMYKTakesTheKeyFromTheDarkestChannel()
        {
            CMYKColor color = new CMYKColor();
            color.SetRGB(200, 100, 50);
            // The key is the smallest channel, 50, and each ink is 255 minus its channel minus the
            // key: cyan 255-200-50 = 5, magenta 105, yellow 155.
            Assert.Equal(new byte[] { 5, 105, 155, 50 }, new[] { color.Cyan, color.Magenta, color.Yellow, color.Key });
            Assert.Equal(new byte[] { 200, 100, 50 }, RGB(color));
            color.Cyan = 200;
            color.Key = 100;
            // 255-200-100 is -45, so red is clamped to 0 rather than wrapping.
            Assert.Equal(0, RGB(color)[0]);
        }

        [Fact]
        public void LABIsBlackWithoutLightnessAndTintedByAAndB()
        {
            LABColor color = new LABColor();
            // A new LAB colour has zero lightness and so reads as black.
            Assert.Equal(new byte[] { 0, 0, 0 }, RGB(color));
            color.Lightness = 0.5;
            byte[] neutral = RGB(color);
            // At mid lightness with no A or B, the channels lie within 15 of each other, which is
            // close to grey.
            Assert.InRange(Math.Max(neutral[0], Math.Max(neutral[1], neutral[2])) - Math.Min(neutral[0], Math.Min(neutral[1], neutral[2])), 0, 15);
            color.Lightness = 0.3;
            Assert.True(RGB(color)[1] < neutral[1]);
            color.Lightness = 0.5;
            color.A = 0.1;
            byte[] red = RGB(color);
            // A positive A pushes the colour toward red and away from green.
            Assert.True(red[0] > neutral[0] && red[1] < neutral[1]);
            color.A = 0;
            color.B = 0.1;
            // A positive B lowers blue.
            Assert.True(RGB(color)[2] < neutral[2]);

            // Reset clears A and B as well as setting the middle lightness.
            color.A = 0.1;
            color.Reset();
            Assert.Equal(neutral, RGB(color));

            // Channels past full intensity are clamped to 255 rather than wrapping.
            color.Lightness = 0.9;
            Assert.Equal(new byte[] { 255, 255, 255 }, RGB(color));
        }

        [Fact]
        public void ValuesAreIndexedFromAlphaWithinTheSpace()
        {
            HSVColor hsv = new HSVColor();
            Assert.Equal(ColorAxis.Hue, hsv.ColorSpace);
            Assert.Equal(ColorAxis.LABColorSpace_L, new LABColor().ColorSpace);
            // Alpha takes index 0 and the space's three axes follow in order, so Value is 3 and
            // the HSV saturation is index 2; None gives -1.
            Assert.Equal(0, ColorType.IndexFromAxis(ColorAxis.Alpha));
            Assert.Equal(-1, ColorType.IndexFromAxis(ColorAxis.None));
            Assert.Equal(3, ColorType.IndexFromAxis(ColorAxis.Value));
            hsv[ColorAxis.Saturation] = 0.25;
            Assert.Equal(0.25, hsv[2]);
            Assert.Throws<IndexOutOfRangeException>(() => hsv[4]);
            // HSV has no index 4, but CMYK does, for its key, which starts at 0.
            Assert.Equal(0, new CMYKColor()[4]);
        }

        [Fact]
        public void AlphaAndMaximaUseBytesExceptHSV()
        {
            RGBColor color = new RGBColor();
            color.Alpha = 128;
            // Alpha is a byte scaled by 255. Setting 0.5 gives 127.5, which is truncated to 127.
            Assert.Equal(128 / 255.0, color[0]);
            color[0] = 0.5;
            Assert.Equal(127, color.Alpha);
            HSVColor hsv = new HSVColor();
            // Alpha still tops out at 255, but in HSV the hue goes to 360 and the saturation to 1,
            // while an RGB channel goes to 255.
            Assert.Equal(new decimal[] { 255, 360, 1 }, new[] { hsv.MaxValueOfValue(0), hsv.MaxValueOfValue(ColorAxis.Hue), hsv.MaxValueOfValue(2) });
            Assert.Equal(255, color.MaxValueOfValue(3));
        }
    }
}
