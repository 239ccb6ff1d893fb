/*
 * Holds MacroComponentNamedValue<T> items in a cache keyed by Value, refreshed from the Select
 * delegate, and publishes them as sorted change sets. Connect subscribes a new Sorter for each
 * observer, then starts UpdateAsync without awaiting it. UpdateAsync raises the in-progress flag,
 * replaces the cache contents with the query result, and lowers the flag. The Sorter merges cache
 * changes with flag transitions into ListItemsChangeSet values. Each value carries the current
 * sorted snapshot and a QueryResponse holding the flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro
{
    public class ComponentCollectionDataSource<T>
    {
        /// <summary>
        /// Starts false. A BehaviorSubject replays its current value, so every new subscriber
        /// immediately gets one empty change set.
        /// </summary>
        private BehaviorSubject<bool> _queryInProgress;
        /// <summary>
        /// Keyed by Value, so an incoming item with an existing Value replaces the stored one.
        /// </summary>
        private SourceCache<MacroComponentNamedValue<T>, T> _items =
            new SourceCache<MacroComponentNamedValue<T>, T>(item => item.Value);

        public ComponentCollectionDataSource()
        {
            _queryInProgress = new BehaviorSubject<bool>(false);
        }

        /// <summary>
        /// When null, UpdateAsync does nothing and the flag stays unchanged.
        /// </summary>
        public Func<Task<IReadOnlyCollection<MacroComponentNamedValue<T>>>> Select { get; set; }
        public Func<Task<T>> DefaultValue { get; set; }
        public bool IsFirstEmpty { get; set; }

        public IObservable<ListItemsChangeSet> Connect()
        {
            return Observable.Create<ListItemsChangeSet>(observer =>
            {
                var subscription = createItemChangesObservable().SubscribeSafe(observer);
                // Not awaited, so the first items arrive through the subscription after Connect's
                // subscriber has been attached.
                UpdateAsync().ConfigureAwait(false);

                return subscription;
            });
        }

        public async Task UpdateAsync()
        {
            if (Select == null)
            {
                return;
            }

            _queryInProgress.OnNext(true);
            try
            {
                var responseItems = await Select();

                var items = responseItems;
                // Cached items absent from the new response by the items' own equality; these are
                // dropped.
                var removed = _items.Items.Except(items);

                // Removals and additions go out together inside one Edit call.
                _items.Edit(updater =>
                {
                    updater.Remove(removed);
                    updater.AddOrUpdate(items);
                });
            }
            finally
            {
                // Lowers the flag even when Select throws, so observers always see the query end.
                _queryInProgress.OnNext(false);
            }
        }

        private IObservable<ListItemsChangeSet> createItemChangesObservable()
        {
            var sorter = new Sorter(_items, _queryInProgress);
            return sorter.DataChange;
        }

        public class ListItemsChangeSet : QueryChangeSet<MacroComponentNamedValue<T>, T>
        {
            public ListItemsChangeSet(IEnumerable<Change<MacroComponentNamedValue<T>, T>> items, IKeyValueCollection<MacroComponentNamedValue<T>, T> sortedItems, IQueryResponse response) : base(items, sortedItems, response)
            {
            }
        }


        private sealed class Sorter
        {
            /// <summary>
            /// The last sorted snapshot. It is replaced by both merged streams, always under _lock.
            /// </summary>
            private IKeyValueCollection<MacroComponentNamedValue<T>, T> _sortedItems;
            private readonly SourceCache<MacroComponentNamedValue<T>, T> _source;
            private readonly BehaviorSubject<bool> _queryInProgress;

            /// <summary>
            /// Both merged streams synchronize on this lock, so update and doChanges never touch
            /// _sortedItems at the same time.
            /// </summary>
            private readonly object _lock;
            private readonly FriendlyNamedObjectComparer _comparer;

            public Sorter(SourceCache<MacroComponentNamedValue<T>, T> source, BehaviorSubject<bool> queryInProgress)
            {
                _sortedItems = new KeyValueCollection<MacroComponentNamedValue<T>, T>();
                _lock = new object();
                _comparer = new FriendlyNamedObjectComparer();
                _source = source;
                _queryInProgress = queryInProgress;
            }

            public IObservable<ListItemsChangeSet> DataChange
            {
                get
                {
                    Func<ISortedChangeSet<MacroComponentNamedValue<T>, T>, ListItemsChangeSet> update = this.update;

                    return Observable
                        .Merge(_source.Connect()
                            .Sort(new ExpressionComparer<MacroComponentNamedValue<T>>((x, y) => dcl(x, y)))
                            .Synchronize(_lock).Select(update), createNotifyObservable());
                }
            }

            private IObservable<ListItemsChangeSet> createNotifyObservable()
            {
                // Emits only on real true/false transitions. Each one yields a change set with no
                // changes, the current snapshot and the new flag value.
                return _queryInProgress.DistinctUntilChanged().Synchronize(_lock).Select(_ => doChanges());
            }

            private ListItemsChangeSet update(ISortedChangeSet<MacroComponentNamedValue<T>, T> updates)
            {
                _sortedItems = updates.SortedItems;
                return doChanges(updates);
            }

            /// <summary>
            /// Flag notifications pass no updates and use InitialLoad as the sort reason. If the
            /// snapshot has a different reason, for example one coming from a data change, it is
            /// rebuilt with the same items, comparer and optimisations under InitialLoad. After
            /// update() the two reasons already match, so no rebuild happens there.
            /// </summary>
            private ListItemsChangeSet doChanges(ISortedChangeSet<MacroComponentNamedValue<T>, T> updates = null)
            {
                var sortReason = updates?.SortedItems.SortReason ?? SortReason.InitialLoad;
                if (sortReason != _sortedItems.SortReason)
                {
                    _sortedItems = new KeyValueCollection<MacroComponentNamedValue<T>, T>(
                        _sortedItems.ToList(),
                        _sortedItems.Comparer,
                        sortReason,
                        _sortedItems.Optimisations);
                }

                // Reads the flag at emission time rather than at the time of the change.
                var response = new QueryResponse(_queryInProgress.Value);
                return new ListItemsChangeSet(updates ?? Enumerable.Empty<Change<MacroComponentNamedValue<T>, T>>(), _sortedItems, response);
            }

            /// <summary>
            /// Ordering is delegated entirely to FriendlyNamedObjectComparer.
            /// </summary>
            private int dcl(MacroComponentNamedValue<T> x, MacroComponentNamedValue<T> y)
            {
                return _comparer.Compare(x, y);
            }
        }
    }
}
