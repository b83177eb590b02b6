/*
 * Checks that Measurment.ToPixels keeps pixels as they are, multiplies inches by the dpi, and
 * treats 2.54 cm as one inch.
 */
using GarviTo.MediaMaster;
using Xunit;

namespace Tests
{
    public class MeasurmentTests
    {
        [Theory]
        [InlineData(120, Unit.Pixel, 300, 120)]
        [InlineData(2, Unit.Inch, 96, 192)]
        [InlineData(2.54, Unit.Centimeter, 72, 72)]
        public void ToPixelsUsesTheResolution(double amount, Unit unit, double dpi, double pixels)
        {
            // Compared to 9 decimal places.
            Assert.Equal(pixels, new Measurment { Amount = amount, Unit = unit }.ToPixels(dpi), 9);
        }
    }
}
