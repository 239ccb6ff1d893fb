using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// A binding list a grid can sort by a column's property: it keeps a copy of the given items, sorted at once by
    /// the given property and direction (none when the property is null), and sorts again when the grid asks
    /// (053 JournalsDialog, 111 HostTableBuilder).
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool _isSorted;
        private ListSortDirection _sortDirection;
        private PropertyDescriptor _sortProperty;

        public SortableBindingList(IEnumerable<T> items, ListSortDirection sortDirection, PropertyDescriptor sortProperty)
            : base(new List<T>(items))
        {
            if (sortProperty != null)
                ApplySortCore(sortProperty, sortDirection);
        }

        protected override bool SupportsSortingCore => true;

        protected override bool IsSortedCore => _isSorted;

        protected override ListSortDirection SortDirectionCore => _sortDirection;

        protected override PropertyDescriptor SortPropertyCore => _sortProperty;

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            var sign = direction == ListSortDirection.Ascending ? 1 : -1;
            ((List<T>)Items).Sort((x, y) => sign * Comparer.Default.Compare(property.GetValue(x), property.GetValue(y)));

            _sortProperty = property;
            _sortDirection = direction;
            _isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _isSorted = false;
            _sortProperty = null;
        }
    }
}
