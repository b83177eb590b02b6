/*
 * The base of every layer effect. An effect works on the pixels of its layer's picture: Apply
 * changes a Bgra32 buffer (4 bytes a pixel in blue, green, red, alpha order, not premultiplied,
 * rows one after another) in place. The layer runs each visible effect in turn and draws the
 * picture again whenever an effect raises Changed.
 *
 * This class names no WPF type, so it and the effects built only on it load without WPF.
 */
using System;

namespace GarviTo.MediaMaster.PEffects
{
    public abstract class PEffect : ILayersWindowItem
    {
        #region Name

        private string _Name;

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    if (NameChanged != null)
                        NameChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler NameChanged;

        public bool CanRename
        {
            get { return true; }
        }

        #endregion

        #region IsVisible and IsSelected

        private bool _IsVisible = true;

        /// <summary>
        /// An effect that is not visible is skipped when the picture is drawn
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                    if (IsVisibleChanged != null)
                        IsVisibleChanged(this, EventArgs.Empty);
                    OnChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsVisibleChanged;

        private bool _IsSelected;

        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    if (IsSelectedChanged != null)
                        IsSelectedChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsSelectedChanged;

        #endregion

        #region Sub items

        // An effect has no sub items, so these events are never raised.

        public event EventList<ILayersWindowItem>.ListEventHandler SubItemAdded
        {
            add { }
            remove { }
        }

        public event EventList<ILayersWindowItem>.ListEventHandler SubItemRemoved
        {
            add { }
            remove { }
        }

        public event EventList<ILayersWindowItem>.ListEventHandler SubItemSet
        {
            add { }
            remove { }
        }

        public event EventHandler SubItemsClear
        {
            add { }
            remove { }
        }

        #endregion

        /// <summary>
        /// Raised when the effect's output changes: by every setter of an effect property and by
        /// IsVisible
        /// </summary>
        public event EventHandler Changed;

        protected virtual void OnChanged(EventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }

        /// <summary>
        /// Applies the effect in place to a Bgra32 buffer of <paramref name="width"/> by
        /// <paramref name="height"/> pixels
        /// </summary>
        public abstract void Apply(byte[] bgra, int width, int height);

        #region Pixel helpers

        /// <summary>
        /// One box-blur pass, horizontal then vertical, over every pixel within
        /// <paramref name="radius"/> of it (the window is cut at the edges). Colours are weighted
        /// by alpha, so transparent pixels do not darken the edges of what they surround.
        /// </summary>
        protected static void BoxBlur(byte[] bgra, int width, int height, int radius)
        {
            if (radius < 1 || width < 1 || height < 1)
                return;
            byte[] temp = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                BlurLine(bgra, temp, y * width * 4, 4, width, radius);
            for (int x = 0; x < width; x++)
                BlurLine(temp, bgra, x * 4, width * 4, height, radius);
        }

        /// <summary>
        /// Blurs one row or column: <paramref name="count"/> pixels starting at byte
        /// <paramref name="start"/>, <paramref name="step"/> bytes apart, from src into dst
        /// </summary>
        private static void BlurLine(byte[] src, byte[] dst, int start, int step, int count, int radius)
        {
            long a = 0, b = 0, g = 0, r = 0;
            int n = 0;
            // The window of pixel i is [i - radius, i + radius]; it starts holding the pixels
            // before the first one that enters in the loop.
            for (int j = 0; j < radius && j < count; j++)
            {
                int p = start + j * step;
                int pa = src[p + 3];
                a += pa;
                b += src[p] * pa;
                g += src[p + 1] * pa;
                r += src[p + 2] * pa;
                n++;
            }
            for (int i = 0; i < count; i++)
            {
                int enter = i + radius;
                if (enter < count)
                {
                    int p = start + enter * step;
                    int pa = src[p + 3];
                    a += pa;
                    b += src[p] * pa;
                    g += src[p + 1] * pa;
                    r += src[p + 2] * pa;
                    n++;
                }
                int leave = i - radius - 1;
                if (leave >= 0)
                {
                    int p = start + leave * step;
                    int pa = src[p + 3];
                    a -= pa;
                    b -= src[p] * pa;
                    g -= src[p + 1] * pa;
                    r -= src[p + 2] * pa;
                    n--;
                }
                int d = start + i * step;
                if (a == 0)
                {
                    dst[d] = dst[d + 1] = dst[d + 2] = dst[d + 3] = 0;
                }
                else
                {
                    dst[d] = (byte)((b + a / 2) / a);
                    dst[d + 1] = (byte)((g + a / 2) / a);
                    dst[d + 2] = (byte)((r + a / 2) / a);
                    dst[d + 3] = (byte)((a + n / 2) / n);
                }
            }
        }

        /// <summary>
        /// Draws the Bgra32 buffer <paramref name="top"/> over <paramref name="bottom"/>
        /// (source-over), leaving the result in bottom. Both are the same size.
        /// </summary>
        protected static void DrawOver(byte[] top, byte[] bottom)
        {
            for (int p = 0; p + 3 < bottom.Length; p += 4)
            {
                int ta = top[p + 3];
                if (ta == 255)
                {
                    bottom[p] = top[p];
                    bottom[p + 1] = top[p + 1];
                    bottom[p + 2] = top[p + 2];
                    bottom[p + 3] = 255;
                    continue;
                }
                if (ta == 0)
                    continue;
                // Alphas in 0..255; the bottom shows through by (255 - ta) / 255.
                int ba = bottom[p + 3] * (255 - ta) / 255;
                int oa = ta + ba;
                for (int c = 0; c < 3; c++)
                    bottom[p + c] = (byte)((top[p + c] * ta + bottom[p + c] * ba + oa / 2) / oa);
                bottom[p + 3] = (byte)oa;
            }
        }

        #endregion
    }
}
