/*
 * Shows a camera's settings in a sorted property grid, with folder-browser attributes tied to the
 * camera's host. It can append three optional groups of properties (panomorph, video buffer and
 * alternative camera for view), each refilled on every rebuild. Resetting the equipment or the
 * defaults sets a reset flag from the modified state. HasChanges folds that flag into the editing
 * status, and every rebuild of the property collection clears it. Create must be used, since the
 * constructor builds no descriptors.
 */
using System.Collections.Generic;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using global::System;
    using global::System.ComponentModel;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.System.Configuration.Controllers.Archives.Descriptors.Panomorph;
    using DRAREREX.System.Configuration.Controllers.Archives.Descriptors.VideoBuffer;
    using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
    using DRAREREX.System.Configuration.Controllers.Devices.Descriptors.Orderers;

    using Drarerex.Ngp.BusinessLayer.Configuration;

    using garvito.ngp.BusinessLayer;

    public class HostableTypeDescriptor : SortedSettingsTypeDescriptor, IHostableTypeDescriptor
    {
        private readonly ICamera _camera;
        /// <summary>
        /// Set by either reset method and cleared at the start of each rebuild of the property
        /// collection.
        /// </summary>
        private bool _isReset;
        public PanomorphProperties PanomorphProperties { get; private set; }

        public VideoBufferProperties VideoBufferProperties { get; private set; }

        public AlternativeCameraForViewProperties AlternativeCameraForViewProperties { get; private set; }

        /// <summary>
        /// camera must not be null, since camera.Host is read before the body runs. The three
        /// property groups are optional here; ResetToDefault skips any group that is null.
        /// </summary>
        protected HostableTypeDescriptor(
            ISettings settingsObject,
            ICamera camera,
            PanomorphProperties panomorphProperties = null,
            VideoBufferProperties videoBufferProperties = null,
            AlternativeCameraForViewProperties alternativeCameraViewProperties = null)
            : base(
                settingsObject,
                new HostableSettingOrderer(),
                new FolderBrowserAttributeCreator(camera.Host))
        {
            _camera = camera;
            PanomorphProperties = panomorphProperties;
            VideoBufferProperties = videoBufferProperties;
            AlternativeCameraForViewProperties = alternativeCameraViewProperties;
        }

        public static HostableTypeDescriptor Create(ISettings settingsObject, ICamera camera, PanomorphProperties panomorphProperties = null, VideoBufferProperties videoBufferProperties = null, AlternativeCameraForViewProperties alternativeCameraViewProperties = null)
        {
            var instance = new HostableTypeDescriptor(settingsObject, camera, panomorphProperties, videoBufferProperties, alternativeCameraViewProperties);
            instance.InitializePropertyDescriptors();
            return instance;
        }

        #region IHostableTypeDescriptor

        public IHost Host
        {
            get
            {
                return _camera.Host;
            }
        }

        public void ResetEquipment()
        {
            try
            {
                Log.Debug("[CameraConfigurableObject]: Reset camera equipment settings {0}", _camera.Name);
                // A generic IP device has its topology updated; any other device has its equipment
                // reset.
                if (_camera.IpDevice.IsGeneric)
                {
                    _camera.IpDevice.UpdateGenericTopology();
                }
                else
                {
                    _camera.IpDevice.ResetEquipment();
                }

                // The flag is combined with OR, so a reset never clears a flag that an earlier
                // reset set.
                _isReset |= SettingsObject.IsModified;
                UpdateEditingStatus();
            }
            catch (Exception ex)
            {
                // A failure is registered with Guard, and UpdateEditingStatus is skipped in that
                // case.
                Guard.RegisterException(ex, "[CameraConfigurableObject] Unable to reset equipment configuration.");
            }
        }

        #endregion

        public void ResetToDefault()
        {
            // The try covers only the settings reset. The property groups are still reset, and the
            // status still updated, when it fails.
            try
            {
                if (SettingsObject.HasDefault)
                {
                    Log.Debug("[CameraConfigurableObject]: Reset camera settings {0}", _camera.Name);
                    SettingsObject.ResetToDefault();
                }
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[CameraConfigurableObject] Unable to reset configuration.");
            }

            // A non-short-circuit OR, so every group that is present runs its own ResetToDefault,
            // even after an earlier term is already true. The inner && skips groups that are null.
            _isReset |= (VideoBufferProperties != null && VideoBufferProperties.ResetToDefault()) |
                        (PanomorphProperties != null && PanomorphProperties.ResetToDefault()) |
                        (AlternativeCameraForViewProperties != null && AlternativeCameraForViewProperties.ResetToDefault()) |
                        SettingsObject.IsModified;

            UpdateEditingStatus();
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            // Rebuilding clears the reset flag before the properties are gathered.
            _isReset = false;
            var properties = base.GetObjectPropertiesCollection();
            // Each group is refilled before its properties are copied. They are appended after the
            // base properties in this order: panomorph, video buffer, alternative camera.
            if (PanomorphProperties != null)
            {
                PanomorphProperties.RefillProperties();
                foreach (var property in PanomorphProperties.Properties)
                {
                    properties.Add(property);
                }
            }

            if (VideoBufferProperties != null)
            {
                VideoBufferProperties.RefillProperties();
                foreach (var property in VideoBufferProperties.Properties)
                {
                    properties.Add(property);
                }
            }

            if (AlternativeCameraForViewProperties != null)
            {
                AlternativeCameraForViewProperties.RefillProperties();
                foreach (var property in AlternativeCameraForViewProperties.Properties)
                {
                    properties.Add(property);
                }
            }

            return properties;
        }

        protected override EditingStatus HasChanges()
        {
            // Combines the reset flag with the base class's own change status.
            return EditingStatus.GetModifiedStatus(_isReset) | base.HasChanges();
        }

        protected override bool AcceptProperty(KeyValuePair<string, ISettingsProperty> pair)
        {
            // Besides the base rule, settings whose key contains "Stream" are left out of this
            // grid.
            return base.AcceptProperty(pair) && !pair.Key.Contains("Stream") && !pair.Key.Contains("Streaming");
        }
    }
}
