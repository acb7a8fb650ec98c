/*
 * Stores the six tag collections as passed, without copying them. Tags the caller adds later still
 * reach the bound grids through ObservableCollection change events. The properties cannot be
 * reassigned, but the collections themselves stay writable by whoever holds them.
 */
using System.Collections.ObjectModel;
using KPUApp.Models;

namespace KPUApp.ViewModels
{
    // The tags TagParser decoded, one collection a tag type, for ParseResultView's grids.
    internal class ParseResultsViewModel
    {
        /// <summary>
        /// Null collections are accepted and stored as null.
        /// </summary>
        public ParseResultsViewModel(ObservableCollection<FciTag> fciTags, ObservableCollection<JmpsTag> jmpsTags,
            ObservableCollection<Ds100Tag> ds100Tags, ObservableCollection<MidsTag> midsTags,
            ObservableCollection<JtrsTag> jtrsTags, ObservableCollection<AddiTag> addiTags)
        {
            FciTags = fciTags;
            JmpsTags = jmpsTags;
            Ds100Tags = ds100Tags;
            MidsTags = midsTags;
            JtrsTags = jtrsTags;
            AddiTags = addiTags;
        }

        public ObservableCollection<FciTag> FciTags { get; }
        public ObservableCollection<JmpsTag> JmpsTags { get; }
        public ObservableCollection<Ds100Tag> Ds100Tags { get; }
        public ObservableCollection<MidsTag> MidsTags { get; }
        public ObservableCollection<JtrsTag> JtrsTags { get; }
        public ObservableCollection<AddiTag> AddiTags { get; }
    }
}
