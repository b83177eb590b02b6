/*
 * Makes bright areas glow: the pixels brighter than a threshold are blurred and added back onto
 * the picture, each channel clamped at full.
 */
using System;

namespace GarviTo.MediaMaster.PEffects
{
    public class BloomPEffect : PEffect
    {
        /// <summary>
        /// The luminance (0..255) a pixel needs to glow
        /// </summary>
        private const int Threshold = 190;

        /// <summary>
        /// The radius of each of the three box-blur passes that spread the glow
        /// </summary>
        private const int GlowRadius = 3;

        public BloomPEffect()
        {
            Name = "Bloom";
        }

        public override void Apply(byte[] bgra, int width, int height)
        {
            // The bright pass: pixels at or over the threshold, the rest transparent.
            byte[] glow = new byte[width * height * 4];
            for (int p = 0; p + 3 < glow.Length; p += 4)
            {
                int luminance = (bgra[p] * 114 + bgra[p + 1] * 587 + bgra[p + 2] * 299) / 1000;
                if (luminance >= Threshold)
                    Buffer.BlockCopy(bgra, p, glow, p, 4);
            }
            for (int i = 0; i < 3; i++)
                BoxBlur(glow, width, height, GlowRadius);

            // Added with alpha-weighted colours, so glow spreading onto transparent pixels keeps
            // its colour.
            for (int p = 0; p + 3 < bgra.Length; p += 4)
            {
                int ga = glow[p + 3];
                if (ga == 0)
                    continue;
                int a = bgra[p + 3];
                int outA = Math.Min(255, a + ga);
                for (int c = 0; c < 3; c++)
                {
                    int sum = Math.Min(255 * 255, bgra[p + c] * a + glow[p + c] * ga);
                    bgra[p + c] = (byte)Math.Min(255, sum / outA);
                }
                bgra[p + 3] = (byte)outA;
            }
        }
    }
}
