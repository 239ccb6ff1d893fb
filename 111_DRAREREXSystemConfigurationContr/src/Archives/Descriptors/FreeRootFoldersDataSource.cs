/*
 * Sorts incoming root folder change sets by path, ignoring case, moves them to the main thread and
 * binds them into RootFolders, and reports the folder count to observers. Connect must be called
 * for anything to flow. It starts the subscription and a 5-second timer, and the timer publishes
 * the current count if no qualifying change set has arrived by then. Observers that subscribe
 * through Subscribe share the same count subject.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public class FreeRootFoldersDataSource : IFreeRootFoldersDataSource
    {
        private readonly IObservable<IChangeSet<IRootFolder, string>> _source;
        private readonly BehaviorSubject<int> _countChanged;
        private Stopwatch _timeout;

        public FreeRootFoldersDataSource(IObservable<IChangeSet<IRootFolder, string>> source)
        {
            _source = source.Sort(new ExpressionComparer<IRootFolder>((x, y) => string.Compare(x.Folder.Path, y.Folder.Path, StringComparison.OrdinalIgnoreCase)), SortOptimisations.IgnoreEvaluates)
                    .ObserveOnMain()
                    .Bind(out var roots);
            // Seeded with -1 so an observer that subscribes before any count is known gets a value
            // that no real count can take.
            _countChanged = new BehaviorSubject<int>(-1);
            RootFolders = roots;
        }

        /// <inheritdoc />
        public ReadOnlyObservableCollection<IRootFolder> RootFolders { get; }

        public IDisposable Connect()
        {
            _timeout = Stopwatch.StartNew();
            var timeoutTimer = Observable.Timer(TimeSpan.FromMilliseconds(5000))
                .ObserveOnMain()
                .Subscribe(_ => _countChanged.OnNext(RootFolders.Count));
            var disposable = new CompositeDisposable
            {
                timeoutTimer,
                _source.Subscribe(
                    changes =>
                    {
                        if (changes is ISortedChangeSet<IRootFolder, string> sorted)
                        {
                            var count = sorted.SortedItems.Count;
                            // An empty set that arrives before 5 s is skipped, so a slow source is
                            // not reported as having no folders. For example, an empty set at 1200
                            // ms is ignored, while one at 5100 ms publishes 0.
                            if (count == 0 && _timeout.ElapsedMilliseconds > 5000 || count > 0)
                            {
                                // Stops the pending timer so it cannot publish a second count.
                                timeoutTimer.Dispose();
                                _countChanged.OnNext(count);
                            }
                        }
                    })
            };
            return disposable;
        }

        public IDisposable Subscribe(IObserver<int> observer)
        {
            return _countChanged.Subscribe(observer);
        }
    }

}
