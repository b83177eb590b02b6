/*
 * Tests two pixel effects on small Bgra32 byte buffers that are built in place. A banded swirl
 * must keep its centre and four corners while moving a pixel between them, and its setters must
 * raise Changed only when a value really changes. A bloom must spread light from one bright spot,
 * leave that spot and far dark pixels alone, and leave an all-100 image unchanged.
 */
using System.Linq;
using GarviTo.MediaMaster.PEffects;
using Xunit;

namespace Tests
{
    public class EffectTests
    {
        /// <summary>
        /// An opaque Bgra32 picture whose pixels each tell where they came from: blue = x, green = y
        /// </summary>
        private static byte[] Numbered(int size)
        {
            // Four bytes per pixel, row after row; red stays 0, and the casts below keep
            // coordinates unique only while size is at most 256.
            byte[] bgra = new byte[size * size * 4];
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                {
                    // Byte offset of pixel (x, y); for example, (2, 1) in a 9-wide picture starts
                    // at (1*9+2)*4 = 44.
                    int p = (y * size + x) * 4;
                    bgra[p] = (byte)x;
                    bgra[p + 1] = (byte)y;
                    bgra[p + 3] = 255;
                }
            return bgra;
        }

        private static byte[] Pixel(byte[] bgra, int size, int x, int y)
        {
            // Copies one pixel's four bytes in B, G, R, A order so pixels can be compared as
            // arrays.
            return bgra.Skip((y * size + x) * 4).Take(4).ToArray();
        }

        [Fact]
        public void SwirlKeepsCentreAndCornersAndMovesBetween()
        {
            byte[] before = Numbered(9);
            byte[] after = Numbered(9);
            new BandedSwirlPEffect().Apply(after, 9, 9);
            // The centre (4, 4) and the four corners of the 9x9 picture must come back with the
            // same source coordinates.
            foreach (int[] p in new[] { new[] { 4, 4 }, new[] { 0, 0 }, new[] { 8, 0 }, new[] { 0, 8 }, new[] { 8, 8 } })
                Assert.Equal(Pixel(before, 9, p[0], p[1]), Pixel(after, 9, p[0], p[1]));
            // (4, 2) lies two rows above the centre, inside the picture, and its bytes must name
            // another source pixel.
            Assert.NotEqual(Pixel(before, 9, 4, 2), Pixel(after, 9, 4, 2));
        }

        [Fact]
        public void SettersRaiseChangedOnARealChange()
        {
            BandedSwirlPEffect swirl = new BandedSwirlPEffect();
            int changes = 0;
            swirl.Changed += (s, e) => changes++;
            swirl.Angle = 45;
            // Setting the same value again must not count, so only this first Angle change and the
            // IsVisible change make 2.
            swirl.Angle = 45;
            swirl.IsVisible = false;
            Assert.Equal(2, changes);
        }

        [Fact]
        public void BloomBrightensAroundABrightSpotOnly()
        {
            const int size = 25;
            // An opaque black picture, with only the alpha bytes set to 255.
            byte[] bgra = new byte[size * size * 4];
            for (int p = 3; p < bgra.Length; p += 4)
                bgra[p] = 255;
            int centre = (12 * size + 12) * 4;
            bgra[centre] = bgra[centre + 1] = bgra[centre + 2] = 255;

            new BloomPEffect().Apply(bgra, size, size);
            // Red spreads one pixel to the right and green two pixels down from the white centre.
            Assert.True(Pixel(bgra, size, 13, 12)[2] > 0);
            Assert.True(Pixel(bgra, size, 12, 14)[1] > 0);
            // The corner lies 12 pixels from the spot on each axis and stays black.
            Assert.Equal(new byte[] { 0, 0, 0, 255 }, Pixel(bgra, size, 0, 0));
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, Pixel(bgra, size, 12, 12));
        }

        [Fact]
        public void BloomLeavesADarkImageAsItIs()
        {
            // Every byte is 100, alpha included, and the whole buffer must be unchanged
            // afterwards.
            byte[] bgra = Enumerable.Repeat((byte)100, 8 * 8 * 4).ToArray();
            new BloomPEffect().Apply(bgra, 8, 8);
            Assert.All(bgra, b => Assert.Equal(100, b));
        }
    }
}
