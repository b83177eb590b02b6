using System;
using System.Windows;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// A panel shown in the orb menu
    /// </summary>
    public interface IOrbMenu
    {
        event EventHandler CancelButtonPressed;
        void OnShown();
        void OnHidden();
    }

    /// <summary>
    /// An editor of one property of an effect; Tag holds the property
    /// </summary>
    public interface IEffectPropertyEditor
    {
        event EventHandler ValueChanged;
        object Value { get; set; }
        object Tag { get; set; }
        string DisplayName { get; set; }
    }

    /// <summary>
    /// A window that can extend glass into its client area
    /// </summary>
    public interface IGlassExtendable
    {
        bool IsGlassMode { get; set; }
        void MaximizedChanged();
    }

    public interface IDragDropBase
    {
        UIElement Element { get; }
    }

    public interface IDragDropSource : IDragDropBase
    {
    }

    public delegate void SwatchPickedEventHandler(object sender, Swatch swatch);
}
