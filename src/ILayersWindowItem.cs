using System;

namespace GarviTo.MediaMaster
{
    /// <summary>
    /// An item shown in the layers list: a document, a layer or an effect
    /// </summary>
    public interface ILayersWindowItem
    {
        bool IsSelected { get; set; }
        event EventHandler IsSelectedChanged;
        bool IsVisible { get; set; }
        event EventHandler IsVisibleChanged;
        string Name { get; }
        event EventHandler NameChanged;
        bool CanRename { get; }
        event EventList<ILayersWindowItem>.ListEventHandler SubItemAdded;
        event EventList<ILayersWindowItem>.ListEventHandler SubItemRemoved;
        event EventList<ILayersWindowItem>.ListEventHandler SubItemSet;
        event EventHandler SubItemsClear;
    }
}
