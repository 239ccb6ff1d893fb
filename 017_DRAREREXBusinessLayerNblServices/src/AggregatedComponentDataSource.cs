/*
 * Combines several component data sources into one. Their progress flags drive a shared tracker,
 * and their change streams are merged into a single stream.
 */
using DynamicData;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Component;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class AggregatedComponentDataSource : IComponentDataSource
	{
		private readonly ProgressTracker _progressTracker;

		private readonly IComponentDataSource[] _sources;
		private readonly CompositeDisposable _cleanup;

		public AggregatedComponentDataSource(params IComponentDataSource[] sources)
		{
			_sources = sources;
			_progressTracker = new ProgressTracker(null);

			// Every true from any source calls Start and every false calls Stop, so the tracker
			// receives all the sources' transitions interleaved in the order they arrive.
			var subscription = _sources.Select(source => source.InProgress).Merge().Subscribe(value =>
			{
				if (value)
				{
					_progressTracker.Start();
				}
				else
				{
					_progressTracker.Stop();
				}
			});

			_cleanup = new CompositeDisposable(subscription, _progressTracker);
		}

		public IObservable<bool> InProgress => _progressTracker;

		public IObservable<IChangeSet<IBaseComponent, string>>
			Connect(IObservable<string> filterChanged, IObservable<Unit> nextPageRequired = null,
				Func<IBaseComponent, bool> predicate = null, IObservable<Unit> reapplyFilter = null)
		{
			// The caller's predicate is passed on to each source.
			return _sources
				.Select(source => source.Connect(filterChanged, nextPageRequired, predicate, reapplyFilter))
				.Merge();
		}

		/// <summary>
		/// Disposes only the progress subscription and the tracker; the wrapped sources are not
		/// disposed here.
		/// </summary>
		public void Dispose()
		{
			_cleanup.Dispose();
		}
	}
}
