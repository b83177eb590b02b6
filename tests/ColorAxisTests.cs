/*
 * Tests that a ColorAxis packs an inversion flag, a colour space and an axis into one value; named
 * axes carry no inversion flag.
 */
using GarviTo.MediaMaster.UI;
using Xunit;

namespace Tests
{
    public class ColorAxisTests
    {
        [Fact]
        public void DecodesInversionSpaceAndAxis()
        {
            // The asserts read 0xA3 as inverted, space 2 and axis 3; dropping the inversion leaves
            // 0x23, so the flag is the 0x80 bit.
            ColorAxis axis = (ColorAxis)0xA3;
            Assert.True(axis.Inverted());
            Assert.Equal(2, axis.Space());
            Assert.Equal(3, axis.Axis());
            Assert.Equal((ColorAxis)0x23, axis.WithoutInvertion());
        }

        [Fact]
        public void NamedAxesAreNotInverted()
        {
            Assert.False(ColorAxis.LABColorSpace_B.Inverted());
            Assert.Equal(4, ColorAxis.LABColorSpace_B.Space());
            Assert.Equal(2, ColorAxis.LABColorSpace_B.Axis());
            Assert.Equal(ColorAxis.Saturation, ColorAxis.Saturation.WithoutInvertion());
        }
    }
}
