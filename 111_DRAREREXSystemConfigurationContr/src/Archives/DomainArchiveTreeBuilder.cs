/*
 * Keeps a tree of configurable objects (a domain, its nodes and their archives) under a root
 * object in step with the configuration service's stream of unit change sets. Each change set
 * updates the tree and, at the same time, a keyed cache of replication sources filled from
 * embedded storages and archive descriptors. Every archive descriptor gets two observables: video
 * channels on its own node, and the replication sources other than itself. The first subscription
 * to a replication-source observable also makes node objects load their children. Disposing ends
 * the subscriptions and detaches the domain object from the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Archives.Descriptors;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
	public class DomainArchiveTreeBuilder : IDisposable
	{
		private readonly IRootContainer _root;
		private IConfigurableObject _domainObject;
		private readonly CompositeDisposable _cleanup;
		private readonly IConfigurableObject _rootConfigurableObject;
		/// <summary>
		/// Shared by embedded storage units and archive descriptors, both keyed by Uid; archive
		/// entries are added when a descriptor is built and removed when the archive unit is
		/// removed.
		/// </summary>
		private readonly SourceCache<IReplicationSource, string> _archiveReplicaSources = new SourceCache<IReplicationSource, string>(u => u.Uid);

		private readonly IObservableCache<IVideoSourceUnitTypeDescriptor, string> _videoSources;
		private readonly IArchiveConfigurationDialog _view;
		/// <summary>
		/// Stays null until the first replication-source observable is subscribed; after that it
		/// guards against a second subscription.
		/// </summary>
		private IDisposable _ensureAllNodesChildrenLoaded;

		public IObservable<bool> InProgress
		{
			get { return _root.ConfigurationService.InProgress; }
		}

		public DomainArchiveTreeBuilder(IRootContainer root, IConfigurableObject rootConfigurableObject, IArchiveConfigurationDialog view)
		{
			_root = root;
			_rootConfigurableObject = rootConfigurableObject;
			_view = view;
			// Live cache of video channel units, each replaced by its Origin cast to a video
			// source descriptor.
			_videoSources = root.ConfigurationService.All.Connect(u => u.Type == UnitType.VideoChannel)
				.Transform(unit => (IVideoSourceUnitTypeDescriptor)unit.Origin)
				.AsObservableCache();
			// Each change set becomes a deferred async task, and Concat starts the next one only
			// after the previous completes, so change sets are handled one at a time in arrival
			// order. Exceptions are logged and swallowed, so one failing set does not end the
			// subscription.
			IDisposable resultConfigurationUnitChangeSink =
				root.ConfigurationService.Connect()
					.Select(
						updates =>
							Observable.FromAsync(
								async () =>
								{
									try
									{
										await Task.WhenAll(updateTreeAsync(updates), processEmbeddedStoragesChangesAsync(updates))
										 .ConfigureAwait(false);
									}
									catch (Exception e)
									{
										Log.Error(e, "");
									}
								}))
					.Concat()
					.Subscribe();
			_cleanup = new CompositeDisposable { resultConfigurationUnitChangeSink, _videoSources };
			// Detaches the domain object from the root on disposal, if one was ever created.
			_cleanup.Add(Disposable.Create(() =>
			{
				if (_domainObject == null)
				{
					return;
				}

				_rootConfigurableObject.RemoveChild(_domainObject);
				_domainObject = null;
			}));
		}

		private async Task processEmbeddedStoragesChangesAsync(IUnitsChangeSet updates)
		{
			// Only embedded storage changes feed the cache; the method returns at once when there
			// are none.
			List<Change<IUnitTypeDescriptor, string>> replicasChanges = updates.Where(change => change.Current.Type == UnitType.EmbeddedStorage).ToList();
			if (replicasChanges.Count == 0)
			{
				return;
			}
			await Task.Run(() =>
			{
				 // Edit applies the whole batch as one change set for subscribers of the cache.
				 _archiveReplicaSources.Edit(updater =>
				 {
					foreach (Change<IUnitTypeDescriptor, string> change in replicasChanges)
					{
						switch (change.Reason)
						{
							case ChangeReason.Add:
							case ChangeReason.Update:
								updater.AddOrUpdate((IReplicationSource)change.Current, change.Key);
								break;
							case ChangeReason.Remove:
								updater.Remove(change.Key);
								break;
							case ChangeReason.Refresh:
								updater.Refresh(change.Key);
								break;
						}
					}
				 });
			}).ConfigureAwait(false);
		}

		private async Task updateTreeAsync(IUnitsChangeSet updates)
		{
			// A change set that contains a domain unit is handled only as a domain update; its
			// nodes and archives are not processed in the same pass.
			if (await addOrUpdateDomainAsync(updates))
			{
				return;
			}

			// Parent is the unit whose children changed; only domain and node parents map to tree
			// levels handled here.
			if (!updates.Parent.Type.In(UnitType.Node, UnitType.Domain))
			{
				return;
			}

			await Task.Run(() =>
			{
				// Nothing is done while no domain object exists yet, or when the parent is not
				// found under it.
				IConfigurableObject domainObject = _domainObject?.GetItemByUid(updates.Parent.Uid);
				if (domainObject == null)
				{
					return;
				}

				switch (domainObject.Type)
				{
					case DisplayableObjectType.Domain:
						processNodesChanges(domainObject, updates);
						break;
					case DisplayableObjectType.Node:
						processNodeChildrenChanges((NodeConfigurableObject)domainObject, updates);
						break;
				}
			}).ConfigureAwait(false);
		}

		private async Task<bool> addOrUpdateDomainAsync(IUnitsChangeSet changes)
		{
			// When no domain change exists, Current of the default change is null, so domainUnit
			// is null and false is returned.
			var domainUnit = changes.FirstOrDefault(change => change.Current.Type == UnitType.Domain).Current as IDomainUnitTypeDescriptor;

			if (domainUnit == null)
			{
				return false;
			}
			await CallHelper.AsyncInvoke(() => _rootConfigurableObject.UpdateChildren(updater =>
			{
				// The domain object is looked up again on every domain change; an existing one is
				// updated in place rather than replaced.
				_domainObject = _rootConfigurableObject.GetItemByUid(domainUnit.Uid);
				if (_domainObject == null)
				{
					_domainObject = new DomainConfigurableObject(domainUnit);
					_rootConfigurableObject.AddChild(updater, _domainObject);
				}
				else
				{
					_domainObject.Update(domainUnit);
				}
			}));
			return true;
		}

		private void processNodesChanges(IConfigurableObject domainObject, IUnitsChangeSet changes)
		{
			// Add and Update create or refresh node objects, Remove deletes the matching child if
			// present, and other reasons are ignored.
			domainObject.UpdateChildren(updater =>
			{
				foreach (Change<IUnitTypeDescriptor, string> change in changes)
				{
					switch (change.Reason)
					{
						case ChangeReason.Add:
						case ChangeReason.Update:
							addOrUpdateNode(updater, change, domainObject);
							break;
						case ChangeReason.Remove:
							IUnitTypeDescriptor descriptor = change.Current;
							IConfigurableObject obj = domainObject.GetItemByUid(descriptor.Uid);
							if (obj != null)
							{
								domainObject.RemoveChild(updater, obj);
							}
							break;
					}
				}
			});
		}

		private void processNodeChildrenChanges(NodeConfigurableObject nodeObject, IUnitsChangeSet changes)
		{
			// Only archive changes are applied to a node; any other child type leaves the node
			// untouched.
			List<Change<IUnitTypeDescriptor, string>> archivesChanges = changes.Where(change => change.Current.Type == UnitType.Archive).ToList();
			if (archivesChanges.Count == 0)
			{
				return;
			}

			nodeObject.UpdateChildren(updater =>
			{
				foreach (Change<IUnitTypeDescriptor, string> change in archivesChanges)
				{
					switch (change.Reason)
					{
						case ChangeReason.Add:
						case ChangeReason.Update:
							addOrUpdateArchive(updater, change, nodeObject);
							break;
						case ChangeReason.Remove:
							// Removing an archive also drops its entry from the replication source
							// cache.
							_archiveReplicaSources.RemoveKey(change.Current.Uid);
							IConfigurableObject obj = nodeObject.GetItemByUid(change.Current.Uid);
							if (obj != null)
							{
								nodeObject.RemoveChild(updater, obj);
							}
							break;
					}
				}
			});
		}

		private void addOrUpdateNode(ISourceUpdater<IConfigurableObject, Guid> updater,
                             Change<IUnitTypeDescriptor, string> change,
                             IConfigurableObject domainObject)
		{
			IUnitTypeDescriptor descriptor = change.Current;
			NodeConfigurableObject node = domainObject.GetItemByUid(descriptor.Uid) as NodeConfigurableObject;
			if (node == null)
			{
				node = new NodeConfigurableObject((INodeUnitTypeDescriptor)descriptor);
				domainObject.AddChild(updater, node);
			}
			else
			{
				node.Update(descriptor);
				// A node that is no longer active loses all its child objects.
				if (descriptor.Status != EUnitStatus.Active)
				{
					node.RemoveAllChildren();
				}
			}
		}

		private void addOrUpdateArchive(ISourceUpdater<IConfigurableObject, Guid> updater,
		                        Change<IUnitTypeDescriptor, string> change,
		                        NodeConfigurableObject nodeConfigurableObject)
		{
			var archive = (IArchiveUnitTypeDescriptor) change.Current;
			var archiveObject = nodeConfigurableObject.GetItemByUid(archive.Uid) as ArchiveConfigurableObject;
			ArchiveTypeDescriptor archiveDescriptor = null;

			if (archiveObject == null)
			{
				archiveDescriptor = createArchiveTypeDescriptor(archive);
				archiveObject = new ArchiveConfigurableObject(archiveDescriptor);
				// The view is given an image for the new archive in its color.
				CallHelper.AsyncInvoke(() => _view.AddArchiveImageToTreeView(archiveObject, archiveObject.Color));
				nodeConfigurableObject.AddChild(updater, archiveObject);
				// A color-archive entry with the same color as the new archive is replaced by it;
				// if that entry was selected, the selection moves to the archive.
				IConfigurableObject colorArchiveObject = nodeConfigurableObject.GetItemCollectionBy(DisplayableObjectType.ColorArchives)
					.FirstOrDefault(c => c.As<IColorable>().Color == archiveObject.As<IColorable>().Color);
				if (colorArchiveObject != null)
				{
					bool selected = colorArchiveObject.IsSelected;
					if (selected)
					{
						colorArchiveObject.IsSelected = false;
					}
					nodeConfigurableObject.RemoveChild(updater, colorArchiveObject);
					if (selected)
					{
						archiveObject.IsSelected = true;
					}
				}
			}
			else if (!change.Previous.HasValue || !ReferenceEquals(change.Previous.Value, change.Current))
			{
				archiveDescriptor = createArchiveTypeDescriptor(archive);
				archiveObject.Update(archiveDescriptor);
			}
			// Only a newly built descriptor is pushed to the replication source cache.
			if (archiveDescriptor != null)
			{
				_archiveReplicaSources.AddOrUpdate(archiveDescriptor);
			}
		}

		private ArchiveTypeDescriptor createArchiveTypeDescriptor(IArchiveUnitTypeDescriptor archiveUnit)
		{
			// Video sources are limited to channels on the same node as the archive.
			IObservable<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> videoSourceObservable =
				_videoSources.Connect(videoSource => videoSource.Node.Uid == archiveUnit.Node.Uid);

			IObservable<IChangeSet<IReplicationSource, string>> archiveObservable =
				createArchiveReplicaSourcesObservable(archiveUnit.Uid);

			return new ArchiveTypeDescriptor(archiveUnit, videoSourceObservable, archiveObservable);
		}

		private IObservable<IChangeSet<IReplicationSource, string>> createArchiveReplicaSourcesObservable(string archiveUnitUid)
		{
			// Defer runs the loading step and builds the filtered connection on each subscription;
			// the archive's own Uid is excluded, so an archive never lists itself as a replication
			// source.
			return Observable.Defer(() =>
			{
				enforceAllNodesChildrenLoading();
			   return _archiveReplicaSources.Connect(source => source.Uid != archiveUnitUid);
			});
		}

		private void enforceAllNodesChildrenLoading()
		{
			if (_ensureAllNodesChildrenLoaded != null)
			{
				return;
			}
			// Needs a domain object to exist by the first subscription; the subscription joins
			// _cleanup so it ends when the builder is disposed.
			_ensureAllNodesChildrenLoaded = _domainObject.ChildrenChanged
				.Filter(ch => ch.Type == DisplayableObjectType.Node, true)
				.OnItemAdded(h => h.ShouldLoadChildren = true)
				.Subscribe();
			_cleanup.Add(_ensureAllNodesChildrenLoaded);
		}

		public void Dispose()
		{
			_cleanup.Dispose();
		}
	}
}
