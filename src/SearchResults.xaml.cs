using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for SearchResults.xaml
    /// </summary>
    public partial class SearchResults : UserControl, IOrbMenu
    {
        public SearchResults()
        {
            InitializeComponent();

            // These subscriptions are never removed, so the results list keeps this control
            // reachable for as long as it lives.
            Searcher.Results.ItemAdded += Results_ItemAdded;
            Searcher.Results.ItemRemoved += Results_ItemRemoved;
            Searcher.Results.ItemsCleared += Results_ItemsCleared;
            Searcher.Results.ItemSet += Results_ItemSet;
        }

        /// <summary>
        /// Each handler queues its change on the UI thread with BeginInvoke, so list changes may be
        /// raised from a worker thread. The search thread makes them while holding the results
        /// lock, which the UI thread may be waiting on, so it must not wait for the UI thread; the
        /// queue keeps them in the order they were made.
        /// </summary>
        void Results_ItemSet(object sender, EventList<ISearchResult>.ListEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Children must already mirror the result list index for index; a set at an index
                // not yet present throws.
                resultsPanel.Children[e.Index] = e.Item.Element;
            }));
        }

        void Results_ItemsCleared(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                resultsPanel.Children.Clear();
            }));
        }

        void Results_ItemRemoved(object sender, EventList<ISearchResult>.ListEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                resultsPanel.Children.RemoveAt(e.Index);
            }));
        }

        void Results_ItemAdded(object sender, EventList<ISearchResult>.ListEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Insert at the event's index keeps panel order identical to the result list
                // order.
                resultsPanel.Children.Insert(e.Index, e.Item.Element);
            }));
        }

        public void OnShown()
        {

        }

        public void OnHidden()
        {

        }

        public event EventHandler CancelButtonPressed;

        protected virtual void OnCancelButtonPressed(EventArgs e)
        {
            if (CancelButtonPressed != null)
                CancelButtonPressed(this, e);
        }
    }
}
