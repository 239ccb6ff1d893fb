/*
 * Drives the device configuration dialog for a selected Acfa object: the constructor casts the
 * selected object, and Start hides the stream settings check box and re-applies command
 * availability whenever the object's IsEditAllowed flag changes. ProcessDeviceSelection branches
 * on the dialog's show mode. In Normal mode it toggles the remove and reset commands, and in
 * Embedded mode it sets the group commands from the type of the object's parent.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    using global::System;
    using global::System.Reactive.Linq;

    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using ConfigurationDialogShowMode = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.ConfigurationDialogShowMode;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;

    using DynamicData.Binding;

    public class AcfaController : GridSupportedController
    {
        readonly AcfaConfigurableObject _configurableObject;

        public AcfaController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject, IGridControl control)
            : base(rootConfigurableObject, view, selectedObject, control)
        {
            // The direct cast throws InvalidCastException if the base resolved a different
            // configurable object type for the selection.
            _configurableObject = (AcfaConfigurableObject)SelectedConfigurableObject;
        }

        public override void Start()
        {
            base.Start();

            SetStreamSettingsCheckBoxVisible(false);

            // Each IsEditAllowed change re-runs ProcessDeviceSelection through ObserveOnMain, and
            // the subscription is kept in Cleanup.
            this.Cleanup.Add(
                _configurableObject.WhenPropertyChanged(c => c.IsEditAllowed)
                    .ObserveOnMain()
                    .Subscribe(_ => ProcessDeviceSelection()));
        }

        /// <summary>
        /// Casts base.View so the dialog-specific members below can be called without repeating the
        /// cast.
        /// </summary>
        protected IDeviceConfigurationDialog View
        {
            get { return (IDeviceConfigurationDialog)base.View; }
        }

        protected override void ProcessDeviceSelection()
        {
            // A show mode other than Normal or Embedded leaves the view unchanged.
            switch (View.ShowMode)
            {
                case ConfigurationDialogShowMode.Normal:
                {
                    // Remove and reset share the same flag, so a read-only object disables both.
                    bool isEditAllowed = _configurableObject.IsEditAllowed;
                    View.SetObjectRemoveEnabled(isEditAllowed);
                    View.SetObjectResetEnabled(isEditAllowed);
                }
                    break;

                case ConfigurationDialogShowMode.Embedded:
                {
                    // Parent must be non-null here. A Unit parent enables add, cut, paste and
                    // copy, while any other parent type leaves only copy enabled.
                    bool parentIsUnitType = SelectedConfigurableObject.Parent.Type == DisplayableObjectType.Unit;
                    var updateCommandsAvailabilityParameter = new CommandAvailabilityParameterObject
                    {
                        IsAddGroupButtonEnabled = parentIsUnitType,
                        IsCopyGroupButtonEnabled = true,
                        IsCutGroupButtonEnabled = parentIsUnitType,
                        IsPastGroupButtonEnabled = parentIsUnitType,
                    };
                    View.UpdateCommandAvailability(updateCommandsAvailabilityParameter);
                }
                    break;

            }
        }
    }
}
