/*
 * Keeps a tree of configurable objects under a root object in step with change sets streamed from
 * the root container's configuration service. The constructor subscribes once, and each change set
 * is handled in turn by doUpdatesAsync. A set that contains a domain unit creates or refreshes the
 * single domain object under the root. Any other set is matched to its nearest ancestor already in
 * the domain subtree and sent, by that ancestor's displayable type, to a handler that adds,
 * updates or removes nodes, IP devices, cameras, detectors or ray sensors inside one
 * UpdateChildren batch. The shared _domainObject field is written by the domain step and read by
 * every later lookup, and disposal ends the subscription and detaches the domain object from the
 * root.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Detectors.Descriptors;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using CameraConfigurableObject = DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.CameraConfigurableObject;
using SensorConfigurableObject = DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.SensorConfigurableObject;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
    /// <summary>
    /// Owns one subscription and one domain subtree, and must be disposed to release both.
    /// </summary>
    internal class DomainDetectorTreeBuilder : IDisposable
    {
        private readonly IRootContainer _root;
        /// <summary>
        /// Null until a change set with a domain unit arrives; until then every other change set
        /// finds no ancestor and is dropped, because the lookup goes through _domainObject?.
        /// </summary>
        private IConfigurableObject _domainObject;
        private readonly IConfigurableObject _rootConfigurableObject;
        /// <summary>
        /// Holds the service subscription and the detach action, so a single Dispose call ends
        /// both.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        public DomainDetectorTreeBuilder(IRootContainer root, IConfigurableObject rootConfigurableObject)
        {
            this._root = root;
            this._rootConfigurableObject = rootConfigurableObject;

            // Each change set becomes a deferred FromAsync observable, and Concat subscribes to
            // the next one only after the previous task completes. Change sets are therefore
            // applied strictly one at a time and in arrival order, so a child change is never
            // applied before the domain or parent change that came before it.
            _cleanup.Add(root.ConfigurationService.Connect()
                            .Select(changes => Observable.FromAsync(() => doUpdatesAsync(changes)))
                            .Concat()
                            .Subscribe());

            // Runs on disposal: if a domain object was ever attached, it is taken off the root and
            // the field is cleared, so a second run of this action does nothing.
            _cleanup.Add(Disposable.Create(() =>
            {
                if(_domainObject == null)
                    return;

                _rootConfigurableObject.RemoveChild(_domainObject, true);
                _domainObject = null;
            }));
        }

        /// <summary>
        /// Passes through the configuration service's own progress flag; the builder adds no state
        /// of its own.
        /// </summary>
        public IObservable<bool> InProgress { get { return _root.ConfigurationService.InProgress; } }
        public void Dispose()
        {
            _cleanup.Dispose();
        }

        #region Private methods
        /// <summary>
        /// Handles one change set: the domain step either takes the whole set, or the set's parent
        /// chain is climbed to find where in the tree the changes belong.
        /// </summary>
        private async Task doUpdatesAsync(IUnitsChangeSet updates)
        {
            //Пытаемся обработать изменения домена
            if(await addOrUpdateDomainAsync(updates))
                return;

            //Отрабатываем все остальные изменения
            var currentParentUnit = Optional<IUnitTypeDescriptor>.Create(updates.Parent);
            // Climbs from the set's parent unit toward the top until a unit is found whose Uid
            // already has an object in the domain subtree. For example, if the parent is a video
            // channel with no object yet but its IP device has one, the first pass finds nothing,
            // the second pass finds the device object, and the loop stops.
            IConfigurableObject correctParentDomainObject = null;
            while (currentParentUnit.HasValue && correctParentDomainObject == null)
            {
                correctParentDomainObject = _domainObject?.GetItemByUid(currentParentUnit.Value.Uid);
                currentParentUnit = currentParentUnit.Value.Parent;
            }

            // No ancestor of the changed units is shown in the tree, so the set is ignored.
            if (correctParentDomainObject == null)
                return;

            // Object types not listed here fall through and the set is ignored.
            switch (correctParentDomainObject.Type)
            {
                case DisplayableObjectType.Domain:
                    processNodesChanges(correctParentDomainObject, updates);
                    break;
                
                case DisplayableObjectType.Branch:
                    // The as cast hands null to the handler when the branch object does not
                    // implement INodeConfigurableObject.
                    processNodeChildrenChanges(correctParentDomainObject as INodeConfigurableObject, updates);
                    break;

                case DisplayableObjectType.IpDevice:
                case DisplayableObjectType.StandardCamera:
                    // Both handlers run on the same set for device objects: the first takes
                    // detector units, the second takes ray units into a sensor group.
                    processIpDeviceChildrenChanges(correctParentDomainObject, updates);
                    processIoDeviceChildrenChanges(correctParentDomainObject, updates);
                    break;
                
                case DisplayableObjectType.Detector:
                    processDetectorChildrenChanges(correctParentDomainObject, updates);
                    break;
            }
        }

        /// <summary>
        /// Returns true whenever the set holds a domain unit, which makes doUpdatesAsync skip every
        /// other change in that same set; only the first domain change is used.
        /// </summary>
        private async Task<bool> addOrUpdateDomainAsync(IUnitsChangeSet changes)
        {
            var domainUnit = changes
                .FirstOrDefault(change => change.Current.Type == UnitType.Domain)
                .Current as IDomainUnitTypeDescriptor;

            if (domainUnit == null)
                return false;

            // The lookup and the add or update run inside one UpdateChildren batch on the root
            // object.
            await CallHelper.AsyncInvoke(() => _rootConfigurableObject.UpdateChildren(updater =>
            {
                // Looking up by Uid first means a repeated domain change refreshes the existing
                // object instead of adding a second one under the root.
                _domainObject = _rootConfigurableObject.GetItemByUid(domainUnit.Uid);
                if (_domainObject == null)
                {
                    // A new domain object is marked to load its own children.
                    _domainObject = new DomainConfigurableObject(domainUnit) { ShouldLoadChildren = true };
                    _rootConfigurableObject.AddChild(updater, _domainObject);
                }
                else _domainObject.Update(domainUnit);
            }));

            return true;
        }

        /// <summary>
        /// Applies changes directly under the domain object. No unit type filter is applied here:
        /// every Add or Update in the set is handed to addOrUpdateNode, and change reasons other
        /// than Add, Update and Remove are ignored.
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
                            var unitToRemove = change.Current;
                            var nodeObjectToRemove = domainObject.GetItemByUid(unitToRemove.Uid);
                            if(nodeObjectToRemove != null)
                                domainObject.RemoveChild(updater, nodeObjectToRemove);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Handles changes under a branch node in two ways: when the parent is an IP server, its
        /// video channels are shown as cameras straight under the node; otherwise IP device units
        /// under the node are added, updated or removed.
        /// </summary>
        private void processNodeChildrenChanges(INodeConfigurableObject nodeObject, IUnitsChangeSet changes)
        {
            var parentUnit = changes.Parent;
            //Если эти изменения отностяться к серверу-видеоисточнику
            if (parentUnit is IIpDeviceUnitTypeDescriptor ipDeviceUnit && ipDeviceUnit.IsIpServer)
            {
                // Only video channel changes are considered; the rest of the set is not used in
                // this case.
                var videoSources = changes.Where(unit => unit.Current.Type == UnitType.VideoChannel);
                nodeObject.UpdateChildren(updater =>
                {
                    foreach (var change in videoSources)
                    {
                        switch (change.Reason)
                        {
                            case ChangeReason.Add:
                            case ChangeReason.Update:
                                // The continue moves on to the next change, so a video channel
                                // whose descriptor is not an IVideoSourceUnitTypeDescriptor is
                                // skipped.
                                if (!(change.Current is IVideoSourceUnitTypeDescriptor videoSource)) continue;

                                addOrUpdateCamera(updater, videoSource, ipDeviceUnit, nodeObject);
                                break;

                            case ChangeReason.Remove:
                                var sourceUnitToRemove = change.Current;
                                var childToRemove = nodeObject.GetItemByUid(sourceUnitToRemove.Uid);
                                if (childToRemove != null)
                                    nodeObject.RemoveChild(updater, childToRemove);
                                break;
                        }
                    }
                });
                // The IP server case ends here, so its set is never also read as IP device
                // changes.
                return;
            }

            //Если присоединились Ip-устройства
            var ipDevices = changes.Where(unit => unit.Current.Type == UnitType.DeviceIpint).ToList();
            // Returns before opening a batch when the set holds no IP device units.
            if (ipDevices.Count <= 0)
                return;

            nodeObject.UpdateChildren(updater =>
            {
                foreach (var change in ipDevices)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            // The as cast hands null to addOrUpdateIpDevice when the descriptor is
                            // not an IIpDeviceUnitTypeDescriptor.
                            addOrUpdateIpDevice(updater, change.Current as IIpDeviceUnitTypeDescriptor, nodeObject);
                            break;

                        case ChangeReason.Remove:
                            var ipDeviceUnitToRemove = change.Current;
                            var ipDeviceToRemove = nodeObject.GetItemByUid(ipDeviceUnitToRemove.Uid);
                            if (ipDeviceToRemove != null)
                                nodeObject.RemoveChild(updater, ipDeviceToRemove);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Adds a detector object under the parent, or refreshes the one already there with the
        /// same Uid.
        /// </summary>
        private void addOrUpdateDetector(ISourceUpdater<IConfigurableObject, Guid> updater, IDetectorUnitTypeDescriptor detectorUnit, IConfigurableObject parent)
        {
            var detectorObject = parent.GetItemByUid(detectorUnit.Uid);
            if (detectorObject == null)
            {
                var newDetector = new DetectorConfigurableObject(detectorUnit);
                parent.AddChild(updater, newDetector);
                // The new detector loads its children only when the parent is selected or
                // expanded, so detectors under a collapsed, unselected parent leave that load for
                // later.
                newDetector.ShouldLoadChildren = parent.IsSelected || parent.IsExpanded;
            }
            else
                detectorObject.Update(detectorUnit);
        }

        /// <summary>
        /// Removals are matched for all five listed unit types, while additions and updates pass
        /// only when the descriptor is a detector descriptor.
        /// </summary>
        private void processIpDeviceChildrenChanges(IConfigurableObject ipDeviceObject, IUnitsChangeSet changes)
        {
            var filteredChanges = changes
                .Where(ch => ch.Current.Type.In(UnitType.IoDevice, 
                    UnitType.VideoChannel,
                    UnitType.AvDetector,
                    UnitType.AppDataDetector,
                    UnitType.Detector)).ToList();

            if (filteredChanges.Count == 0)
                return;

            ipDeviceObject.UpdateChildren(updater =>
            {
                foreach (var change in filteredChanges)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            // The continue skips Add or Update changes for IO devices, video
                            // channels or any unit that is not an IDetectorUnitTypeDescriptor.
                            if (!(change.Current is IDetectorUnitTypeDescriptor detectorUnit)) continue;

                            addOrUpdateDetector(updater, detectorUnit, ipDeviceObject);
                            break;

                        case ChangeReason.Remove:
                            var detectorUnitToRemove = change.Current;
                            var detectorObjectToRemove = ipDeviceObject.GetItemByUid(detectorUnitToRemove.Uid);
                            if (detectorObjectToRemove != null)
                                ipDeviceObject.RemoveChild(updater, detectorObjectToRemove);

                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Handles nested detectors: only detector-type units under a detector object are added,
        /// updated or removed.
        /// </summary>
        private void processDetectorChildrenChanges(IConfigurableObject parentDetector, IUnitsChangeSet changes)
        {
            var childrenChanges = changes.
                Where(ch => ch.Current.Type.In(UnitType.AvDetector, UnitType.AppDataDetector, UnitType.Detector))
                .ToList();

            if(childrenChanges.Count == 0)
                return;

            parentDetector.UpdateChildren(updater =>
            {
                foreach (var change in childrenChanges)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            // The as cast passes null for a descriptor that is not an
                            // IDetectorUnitTypeDescriptor.
                            addOrUpdateDetector(updater, change.Current as IDetectorUnitTypeDescriptor, parentDetector);
                            break;

                        case ChangeReason.Remove:
                            var detectorUnitToRemove = change.Current;
                            var detectorObjectToRemove = parentDetector.GetItemByUid(detectorUnitToRemove.Uid);
                            if (detectorObjectToRemove != null)
                                parentDetector.RemoveChild(updater, detectorObjectToRemove);

                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Places ray units under a single sensor group child of the device object, which is
        /// created on demand and removed again once it is empty.
        /// </summary>
        private void processIoDeviceChildrenChanges(IConfigurableObject parentObject, IUnitsChangeSet changes)
        {
            var rayChanges = changes.Where(ch => ch.Current.Type == UnitType.Ray).ToList();
            if(rayChanges.Count <= 0)
                return;

            // Reuses the first sensor group child if there is one, so a device keeps at most one
            // group made by this method.
            var sensorGroup = parentObject.GetItemCollectionBy(DisplayableObjectType.SensorGroup)
                .FirstOrDefault();
            if (sensorGroup == null)
            {
                // The group wraps a plain new object, an empty string and the localized sensor
                // group caption, and it is added outside any updater batch.
                sensorGroup = new BaseConfigurableObject<object>(new object(), string.Empty, Framework.UI.LocalizableResources.StringResources.DetectorsConfigurationDialog_SensorGroupNodeDisplayText,
                    DisplayableObjectType.SensorGroup);
                parentObject.AddChild(sensorGroup);
            }

            sensorGroup.UpdateChildren(updater =>
            {
                foreach (var change in rayChanges)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            addOrUpdateRayComponent(updater, change.Current, sensorGroup);
                            break;

                        case ChangeReason.Remove:
                            var detectorUnitToRemove = change.Current;
                            var detectorObjectToRemove = sensorGroup.GetItemByUid(detectorUnitToRemove.Uid);
                            if (detectorObjectToRemove != null)
                                sensorGroup.RemoveChild(updater, detectorObjectToRemove);

                            break;
                    }
                }
            });

            // Checked after the batch. For example, a set that removes the device's only ray
            // leaves the group with zero children, and the group is then detached from the device.
            if(sensorGroup.ChildrenCount == 0)
                parentObject.RemoveChild(sensorGroup);
        }

        /// <summary>
        /// Adds or refreshes a node under the domain. The explicit cast requires the descriptor of
        /// a new node to implement INodeUnitTypeDescriptor.
        /// </summary>
        private void addOrUpdateNode(ISourceUpdater<IConfigurableObject, Guid> updater, Change<IUnitTypeDescriptor, string> change, IConfigurableObject domainObject)
        {
            var unitDescriptor = change.Current;

            // The as cast treats an existing item of another class like a missing one, so a new
            // node object is added.
            var nodeObject = domainObject.GetItemByUid(unitDescriptor.Uid) as NodeConfigurableObject;
            if (nodeObject == null)
            {
                nodeObject = new NodeConfigurableObject((INodeUnitTypeDescriptor) unitDescriptor)
                {ShouldLoadChildren = true};
                domainObject.AddChild(updater, nodeObject);
            }
            else
            {
                nodeObject.Update(unitDescriptor);
                // A node whose unit is no longer active loses all of its child objects, while the
                // node itself stays in the tree.
                if (unitDescriptor.Status != EUnitStatus.UnitStatusActive)
                    nodeObject.RemoveAllChildren();
            }
                
        }

        /// <summary>
        /// The camera descriptor pairs the video source with its owning IP device, both when the
        /// camera is created and when it is updated.
        /// </summary>
        private void addOrUpdateCamera(ISourceUpdater<IConfigurableObject, Guid> updater, IVideoSourceUnitTypeDescriptor videoSource, IIpDeviceUnitTypeDescriptor ipDeviceUnit, IConfigurableObject nodeConfigurableObject)
        {
            var cameraConfigurableObject = nodeConfigurableObject.GetItemByUid(videoSource.Uid);
            if (cameraConfigurableObject == null)
            {
                var newCameraObject = new CameraConfigurableObject(new CameraTypeDescriptor(videoSource, ipDeviceUnit)) { ShouldLoadChildren = true };
                nodeConfigurableObject.AddChild(updater, newCameraObject);
            }
            else
            {
                var cameraDescriptor = new CameraTypeDescriptor(videoSource, ipDeviceUnit);
                cameraConfigurableObject.Update(cameraDescriptor);
            }
        }

        private void addOrUpdateIpDevice(ISourceUpdater<IConfigurableObject, Guid> updater, 
            IIpDeviceUnitTypeDescriptor ipDeviceUnit,
            IConfigurableObject nodeConfigurableObject)
        {
            // Text event sources never get an object in the tree.
            if (ipDeviceUnit.IsTextEventSource)
                return;

            var existingItem = nodeConfigurableObject.GetItemByUid(ipDeviceUnit.Uid);
            if (existingItem == null)
            {
                IConfigurableObject newConfigurableObject = null;

                // Devices without cameras become plain IP device objects, and simple cameras
                // become camera objects.
                if (ipDeviceUnit.IsIpDeviceWithoutCameras)
                {
                    newConfigurableObject = createIpServerConfigurableObject(ipDeviceUnit);
                }
                else if (ipDeviceUnit.IsSimpleCamera)
                {
                    newConfigurableObject = createCameraConfigurableObject(ipDeviceUnit);
                }
                else if(ipDeviceUnit.IsIpServer)
                    ipDeviceUnit.ShouldLoadChildren = true;

                if (newConfigurableObject != null)
                    nodeConfigurableObject.AddChild(updater, newConfigurableObject);
            }
            else
            {
                // Existing items are refreshed only for simple cameras and devices without
                // cameras; other device kinds leave the item unchanged.
                if (ipDeviceUnit.IsSimpleCamera)
                {
                    var cameraDescriptor = new CameraTypeDescriptor(ipDeviceUnit);
                    existingItem.Update(cameraDescriptor);
                }
                else if (ipDeviceUnit.IsIpDeviceWithoutCameras)
                    existingItem.Update(ipDeviceUnit);
            }
        }

        /// <summary>
        /// Adds a sensor object for a ray unit to the group, or refreshes the one with the same
        /// Uid.
        /// </summary>
        private void addOrUpdateRayComponent(ISourceUpdater<IConfigurableObject, Guid> updater, IUnitTypeDescriptor componentTypeDescriptor, IConfigurableObject sensorGroup)
        {
            var existingSensor = sensorGroup.GetItemByUid(componentTypeDescriptor.Uid);
            if (existingSensor == null)
            {
                var newConfigurableObject = createSensorConfigurableObject(componentTypeDescriptor);
                if (newConfigurableObject != null)
                    sensorGroup.AddChild(updater, newConfigurableObject);
            }
            else
                existingSensor.Update(componentTypeDescriptor);
        }

        /// <summary>
        /// Wraps the device descriptor as an object of type IpDevice.
        /// </summary>
        private IConfigurableObject createIpServerConfigurableObject(IIpDeviceUnitTypeDescriptor ipDeviceUnit)
        {
            return new BaseUnitConfigurableObject<IIpDeviceUnitTypeDescriptor>(ipDeviceUnit, DisplayableObjectType.IpDevice);
        }

        /// <summary>
        /// Builds a camera from the IP device alone and marks it to load its children.
        /// </summary>
        private CameraConfigurableObject createCameraConfigurableObject(IIpDeviceUnitTypeDescriptor cameraUnit)
        {
            return new CameraConfigurableObject(new CameraTypeDescriptor(cameraUnit)) { ShouldLoadChildren = true };
        }

        /// <summary>
        /// Every unit type reaches the default branch and gets a SensorConfigurableObject, so the
        /// null check in addOrUpdateRayComponent never skips an add.
        /// </summary>
        private IConfigurableObject createSensorConfigurableObject(IUnitTypeDescriptor sensor)
        {
            switch (sensor.Type)
            {
                default:
                    return new SensorConfigurableObject(sensor);
            }
        }
        #endregion
    }
}
