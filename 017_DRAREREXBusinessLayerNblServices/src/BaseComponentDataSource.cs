/*
 * Provides the shared base for component data sources: it holds the root container, the stripped
 * flag and a progress tracker, and exposes the tracker as the InProgress stream. The nested
 * Iterator wraps an async page enumerator. Each page fetch through MoveNext switches the shared
 * tracker on and off with delays, and ends the sequence quietly on cancellation or error.
 * Everything registered in Cleanup is disposed together with the source.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.NblServices
{
	public abstract class BaseComponentDataSource : IComponentDataSource, IDisposable
	{
		/// <summary>
		/// Collects resources that live as long as the source; subclasses add their own
		/// subscriptions here so Dispose releases them all.
		/// </summary>
		protected readonly CompositeDisposable Cleanup;
		protected readonly IProgressTracker ProgressTracker;
		protected readonly bool Stripped;
		protected readonly IRootContainer Root;

		public abstract IObservable<IChangeSet<IBaseComponent, string>> Connect(IObservable<string> filterChanged,
			IObservable<Unit> nextPageRequired = null,
			Func<IBaseComponent, bool> predicate = null, IObservable<Unit> reapplyFilter = null);

		protected BaseComponentDataSource(IRootContainer root, bool stripped = true)
		{
			Root = root;
			Stripped = stripped;
			ProgressTracker = new ProgressTracker();
			// The tracker goes into Cleanup first, so it is disposed along with anything derived
			// classes add later.
			Cleanup = new CompositeDisposable(ProgressTracker);
		}

		protected IDomainComponentCollections DomainComponentCollections => Root.DomainComponentCollections;

		public IObservable<bool> InProgress => ProgressTracker;

		public virtual void Dispose()
		{
			Cleanup.Dispose();
		}

		protected class Iterator<T> : IAsyncEnumerable<IList<T>>, IAsyncEnumerator<IList<T>>, IAsyncDisposable, IDisposable
			where T : IBaseComponent
		{
			private readonly IProgressTracker _progressTracker;
			private readonly IAsyncEnumerator<IList<T>> _enumerator;
			/// <summary>
			/// Null until the first fetch; once a fetch reports no more data it becomes false, and
			/// every later MoveNext returns false without touching the enumerator.
			/// </summary>
			private bool? _moreData;

			public Iterator(IProgressTracker progressTracker, IAsyncEnumerator<IList<T>> enumerator)
			{
				_progressTracker = progressTracker;
				_enumerator = enumerator;
			}

			public ValueTask<bool> MoveNextAsync()
			{
				return _enumerator.MoveNextAsync();
			}

			public IList<T> Current => _enumerator.Current;

			public IAsyncEnumerator<IList<T>> GetAsyncEnumerator(CancellationToken token = new CancellationToken())
			{
				return _enumerator;
			}

			public async ValueTask DisposeAsync()
			{
				await _enumerator.DisposeAsync().ConfigureAwait(false);
			}

			public void Dispose()
			{
				try
				{
					DisposeAsync();
				}
				catch (Exception)
				{
				}
			}

			/// <summary>
			/// Fetches the next page under a progress indicator. Cancellation before or after the
			/// fetch, a TaskCanceledException or any other exception (which is logged) all yield
			/// false, so callers simply stop paging.
			/// </summary>
			public async Task<bool> MoveNext(CancellationToken token)
			{
				if (_moreData == false || token.IsCancellationRequested)
				{
					return false;
				}
				try
				{
					using (scheduleProgress())
					{
						_moreData = await _enumerator.MoveNextAsync().ConfigureAwait(false);
						if (_moreData == false || token.IsCancellationRequested)
						{
							return false;
						}
						return _moreData.Value;
					}
				}
				catch (TaskCanceledException)
				{
				}
				catch (Exception e)
				{
					Log.Error(e);
				}
				return false;
			}

			private IDisposable scheduleProgress()
			{
				// Start runs only if the fetch is still going after 80 ms, so fast pages show no
				// progress. Disposing the handle after that point schedules Stop 500 ms later,
				// which keeps the indicator from flickering between back-to-back pages. Disposing
				// before 80 ms cancels the start, so no Stop is needed.
				return CallHelper.MainScheduler.Schedule(Unit.Default, TimeSpan.FromMilliseconds(80), (scheduler, state) =>
				{
					_progressTracker.Start();
					return Disposable.Create(() =>
						scheduler.Schedule(state, TimeSpan.FromMilliseconds(500), (sc, st) =>
						{
							_progressTracker.Stop();
							return Disposable.Empty;
						}));
				});
			}
		}
	}
}
