// Stand-in for the maker's GarviTo.MDIHosting library, which cannot be had: a small working MDI
// host. Children sit on a canvas in stacking order (the last is the active one), can be dragged
// by their title bar, and are activated by a click.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GarviTo.MDIHosting
{
    public class MDIParent : ContentControl
    {
        private readonly Canvas canvas = new Canvas() { ClipToBounds = true };

        public MDIParent()
        {
            Content = canvas;
            Children.CollectionChanged += Children_CollectionChanged;
        }

        /// <summary>The children in stacking order; the last is the active one.</summary>
        public ObservableCollection<MDIChild> Children { get; } = new ObservableCollection<MDIChild>();

        public event EventHandler ChildrenChanged;

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A move (activation) only restacks; the child keeps its place on the canvas.
            if (e.Action != NotifyCollectionChangedAction.Move && e.OldItems != null)
                foreach (MDIChild child in e.OldItems)
                {
                    canvas.Children.Remove(child);
                    child.ParentHost = null;
                }
            if (e.Action != NotifyCollectionChangedAction.Move && e.NewItems != null)
                foreach (MDIChild child in e.NewItems)
                {
                    Canvas.SetLeft(child, 20 * (Children.Count - 1));
                    Canvas.SetTop(child, 20 * (Children.Count - 1));
                    canvas.Children.Add(child);
                    child.ParentHost = this;
                }
            for (int i = 0; i < Children.Count; i++)
                Panel.SetZIndex(Children[i], i);
            ChildrenChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void Activate(MDIChild child)
        {
            int index = Children.IndexOf(child);
            if (index >= 0 && index != Children.Count - 1)
                Children.Move(index, Children.Count - 1);
            else
                ChildrenChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
