/*
 * Holds the comparer used to order BookmarkProxy items, and SortBy replaces it with a
 * key-and-direction comparer through the change-raising setter.
 */
using System;
using DynamicData.Binding;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Bookmarks
{
    public class SortParameterData : BaseNotifyPropertyChanged
    {
        private System.Collections.Generic.IComparer<BookmarkProxy> _comparer;

        public SortParameterData(System.Collections.Generic.IComparer<BookmarkProxy> comparer)
        {
            // Assigns the field directly, so no change is raised for the initial comparer.
            _comparer = comparer;
        }

        public System.Collections.Generic.IComparer<BookmarkProxy> Comparer
        {
            get => _comparer;
            private set => SetAndRaise(ref _comparer, value);
        }

        public void SortBy(
            Func<BookmarkProxy, IComparable> expression, 
            SortDirection direction)
        {
            // Any direction other than Ascending sorts descending.
            Comparer = direction == SortDirection.Ascending
                ? SortExpressionComparer<BookmarkProxy>.Ascending(expression)
                : SortExpressionComparer<BookmarkProxy>.Descending(expression);
        }
    }
}
