/*
 * Decodes a ColorAxis, treated as a single byte. Bit 0x80 marks an inverted gradient, bits 0x70
 * hold the colour-space id and the low nibble holds the axis index within that space. For example,
 * 0xA3 reads as inverted, space 2, axis 3.
 */
namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Represents an axis of a color on a certain color space.
    /// </summary>
    public static class ColorAxisMethods
    {
        const byte SpaceEraser = 0x8F;
        const byte AxisEraser = 0xF0;
        /// <summary>
        /// Gets whether the color axis is inverted compared to the normal gradient direction.
        /// </summary>
        public static bool Inverted(this ColorAxis axis)
        {
            byte invertedBit = (byte)(0x80 & (byte)axis);
            return invertedBit != 0;
        }
        /// <summary>
        /// Gets the ColorSpace of the current ColorAxis
        /// </summary>
        /// <returns>ID of this ColorAxis' ColorSpace</returns>
        public static byte Space(this ColorAxis axis)
        {
            // ORing and then XORing with 0x8F clears every bit except 0x70. The shift moves the
            // space id down to 0..7.
            int otherBitsSet = ((byte)axis | SpaceEraser);
            int spaceBits = otherBitsSet ^ SpaceEraser;
            return (byte)(spaceBits >> 4);
        }
        /// <summary>
        /// Gets the Axis index of this ColorAxis inside it's ColorSpace.
        /// </summary>
        /// <returns>The index of this ColorAxis.</returns>
        public static byte Axis(this ColorAxis axis)
        {
            // The same OR/XOR pair with 0xF0 keeps only the low nibble, giving the axis index
            // 0..15.
            byte highBitsSet = (byte)((byte)axis | AxisEraser);
            return (byte)(highBitsSet ^ AxisEraser);
        }

        public static ColorAxis WithoutInvertion(this ColorAxis axis)
        {
            // Clears only the top bit, so the space and the axis are preserved.
            if (axis.Inverted())
                return (ColorAxis)((byte)axis ^ 0x80);
            return axis;
        }
    }
}
