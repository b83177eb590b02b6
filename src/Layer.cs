/*
 * Holds one layer's on-screen element and its effect list, and presents the layer both to the
 * layers list and to search. The Grid element carries TranslateT as its render transform, so
 * moving that transform moves what the document shows. Changes to the effects list are raised
 * again as the sub-item events, each effect passed as an ILayersWindowItem at the same index. Name
 * drives the search terms and the search button, which is built lazily, so a rename updates the
 * button's text and raises both NameChanged and SearchTermsChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarviTo.MediaMaster.PEffects;
using GarviTo.MediaMaster.UI;

namespace GarviTo.MediaMaster
{
    /// <summary>
    /// One layer of a document. It is a search result while it is in a document.
    /// </summary>
    public abstract class Layer : ILayersWindowItem, ISearchResult
    {
        private readonly Grid element;
        private readonly TranslateTransform translateT = new TranslateTransform();
        private readonly EventList<PEffect> effects = new EventList<PEffect>();

        protected Layer()
        {
            // The element holds this same TranslateTransform object, so setting X or Y on
            // TranslateT moves the element at once.
            element = new Grid() { RenderTransform = translateT };

            // Subscribed once in the constructor, so the sub-item events follow every change to
            // the effects list for the layer's whole life.
            effects.ItemAdded += effects_ItemAdded;
            effects.ItemRemoved += effects_ItemRemoved;
            effects.ItemSet += effects_ItemSet;
            effects.ItemsCleared += effects_ItemsCleared;
        }

        /// <summary>
        /// What the document shows of the layer
        /// </summary>
        internal Grid Element
        {
            get { return element; }
        }

        /// <summary>
        /// The document holding the layer
        /// </summary>
        public Document Parent { get; set; }

        /// <summary>
        /// Where the layer is moved to within its document
        /// </summary>
        public TranslateTransform TranslateT
        {
            get { return translateT; }
        }

        /// <summary>
        /// The effects of the layer, applied in order
        /// </summary>
        public EventList<PEffect> Effects
        {
            get { return effects; }
        }

        /// <summary>
        /// The item and index pass through unchanged; a PEffect is an ILayersWindowItem, so no
        /// conversion is needed.
        /// </summary>
        void effects_ItemAdded(object sender, EventList<PEffect>.ListEventArgs e)
        {
            if (SubItemAdded != null)
                SubItemAdded(this, new EventList<ILayersWindowItem>.ListEventArgs(e.Item, e.Index));
        }

        void effects_ItemRemoved(object sender, EventList<PEffect>.ListEventArgs e)
        {
            if (SubItemRemoved != null)
                SubItemRemoved(this, new EventList<ILayersWindowItem>.ListEventArgs(e.Item, e.Index));
        }

        void effects_ItemSet(object sender, EventList<PEffect>.ListEventArgs e)
        {
            if (SubItemSet != null)
                SubItemSet(this, new EventList<ILayersWindowItem>.ListEventArgs(e.Item, e.Index));
        }

        void effects_ItemsCleared(object sender, EventArgs e)
        {
            if (SubItemsClear != null)
                SubItemsClear(this, EventArgs.Empty);
        }

        #region Name
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                // Assigning the same name raises nothing. A new name updates the search button
                // only if it was already built, because the button takes Name when it is built.
                if (name != value)
                {
                    name = value;
                    if (searchElement != null)
                        searchElement.Content = value;
                    if (NameChanged != null)
                        NameChanged(this, EventArgs.Empty);
                    if (SearchTermsChanged != null)
                        SearchTermsChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler NameChanged;
        #endregion

        #region ILayersWindowItem
        /// <summary>
        /// Whether the layer is shown
        /// </summary>
        public bool IsVisible
        {
            get { return element.Visibility == Visibility.Visible; }
            set
            {
                if (IsVisible != value)
                {
                    // Hidden keeps the layer's place in the Grid layout, unlike Collapsed. A
                    // Collapsed element also reads as not visible, and setting true then makes it
                    // Visible.
                    element.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                    if (IsVisibleChanged != null)
                        IsVisibleChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler IsVisibleChanged;

        private bool isSelected;
        /// <summary>
        /// Kept in step with <see cref="UICommands.SelectedLayers"/>
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    // The selection list is updated before IsSelectedChanged is raised, so its
                    // handlers run after that update.
                    UICommands.KeepSelection(UICommands.SelectedLayers, this, value);
                    if (IsSelectedChanged != null)
                        IsSelectedChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler IsSelectedChanged;

        public bool CanRename
        {
            get { return true; }
        }

        public event EventList<ILayersWindowItem>.ListEventHandler SubItemAdded;
        public event EventList<ILayersWindowItem>.ListEventHandler SubItemRemoved;
        public event EventList<ILayersWindowItem>.ListEventHandler SubItemSet;
        public event EventHandler SubItemsClear;
        #endregion

        #region ISearchResult
        public IEnumerable<string> SearchTerms
        {
            // A new one-element array on each call, holding only the current name; a null name
            // gives a single null term.
            get { return new string[] { Name }; }
        }
        public event EventHandler SearchTermsChanged;

        private Button searchElement;
        /// <summary>
        /// A button with the layer's name that focuses the layer
        /// </summary>
        UIElement ISearchResult.Element
        {
            get
            {
                // Built on first use and then reused. Clicking it makes this layer the focused
                // one.
                if (searchElement == null)
                {
                    searchElement = new Button() { Content = Name };
                    searchElement.Click += (sender, e) => UICommands.FocusedLayer = this;
                }
                return searchElement;
            }
        }
        #endregion
    }
}
