/*
 * Maintains one domain's branch of the detector configuration tree under a shared root object,
 * keeping it in step with unit change sets. Derived builders set DomainObject and feed incoming
 * changes to the three Process methods, which add, update or remove detector and sensor nodes
 * inside a single UpdateChildren batch per parent. Every created node subscribes to the shared
 * auto-rules cache under its access point, so rule controllers added later still reach it. Connect
 * registers teardown in Cleanup, and Suspend/Resume hide and restore the branch, reconnecting it
 * first if it was torn down.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Detectors;
using DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
    internal abstract class BaseDomainDetectorTreeBuilder : IDomainDetectorTreeBuilder
    {
        /// <summary>
        /// Shared tree root that DomainObject is attached to and detached from on teardown.
        /// </summary>
        protected readonly IConfigurableObject RootConfigurableObject;
        protected readonly DeviceConfigurableObjectFactory DeviceConfigurableObjectFactory;
        /// <summary>
        /// Auto-rule controllers keyed by source; the same cache is shared with every node this
        /// builder creates.
        /// </summary>
        private readonly ISourceCache<IAutoRulesController, string> _autoRules;
        protected readonly CompositeDisposable Cleanup = new CompositeDisposable();
        private bool _connected;
        /// <summary>
        /// Node that was selected when the builder was suspended, reselected on Resume.
        /// </summary>
        private IDisplayableObject _lastSelectedObject;
        protected BaseDomainDetectorTreeBuilder(IRootContainer root, IConfigurableObject rootConfigurableObject, ISourceCache<IAutoRulesController, string> rules, bool suspended)
        {
            Root = root;
            RootConfigurableObject = rootConfigurableObject;
            DeviceConfigurableObjectFactory = new DeviceConfigurableObjectFactory();
            Suspended = suspended;
            _autoRules = rules;
        }

        protected IRootContainer Root { get; }
        protected virtual IConfigurableObject DomainObject { get; set; }
        public bool Suspended { get; private set; }
        /// <summary>
        /// Only a true-to-false change runs OnDisconnected; repeated assignments of the same value
        /// do nothing.
        /// </summary>
        protected bool Connected
        {
            get { return _connected; }
            private set
            {
                if (_connected == value)
                {
                    return;
                }
                _connected = value;
                if (!_connected)
                {
                    OnDisconnected();
                }
            }
        }

        public void Suspend()
        {
            Suspended = true;
            if (DomainObject != null)
            {
                // Remembers the selection before hiding so that Resume can restore it; a branch
                // with no selected item stores null.
                _lastSelectedObject = DomainObject.GetAllItemCollection().FirstOrDefault(item => item.IsSelected);
                DomainObject.IsVisible = false;
            }
        }

        public void Resume()
        {
            Suspended = false;
            // A builder that was torn down is rebuilt through Connect instead of just being shown
            // again, and in that case no selection is restored.
            if (!Connected)
            {
                Connect();
                return;
            }
            if (DomainObject != null)
            {
                DomainObject.IsVisible = true;
                if (_lastSelectedObject != null)
                {
                    _lastSelectedObject.IsSelected = true;
                }
            }
        }

        public virtual void Connect()
        {
            // Teardown detaches DomainObject from the root, then sets Connected to false, which
            // runs OnDisconnected and clears DomainObject. If DomainObject is already null,
            // Connected keeps its value.
            Cleanup.Add(Disposable.Create(() =>
            {
                if (DomainObject == null)
                {
                    return;
                }
                RootConfigurableObject.RemoveChild(DomainObject, true);
                Connected = false;
            }));

            // Set after the teardown is registered; setting true never calls OnDisconnected.
            Connected = true;
        }

        public void Dispose()
        {
            Cleanup.Dispose();
        }

        protected virtual void OnDisconnected()
        {
            DomainObject = null;
        }

        private void addOrUpdateDetector(ISourceUpdater<IConfigurableObject, Guid> updater, IDetectorUnitTypeDescriptor detectorUnit, IConfigurableObject parent)
        {
            // A descriptor whose Uid is already a child of parent only refreshes that node, so
            // repeated Add changes do not create duplicates.
            var exists = parent.GetItemByUid(detectorUnit.Uid);
            if (exists == null)
            {
                // The scene-description lost-object node is chosen only when the type is
                // LostObject and the parent descriptor is a BaseObjectDescriptor that has
                // DetectUnattendedObjects; for example, a LostObject whose parent lacks that
                // property gets a plain DetectorConfigurableObject.
                var detectorConfigurableObject = detectorUnit.TypeName != DetectorTypes.LostObject ||
                                                 !(detectorUnit.Parent.Value is BaseObjectDescriptor parentDescriptor && parentDescriptor.HasProperty(PropertyName.DetectUnattendedObjects))
                                                     ? new DetectorConfigurableObject(detectorUnit)
                                                     : new SceneDescriptionLostObjectDetectorConfigurableObject(detectorUnit);

                parent.AddChild(updater, detectorConfigurableObject);

                // Children load at once only when the parent is already selected or expanded in
                // the tree.
                detectorConfigurableObject.ShouldLoadChildren = parent.IsSelected || parent.IsExpanded;

                watchAutoRules(detectorConfigurableObject, detectorUnit.AccessPoint);

                return;
            }
            exists.Update(detectorUnit);
        }

        private void addOrUpdateSensorConfigurableObject(ISourceUpdater<IConfigurableObject, Guid> updater, IUnitTypeDescriptor sensorUnit, IConfigurableObject sensorGroup)
        {
            var exists = sensorGroup.GetItemByUid(sensorUnit.Uid);
            if (exists == null)
            {
                var sensorConfigurableObject = new SensorConfigurableObject(sensorUnit);

                sensorGroup.AddChild(updater, sensorConfigurableObject);

                watchAutoRules(sensorConfigurableObject, sensorUnit.AccessPoint);

                return;
            }
            exists.Update(sensorUnit);
        }

        private void watchAutoRules<T>(BaseConfigurableObjectWithAutomaticRule<T> configurableObject, string source)
            where T : class, IUnitTypeDescriptor
        {
            // The node owns the subscription. Only Add and Update changes for this source are
            // passed on, so removing a controller from the cache leaves the last one assigned.
            configurableObject.AddDisposable(_autoRules.Watch(source)
                                                       .Where(change => change.Reason.In(ChangeReason.Add, ChangeReason.Update))
                                                       .Select(change => change.Current)
                                                       .Subscribe(rules => { configurableObject.AutoRulesController = rules; })
                );
        }

        protected void ProcessIoDeviceChildrenChanges(IConfigurableObject parentObject, IUnitsChangeSet changes)
        {
            // Only Ray units become sensors; other unit types in the change set are ignored here.
            var rayChanges = changes.Where(ch => ch.Current.Type == UnitType.Ray).ToList();
            if (rayChanges.Count == 0)
            {
                return;
            }

            // The sensor group is created on demand and reused on later calls.
            var sensorGroup = parentObject.GetItemCollectionBy(DisplayableObjectType.SensorGroup).FirstOrDefault();
            if (sensorGroup == null)
            {
                sensorGroup = new BaseConfigurableObject<object>(new object(), string.Empty, StringResources.DetectorsConfigurationDialog_SensorGroupNodeDisplayText, DisplayableObjectType.SensorGroup);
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
                            addOrUpdateSensorConfigurableObject(updater, change.Current, sensorGroup);
                            break;
                        case ChangeReason.Remove:
                            var existsSensor = sensorGroup.GetItemByUid(change.Current.Uid);
                            if (existsSensor != null)
                            {
                                sensorGroup.RemoveChild(updater, existsSensor);
                            }
                            break;
                    }
                }
            });
            // An empty group is removed after the batch, including a group that was created only
            // to handle Remove changes.
            if (sensorGroup.ChildrenCount == 0)
            {
                parentObject.RemoveChild(sensorGroup);
            }
        }

        protected void ProcessDetectorChildrenChanges(IConfigurableObject parentDetector, IUnitsChangeSet changes)
        {
            // Changes are filtered before the batch, so a set with no detector units never opens
            // UpdateChildren.
            var childrenChanges = changes.Where(ch => ch.Current.Type.In(UnitType.Detectors)).ToList();
            if (childrenChanges.Count == 0)
            {
                return;
            }

            parentDetector.UpdateChildren(updater =>
            {
                foreach (var change in childrenChanges)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            addOrUpdateDetector(updater, change.Current as IDetectorUnitTypeDescriptor, parentDetector);
                            break;
                        case ChangeReason.Remove:
                            var existsDetector = parentDetector.GetItemByUid(change.Current.Uid);
                            if (existsDetector != null)
                            {
                                parentDetector.RemoveChild(updater, existsDetector);
                            }
                            break;
                    }
                }
            });
        }

        protected void ProcessIpDeviceChildrenChanges(IConfigurableObject ipDeviceObject, IUnitsChangeSet changes)
        {
            // IoDevice and VideoChannel changes pass the filter so that their Remove changes can
            // delete nodes by Uid. Their Add and Update changes are skipped further down because
            // they are not detector descriptors.
            var filteredChanges = changes
                .Where(ch => ch.Current.Type.In(UnitType.IoDevice, UnitType.VideoChannel) ||
                             ch.Current.Type.In(UnitType.Detectors)).ToList();

            if (filteredChanges.Count == 0)
            {
                return;
            }

            ipDeviceObject.UpdateChildren(updater =>
            {
                foreach (var change in filteredChanges)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            var ioDetector = change.Current as IDetectorUnitTypeDescriptor;
                            if (ioDetector == null)
                            {
                                // Skips to the next change in the loop; it does not leave the
                                // switch.
                                continue;
                            }

                            addOrUpdateDetector(updater, ioDetector, ipDeviceObject);
                            break;
                        case ChangeReason.Remove:
                            var existsDetector = ipDeviceObject.GetItemByUid(change.Current.Uid);
                            if (existsDetector != null)
                            {
                                ipDeviceObject.RemoveChild(updater, existsDetector);
                            }
                            break;
                    }
                }
            });
        }
    }
}
