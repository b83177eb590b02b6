using System;
using System.Collections.Generic;
using System.Windows;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Something that <see cref="Searcher"/> can find
    /// </summary>
    public interface ISearchResult
    {
        string Name { get; }
        event EventHandler NameChanged;
        IEnumerable<string> SearchTerms { get; }
        event EventHandler SearchTermsChanged;
        /// <summary>
        /// The view shown in the search results
        /// </summary>
        UIElement Element { get; }
    }
}
