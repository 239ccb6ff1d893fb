/*
 * Keeps a lock-guarded set of time fragments for one kind of track content and reports which parts
 * of a time range no fragment covers. Every access to the inner collection happens under its
 * SyncRoot lock, and readers get list copies instead of the live set. AddFragment folds each
 * stored fragment that overlaps or touches the incoming one into it through the subclass's
 * ConcatTwoFragment, so such pieces are combined rather than stored side by side.
 * GetHoleCollectionInRange walks the fragments in Begin order to list the gaps. Subclasses supply
 * merging, content removal and data extraction for their content type U.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.TrackData.FragmentCollection
{
    public abstract class AbstractFragmentCollection<T, U> : IFragmentCollection<T, U>
        where T : class, IFragmentBase
    {
        private readonly SynchronizedCollection<T> _fragments;

        protected ILogger Log
        {
            get { return Framework.BaseUtils.Logging.Log.WithContext(this); }
        }

        internal AbstractFragmentCollection()
        {
            _fragments = new SynchronizedCollection<T>();
        }
        
        /// <summary>
        /// Sorted copy taken under the lock, so callers can enumerate it while other threads add or
        /// remove fragments; GetHoleCollectionInRange depends on this Begin order.
        /// </summary>
        public IEnumerable<T> All()
        {
            lock (_fragments.SyncRoot)
            {
                return _fragments.OrderBy(f => f.Begin).ToList();
            }
        }

        protected IEnumerable<T> AllWithoutOrder()
        {
            lock (_fragments.SyncRoot)
            {
                return _fragments.ToList();
            }
        }
        
        protected IEnumerable<T> Where(Func<T, bool> predicate)
        {
            return All().Where(predicate);
        }

        /// <summary>
        /// Unlike Where, this runs the predicate on the live collection while the lock is held.
        /// </summary>
        protected bool Any(Func<T, bool> predicate)
        {
            lock (_fragments.SyncRoot)
            {
                return _fragments.Any(predicate);
            }
        }

        public bool HasHolesInRange(TimeRange range, int lazyBuffer)
        {
            return GetHoleCollectionInRange(range, lazyBuffer).Any();
        }

        public abstract TimeRange RemoveContent(Func<U, bool> predicate);

        public virtual void Clear()
        {
            lock (_fragments.SyncRoot)
            {
                _fragments.Clear();
            }
        }

        /// <summary>
        /// Example: with stored [10,20] and [40,50], adding [18,42] absorbs [10,20] to give
        /// [10,42], then absorbs [40,50] to give [10,50], so one fragment replaces three.
        /// </summary>
        public void AddFragment(T fragmentToAdd, TimeSpan precision)
        {
            lock (_fragments.SyncRoot)
            {
                // Works on a copy so Remove inside the loop leaves the enumerated list intact;
                // fragmentToAdd grows with each merge, so later fragments are tested against the
                // widened range.
                _fragments.ToList().ForEach(fragment =>
                    {
                        T fragmentToDelete = null;
                        // Overlap test with inclusive ends, checked both ways; precision reaches
                        // MathHelper.DateTimeCompare as whole milliseconds because the cast drops
                        // fractions.
                        if ((MathHelper.DateTimeCompare(fragment.Begin, fragmentToAdd.End, (uint)precision.TotalMilliseconds) <= 0) &&
                            (MathHelper.DateTimeCompare(fragment.End, fragmentToAdd.Begin, (uint)precision.TotalMilliseconds) >= 0))
                        {
                            fragmentToDelete = fragment;
                            // The stored fragment is passed first and the incoming one second.
                            fragmentToAdd = ConcatTwoFragment(fragmentToDelete, fragmentToAdd, precision);
                        }

                        if (fragmentToDelete != null)
                            _fragments.Remove(fragmentToDelete);
                    });

                // Skips the add when ConcatTwoFragment returned null, which the subclasses do when
                // the two fragments fail their intersection check.
                if (fragmentToAdd != null)
                    _fragments.Add(fragmentToAdd);
            }
        }

        /// <summary>
        /// Example, with both ends before the lazyBuffer border: range [0,100] with fragments
        /// [10,20] and [30,120] gives holes [0,10] and [20,30], and the walk stops at the second
        /// fragment because it reaches past 100.
        /// </summary>
        public IEnumerable<TimeRange> GetHoleCollectionInRange(TimeRange timeRange, int lazyBuffer)
        {
            var holeCollection = new List<TimeRange>();
            // A zero-length range, or one that a single fragment's Range reports through
            // IsWiderOrEqual, yields no holes.
            if (timeRange.Begin == timeRange.End || hasFragmentThatWiderOrEqualRange(timeRange))
            {
                return holeCollection;
            }

            // Times later than now minus lazyBuffer ms are not checked: now 12:00:00 with
            // lazyBuffer 5000 turns [11:59:50, 12:00:10] into [11:59:50, 11:59:55], and if both
            // ends are past the border the range collapses to one instant.
            var border = SystemTime.Now.AddMilliseconds(-lazyBuffer);
            if (timeRange.Begin > border || timeRange.End > border)
            {
                timeRange = new TimeRange(MathHelper.Min(timeRange.Begin, border), MathHelper.Min(timeRange.End, border));
            }

            //диапазон, необходимый для отображения
            var endOfInquiredRange = timeRange.End;

            //текущая позиция для рассматриваемого участка появления дыр
            var currentIntervalBegin = timeRange.Begin;

            var allFragments = All().ToList();
            foreach (var fragment in allFragments)
            {
                //границы диапазона пройдены - выходим
                if (currentIntervalBegin > endOfInquiredRange)
                    return holeCollection;

                //если целевой диапазон не попадает ни в одну зону уже скаченных фрагментов, то целая дыра его размера
                if (fragment.Begin > currentIntervalBegin)
                {
                    //если часть дыры находится в необходимом диапазоне, то добавляем ее в коллекцию
                    if (fragment.End >= endOfInquiredRange)
                    {
                        // The hole is clipped at the requested end because this fragment reaches
                        // it, so later fragments cannot add holes.
                        holeCollection.Add(new TimeRange(currentIntervalBegin, MathHelper.Min(endOfInquiredRange, fragment.Begin)));
                        return holeCollection;
                    }

                    //добавляем часть дыры в коллекцию, смещаем границу текущего участка
                    holeCollection.Add(new TimeRange(currentIntervalBegin, fragment.Begin));
                    currentIntervalBegin = fragment.End;
                }
                //если текущая точка находится внутри зоны скаченного фрагмента, то переводим ее в конец этого фрагмента
                else if (fragment.Begin <= currentIntervalBegin && fragment.End >= currentIntervalBegin)
                {
                    currentIntervalBegin = fragment.End;
                }
            }

            // The span after the last covering fragment is a trailing hole; with no fragments at
            // all, the whole capped range is returned.
            if (currentIntervalBegin < timeRange.End)
                holeCollection.Add(new TimeRange(currentIntervalBegin, endOfInquiredRange));

            return holeCollection;
        }

        public abstract IList<U> ExtractDataFor(TimeRange range, ITrackDataFilter trackDataFilter, Func<U, bool> predicate = null);

        /// <summary>
        /// Создает фрагмент без добавления в коллекцию фрагментов.
        /// </summary>
        protected abstract T ConcatTwoFragment(T firstFragment, T secondFragment, TimeSpan precision);


        /// <summary>
        /// Smallest range spanning both, including any gap between them: [10,20] and [25,30] give
        /// [10,30].
        /// </summary>
        protected TimeRange GetConcatFragmentRange(IFragmentBase firstFragment, IFragmentBase secondFragment)
        {
            var begin = firstFragment.Begin;
            if (secondFragment.Begin < begin)
                begin = secondFragment.Begin;

            var end = firstFragment.End;
            if (secondFragment.End > end)
                end = secondFragment.End;

            return new TimeRange(begin, end);
        }

        private bool hasFragmentThatWiderOrEqualRange(TimeRange timeRange)
        {
            return Any(fragment => fragment.Range.IsWiderOrEqual(timeRange));
        }
    }
}
