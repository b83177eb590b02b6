using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Provides search services
    /// </summary>
    public static class Searcher
    {
        /// <summary>
        /// Collection of items to search
        /// </summary>
        public static SearchResultCollection Items = new SearchResultCollection();
        /// <summary>
        /// Results of a search
        /// </summary>
        public static SearchResultCollection Results = new SearchResultCollection();
        private static Thread thread;
        /// <summary>
        /// Held by whoever changes Results, the search thread or the UI thread, so that only one
        /// changes it at a time and a new search waits for an aborted one to let go.
        /// </summary>
        private static readonly object resultsLock = new object();

        static Searcher()
        {
            Items.ItemAdded += SearchItems_ItemAdded;
            Items.ItemRemoved += SearchItems_ItemRemoved;
            Items.ItemsCleared += SearchItems_ItemsCleared;
        }

        static void SearchItems_ItemsCleared(object sender, EventArgs e)
        {
            lock (resultsLock)
                Results.Clear();
        }

        static void SearchItems_ItemRemoved(object sender, EventList<ISearchResult>.ListEventArgs e)
        {
            lock (resultsLock)
                if(Results.Contains(e.Item))
                    Results.Remove(e.Item);
        }

        static void SearchItems_ItemAdded(object sender, EventList<ISearchResult>.ListEventArgs e)
        {
            // New items join the results only while a search is active or finished, so items added
            // with no parameters stay out of Results.
            lock (resultsLock)
                if (Done.HasValue && IsResult(Parameters, e.Item))
                    Results.Add(e.Item);
        }

        /// <summary>
        /// <code>null</code> if <see cref="Parameters"/> is <code>null</code>, <code>true</code> if search is finished, <code>false</code> while search is in progress
        /// </summary>
        public static bool? Done
        {
            get
            {
                // Empty parameters mean no search, which Done reports as null rather than
                // finished.
                if (string.IsNullOrEmpty(Parameters))
                    return null;

                else if (thread == null || !thread.IsAlive)
                    return true;

                return false;
            }
        }

        private static EventHandler _DoneChangedHandlers;
        /// <summary>
        /// Occurs when <see cref="Done"/> changes
        /// </summary>
        public static event EventHandler DoneChanged
        {
            add { _DoneChangedHandlers = (EventHandler)Delegate.Combine(_DoneChangedHandlers, value); }
            remove { _DoneChangedHandlers = (EventHandler)Delegate.Remove(_DoneChangedHandlers, value); }
        }

        internal static void OnDoneChanged(EventArgs e)
        {
            if (_DoneChangedHandlers != null)
                _DoneChangedHandlers(null, e);
        }

        private static string _SearchParameters;
        /// <summary>
        /// Parameters to be searched
        /// </summary>
        public static string Parameters
        {
            get { return _SearchParameters; }
            set
            {
                _SearchParameters = value;

                // A running search is aborted before another starts. The abort takes effect later,
                // so whatever changes Results next waits on resultsLock until the old thread has
                // let go of it.
                if (thread != null && thread.IsAlive)
                    thread.Abort();

                if (string.IsNullOrEmpty(value))
                {
                    thread = null;
                    lock (resultsLock)
                        Results.Clear();
                    // With no worker thread to raise it, the change to null is announced here
                    // directly.
                    OnDoneChanged(new EventArgs());
                }
                else
                {
                    thread = new Thread(PerformSearch);
                    thread.Start(value);
                }
            }
        }

        private static void PerformSearch(object arg)
        {
            // Raised on the worker thread both at start and end; handlers must marshal to the UI
            // thread themselves.
            OnDoneChanged(new EventArgs());
            string searchParameters = arg.ToString();

            // Held through every change below; DoneChanged is raised outside it, since its
            // handlers wait on the UI thread.
            lock (resultsLock)
            {
                // Drops earlier results that no longer match the new parameters before adding new
                // ones, so a narrowed search reuses the previous result set; i-- keeps the index on
                // the element that slid into the removed slot.
                for (int i = 0; i < Results.Count; i++)
                    if (!IsResult(searchParameters, Results[i]))
                        Results.RemoveAt(i--);

                // Adds only items not already present, so a refined search never duplicates a result
                // kept by the previous loop.
                for (int i = 0; i < Items.Count; i++)
                    if (!Results.Contains(Items[i]) && IsResult(searchParameters, Items[i]))
                        Results.Add(Items[i]);

                //Sort by most relevant first
                try
                {
                    // Sorting a copy and then refilling Results means handlers see a Clear followed by
                    // re-adds in relevance order; any failure while sorting leaves the unsorted
                    // results in place.
                    var toSort = Results.ToList();
                    toSort.Sort(delegate(ISearchResult x, ISearchResult y)
                    {
                        int xAcc = ResultsAccuracy(searchParameters, x);
                        int yAcc = ResultsAccuracy(searchParameters, y);

                        if (xAcc > yAcc)
                            return -1;
                        else if (xAcc < yAcc)
                            return 1;
                        return 0;
                    });

                    Results.Clear();
                    foreach (var result in toSort)
                        Results.Add(result);
                }
                catch
                {
                }
            }

            OnDoneChanged(new EventArgs());
        }

        private static int ResultsAccuracy(string searchParameters, ISearchResult result)
        {
            // An exact name match outranks every term score by returning int.MaxValue.
            if (result.Name.ToLower() == searchParameters.ToLower())
                return int.MaxValue;

            int accuracy = 0;

            // Unlike IsResult, empty entries are kept here, so consecutive separators give empty
            // parameters that match every term by Contains and add nothing to the score.
            string[] parameters = searchParameters.Split(' ', ',', '.', ';', ':', '(', ')');

            // Earlier search terms weigh more: the first counts triple, the second double, all
            // later ones single.
            int priority = 3;
            foreach (string resultParam in result.SearchTerms)
            {
                // The whole query matching a term scores length × 8/7/6 × priority for
                // equal/prefix/contained; for "rock" on the first term an exact match gives 4 × 8
                // × 3 = 96.
                if (resultParam.ToLower() == searchParameters.ToLower())
                    accuracy += searchParameters.Length * 8 * priority;
                else if (resultParam.ToLower().StartsWith(searchParameters.ToLower()))
                    accuracy += searchParameters.Length * 7 * priority;
                else if (resultParam.ToLower().Contains(searchParameters.ToLower()))
                    accuracy += searchParameters.Length * 6 * priority;
                else
                {
                    // Only when the whole query fails is each word scored separately at ×3/×2/×1,
                    // with each unmatched word costing 1 point.
                    foreach (var param in parameters)
                    {
                        if (resultParam.ToLower() == param.ToLower())
                            accuracy += param.Length * 3 * priority;
                        else if (resultParam.ToLower().StartsWith(param.ToLower()))
                            accuracy += param.Length * 2 * priority;
                        else if (resultParam.ToLower().Contains(param.ToLower()))
                            accuracy += param.Length * priority;
                        else
                            accuracy -= 1;
                    }
                }

                if (priority > 1)
                    priority--;
            }

            return accuracy;
        }

        private static bool IsResult(string searchParameters, ISearchResult result)
        {
            // A result matches when any term and any word overlap in either direction, so a short
            // term such as "a" inside a longer word also counts as a hit.
            string[] parameters = searchParameters.Split(new[] { ' ', ',', '.', ';', ':', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string resultParam in result.SearchTerms)
            {
                foreach (string param in parameters)
                {
                    if (resultParam.ToLower().Contains(param.ToLower()) || param.ToLower().Contains(resultParam.ToLower()))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Collection of <see cref="ISearchResult"/> objects
        /// </summary>
        public class SearchResultCollection : EventList<ISearchResult>
        {
            /// <summary>
            /// Initialize a new instance of <see cref="SearchResultCollection"/>
            /// </summary>
            public SearchResultCollection()
            {
                AddAndRemoveOnSet = true;
            }
        }
    }
}
