/*
 * Connects a device activation wizard view to its model. Showing the view or requesting a search
 * both suspend the view's actions and ask the model to update. The model's DataChanged event
 * resumes them and reloads the view with the current IP device info. Activation requests pass the
 * selected devices to the model's Create.
 */
using System.Linq;
namespace DRAREREX.Application.Common.DeviceActivateWizard
{
    using global::System;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.BusinessLayer.Contracts.DeviceActivateWizardModel;

    public class DeviceActivateWizardController
    {
        private readonly IDeviceActivateWizardView _view;

        private readonly IDeviceActivateWizardModel _model;

        public DeviceActivateWizardController(IDeviceActivateWizardView view, IDeviceActivateWizardModel model)
        {
            _view = Guard.ArgumentNotNull(view, "view");
            _model = Guard.ArgumentNotNull(model, "model");

            _view.SearchRequested += this.view_SearchRequested;
            _view.ActivateIpDevicesRequested += this.view_ActivateIpDevicesRequested;
            _view.Shown += this.view_Shown;

            _model.DataChanged += this.model_DataChanged;
        }

        private void view_Shown(object sender, EventArgs eventArgs)
        {
            this.updateModel();
        }

        private void updateModel()
        {
            // Actions are suspended here and resumed only in model_DataChanged, so they stay
            // suspended until the model reports new data.
            _view.SuspendActions(true);

            _model.Update();
        }

        private void view_ActivateIpDevicesRequested(object sender, DRAREREX.Framework.Utility.DataEventArgs<global::System.Collections.Generic.IEnumerable<IIpDeviceInfo>> e)
        {
            // Null or empty selections never reach the model.
            if (e.Data == null || e.Data.Count() == 0)
            {
                return;
            }

            _model.Create(e.Data);
        }

        private void view_SearchRequested(object sender, EventArgs e)
        {
            this.updateModel();
        }

        private void model_DataChanged(object sender, EventArgs e)
        {
            _view.SuspendActions(false);

            _view.Initialize(_model.GetIpDeviceInfo());
        }
    }
}
