/*
 * Blurs the picture. A Box kernel is one box-blur pass; a Gaussian kernel is three smaller
 * passes, which come close to a Gaussian bell.
 */
using System;
using System.Windows.Media.Effects;

namespace GarviTo.MediaMaster.PEffects
{
    public class BlurPEffect : PEffect
    {
        /// <summary>
        /// The radius of the one pass of a Box blur
        /// </summary>
        private const int BoxRadius = 5;

        /// <summary>
        /// The radius of each of the three passes of a Gaussian blur
        /// </summary>
        private const int GaussianRadius = 2;

        public BlurPEffect()
        {
            Name = "Blur";
        }

        private KernelType _KernelType = KernelType.Gaussian;

        public KernelType KernelType
        {
            get
            {
                return _KernelType;
            }
            set
            {
                if (_KernelType != value)
                {
                    _KernelType = value;
                    OnChanged(EventArgs.Empty);
                }
            }
        }

        public override void Apply(byte[] bgra, int width, int height)
        {
            if (KernelType == KernelType.Box)
                BoxBlur(bgra, width, height, BoxRadius);
            else
                for (int i = 0; i < 3; i++)
                    BoxBlur(bgra, width, height, GaussianRadius);
        }
    }
}
