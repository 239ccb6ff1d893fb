/*
 * Keeps a configuration tree of domain, host and device objects in step with unit change sets from
 * the configuration service. It also decides whether child items of IP-server cameras may be
 * dragged between such cameras. Change sets are handled strictly one after another. A set that
 * carries a domain unit creates or refreshes the domain node under the root object, along with
 * that node's unattached host group. Any other set is routed by the kind of tree object found for
 * its parent unit to a per-kind handler, which adds, updates or removes children inside an
 * UpdateChildren batch. Host-status signals for the current domain reload the unattached hosts;
 * _domainObject is the state shared by both paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Config;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
	/// <summary>
	/// Builds and maintains the domain subtree under the given root configurable object and
	/// implements the drag strategy for camera children. Disposing it ends both service
	/// subscriptions and detaches the domain node.
	/// </summary>
	internal class DomainDeviceTreeBuilder : IDraggableStrategy, IDisposable
	{
		private readonly IRootContainer _root;
		private readonly SerialDisposable _domainUnitUpdater = new SerialDisposable();

		/// <summary>
		/// The domain node under the root object. It is null until a change set with a domain unit
		/// arrives, and null again after disposal. hostStatusChangedAsync and
		/// updateUnattachedHostsAsync both read it.
		/// </summary>
		private IConfigurableObject _domainObject;
		/// <summary>
		/// Owns both service subscriptions and the detach action, so one Dispose call ends all of
		/// them.
		/// </summary>
		private readonly CompositeDisposable _cleanup;
		private readonly DeviceConfigurableObjectFactory _deviceConfigurableObjectFactory;
		private readonly IConfigurableObject _rootConfigurableObject;

		public DomainDeviceTreeBuilder( IRootContainer root, IConfigurableObject rootConfigurableObject)
		{
			_root = root;
			_rootConfigurableObject = rootConfigurableObject;
			_deviceConfigurableObjectFactory = new DeviceConfigurableObjectFactory();

			_cleanup = new CompositeDisposable(_domainUnitUpdater);
			// Concat over FromAsync runs doUpdatesAsync for one change set at a time, in arrival
			// order, so a set never starts before the previous set's tree edits and awaits have
			// finished. A node set that arrives before its domain set finds no parent in the tree
			// and is dropped.
			_cleanup.Add(root.ConfigurationService.Connect().Select(changes => Observable.FromAsync(() => doUpdatesAsync(changes))).Concat().Subscribe());
			// Host-status events are serialized the same way, but independently of configuration
			// change sets.
			_cleanup.Add(root.NotificationService.HostStatus.Connect().Select(status => Observable.FromAsync(() => hostStatusChangedAsync(status))).Concat().Subscribe());
			// Detaches the domain node from the root on disposal. The null check makes this a
			// no-op if no domain set was ever received.
			_cleanup.Add(Disposable.Create(()=>
			{
				if (_domainObject == null)
					return;

				_rootConfigurableObject.RemoveChild(_domainObject);
				_domainObject = null;
			}));
		}

		/// <summary>
		/// Exposes the configuration service's progress stream unchanged.
		/// </summary>
		public IObservable<bool> InProgress => _root.ConfigurationService.InProgress;

		public void Dispose()
		{
			_cleanup.Dispose();
		}

		/// <summary>
		/// Routes one change set. Domain sets are fully handled by addOrUpdateDomainAsync. Any
		/// other set looks up the tree object for its parent unit and dispatches on that object's
		/// displayable type. Parent kinds not listed in the switch are ignored, and so is a set
		/// whose parent has no tree object yet.
		/// </summary>
		private async Task doUpdatesAsync(IUnitsChangeSet updates)
		{
			if (await addOrUpdateDomainAsync(updates))
				return;

			var parentUid = updates.Parent.Uid;
			IUnitTypeDescriptor parentUnit = updates.Parent;
			// A video source that belongs to an IP device flagged as a simple camera has no node
			// of its own; its children live under the device. For example, a set whose parent is
			// channel V of simple camera D is looked up by D's Uid instead of V's.
			if (parentUnit is IVideoSourceUnitTypeDescriptor video
			    && video.Parent.ValueOrDefault() is IIpDeviceUnitTypeDescriptor ipDevice
			    && ipDevice.IsSimpleCamera)
			{
				parentUid = ipDevice.Uid;
				parentUnit = ipDevice;
			}

			// Returns every tree object registered for the Uid; the loop below picks one of them.
			var parent = _rootConfigurableObject.GetItemCollectionByUid(parentUid);

			IConfigurableObject itemCollectionByDomain = null;
			if (parent != null)
			{
				// Picks the first object whose own parent matches the parent unit's parent by Uid.
				// When the unit has no grandparent, or the object has no parent, the first object
				// enumerated wins. If nothing matches, the last object enumerated is kept.
				foreach (var item in parent)
				{
					itemCollectionByDomain = item;
					var grandParentUnit = parentUnit.Parent.ValueOrDefault();
					if (grandParentUnit == null || item.Parent == null || item.Parent.MatchByUid(grandParentUnit.Uid))
						break;
				}
			}

			// The null-conditional skips sets whose parent is not in the tree. Each handler opens
			// its own UpdateChildren batch on the same object, nested inside this one.
			itemCollectionByDomain?.UpdateChildren(updater =>
			{
				switch (itemCollectionByDomain.Type)
				{
					case DisplayableObjectType.Domain:
						processNodesChanges(itemCollectionByDomain, updates);
						break;
					case DisplayableObjectType.Node:
						processNodeChildrenChanges((INodeConfigurableObject) itemCollectionByDomain, updates);
						break;
					case DisplayableObjectType.DeviceIpint:
					case DisplayableObjectType.Camera:
						processIpDeviceChildrenChanges(itemCollectionByDomain, updates);
						break;
					case DisplayableObjectType.DeviceIo:
						processIoDeviceChildrenChanges(itemCollectionByDomain, updates);
						break;
					case DisplayableObjectType.Acfa:
					case DisplayableObjectType.AcfaActions:
					case DisplayableObjectType.AcfaExecutedActions:
					case DisplayableObjectType.AcfaLprActions:
					case DisplayableObjectType.AcfaManualControlActions:
					case DisplayableObjectType.AcfaManualPtzActions:
					case DisplayableObjectType.AcfaModules:
					case DisplayableObjectType.AcfaLprDevice:
					case DisplayableObjectType.AcfaServDevice:
					case DisplayableObjectType.AcfaPerimDevice:
					case DisplayableObjectType.AcfaDevices:
						processAcfaChildrenChanges(itemCollectionByDomain, updates);
						break;
				}
			});
		}

		/// <summary>
		/// Reloads unattached hosts only when a domain node exists and the status is Signal. The
		/// status must also name this domain or carry no domain at all; a null or empty domain
		/// matches any.
		/// </summary>
		private async Task hostStatusChangedAsync(global::Norvivio.Bl.Events.HostStatus status)
		{
			var unit = (_domainObject?.BusinessObject as IDomainUnitTypeDescriptor);
			if (unit == null ||
			    status.Status != global::Norvivio.Bl.Events.HostStatus.Types.EHostState.Signal ||
			    !status.Domain.IsNullOrEmpty() && status.Domain != unit.Domain)
				return;

			await updateUnattachedHostsAsync(unit).ConfigureAwait(false);
		}

		private async Task<bool> addOrUpdateDomainAsync(IUnitsChangeSet changes)
		{
			// Takes the first change whose current unit is of type Domain. The method returns
			// false when that change's Current is not a domain descriptor, and the caller then
			// treats the set as a child update.
			var domainUnit = (changes.FirstOrDefault(change => change.Current.Type == UnitType.Domain).Current as IDomainUnitTypeDescriptor);

			if (domainUnit == null)
				return false;

			// Looks up an existing node with the same Uid, so a repeated domain set updates the
			// node in place instead of adding a duplicate.
			_domainObject = _rootConfigurableObject.GetItemByUid(domainUnit.Uid);
			var firstInit = _domainObject == null;

			// Both creation and update run inside the root's batch, so a new node is added through
			// the root's updater.
			_rootConfigurableObject.UpdateChildren(updater =>
			{
				if (firstInit) 
				{
					_domainObject = new DomainConfigurableObject(domainUnit);
					_rootConfigurableObject.AddChild(updater, _domainObject);
				}
				else
					_domainObject.Update(domainUnit);
			});

			// The unattached host group is added only when the domain node is first created, so it
			// exists once. updateUnattachedHostsAsync does nothing without it.
			if (firstInit)
				_domainObject.UpdateChildren(updater => addUnattachedHostGroup(updater, _domainObject));

			// Runs on every domain set, not only the first, so the host list follows domain
			// changes.
			await updateUnattachedHostsAsync(domainUnit).ConfigureAwait(false);
			return true;
		}

		/// <summary>
		/// Rebuilds the unattached host group's children from the IpAddress enum items of the
		/// domain's Node list factory, matching children to items by display name. Names no longer
		/// in the list are removed, new names are added and matching ones are kept. For example,
		/// children {A, B} with items {B, C} keep B, remove A and add C. Exceptions are logged and
		/// not rethrown, so the Concat pipeline that awaited this call keeps running.
		/// </summary>
		private async Task updateUnattachedHostsAsync(IDomainUnitTypeDescriptor domainUnitTypeDescriptor)
		{
			try
			{
				// Without the group, which only addOrUpdateDomainAsync creates, there is nothing
				// to fill.
				var unattachedHostGroup = _domainObject.GetItemCollectionBy(DisplayableObjectType.UnattachedHostGroup).FirstOrDefault();
				if (unattachedHostGroup == null)
					return;

				var factory = await _root.ConfigurationService.ListFactoryAsync(domainUnitTypeDescriptor.Uid, UnitType.Node).ConfigureAwait(false);

				unattachedHostGroup.UpdateChildren(updater =>
				{
					var nodeProperty =  factory?.Properties.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.IpAddress);
					var items = nodeProperty?.EnumConstraint?.Items;
					// A missing factory, a missing IpAddress property, or an empty item list
					// clears the whole group.
					if (items is null || !items.Any())
					{
						unattachedHostGroup.RemoveChildren(updater, unattachedHostGroup.Children);
						return;
					}

					// Snapshots the current homeless nodes once; both the removal filter and the
					// addition filter compare against this list.
					var homelessNodes = updater.Items.OfType<HomelessNodeConfigurableObject>().ToList();
					var childrenToRemove = homelessNodes.Where(node => items.All(item => item.Name != node.DisplayName)).ToList();
					unattachedHostGroup.RemoveChildren(updater, childrenToRemove);

					foreach (var item in items.Where(item => homelessNodes.All(node => item.Name != node.DisplayName)))
					{
						var node = new HomelessNodeConfigurableObject(item);
						unattachedHostGroup.AddChild(updater, node);
					}
				});
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Can`t update unattached hosts");
			}
		}

		#region Nodes

		/// <summary>
		/// Applies host-node changes under the domain node. Additions and updates go through
		/// addOrUpdateNode. A removal is skipped when no node with that Uid is present.
		/// </summary>
		private void processNodesChanges(IConfigurableObject domainObject, IUnitsChangeSet changes)
		{
			domainObject.UpdateChildren(updater =>
			{
				foreach (var change in changes)
				{
					switch (change.Reason)
					{
						case ChangeReason.Add:
						case ChangeReason.Update:
							addOrUpdateNode(updater, change, domainObject);
							break;
						case ChangeReason.Remove:
						{
							var child = change.Current;
							var nodeObject = domainObject.GetItemByUid(child.Uid);
							if (nodeObject != null)
								domainObject.RemoveChild(updater, nodeObject);
						}
							break;
					}
				}
			});
		}

		#endregion

		#region Node children

		private void processNodeChildrenChanges(INodeConfigurableObject nodeObject, IUnitsChangeSet changes)
		{
			// Only non-stripped units of the listed top-level device types count here; any other
			// unit type in the set is ignored for this host.
			var onlyDeviceChanges = changes.Where(change => change.Current.Type.In(UnitType.DeviceIpint, UnitType.AudioMonitor, UnitType.EmailModule,UnitType.MMExportAgent, UnitType.RealtimeRecognizerExternal, UnitType.Acfa, UnitType.Plugin) && change.Current.Stripped == false).ToList();

			nodeObject.UpdateChildren(updater =>
			{
				foreach (var change in onlyDeviceChanges)
				{
					switch (change.Reason)
					{
						case ChangeReason.Add:
						case ChangeReason.Update:
							addOrUpdateNodeChildDevice(updater, change.Current, nodeObject);
							break;
						case ChangeReason.Remove:
						{
							var child = change.Current;
							var nodeChild = nodeObject.GetItemByUid(child.Uid);
							if (nodeChild != null)
								nodeObject.RemoveChild(updater, nodeChild);
						}
							break;
					}
				}
			});
		}

		#endregion

		#region Acfa children

		/// <summary>
		/// Additions and updates go through addOrUpdateAcfaChildDevice. A removal is skipped when
		/// no child with that Uid exists.
		/// </summary>
		private void processAcfaChildrenChanges(IConfigurableObject acfaObject, IUnitsChangeSet changes)
		{
			acfaObject.UpdateChildren(updater =>
			{
				foreach (var change in changes)
				{
					switch (change.Reason)
					{
						case ChangeReason.Add:
						case ChangeReason.Update:
							addOrUpdateAcfaChildDevice(updater, change.Current, acfaObject);
							break;
						case ChangeReason.Remove:
						{
							var child = change.Current;
							var nodeChild = acfaObject.GetItemByUid(child.Uid);
							if (nodeChild != null)
								acfaObject.RemoveChild(updater, nodeChild);
						}
							break;
					}
				}
			});
		}
		#endregion

		#region Ip device children

		/// <summary>
		/// Applies component changes under an IP device or camera object. A removal searches from
		/// the root for every object with the unit's Uid and removes only those whose parent is
		/// this device, leaving copies under other parents alone.
		/// </summary>
		private void processIpDeviceChildrenChanges(IConfigurableObject ipDeviceObject, IUnitsChangeSet changes)
		{
			ipDeviceObject.UpdateChildren(updater =>
			{
				foreach (var change in changes)
				{
					switch (change.Reason)
					{
						case ChangeReason.Add:
						case ChangeReason.Update:
							addOrUpdateIpDeviceChildComponent(updater, change, ipDeviceObject);
							break;
						case ChangeReason.Remove:
						{
							foreach (var deviceChild in _rootConfigurableObject.GetItemCollectionByUid(change.Current.Uid))
							{
								if (Equals(deviceChild.Parent, ipDeviceObject))
									ipDeviceObject.RemoveChild(updater, deviceChild);
							}
						}
							break;
					}
				}
			});
		}

		#endregion

		#region Io children

		/// <summary>
		/// Applies component changes under an IO device object. A removal is skipped when no child
		/// with that Uid exists.
		/// </summary>
		private void processIoDeviceChildrenChanges(IConfigurableObject ioDeviceObject, IUnitsChangeSet changes)
		{
			ioDeviceObject.UpdateChildren(updater =>
			{
				foreach (var change in changes)
				{
					switch (change.Reason)
					{
						case ChangeReason.Add:
						case ChangeReason.Update:
							addOrUpdateIoDeviceChildComponent(updater, change.Current, ioDeviceObject);
							break;
						case ChangeReason.Remove:
						{
							var child = change.Current;
							var nodeChild = ioDeviceObject.GetItemByUid(child.Uid);
							if (nodeChild != null)
								ioDeviceObject.RemoveChild(updater, nodeChild);
						}
							break;
					}
				}
			});
		}

		#endregion

		#region Add/Update nodes

		/// <summary>
		/// New nodes start expanded only while the domain has no devices at all. Existing nodes are
		/// refreshed through a new NodeTypeDescriptor. An inactive node loses all its children
		/// here, and addSearchConfigurableObject restores the search entry once the node is active
		/// again.
		/// </summary>
		private void addOrUpdateNode(ISourceUpdater<IConfigurableObject, Guid> updater, Change<IUnitTypeDescriptor, string> change,
			IConfigurableObject domainObject)
		{
			var current = change.Current;
			var nodeConfigObject = domainObject.GetItemByUid(current.Uid) as INodeConfigurableObject;
			if (nodeConfigObject == null)
			{
				nodeConfigObject = new NodeConfigurableObject((INodeUnitTypeDescriptor) current) {
					EmailNotifierAllowed = true, ExportAgentAllowed = true, HostSpeakerAllowed = true, PluginAllowed = true, IsExpanded = !_root.DomainComponentCollections.HasAnyDevices()
				};

				domainObject.AddChild(updater, nodeConfigObject);
			}
			else
			{
				nodeConfigObject.Update(new NodeTypeDescriptor((INodeUnitTypeDescriptor) current));
				
				// Close the node subtree if status != OK
				if (current.Status != EUnitStatus.UnitStatusActive)
					nodeConfigObject.RemoveAllChildren();
			}

			// Runs for both new and updated nodes; the callee itself guards against inactive hosts
			// and duplicate search entries.
			addSearchConfigurableObject(current, nodeConfigObject);
		}

		/// <summary>
		/// Adds a single search placeholder child to an active host. It returns early if the host
		/// is inactive or already has one, so repeated updates never stack placeholders. The child
		/// is added without the batch updater.
		/// </summary>
		private void addSearchConfigurableObject(IUnitTypeDescriptor current, INodeConfigurableObject hostConfigObject)
		{
			if (current.Status != EUnitStatus.UnitStatusActive ||
			    hostConfigObject.Children.Any(c => c.Type == DisplayableObjectType.SearchConfigurableObject))
			{
				return;
			}

			var searchConfigObject = new BaseConfigurableObject<object>(new object(), string.Empty,
				StringResources.DeviceConfigurationController_SearchObject_Title, DisplayableObjectType.SearchConfigurableObject);
			hostConfigObject.AddChild(searchConfigObject);
		}

		#endregion

		#region Add/Update node children

		/// <summary>
		/// A missing object is created only for unit types in UnitType.AcfaDevices; other missing
		/// units are ignored. An existing object is updated whatever its type.
		/// </summary>
		private void addOrUpdateAcfaChildDevice(ISourceUpdater<IConfigurableObject, Guid> updater, IUnitTypeDescriptor childUnit,
			IConfigurableObject parentConfigurableObject)
		{
			var configurableObject = parentConfigurableObject.GetItemByUid(childUnit.Uid);
			if (configurableObject == null)
			{
				if (UnitType.AcfaDevices.Contains(childUnit.Type))
				{
					var deviceConfigurableObject = _deviceConfigurableObjectFactory.CreateAcfaDeviceConfigurableObject(childUnit.As<IAcfaDeviceUnitTypeDescriptor>());
					parentConfigurableObject.AddChild(updater, deviceConfigurableObject);
				}
			}
			else
			{
				configurableObject.Update(childUnit);
			}
		}

		/// <summary>
		/// Creates a missing child by unit type: IP device, Acfa, host speaker, or a generic device
		/// for email, export agent and plugin. A new unit of any other type matches no branch and
		/// is not added. Existing IP devices go through updateIpDevice so their kind can change;
		/// all other existing children are simply updated.
		/// </summary>
		private void addOrUpdateNodeChildDevice(ISourceUpdater<IConfigurableObject, Guid> updater, IUnitTypeDescriptor childUnit,
			IConfigurableObject parentConfigurableObject)
		{
			var configurableObject = parentConfigurableObject.GetItemByUid(childUnit.Uid);
			if (configurableObject == null)
			{
				if (childUnit.Type == UnitType.DeviceIpint)
				{
					addIpDevice(updater, (IIpDeviceUnitTypeDescriptor) childUnit, parentConfigurableObject);
				}
				else if (childUnit.Type == UnitType.Acfa)
				{
					addAcfaConfigurableObject(updater, childUnit, parentConfigurableObject);
				}
				else if (childUnit.Type == UnitType.AudioMonitor)
				{
					addHostSpeakerConfigurableObject(updater, childUnit, parentConfigurableObject);
				}
				else if (childUnit.Type.In(UnitType.EmailModule, UnitType.MMExportAgent, UnitType.Plugin))
				{
					addDeviceConfigurableObject(updater, childUnit, parentConfigurableObject);
				}
			}
			else
			{
				if (childUnit.Type == UnitType.DeviceIpint)
				{
					updateIpDevice(updater, parentConfigurableObject, (IIpDeviceUnitTypeDescriptor) childUnit, configurableObject);
				}
				else
				{
					configurableObject.Update(childUnit);
				}
			}
		}

		/// <summary>
		/// Chooses the factory method by flags in priority order: IP server, then text event
		/// source, then device without cameras, otherwise camera. For example, a unit flagged both
		/// IsIpServer and IsTextEventSource becomes an IP server object. The optional children are
		/// content carried over from an object this one replaces.
		/// </summary>
		private void addIpDevice(ISourceUpdater<IConfigurableObject, Guid> updater, IIpDeviceUnitTypeDescriptor ipDeviceUnit,
			IConfigurableObject parentConfigurableObject, IEnumerable<IConfigurableObject> children = null)
		{
			IConfigurableObject cameraObject;
			
			if(ipDeviceUnit.IsIpServer)
				cameraObject = _deviceConfigurableObjectFactory.CreateIpServerConfigurableObject(ipDeviceUnit);
			else if (ipDeviceUnit.IsTextEventSource)
				cameraObject = _deviceConfigurableObjectFactory.CreateTextEventSource(ipDeviceUnit);
			else if (ipDeviceUnit.IsIpDeviceWithoutCameras)
				cameraObject = _deviceConfigurableObjectFactory.CreateIpDeviceWithoutCameras(ipDeviceUnit);
			else
				cameraObject = _deviceConfigurableObjectFactory.CreateCameraConfigurableObject(ipDeviceUnit);

			parentConfigurableObject.AddChild(updater, cameraObject);
			if (children != null)
				cameraObject.AddChildren(children);
		}

		private void updateIpDevice(ISourceUpdater<IConfigurableObject, Guid> updater, IConfigurableObject parentConfigurableObject,
			IIpDeviceUnitTypeDescriptor ipDeviceUnit, IConfigurableObject configurableObject)
		{
			// IP device became the camera - need to combine it with other there
			if (configurableObject is IpServerConfigurableObject ipServerConfigurable
			    && (ipServerConfigurable.BusinessObject.IsIpDeviceWithoutCameras != ipDeviceUnit.IsIpDeviceWithoutCameras
			        || !ipDeviceUnit.IsIpServer && !ipDeviceUnit.IsIpDeviceWithoutCameras)
			    || configurableObject is TextEventSourceConfigurableObject && !ipDeviceUnit.IsTextEventSource
			    || configurableObject is ICameraConfigurableObject && (ipDeviceUnit.IsIpServer || ipDeviceUnit.IsIpDeviceWithoutCameras || ipDeviceUnit.IsTextEventSource))
			{
				// Camera-type children are left out of the set carried over to the rebuilt object.
				var deviceContent = configurableObject.Children.Where(c => c.Type != DisplayableObjectType.Camera);
				parentConfigurableObject.RemoveChild(updater, configurableObject);
				addIpDevice(updater, ipDeviceUnit, parentConfigurableObject, deviceContent);
			}
			// Update
			else
			{
				// Same kind as before: the object is updated with a descriptor of the shape that
				// kind expects, so a text event source gets a TextEventSourceTypeDescriptor and a
				// camera gets a CameraTypeDescriptor.
				if (ipDeviceUnit.IsTextEventSource)
				{
					var textEventSource = new TextEventSourceTypeDescriptor(ipDeviceUnit);
					configurableObject.Update(textEventSource);
				}
				else if (ipDeviceUnit.IsIpServer || ipDeviceUnit.IsIpDeviceWithoutCameras)
				{
					configurableObject.Update(ipDeviceUnit);
				}
				else
				{
					var camera = new CameraTypeDescriptor(ipDeviceUnit);
					configurableObject.Update(camera);
				}
			}
		}

		private void addAcfaConfigurableObject(ISourceUpdater<IConfigurableObject, Guid> updater, IUnitTypeDescriptor childUnit,
			IConfigurableObject parent)
		{
			var acfaConfiguration = _deviceConfigurableObjectFactory.CreateAcfaConfigurableObject(childUnit.As<IAcfaUnitTypeDescriptor>());
			parent.AddChild(updater, acfaConfiguration);
		}

		private void addHostSpeakerConfigurableObject(ISourceUpdater<IConfigurableObject, Guid> updater, IUnitTypeDescriptor childUnit,
			IConfigurableObject parent)
		{
			var hostSpeakerConfiguration = _deviceConfigurableObjectFactory.CreateHostSpeakerConfigurableObject(childUnit);
			parent.AddChild(updater, hostSpeakerConfiguration);
		}

		private void addDeviceConfigurableObject(ISourceUpdater<IConfigurableObject, Guid> updater, IUnitTypeDescriptor childUnit,
			IConfigurableObject parent)
		{
			var deviceConfiguration = _deviceConfigurableObjectFactory.CreateDeviceConfigurableObject(childUnit);
			parent.AddChild(updater, deviceConfiguration);
		}

		#endregion

		#region Device child

		private void addOrUpdateIpDeviceChildComponent(ISourceUpdater<IConfigurableObject, Guid> updater,
			Change<IUnitTypeDescriptor, string> change, IConfigurableObject ipDeviceObject)
		{
			var child = change.Current;

			// Video channels get their own camera child only under IP servers; for any other
			// parent the change is ignored.
			if (child.Type == UnitType.VideoChannel)
			{
				// parent can be null when object type of Camera, Microphone or Speaker
				if (child.Parent.Value is not IIpDeviceUnitTypeDescriptor ipDeviceUnitTypeDescriptor || !ipDeviceUnitTypeDescriptor.IsIpServer)
					return;
				
				var videoUnitTypeDescriptor = (IVideoSourceUnitTypeDescriptor)child;
				// Builds the camera descriptor from both the channel and its IP server, then
				// updates an existing child with the same Uid or adds a new one.
				var camera = new CameraTypeDescriptor(videoUnitTypeDescriptor, ipDeviceUnitTypeDescriptor);
				var cameraObject = ipDeviceObject.GetItemByUid(videoUnitTypeDescriptor.Uid);
				if (cameraObject == null)
					ipDeviceObject.AddChild(updater, new CameraConfigurableObject(camera, true));
				else
					cameraObject.Update(camera);
			}
			else
			{
				// Considers only objects for this Uid that are direct children of this device.
				var deviceObject =
					ipDeviceObject.GetItemCollectionByUid(child.Uid).FirstOrDefault(item => item.Parent == ipDeviceObject);

				if (deviceObject == null)
				{
					var deviceConfigurableObject = _deviceConfigurableObjectFactory.CreateDeviceConfigurableObject(child);
					// The factory can return null, and in that case nothing is added.
					if (deviceConfigurableObject != null)
						ipDeviceObject.AddChild(updater, deviceConfigurableObject);
				}
				else if (deviceObject.BusinessObject is IUnitTypeDescriptor unitTypeDescriptor)
				{
					var uniqueKey = unitTypeDescriptor.UniqueKey;
					// An existing object is updated only when both parts of its UniqueKey equal
					// the incoming unit's; otherwise the change is ignored.
					if (uniqueKey.Item1 == child.UniqueKey.Item1 && uniqueKey.Item2 == child.UniqueKey.Item2)
						deviceObject.Update(child);
				}
			}
		}
		
		#endregion

		#region IO child

		private void addOrUpdateIoDeviceChildComponent(ISourceUpdater<IConfigurableObject, Guid> updater,
			IUnitTypeDescriptor childUnit, IConfigurableObject ioDeviceObject)
		{
			// Looks up by Uid under the IO device; a missing object is created through the
			// factory, which may return null, and an existing one is updated.
			var configurableObject = ioDeviceObject.GetItemByUid(childUnit.Uid);
			if (configurableObject == null)
			{
				var deviceConfigurableObject = _deviceConfigurableObjectFactory.CreateDeviceConfigurableObject(childUnit);
				if (deviceConfigurableObject != null)
					ioDeviceObject.AddChild(updater, deviceConfigurableObject);
			}
			else
			{
				configurableObject.Update(childUnit);
			}
		}

		#endregion

		/// <summary>
		/// Creates the placeholder group that updateUnattachedHostsAsync fills with homeless nodes.
		/// It is found later by its displayable type, not by Uid.
		/// </summary>
		private void addUnattachedHostGroup(ISourceUpdater<IConfigurableObject,Guid> updater, IConfigurableObject domainConfigurableObject)
		{
			var unattachedHostsObject = new BaseConfigurableObject<object>(
				new object(),
				string.Empty,
				displayName: StringResources.DeviceConfiguration_UnattachedHostGroup_Title,
				displayableObjectType: DisplayableObjectType.UnattachedHostGroup
			);
			domainConfigurableObject.AddChild(updater, unattachedHostsObject);
		}

		/// <summary>
		/// Allows a drag only if every item's parent is a camera that belongs to an IP server in
		/// this root's domain. An empty selection passes, because All is true for no items.
		/// </summary>
		public bool IsDragAvailable(IEnumerable<IDisplayableObject> draggingItems)
		{ 
			return draggingItems.Cast<IConfigurableObject>()
				.All(item => item.Parent is CameraConfigurableObject camera
				             && camera.BelongsToIpServer
				             && camera.BusinessObject.Domain == _root.DomainName);
		}

		/// <summary>
		/// A drop also requires the hover target to be an IP-server camera in the same domain. When
		/// event args are given, their effect is set to Move or None to match the result.
		/// </summary>
		public bool IsDropAvailable(IEnumerable<IDisplayableObject> draggingItems, IDisplayableObject hoveringItem, DragEventArgs eventArgs)
		{
			if (!IsDragAvailable(draggingItems))
				return false;

			var hoveringCamera = hoveringItem as CameraConfigurableObject;
			if (hoveringCamera is not { BelongsToIpServer: true } || hoveringCamera.BusinessObject.Domain != _root.DomainName)
				return false;

			var dropAvailable = draggingItems.Cast<IConfigurableObject>().Select(item => item.Parent).All(item =>
				item.Parent is CameraConfigurableObject camera && Equals(camera.Parent, hoveringCamera.Parent));

			if (eventArgs != null)
				eventArgs.Effect = dropAvailable ? DragDropEffects.Move : DragDropEffects.None;

			return dropAvailable;
		}

		/// <summary>
		/// Clears the copy/paste state on each dragged item, then expands and selects the drop
		/// target; the items themselves are not moved here.
		/// </summary>
		public void ItemsDropped(IEnumerable<IDisplayableObject> draggedObjects, IDisplayableObject hoverObject)
		{
			draggedObjects.ForEach(o=>o.CopyPasteState = DragDropEffects.None);
			hoverObject.IsExpanded = true;
			hoverObject.IsSelected = true;
		}
	}
}
