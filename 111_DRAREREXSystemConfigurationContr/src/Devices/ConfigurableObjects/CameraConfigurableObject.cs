/*
 * Adapts a camera descriptor for the configuration panel, on top of the shared unit behaviour. It
 * tracks edit permission, group-membership changes and overlay text settings. The constructor
 * watches the camera in its domain's root collection, which supplies the camera type for the image
 * key and the access check for IsEditAllowed. It also subscribes to the overlay-settings
 * repository and to each new business object's membership changes. Overlay settings are read from
 * the repository on first descriptor creation, on cancel and on every repository change
 * notification, and are written back only during apply in the Active state. The _savingChanges
 * flag links apply and the repository handler so a save does not reload the settings being
 * written.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls;

using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using DRAREREX.Framework.UI.Utility;
using UnitType = DRAREREX.BusinessLayer.Contracts.Configurator.UnitType;
#endregion

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class CameraConfigurableObject : BaseUnitConfigurableObject<ICameraTypeDescriptor>, ICameraConfigurableObject
    {
        private readonly ICameraConfigurationRepository _cameraConfigurationRepository;
        private bool _isEditAllowed;
        private bool _savingChanges;
        /// <summary>
        /// Built on the first read of Value; its factory also subscribes the edit-permission check,
        /// so that first read starts both the camera watch and the permission updates.
        /// </summary>
        private readonly Lazy<IObservable<ICameraAdapter>> _cameraAdapter;
        /// <summary>
        /// Once set, this flag stays true until CancelChanges in the Active state or a completed
        /// apply clears it; HasChanges reads it.
        /// </summary>
        private bool _membershipChanged;
        private IDisposable _membershipSubscription;
        private string _cameraType;
        /// <summary>
        /// When true, descriptors handed to this object are disposed by it, both when Update
        /// replaces one and in Dispose.
        /// </summary>
        private readonly bool _ownsBusinessObject;

        public CameraConfigurableObject(ICameraTypeDescriptor cameraDescriptor, bool ownsBusinessObject = true)
            : base(cameraDescriptor, DisplayableObjectType.Camera)
        {
            _ownsBusinessObject = ownsBusinessObject;
            // The factory reads BusinessObject, so it can only run after the base constructor has
            // stored the descriptor.
            _cameraAdapter = 
                new Lazy<IObservable<ICameraAdapter>>(() => 
                {
                    var cameraAdapter = observeCameraAdapter();
                    Cleanup.Add(cameraAdapter.ObserveOnMain().Subscribe(updateEditAllowed));

                    return cameraAdapter;
                });

            // ReSharper disable once VirtualMemberCallInConstructor
            Cleanup.Add(_cameraAdapter.Value.Subscribe(c => { _cameraType = c.Camera.Type.ToString(); }));

            // The handler attached on the next line is detached again by the Disposable registered
            // in Cleanup below.
            _cameraConfigurationRepository = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<ICameraConfigurationRepository>();           
            _cameraConfigurationRepository.OverlayTextSettingsChanged += cameraConfigurationRepository_OnOverlayTextSettingsChanged;

            // ReSharper disable once VirtualMemberCallInConstructor
            Cleanup.Add(BusinessObjectUpdated.Subscribe(subscribeMembershipChanges));

            Cleanup.Add(Disposable.Create(() => {
                _cameraConfigurationRepository.OverlayTextSettingsChanged -= cameraConfigurationRepository_OnOverlayTextSettingsChanged;
            }));
        }

        private IObservable<ICameraAdapter> observeCameraAdapter()
        {
            // The camera is looked up by the descriptor's AccessPoint within the root for its
            // Domain; the returned observable is also what the Camera property exposes.
            var root = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(BusinessObject.Domain);
            var id = BusinessObject.AccessPoint;
            return root.DomainComponentCollections.WatchCamera(id);
        }

        private void subscribeMembershipChanges(ICameraTypeDescriptor bo)
        {
            // The subscription made for the previous descriptor is taken out of Cleanup before a
            // new one is made, so Cleanup holds at most one membership subscription.
            if (_membershipSubscription != null)
                Cleanup.Remove(_membershipSubscription);

            _membershipSubscription = bo.GroupMembership.MembershipChanged
                .Subscribe(change => {
                    // The compound OR keeps the flag once it is set. For example, a change into
                    // the parent group sets it true, and a later change into another group leaves
                    // it true. With no parent, or a parent that is not a group, the comparison is
                    // against null.
                    _membershipChanged |= change.Item.Current == Parent?.BusinessObject.As<GroupTypeDescriptor>()?.Uid;
                    UpdateEditingStatus();
                });

            Cleanup.Add(_membershipSubscription);
        }

        public IIpDeviceUnitTypeDescriptor IpDeviceUnit
        {
            get
            {
                return BusinessObject.IpDeviceUnit;
            }
        }

        public IVideoSourceUnitTypeDescriptor VideoSourceUnit
        {
            get
            {
                return BusinessObject.VideoSourceUnit;
            }
        }

        public IObservable<ICameraAdapter> Camera
        {
            get
            {
                return _cameraAdapter.Value;
            }
        }

        public ICameraStreamTypeDescriptor StreamDescriptor => BusinessObject.StreamDescriptor;

        public bool IsEditAllowed
        {
            get
            {
                // If the camera watch has not been created, a one-off async lookup starts without
                // being awaited; this read returns the current value, and the lookup's result
                // arrives later through the private setter.
                if (!_cameraAdapter.IsValueCreated)
                    updateEditAllowedAsync();

                return _isEditAllowed;
            }

            private set { SetAndRaise(ref _isEditAllowed, value); }
        }

        public bool IsPrivacyMaskActive { get; set; }

        public bool IsOverlayTextActive { get; set; }

        public bool HasMembershipChanges
        {
            get { return BusinessObject.GroupMembership.HasMembershipChanges; }
        }

        public override void Update(ICameraTypeDescriptor businessObject)
        {
            // The old descriptor is disposed only when this object owns it and a different
            // instance is coming in, so passing the same instance again keeps it alive.
            if (_ownsBusinessObject && BusinessObject != businessObject)
                (BusinessObject as IDisposable)?.Dispose();
            base.Update(businessObject);
        }

        public override void Dispose()
        {
            if (_ownsBusinessObject)
                BusinessObject.Dispose();
            base.Dispose();
        }

        public bool BelongsToIpServer => BusinessObject.IpDeviceUnit.IsIpServer;

        public IOverlayTextSettings OverlayTextSettings { get; private set; }

        public event EventHandler OverlayTextSettingsChanged;

        public override string ImageKeyPrefix
        {
            get { return _cameraType; }
        }

        protected override EditingStatus HasChanges()
        {
            // Bitwise OR merges the base editing status with the status derived from the
            // membership flag, so a membership-only edit still counts.
            return base.HasChanges() | EditingStatus.GetModifiedStatus(_membershipChanged);
        }

        public override void CancelChanges()
        {
            // Local rollback runs only for an Active object; in any other state only the base
            // cancel runs.
            if (CurrentState == ConfigurableObjectState.Active)
            {
                _membershipChanged = false;
                try
                {
                    // The list is materialized so both passes see the same masks: masks still
                    // being created are removed outright, while existing ones get their properties
                    // reset and any pending removal undone.
                    var videoSourceChildren = VideoSourceUnit.GetUnitsOfType(UnitType.PrivacyMask).ToList();
                    VideoSourceUnit.RemoveChildren(videoSourceChildren.Where(unit => unit.IsCreating));
                    videoSourceChildren.Where(unit => !unit.IsCreating)
                        .ForEach(unit => {
                            unit.ResetProperties();
                            unit.IsRemoving = false;
                        });
                    // Reloading from the repository discards local overlay edits and notifies
                    // listeners.
                    createOverlayTextSettings();
                }
                catch (Exception ex)
                {
                    // On failure the base cancel is skipped and _savingChanges is left as it was.
                    Log.Error(ex, "Unable to update configuration.");
                    return;
                }
            }

            base.CancelChanges();
            _savingChanges = false;
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            // While this flag is set, the repository handler ignores change notifications, so
            // settings written during this apply are not reloaded over the local copy; the finally
            // block clears it even when apply throws.
            _savingChanges = true;

            try
            {
                if (CurrentState == ConfigurableObjectState.Adding)
                {
                    // A camera being added gets no carried-over configuration: anything the
                    // repository holds for this access point and domain is removed first.
                    removeCameraRelatedConfigurations();
                }
                else if (CurrentState == ConfigurableObjectState.Active)
                {
                    var configurationRepositorySettings = _cameraConfigurationRepository.
                        GetOverlayTextSettings(BusinessObject.AccessPoint, BusinessObject.Domain);
                    // A write happens only when local settings were loaded and differ from the
                    // stored ones; null local settings mean nothing is written.
                    var isConfigurationChanged = OverlayTextSettings != null &&
                                                 !Equals(configurationRepositorySettings, OverlayTextSettings);
                    try
                    {

                        Log.Debug("Save camera settings " + BusinessObject.Uid);

                        if (isConfigurationChanged)
                        {
                            _cameraConfigurationRepository.SetOverlayTextSettings(BusinessObject.AccessPoint,
                                BusinessObject.Domain, OverlayTextSettings);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "Unable to save configuration.");
                        // Unlike the removal path, a failed write is rethrown, so Save and the
                        // children's apply are never reached.
                        throw;
                    }

                }

                // The descriptor is saved before the children apply; only when both succeed is the
                // membership flag cleared and the editing status refreshed.
                BusinessObject.Save();
                await ApplyChangesForChildren(progressTracker);

                _membershipChanged = false;
                UpdateEditingStatus();
            }
            finally
            {
                _savingChanges = false;
            }
        }

        private void removeCameraRelatedConfigurations()
        {
            try
            {
                // Errors are logged and swallowed, so the add still goes on to Save.
                _cameraConfigurationRepository.Remove(BusinessObject.AccessPoint, BusinessObject.Domain);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred in attempt to process settings for MQ queries");
            }
        }

        protected override IBaseObjectDescriptor CreateDescriptor()
        {
            // Settings are loaded here only on the first descriptor creation; later reloads come
            // from cancel or from repository notifications.
            if(OverlayTextSettings == null)
            {
                createOverlayTextSettings();
            }
            return BusinessObject;
        }

        private void OnOverlayTextSettingsChanged()
        {
            OverlayTextSettingsChanged.Call(this);
        }

        private void updateEditAllowed(ICameraAdapter camera)
        {
            // Editing is allowed only with full camera access; any lesser access level sets it
            // false.
            IsEditAllowed = SecurityPermissionChecker.CheckCameraAccess(camera, Norvivio.Bl.Security.ECameraAccess.CameraAccessFull);
        }

        private async Task updateEditAllowedAsync()
        {
            var root = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(BusinessObject.Domain);
            var id = BusinessObject.AccessPoint;

            var camera = await root.DomainComponentCollections.GetCameraAdapterAsync(id);
            updateEditAllowed(camera);
        }

        void cameraConfigurationRepository_OnOverlayTextSettingsChanged(object sender, DataEventArgs<string> e)
        {
            // Notifications that arrive while this object is applying changes are ignored.
            if(_savingChanges)
            {
                return;
            }
            createOverlayTextSettings();
        }

        private void createOverlayTextSettings()
        {
            // A fresh read replaces the whole settings object, and OverlayTextSettingsChanged is
            // raised afterwards.
            OverlayTextSettings = _cameraConfigurationRepository.
                GetOverlayTextSettings(BusinessObject.AccessPoint, BusinessObject.Domain);
            OnOverlayTextSettingsChanged();
        }
    }
}
