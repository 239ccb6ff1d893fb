/*
 * Describes a bookmark list source that raises property changes and owns its search filter, page
 * parameters and sort parameters.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts.Bookmarks
{
    public interface IBookmarkListDataSource : INotifyPropertyChanged, IDisposable
    {
        BookmarkSearchFilter SearchFilter { get; }
        PageParameterData PageParameters { get; }
        SortParameterData SortParameters { get; }

        /// <summary>
        /// Hands out the live collection through the out parameter; disposing the returned handle
        /// ends that binding, apart from disposing the source.
        /// </summary>
        IDisposable Bind(out ReadOnlyObservableCollection<BookmarkProxy> data);
    }
}
