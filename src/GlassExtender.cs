/*
 * Extends the Windows composition glass frame into a WPF window's client area through dwmapi, and
 * lets marked glass areas act as a title bar. SetGlassMargins or FillGlass must run once the
 * window has a native handle; SubscribeEvents then adds mouse handlers for dragging and maximising
 * and a hook on the window's message loop. The hook lives in a WndProcEventHandlerManager kept in
 * window.Tag, which UnsubscribeEvents reads back to remove it. When composition is switched on or
 * off, the hook updates IsGlassMode on windows implementing IGlassExtendable.
 */
using System;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Provides extensions for windows to enable Aero-glass
    /// </summary>
    public static class GlassExtender
    {
        #region Private nested types

        /// <summary>
        /// Manages the boundaries and state of enabling Aero-glass
        /// </summary>
        private class WndProcEventHandlerManager
        {
            private const int WM_DWMCOMPOSITIONCHANGED = 798;

            /// <summary>
            /// The window is kept so its IsGlassMode can be updated, and the source so the same
            /// hook can be removed later.
            /// </summary>
            public Window window;
            public HwndSource source;

            /// <summary>
            /// Listens for invocations on the window's wndproc to know when Aero-glass is activated or deactivated.
            /// </summary>
            public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
            {
                // Only windows implementing IGlassExtendable are told; the message is never marked
                // handled and zero is returned, so WPF still processes it.
                if (msg == WM_DWMCOMPOSITIONCHANGED)
                    if (window as IGlassExtendable != null)
                        (window as IGlassExtendable).IsGlassMode = IsGlassEnabled;
                return IntPtr.Zero;
            }
        }

        #endregion

        #region Public extensions

        /// <summary>
        /// Extends Aero-glass into the client area
        /// </summary>
        [DllImport("DwmApi.dll")]
        public static extern int DwmExtendFrameIntoClientArea(IntPtr hwnd, ref MARGINS pMarInset);

        /// <summary>
        /// An operating-system level check to see if Aero-glass is enabled
        /// </summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        private static extern bool DwmIsCompositionEnabled();

        /// <summary>
        /// Checks if Aero-glass (the effect under Windows Vista and 7) is enabled
        /// </summary>
        public static bool IsGlassEnabled
        {
            get
            {
                // With PreserveSig off a failing result throws, and systems without dwmapi throw
                // too; any exception reads as glass off.
                try
                {
                    return DwmIsCompositionEnabled();
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Fills the glass effect to the entire window, provided the window is loaded
        /// </summary>
        /// <param name="sender">the window in question</param>
        public static bool FillGlass(Window sender)
        {
            // A negative margin asks the composition manager to spread the glass over the whole
            // client area.
            return SetGlassMargins(sender, new Thickness(-1, 0, 0, 0));
        }

        /// <summary>
        /// Marks a window to monitor glass status
        /// </summary>
        /// <param name="window">the window in question</param>
        public static void SubscribeEvents(Window window)
        {
            window.MouseDown += new MouseButtonEventHandler(window_MouseDown);
            window.MouseDoubleClick += new MouseButtonEventHandler(window_MouseDoubleClick);

            // Needs the native handle, so call after the window is shown, as the About window does
            // from Loaded.
            var windowHelper = new WindowInteropHelper(window);
            var windowSource = HwndSource.FromHwnd(windowHelper.Handle);

            WndProcEventHandlerManager manager = new WndProcEventHandlerManager();
            manager.window = window;
            manager.source = windowSource;

            windowSource.AddHook(manager.WndProc);

            // Overwrites any existing Tag; UnsubscribeEvents relies on finding the manager here.
            window.Tag = manager;
        }

        /// <summary>
        /// Unmarks a window to monitor glass status
        /// </summary>
        /// <param name="window">the window in question</param>
        public static void UnsubscribeEvents(Window window)
        {
            window.MouseDown -= window_MouseDown;
            window.MouseDoubleClick -= window_MouseDoubleClick;

            // Expects the manager that SubscribeEvents left in Tag; without it manager is null and
            // the next line throws.
            var manager = window.Tag as WndProcEventHandlerManager;
            manager.source.RemoveHook(manager.WndProc);
        }

        /// <summary>
        /// Allows the user to restore a window by double clicking on it
        /// (as if it were a title bar)
        /// </summary>
        private static void window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var window = sender as Window;
            if (IsValidTitleBarArea(e))
            {
                // Toggles between Normal and Maximized only; a Minimized window also goes to
                // Normal.
                window.WindowState = window.WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
            }
        }

        /// <summary>
        /// Helper method, which determines if the mouse position is in an active title bar area
        /// </summary>
        private static bool IsValidTitleBarArea(MouseButtonEventArgs e)
        {
            // Requires the left button and a click landing directly on a Border or Panel rather
            // than a control inside it, and that element must have HasDropShadow true, used as a
            // title-bar marker; the About window sets it on its outer grid.
            return e.LeftButton == MouseButtonState.Pressed &&
                (e.OriginalSource is Border || e.OriginalSource is Panel) &&
                (bool)(e.OriginalSource as UIElement).GetValue(ToolTipService.HasDropShadowProperty);
        }

        /// <summary>
        /// Allows the user to drag a custom window by its title bar
        /// </summary>
        private static void window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window window = sender as Window;
            if (IsValidTitleBarArea(e))
                window.DragMove();
        }

        /// <summary>
        /// Sets the margins of the glass effect
        /// </summary>
        /// <param name="sender">the window in question</param>
        /// <param name="glassMargins">the thickness of the margins</param>
        public static bool SetGlassMargins(Window sender, Thickness glassMargins)
        {
            try
            {
                IntPtr mainWindowPtr = new WindowInteropHelper(sender).Handle;
                HwndSource mainWindowSrc = HwndSource.FromHwnd(mainWindowPtr);
                // A fully transparent composition background lets the glass show wherever WPF
                // paints nothing.
                mainWindowSrc.CompositionTarget.BackgroundColor = Color.FromArgb(0, 0, 0, 0);

                MARGINS margins;
                // Convert.ToInt32 rounds to nearest with halves to even, so 2.5 becomes 2.
                margins.cyTopHeight = Convert.ToInt32(glassMargins.Top);
                margins.cxLeftWidth = Convert.ToInt32(glassMargins.Left);
                margins.cxRightWidth = Convert.ToInt32(glassMargins.Right);
                margins.cyBottomHeight = Convert.ToInt32(glassMargins.Bottom);

                int ret = DwmExtendFrameIntoClientArea(mainWindowSrc.Handle, ref margins);
                // Zero is the success HRESULT; any other result reads as failure.
                return ret == 0;
            }
            catch (DllNotFoundException)
            {
                // Only a missing dwmapi is caught; other exceptions reach the caller.
                return false;
            }
        }

        /// <summary>
        /// Represents the outline for a window
        /// </summary>
        public struct MARGINS
        {
            /// <summary>
            /// Field order must match the native MARGINS layout (left, right, top, bottom) because
            /// the struct is passed by reference to dwmapi.
            /// </summary>
            public int cxLeftWidth;
            public int cxRightWidth;
            public int cyTopHeight;
            public int cyBottomHeight;
        }

        #endregion
    }
}
