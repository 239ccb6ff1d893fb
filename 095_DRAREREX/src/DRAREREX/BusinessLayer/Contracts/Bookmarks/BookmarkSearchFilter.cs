/*
 * Holds search criteria for bookmarks (keywords, period and selected cameras), and Match tests one
 * BookmarkProxy against all three. Period mirrors the nested TimeRangeSearchFilter's Period
 * through a subscription made in the constructor. For relative periods, however, matching
 * recomputes the time window from the current clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Bookmarks
{
    /// <summary>
    /// Filter bookmarks by criteria.
    /// </summary>
    public class BookmarkSearchFilter : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// Passed to SetAndRaise for SelectedCameras so that selections are compared by camera Name
        /// rather than by reference.
        /// </summary>
        private static readonly IEqualityComparer<IEnumerable<ICameraAdapter>> _cameraComparer =
            new CollectionEqualityComparer<ICameraAdapter>(true, new ExpressionEqualityComparer<ICameraAdapter>((x, y) => x.Name == y.Name));

        public TimeRangeSearchFilter PeriodFilter { get; } = new TimeRangeSearchFilter();

        private TimeRange _period;
        private IReadOnlyCollection<ICameraAdapter> _selectedCameras = Array.Empty<ICameraAdapter>();
        private string _keywords;

        public BookmarkSearchFilter()
        {
            // The second argument asks DynamicData to emit the current value at once, so Period is
            // filled during construction and then follows every change.
            PeriodFilter.WhenValueChanged(t => t.Period, true)
                        .Subscribe(value => Period = value);
        }

        public string Keywords
        {
            get => _keywords;
            set => SetAndRaise(ref _keywords, value);
        }

        public TimeRange Period
        {
            get => _period;
            private set => SetAndRaise(ref _period, value);
        }

        /// <summary>
        /// Requested cameras.
        /// </summary>
        /// <remarks>If null or empty sequence passed, then all will be selected.</remarks>
        public IReadOnlyCollection<ICameraAdapter> SelectedCameras
        {
            get => _selectedCameras;
            set => SetAndRaise(ref _selectedCameras, value, _cameraComparer);
        }

        /// <summary>
        /// Faster direct access method to check whether the filter matches the item.
        /// </summary>
        public bool Match(BookmarkProxy item)
        {
            // Checks run in order and stop at the first miss: camera, then period, then keywords.
            return matchByCamera(item) && matchByPeriod(item) && matchByKeywords(item);
        }

        private bool matchByKeywords(BookmarkProxy item)
        {
            // An empty keyword matches everything. Otherwise the message must contain it as a
            // case-insensitive substring, so "door" matches "Front Door opened".
            return Keywords.IsNullOrEmpty() || item.Message.IndexOf(Keywords, System.StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private bool matchByPeriod(BookmarkProxy item)
        {
            var period = Period;

            // A relative window is rebuilt from DateTime.Now on each call, so "last 30 days" keeps
            // sliding. The stored Period is used only for fixed dates.
            if (!PeriodFilter.IsSpecificDatePeriod)
            {
                period = PeriodFilter.GetCurrentPeriodByTimeSpan();
            }

            // When period.IsEmpty() is true, every item passes the period check.
            return period.IsEmpty() || item.LocalTimeRange.Intersects(period);
        }

        private bool matchByCamera(BookmarkProxy item)
        {
            // A null or empty selection accepts every bookmark; otherwise at least one selected
            // camera must match.
            return SelectedCameras == null || !SelectedCameras.Any() || SelectedCameras.Any(item.IsMatch);
        }
    }
}
