/*
 * Keeps a tree of configurable objects in step with the change sets streamed by the root's
 * configuration service. Connect subscribes to that stream and runs each change set through
 * doUpdatesAsync one at a time, in arrival order. A set that contains a domain unit creates or
 * updates the single DomainObject under RootConfigurableObject. Any other set is routed by walking
 * up its parent descriptors to the nearest object already in the tree, then dispatching on that
 * object's type. Each handler applies adds, updates and removes inside one UpdateChildren batch
 * and looks children up by Uid, so a repeated add becomes an update instead of a duplicate.
 */
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Detectors;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Detectors.Descriptors;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using CameraConfigurableObject = DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.CameraConfigurableObject;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Configuration.Protocols;

namespace DRAREREX.System.Configuration.Controllers.Detectors; 


internal class DomainDevicesDetectorTreeBuilder : BaseDomainDetectorTreeBuilder {
    public DomainDevicesDetectorTreeBuilder(IRootContainer root, IConfigurableObject rootConfigurableObject, ISourceCache<IAutoRulesController, string> rules, bool suspended) : base(root, rootConfigurableObject, rules, suspended) {}

    public override void Connect() {
        // Observable.FromAsync starts doUpdatesAsync only when Concat subscribes to it. Concat
        // waits for each inner task to finish before starting the next, so two change sets are
        // never applied at the same time.
        Cleanup.Add(Root.ConfigurationService.Connect()
                        .Select(changes => Observable.FromAsync(() => doUpdatesAsync(changes)))
                        .Concat()
                        .Subscribe());
        base.Connect();
    }

    /// <summary>
    /// Applies one change set. The domain set must arrive first, because every later lookup goes
    /// through DomainObject.
    /// </summary>
    private async Task doUpdatesAsync(IUnitsChangeSet updates) {
        // addOrUpdateDomainAsync returns true whenever any change in the set is a Domain unit, so
        // no other change in such a set is routed below.
        if (await addOrUpdateDomainAsync(updates))
            // первым сообщением с сервера приходит домен, внутри которого все остальное.
            // если типом сообщения является IUnitTypeDescriptor равный UnitType.Domain - это данное обновление пропускается
            return;

        //  поэтому мы ищем уровень выше контейнера  
        var parentUnitType = Optional<IUnitTypeDescriptor>.Create(updates.Parent);

        // Walks upward from updates.Parent until a descriptor's Uid matches an object in the tree.
        // Example: Parent P has no object but P.Parent N does. The first pass misses P and moves
        // to N. The second pass finds N's object and the loop stops. While DomainObject is null,
        // every lookup yields null and the walk runs to the top.
        IConfigurableObject? containerConfigurableObject = null;
        while (parentUnitType.HasValue && containerConfigurableObject == null) {
            containerConfigurableObject = DomainObject?.GetItemByUid(parentUnitType.Value.Uid);
            parentUnitType                          = parentUnitType.Value.Parent;
        }

        // The set is dropped if Parent is null, no ancestor is in the tree yet, or DomainObject
        // has not been built.
        if (containerConfigurableObject == null)
            return;

        // обрабатываем обновления уровнем и выше
        switch (containerConfigurableObject.Type) {
            // An object of type Device is handled as the domain level, so its changes are treated
            // as nodes.
            case DisplayableObjectType.Device:
                //необходимо получить все узлы в домене
                processNodesChanges(containerConfigurableObject, updates);
                break;
            case DisplayableObjectType.Node:
                //необходимо получить все устройства для узла
                processNodeChildrenChanges((INodeConfigurableObject)containerConfigurableObject, updates);
                break;
            case DisplayableObjectType.IpServer:
                //необходимо получить все камеры сервера ipint
                processIpServerChildrenChanges(containerConfigurableObject, updates);
                break;
            // A Detector container passes the same change set to both the IP and the IO child
            // handlers.
            case DisplayableObjectType.Detector:
                ProcessIpDeviceChildrenChanges(containerConfigurableObject, updates);

                ProcessIoDeviceChildrenChanges(containerConfigurableObject, updates);
                break;
            case DisplayableObjectType.VideoTracker:
                ProcessDetectorChildrenChanges(containerConfigurableObject, updates);
                break;
            // Changes under a Camera or DigitalRouter object, and under any type not listed here,
            // are not applied.
            case DisplayableObjectType.Camera:
                break;
            case DisplayableObjectType.DigitalRouter:
                break;
        }
    }

    /// <summary>
    /// Only the first change whose current unit has type Domain is used. Its descriptor must also
    /// be an IDomainUnitTypeDescriptor, or the method returns false.
    /// </summary>
    private async Task<bool> addOrUpdateDomainAsync(IUnitsChangeSet changes) {
        var domainUnit = changes.FirstOrDefault(change => change.Current.Type == UnitType.Domain).Current as IDomainUnitTypeDescriptor;
        if (domainUnit == null)
            return false;
        // The batch runs through CallHelper.AsyncInvoke and is awaited, so true is returned only
        // after it completes. The first domain unit creates DomainObject, makes it visible unless
        // Suspended, and adds it to the root. Later domain units update the existing object in
        // place.
        await CallHelper.AsyncInvoke(() => RootConfigurableObject.UpdateChildren(updater => {
                                                                          if (DomainObject == null) {
                                                                              DomainObject                          = new DomainConfigurableObject(domainUnit!) { ShouldLoadChildren = true };
                                                                              DomainObject.IsVisible = !Suspended;
                                                                              RootConfigurableObject.AddChild(updater, DomainObject);
                                                                          } else
                                                                              DomainObject.Update(domainUnit);
                                                                      }));
        return true;
    }

    /// <summary>
    /// Add and Update share addOrUpdateNode. Remove deletes the child with the matching Uid if it
    /// exists. Any other change reason is ignored.
    /// </summary>
    private void processNodesChanges(IConfigurableObject domainObject,
                                     IUnitsChangeSet     changes) =>
        domainObject.UpdateChildren(updater => {
            foreach (var change in changes)
                switch (change.Reason) {
                    case ChangeReason.Add:
                    case ChangeReason.Update:
                        addOrUpdateNode(updater, change, domainObject);
                        break;
                    case ChangeReason.Remove:
                        var unit        = change.Current;
                        var nodeElement = domainObject.GetItemByUid(unit.Uid);
                        if (nodeElement != null)
                            domainObject.RemoveChild(updater, nodeElement, true);
                        break;
                }
        });

    private void processNodeChildrenChanges(INodeConfigurableObject nodeObject,
                                            IUnitsChangeSet         changes) {
        // Only IP devices, external realtime recognizers and global trackers that are not Stripped
        // pass the filter. ToList evaluates it once, before the batch starts.
        var filteredChanges = changes.Where(unit =>
               unit.Current.Type
                   .In(UnitType.DeviceIpint,
                       UnitType.RealtimeRecognizerExternal,
                       UnitType.GlobalTracker)
            && !unit.Current.Stripped)
            .ToList();

        // Removals also go through the filtered list, so a removed unit of any other type leaves
        // its object in place.
        nodeObject.UpdateChildren(updater => {
            foreach (var change in filteredChanges)
                switch (change.Reason) {
                    case ChangeReason.Add:
                    case ChangeReason.Update:
                        addOrUpdateNodeChildDevice(updater, change.Current, nodeObject);
                        break;
                    case ChangeReason.Remove:
                        var nodeElement = nodeObject.GetItemByUid(change.Current.Uid);
                        if (nodeElement != null)
                            nodeObject.RemoveChild(updater, nodeElement, true);
                        break;
                }
        });
    }

    /// <summary>
    /// The set's Parent must be an IP device descriptor, because each camera descriptor joins a
    /// video source with its device. Otherwise nothing happens.
    /// </summary>
    private void processIpServerChildrenChanges(IConfigurableObject ipDeviceObject,
                                                IUnitsChangeSet     changes) {
        IUnitTypeDescriptor? parentUnitType = changes.Parent;
        var                  ipDeviceUnit   = parentUnitType as IIpDeviceUnitTypeDescriptor;
        if (ipDeviceUnit == null)
            return;

        // Only VideoChannel changes count. When there are none, the UpdateChildren batch is
        // skipped entirely.
        var filteredChanges = changes.Where(ch => ch.Current.Type == UnitType.VideoChannel).ToList();
        if (filteredChanges.Count == 0)
            return;

        ipDeviceObject.UpdateChildren(updater => {
            foreach (var change in filteredChanges)
                switch (change.Reason) {
                    case ChangeReason.Add:
                    case ChangeReason.Update:
                        // continue moves on to the next change in the foreach, so a video channel
                        // that is not a video source descriptor is skipped.
                        if (change.Current is not IVideoSourceUnitTypeDescriptor descriptor)
                            continue;

                        addOrUpdateCamera(updater, descriptor, ipDeviceUnit, ipDeviceObject);
                        break;
                    case ChangeReason.Remove:
                        var cameraElement = ipDeviceObject.GetItemByUid(change.Current.Uid);
                        if (cameraElement != null)
                            ipDeviceObject.RemoveChild(updater, cameraElement, true);
                        break;
                }
        });
    }

    /// <summary>
    /// A new node is created when the lookup finds nothing, or finds something that is not a
    /// NodeConfigurableObject. The cast to INodeUnitTypeDescriptor throws if the unit is not a node
    /// descriptor. New nodes allow realtime recognizers and global trackers.
    /// </summary>
    private void addOrUpdateNode(ISourceUpdater<IConfigurableObject, Guid> updater,
                                 Change<IUnitTypeDescriptor, string>       change,
                                 IConfigurableObject                       domainObject) {
        var unit = change.Current;

        if (domainObject.GetItemByUid(unit.Uid) is not NodeConfigurableObject nodeObject) {
            nodeObject = new NodeConfigurableObject((INodeUnitTypeDescriptor)unit) { RealtimeRecognizerAllowed = true, GlobalTrackerAllowed = true, ShouldLoadChildren = true };
            domainObject.AddChild(updater, nodeObject);
        } else {
            nodeObject.Update(unit);
            // Clearing leaves the node empty; refilling it depends on later change sets for that
            // node.
            if (unit.Status != EUnitStatus.UnitStatusActive)
                // при обновлении состояния сервера все дочерние элементы не пересоздаются, а лишь удаляются
                nodeObject.RemoveAllChildren();
        }
    }

    /// <summary>
    /// Both paths wrap the video source together with its IP device in a new CameraTypeDescriptor.
    /// Adding builds a camera object from it, and updating passes it to the existing element.
    /// </summary>
    private void addOrUpdateCamera(ISourceUpdater<IConfigurableObject, Guid> updater,
                                   IVideoSourceUnitTypeDescriptor            videoSource,
                                   IIpDeviceUnitTypeDescriptor               ipDeviceUnit,
                                   IConfigurableObject                       parent) {
        var element = parent.GetItemByUid(videoSource.Uid);

        if (element == null) {
            var cameraConfigurableObject = new CameraConfigurableObject(new CameraTypeDescriptor(videoSource, ipDeviceUnit), true) { ShouldLoadChildren = true };
            parent.AddChild(updater, cameraConfigurableObject);
        } else {
            var updateContainer = new CameraTypeDescriptor(videoSource, ipDeviceUnit);
            element.Update(updateContainer);
        }
    }

    /// <summary>
    /// For a new child, DeviceIpint and IpServer units go to addOrUpdateIpDevice, while recognizers
    /// and global trackers go to their factories. Any other type is not added. For an existing
    /// child, only DeviceIpint is routed through addOrUpdateIpDevice, so it can choose the update
    /// shape. Every other existing child gets the raw unit.
    /// </summary>
    private void addOrUpdateNodeChildDevice(ISourceUpdater<IConfigurableObject, Guid> updater,
                                            IUnitTypeDescriptor                       childUnit,
                                            IConfigurableObject                       parentConfigurableObject) {
        IConfigurableObject? childObject = parentConfigurableObject.GetItemByUid(childUnit.Uid);
        if (childObject == null) {
            if (childUnit.Type.In(UnitType.DeviceIpint, UnitType.IpServer))
                addOrUpdateIpDevice(updater, (IIpDeviceUnitTypeDescriptor)childUnit, parentConfigurableObject);
            else if (childUnit.Type == UnitType.RealtimeRecognizerExternal)
                addRealtimeRecognizerExternalConfigurableObject(updater, childUnit, parentConfigurableObject);
            else if (childUnit.Type == UnitType.GlobalTracker)
                addGlobalTrackerConfigurableObject(updater, (IGlobalTrackerUnitTypeDescriptor)childUnit, parentConfigurableObject);
        } else {
            if (childUnit.Type == UnitType.DeviceIpint)
                addOrUpdateIpDevice(updater, (IIpDeviceUnitTypeDescriptor)childUnit, parentConfigurableObject);
            else
                childObject.Update(childUnit);
        }
    }

    /// <summary>
    /// Text event sources are never added or updated. On creation the checks run in order: a device
    /// without cameras, then a simple camera, then an IP server. The first match decides the
    /// object, and if none matches nothing is added. On update, a simple camera gets a
    /// CameraTypeDescriptor and a device without cameras gets the raw unit. Any other existing
    /// element is left unchanged.
    /// </summary>
    private void addOrUpdateIpDevice(ISourceUpdater<IConfigurableObject, Guid>     updater,
                                     IIpDeviceUnitTypeDescriptor                   ipDeviceUnit,
                                     IConfigurableObject                           nodeConfigurableObject) {
        if (ipDeviceUnit.IsTextEventSource) return;
        var element = nodeConfigurableObject.GetItemByUid(ipDeviceUnit.Uid);
        if (element == null) {
            IConfigurableObject? childObject = null;
            if (ipDeviceUnit.IsIpDeviceWithoutCameras)
                childObject = createIpServerConfigurableObject(ipDeviceUnit);
            else if (ipDeviceUnit.IsSimpleCamera)
                childObject = createCameraConfigurableObject(ipDeviceUnit);
            else if (ipDeviceUnit.IsIpServer)
                childObject = createIpServerConfigurableObject(ipDeviceUnit);

            if (childObject != null)
                nodeConfigurableObject.AddChild(updater, childObject);
        } else {
            if (ipDeviceUnit.IsSimpleCamera) {
                var updateContainer = new CameraTypeDescriptor(ipDeviceUnit);
                element.Update(updateContainer);
            } else if (ipDeviceUnit.IsIpDeviceWithoutCameras)
                element.Update(ipDeviceUnit);
        }
    }

    /// <summary>
    /// Adds without a lookup of its own, relying on addOrUpdateNodeChildDevice having found no
    /// child with this Uid.
    /// </summary>
    private void addRealtimeRecognizerExternalConfigurableObject(ISourceUpdater<IConfigurableObject, Guid> updater,
                                                                 IUnitTypeDescriptor                       childUnit,
                                                                 IConfigurableObject                       parent) =>
        parent.AddChild(updater, DeviceConfigurableObjectFactory.CreateRealtimeRecognizerExternalConfigurableObject(childUnit));

    /// <summary>
    /// Like the recognizer case, this always adds a new object, so the caller's lookup must have
    /// come back empty.
    /// </summary>
    private void addGlobalTrackerConfigurableObject(ISourceUpdater<IConfigurableObject, Guid> updater,
                                                    IGlobalTrackerUnitTypeDescriptor          childUnit,
                                                    IConfigurableObject                       parent) =>
        parent.AddChild(updater, DeviceConfigurableObjectFactory.CreateGlobalTrackerConfigurableObject(childUnit));

#region ConfigurableElement Creators

    /// <summary>
    /// IP servers and devices without cameras share one generic object tagged
    /// DisplayableObjectType.IpServer. doUpdatesAsync routes that type to
    /// processIpServerChildrenChanges, so their video channels are attached beneath it.
    /// </summary>
    private IConfigurableObject createIpServerConfigurableObject(IIpDeviceUnitTypeDescriptor ipDeviceUnit)
        => new BaseUnitConfigurableObject<IIpDeviceUnitTypeDescriptor>(ipDeviceUnit, DisplayableObjectType.IpServer);

    /// <summary>
    /// For a simple camera the IP device itself is the camera, so the descriptor is built from the
    /// device alone. ShouldLoadChildren is set, as for cameras created from video channels.
    /// </summary>
    private CameraConfigurableObject createCameraConfigurableObject(IIpDeviceUnitTypeDescriptor cameraUnit)
        => new(new CameraTypeDescriptor(cameraUnit), true) { ShouldLoadChildren = true };

#endregion
}
