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
        public static bool Inverted(this ColorAxis a)
        {
            byte invertedBit = (byte)((byte)0x80 & (byte)a);
            return invertedBit != 0;
        }
        /// <summary>
        /// Gets the ColorSpace of the current ColorAxis
        /// </summary>
        /// <returns>ID of this ColorAxis' ColorSpace</returns>
        public static byte Space(this ColorAxis a)
        {
            // ORing and then XORing with 0x8F clears every bit except 0x70. The shift moves the
            // space id down to 0..7.
            int val_or_asp = ((byte)a | SpaceEraser);
            int val_xor_asp = val_or_asp ^ SpaceEraser;
            int val_operation = val_xor_asp >> 4;
            return (byte)val_operation;
        }
        /// <summary>
        /// Gets the Axis index of this ColorAxis inside it's ColorSpace.
        /// </summary>
        /// <returns>The index of this ColorAxis.</returns>
        public static byte Axis(this ColorAxis a)
        {
            // The same OR/XOR pair with 0xF0 keeps only the low nibble, giving the axis index
            // 0..15.
            byte val_or_ape = (byte)((byte)a | AxisEraser);
            byte val_xor_ape = (byte)(val_or_ape ^ AxisEraser);
            return val_xor_ape;
        }

        public static ColorAxis WithoutInvertion(this ColorAxis a)
        {
            // Clears only the top bit, so the space and the axis are preserved.
            if (a.Inverted())
                return (ColorAxis)((byte)a ^ (byte)0x80);
            return a;
        }
    }
}
