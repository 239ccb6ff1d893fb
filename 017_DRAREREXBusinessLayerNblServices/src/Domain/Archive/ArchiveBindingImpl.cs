/*
 * Presents a server-side archive binding through the IArchiveBinding interface. Name, write mode
 * and the access-point lists are read straight from the binding and its sources, while every
 * setting that would change the binding throws NotSupportedException. The archive state is built
 * lazily: the first read of CurrentState passes each source's access point to
 * AssignStatePropertyProvider and subscribes to a component-state cache. From then on, every
 * change to that cache recomputes the state and raises StateChanged only when the state actually
 * flips. Dispose releases both the cache and its subscription, and it also stops the watcher from
 * being set up later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive
{
	internal abstract partial class ArchiveBindingImpl : IArchiveBinding
	{
		public event EventHandler<ArchiveStateEventArgs> StateChanged;

		public string Name => Binding.Name;

		/// <summary>
		/// A binding that is not permanent is reported as Custom, because the binding carries no
		/// other write-mode information.
		/// </summary>
		public virtual ArchiveWriteMode WriteMode => Binding.IsPermanent
			? ArchiveWriteMode.Permanent
			: ArchiveWriteMode.Custom;

		public IArchive Archive { get; }

		public ArchiveState CurrentState
		{
			get
			{
				initStateWatcher();
				return _currentState.State;
			}
		}

		public IEnumerable<string> AccessPoints => Binding.Sources.Select(s => s.MediaSource);
		public IEnumerable<string> StorageAccessPoints => Binding.Sources.Select(s => s.AccessPoint);

		/// <summary>
		/// Keeps only video sources and pairs each source's Binding with its AccessPoint.
		/// </summary>
		public IEnumerable<KeyValuePair<string, string>> VideoStorageAccessPoints =>
			Binding.Sources.Where(s => s.IsVideo()).Select(s => new KeyValuePair<string, string>(s.Binding, s.AccessPoint));

		/// <summary>The server's binding tells only whether it writes permanently; its settings change on the server.</summary>
		public bool PermanentWrite
		{
			get => Binding.IsPermanent;
			set => throw new NotSupportedException();
		}

		public uint MaximumFramerate
		{
			get => throw new NotSupportedException();
			set => throw new NotSupportedException();
		}

		public uint BufferingTime
		{
			get => throw new NotSupportedException();
			set => throw new NotSupportedException();
		}

		public void Save() => throw new NotSupportedException();

		protected ArchiveBindingImpl(IArchive parent, ArchiveBinding binding, IRootContainer root)
		{
			Binding = binding;
			Archive = parent;
			Root = root;
		}

		public void Dispose()
		{
			_cleanup.Dispose();
		}

		protected ArchiveBinding Binding { get; }
		protected readonly IRootContainer Root;

		private void onStateChanged(ArchiveStateEventArgs args)
		{
			CallHelper.Call(this, StateChanged, args);
		}

		private void initStateWatcher()
		{
			// After the first call, _currentState is set, so every later read of CurrentState
			// returns here at once.
			if (_currentState != null || _cleanup.IsDisposed)
				return;

			// Adding the cache to _cleanup means Dispose disposes it together with the
			// subscription below.
			_cleanup.Add(_componentState);
			Binding.Sources.Select(bindItem => bindItem.AccessPoint)
				.ForEach(AssignStatePropertyProvider);

			// Set to Disabled before subscribing, so that updateCurrentState gets past its null
			// check when the first changeset arrives, including one for items that are already in
			// the cache.
			_currentState = new ArchiveStateWrapper { State = ArchiveState.Disabled };
			_cleanup.Add(_componentState.Connect().Subscribe(_ => 
			{
				updateCurrentState();
			}));
		}

		private void updateCurrentState()
		{
			if (_currentState == null)
				return;

			// The state is Enabled if any component is On. For example, with two sources, one Off
			// and one On, the result is Enabled; an empty cache gives Disabled.
			var recalculatedState = _componentState.Items.Any(componentState => componentState.State == StateControlSwitch.On)
				? ArchiveState.Enabled
				: ArchiveState.Disabled;
			// Listeners are notified only on a real transition, not on every cache change.
			if (_currentState.State == recalculatedState)
				return;

			_currentState.State = recalculatedState;
			onStateChanged(new ArchiveStateEventArgs(recalculatedState));
		}

		private class ArchiveStateWrapper
		{
			public ArchiveState State { get; set; }
		}
		/// <summary>
		/// Entries are keyed by access point, so each access point has at most one state, and a
		/// repeated key replaces the earlier entry.
		/// </summary>
		private readonly SourceCache<StateControlState, string> _componentState =
					new SourceCache<StateControlState, string>(u => u.AccessPoint);
		private readonly CompositeDisposable _cleanup = new CompositeDisposable();

		private ArchiveStateWrapper _currentState;
	}
}
