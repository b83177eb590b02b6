/*
 * Attaches mouse handlers to an element so that, when the sender is a drag source, the mouse is
 * captured on left press and released on left release. While a drag runs, the feedback handler
 * sets the cursor from the allowed effects.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace GarviTo.MediaMaster.UI
{
    public static class DragDropManager
    {
        public static void Start(IDragDropBase item)
        {
            DragDrop.AddGiveFeedbackHandler(item.Element, GiveFeedback);
            item.Element.MouseLeftButtonDown += Element_MouseLeftButtonDown;
            item.Element.MouseLeftButtonUp += Element_MouseLeftButtonUp;
            item.Element.MouseMove += Element_MouseMove;
        }

        static void Element_MouseMove(object sender, MouseEventArgs e)
        {
        }

        static void Element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is IDragDropSource)
                (sender as IDragDropBase).Element.ReleaseMouseCapture();
        }

        static void Element_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is IDragDropSource)
                (sender as IDragDropBase).Element.CaptureMouse();
        }

        static void GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Copy is tested first, so when both Copy and Move are allowed the copy cursor wins.
            if((e.Effects & DragDropEffects.Copy) != 0)
                Mouse.SetCursor(new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/Icons/ArrowCopy.cur")).Stream));
            else if ((e.Effects & DragDropEffects.Move) != 0)
                Mouse.SetCursor(new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/Icons/ArrowCut.cur")).Stream));
            else
                Mouse.SetCursor(Cursors.Arrow);

            // Without this, WPF would replace the cursor set above with its own drag cursor.
            e.UseDefaultCursors = false;
            e.Handled = true;
        }
    }
}
