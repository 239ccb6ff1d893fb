/*
 * Lets a camera-to-archive binding be edited through a descriptor that is created on first use,
 * then writes the edits back to the archive, the camera and the camera zone's rules. Each property
 * edit goes through OnObjectPropertyChanged, which checks the frame rate and time zone and marks
 * errors on the wrapped property descriptors before the base handler runs. On apply,
 * ProcessApplyChanges acts only if the descriptor reports changes. applyChanges then reads the
 * chosen writing mode and either clears the camera's archive rules and unlinks it, or links it,
 * fills and saves the archive binding, and for time-zone mode adds a WriteArchive rule to the
 * zone's automatic rules. Several getters read the binding itself until the descriptor exists, and
 * read the descriptor after that.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.System.Configuration.Controllers.Archives.Descriptors;
using DRAREREX.BusinessLayer.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Global;
using static garvito.ngp.BusinessLayer.RuleAction;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.Framework.BaseUtils;
using LocalizableResources = DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
    public class CameraToArchiveBindingConfigurableObject : BaseConfigurableObject<CameraToArchiveBinding>
    {
        public CameraToArchiveBinding CameraToArchiveBinding { get; private set; }

        /// <summary>
        /// Name that CreateDescriptorBy maps to the binding descriptor; any other name gets the
        /// streaming-settings descriptor instead.
        /// </summary>
        public const string LINKED_CAMERA_PROPERTIES_NAME = "cameraToArchiveBindingTypeDescriptor";

        /// <summary>
        /// Backing field that stays null until the property below first reads it; DefaultArchive
        /// and GetCameraToArchiveWritingMode test it so they can answer without creating the
        /// descriptor.
        /// </summary>
        private CameraToArchiveBindingTypeDescriptor _cameraToArchiveBindingTypeDescriptor;
        
        #region Constructors

        public CameraToArchiveBindingConfigurableObject(CameraToArchiveBinding cameraToArchiveBinding, string displayId, string cameraName)
            : base(cameraToArchiveBinding, displayId, cameraName, DisplayableObjectType.ArchiveBinding)
        {
            CameraToArchiveBinding = Guard.ArgumentNotNull(cameraToArchiveBinding, "cameraToArchiveBinding");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Creates the descriptor on first read and returns the same instance afterwards, so every
        /// edit, check and apply step works on one set of values.
        /// </summary>
        private CameraToArchiveBindingTypeDescriptor cameraToArchiveBindingTypeDescriptor
        {
            get
            {
                if(_cameraToArchiveBindingTypeDescriptor == null)
                {
                    _cameraToArchiveBindingTypeDescriptor = new CameraToArchiveBindingTypeDescriptor(CameraToArchiveBinding);
                }
                return _cameraToArchiveBindingTypeDescriptor;
            }
        }

        public bool DefaultArchive
        {
            get
            {
                // With no descriptor yet, no edit can exist, so the answer comes from comparing
                // the camera's default archive with this binding's archive.
                if(_cameraToArchiveBindingTypeDescriptor == null)
                {
                    return CameraToArchiveBinding.Camera.DefaultArchive == CameraToArchiveBinding.Archive;
                }
                return cameraToArchiveBindingTypeDescriptor.DefaultArchive;
            } 
            set
            {
                // Setting the value always creates the descriptor, so every later read goes
                // through it.
                cameraToArchiveBindingTypeDescriptor.DefaultArchive = value;
            }
        }
        #endregion

        #region Public Methods

        protected override IBaseObjectDescriptor CreateDescriptorBy(string name)
        {
            if (name == LINKED_CAMERA_PROPERTIES_NAME)
            {
                return cameraToArchiveBindingTypeDescriptor;
            }
            // Any other name gets a read-only descriptor over the camera's registration streaming
            // settings, or null when the camera has none.
            if (CameraToArchiveBinding.Camera.RegistrationStreamingSettings != null)
            {
                return SettingsTypeDescriptor.Create(CameraToArchiveBinding.Camera.RegistrationStreamingSettings, null, ReadOnlyAttribute.Yes, null);
            }
            return null;
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            try
            {
                // Reading the property creates the descriptor if needed; when nothing is modified,
                // neither the binding changes nor the base apply run.
                if (cameraToArchiveBindingTypeDescriptor.IsModified())
                {
                    Log.Debug("[CameraToArchiveBindingConfigurableObject]: Apply binding changes");

                    // Binding, link and rule changes are written before the base apply step.
                    applyChanges();
                    await base.ProcessApplyChanges(progressTracker);
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to Guard.RegisterException and not rethrown here; a
                // failure inside applyChanges also skips the base apply.
                Guard.RegisterException(ex, "[CameraToArchiveBindingConfigurableObject]: Business layer threw an exception.");
            }
        }
        public CameraToArchiveWritingMode GetCameraToArchiveWritingMode()
        {
            // Same pattern as DefaultArchive: the stored mode is used until a descriptor exists,
            // then the edited "Mode" value.
            if (_cameraToArchiveBindingTypeDescriptor == null)
            {
                return CameraToArchiveBinding.WritingMode;
            }
            return  cameraToArchiveBindingTypeDescriptor.GetPropertyValueByName<CameraToArchiveWritingMode>("Mode");
        }

        public Timezone GetTimeZone()
        {
            Timezone timezone = null;

            try
            {
                timezone = cameraToArchiveBindingTypeDescriptor.GetPropertyValueByName<Timezone>("TimeZone");
            }
            catch (InvalidCastException ex)
            {
                // A value that cannot be cast to Timezone is logged and treated as no time zone,
                // which validate_TimeZone reports as not chosen.
                Log.Warn(ex, "[CameraToArchiveBindingConfigurableObject]: An error occurs while getting time zone");
            }

            return timezone;
        }

        public void RefreshMainDescriptor()
        {
            cameraToArchiveBindingTypeDescriptor.RefillObjectProperties();
        }

        #endregion

        #region Private Methods

        private void applyChanges()
        {
            // A binding that started in time-zone mode has its old archive rules cleared first, so
            // switching to another mode does not leave those rules on the camera.
            if (CameraToArchiveBinding.InitialWritingMode == CameraToArchiveWritingMode.InsideOfTimeZone)
                CameraToArchiveBinding.Camera.RemoveArchiveRules(CameraToArchiveBinding.Archive);

            var writingMode = GetCameraToArchiveWritingMode();

            // None means stop writing: the camera's rules for this archive are cleared and the
            // camera is unlinked if it is linked.
            if (writingMode == CameraToArchiveWritingMode.None)
            {
                CameraToArchiveBinding.Camera.RemoveArchiveRules(CameraToArchiveBinding.Archive);
                removeCameraIfLinked();
            }
            else
            {
                var frameRate = getFrameRate(writingMode);
                // Every listed non-None mode gets a value; null can only come from the default
                // branch after Guard.ThrowValueNotSupported, and then nothing is linked or saved.
                if (frameRate.HasValue)
                {
                    linkCameraToArchiveIfNeeded();
                    updateArchiveBinding(frameRate,writingMode);
                }
            }
        }

        /// <summary>
        /// Returns the custom "FrameRate" only when CustomFPS is set, otherwise 0; None yields
        /// null and unknown modes go to Guard.
        /// </summary>
        private uint? getFrameRate(CameraToArchiveWritingMode mode)
        {
            switch (mode)
            {
                case CameraToArchiveWritingMode.None:
                    break;
                case CameraToArchiveWritingMode.Full:
                case CameraToArchiveWritingMode.OnDemand:
                case CameraToArchiveWritingMode.InsideOfTimeZone:
                        // For example, Full with CustomFPS off yields 0, and 0 still counts as a
                        // value, so fillBindingOptions writes MaximumFramerate = 0.
                        return (uint?) (IsCustomFpsMode
                                            ? cameraToArchiveBindingTypeDescriptor.GetPropertyValueByName<uint>(
                                                "FrameRate")
                                            : 0);
                default:
                    Guard.ThrowValueNotSupported(mode, "mode");
                    break;
            }
            return null;
        }

        /// <summary>
        /// Reading this goes through the lazy property, so it creates the descriptor if needed and
        /// returns its "CustomFPS" flag.
        /// </summary>
        public bool IsCustomFpsMode
        {
            get
            {
                bool result=false;
                if (cameraToArchiveBindingTypeDescriptor != null)
                {
                    result = cameraToArchiveBindingTypeDescriptor.GetPropertyValueByName<bool>("CustomFPS");
                }
                return result;
            }
        }

        private void removeCameraIfLinked()
        {
            // The link check uses CameraAdapter, while the removal is given the camera itself.
            if (CameraToArchiveBinding.Archive.IsLinkedTo(CameraToArchiveBinding.CameraAdapter))
            {
                Log.Debug("[CameraToArchiveBindingConfigurableObject]: Remove linked camera '{0}' from archive '{1}'", CameraToArchiveBinding.Camera.Name, CameraToArchiveBinding.Archive.Name);
                CameraToArchiveBinding.Archive.RemoveCamera(CameraToArchiveBinding.Camera);
            }
        }

        private void linkCameraToArchiveIfNeeded()
        {
            // The camera is added only when it is not already linked, so repeated applies do not
            // add it twice.
            if (!CameraToArchiveBinding.Archive.IsLinkedTo(CameraToArchiveBinding.CameraAdapter))
            {
                Log.Debug("[CameraToArchiveBindingConfigurableObject]: Add camera '{0}' to archive '{1}'", CameraToArchiveBinding.Camera.Name, CameraToArchiveBinding.Archive.Name);
                CameraToArchiveBinding.Archive.AddCamera(CameraToArchiveBinding.Camera);
            }
        }

        private void updateArchiveBinding(uint? frameRate, CameraToArchiveWritingMode mode)
        {
            // The binding options are filled and saved first; the time-zone rules are then updated
            // with the same buffering time the binding received.
            var binding = CameraToArchiveBinding.GetArchiveBinding();

            fillBindingOptions(binding,frameRate);

            binding.Save();

            processTimeZoneMode(mode, getBufferingTime());
        }

        private void fillBindingOptions(IArchiveBinding binding, uint? frameRate)
        {
            if (binding == null)
                return;

            // The mode is read again from the descriptor instead of being passed in, so it matches
            // what applyChanges read.
            var writingMode = GetCameraToArchiveWritingMode();

            // Permanent writing is on only for Full; OnDemand and InsideOfTimeZone leave it off.
            binding.PermanentWrite = writingMode == CameraToArchiveWritingMode.Full;

            uint bufferingTime = getBufferingTime();
            // Buffering time is assigned only when it differs from the binding's current value.
            if (bufferingTime != binding.BufferingTime)
                binding.BufferingTime = bufferingTime;

            if (frameRate.HasValue)
                binding.MaximumFramerate = frameRate.Value;
        }

        private uint getBufferingTime()
        {
            // The value is treated as seconds by createTimeZoneRule; for example, 10 becomes a
            // 10-second PostRecord.
            return cameraToArchiveBindingTypeDescriptor.GetPropertyValueByName<uint>("BufferingTime");
        }

        private void processTimeZoneMode(CameraToArchiveWritingMode writingMode, uint bufferingTime)
        {
            if (writingMode == CameraToArchiveWritingMode.InsideOfTimeZone)
            {
                var timeZone = GetTimeZone();
                // With no time zone chosen, the zone rules are left as they are; validate_TimeZone
                // flags this case in the editor.
                if (timeZone != null)
                {
                    // The camera's rules for this archive are cleared before the new rule is
                    // added, so repeated applies start from a cleared state.
                    CameraToArchiveBinding.Camera.RemoveArchiveRules(CameraToArchiveBinding.Archive);

                    var rule = createTimeZoneRule(CameraToArchiveBinding.Camera, bufferingTime);
                    IList<object> actions;
                    if (CameraToArchiveBinding.Camera.Zone.AutoRules.ContainsKey(timeZone))
                    {
                        // The existing actions are copied into a new list with the rule appended,
                        // and the entry is replaced with a new DetectorAutoRules; the other
                        // actions for that time zone are kept.
                        actions = new List<object>(CameraToArchiveBinding.Camera.Zone.AutoRules[timeZone].Actions);
                        actions.Add(rule);

                        var da = new DetectorAutoRules {Actions = actions};
                        CameraToArchiveBinding.Camera.Zone.AutoRules.Remove(timeZone);
                        CameraToArchiveBinding.Camera.Zone.AutoRules[timeZone] = da;
                    }
                    else
                    {
                        // A time zone with no entry yet gets one whose only action is the new
                        // rule.
                        var da = new DetectorAutoRules {Actions = new object[] {rule}};
                        CameraToArchiveBinding.Camera.Zone.AutoRules.Add(timeZone, da);
                    }
                }
            }
        }

        private WriteArchive createTimeZoneRule(ICamera cam, uint bufferingTime)
        {
            // The rule writes this camera to this binding's archive and keeps recording for
            // bufferingTime seconds after it ends.
            var rule = new WriteArchive
                           {
                               Camera = cam,
                               Archive = CameraToArchiveBinding.Archive,
                               PostRecord = TimeSpan.FromSeconds(bufferingTime)
                           };

            return rule;
        }

        protected override void OnObjectPropertyChanged(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
        {
            // Validation runs before the base handler, so error marks are already set when the
            // base reacts to the change.
            validate(e);

            base.OnObjectPropertyChanged(descriptor, e);
        }

        #endregion

        #region Validations
        private void validate(ObjectPropertyChangedEventArgs objectPropertyChangedEventArgs)
        {
            // Changes that arrive while the object is not loaded or is being removed are not
            // validated.
            if (CurrentState == ConfigurableObjectState.NotLoaded || CurrentState == ConfigurableObjectState.Removing)
                return;

            PropertyDescriptorWrapper propertyDescriptor = objectPropertyChangedEventArgs.PropertyDescriptor;
            string propertyName = propertyDescriptor.WrappedProperty.Name;

            // Only FrameRate, TimeZone and Mode are checked; a Mode change re-checks TimeZone
            // because whether a time zone is required depends on the mode.
            if (propertyName == "FrameRate")
                validate_FrameRate();
            else if (propertyName == "TimeZone" || propertyName == "Mode")
                validate_TimeZone();
        }

        private void validate_FrameRate()
        {
            // The frame rate is checked only when CustomFPS is on; otherwise its error mark is
            // left unchanged.
            if (cameraToArchiveBindingTypeDescriptor.GetPropertyValueByName<bool>("CustomFPS"))
            {
                var propertyDescriptor = cameraToArchiveBindingTypeDescriptor
                    .GetProperties()
                    .Cast<PropertyDescriptorWrapper>()
                    .FirstOrDefault(prop => prop.WrappedProperty.Name == "FrameRate");

                if (propertyDescriptor != null)
                {
                    uint frameRateValue = cameraToArchiveBindingTypeDescriptor.GetPropertyValueByName<uint>("FrameRate");

                    // The accepted range is 1 to GetMaxFps inclusive; with a maximum of 25, both 0
                    // and 26 are errors and 25 clears the error. The camera must be an INblCamera
                    // for the cast to succeed.
                    if (frameRateValue == 0 || frameRateValue > ((INblCamera)CameraToArchiveBinding.Camera).GetMaxFps())
                    {
                        propertyDescriptor.SetError(LocalizableResources.StringResources.ArchiveConfigurationDialog_FrameRateMustBeInRangeFormat(((INblCamera)CameraToArchiveBinding.Camera).GetMaxFps()), frameRateValue);
                    }
                    else
                    {
                        propertyDescriptor.ResetError();
                    }
                }
            }
        }

        private void validate_TimeZone()
        {
            var propertyDescriptor = cameraToArchiveBindingTypeDescriptor
                .GetProperties()
                .Cast<PropertyDescriptorWrapper>()
                .FirstOrDefault(prop => prop.WrappedProperty.Name == "TimeZone");

            if(propertyDescriptor != null)
            {
                var mode = GetCameraToArchiveWritingMode();
                // The error is set only for time-zone mode with no time zone; any other
                // combination clears it.
                if (mode == CameraToArchiveWritingMode.InsideOfTimeZone && GetTimeZone() == null)
                {
                    propertyDescriptor.SetError(LocalizableResources.StringResources.ArchiveConfigurationDialog_TimeZoneShouldBeChosen, "");
                }
                else
                {
                    propertyDescriptor.ResetError();
                }
            }
        }

        #endregion
    }
}
