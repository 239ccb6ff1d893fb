/*
 * Builds the controller that the detectors dialog uses for each kind of selected object. The root
 * configurable object, the dialog and the business layer provider are supplied once and reused for
 * every controller it creates. Only the host-info and global-tracker controllers also receive the
 * provider. SelectedObjectControllerManager picks one Create method based on the selected object's
 * type. Types without a dedicated controller get a plain GridSupportedController on the dialog's
 * grid control.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController;

namespace DRAREREX.System.Configuration.Controllers.Detectors.SelectedObjectController
{
    public class SelectedObjectControllerFactory
    {
        private readonly IRootConfigurableObject _rootConfigurableObject;
        private readonly IDetectorsConfigurationDialog _view;
        private readonly IBusinessLayerProvider _businessLayerProvider;

        internal SelectedObjectControllerFactory(IRootConfigurableObject rootConfigurableObject,
            IDetectorsConfigurationDialog view, IBusinessLayerProvider businessLayerProvider)
        {
            // Nulls are rejected once here, so the create methods pass these fields on without
            // further checks.
            _rootConfigurableObject = Guard.ArgumentNotNull(rootConfigurableObject, nameof(rootConfigurableObject));
            _view = Guard.ArgumentNotNull(view, nameof(view));
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, nameof(businessLayerProvider));
        }

        internal ISelectedObjectController CreateHostInfoController(IDisplayableObject selectedDisplayableObject)
        {
            // HostInfoController casts the selection to a node and uses the dialog's host control,
            // so this method suits only node objects.
            return new HostInfoController(_rootConfigurableObject, _view, selectedDisplayableObject,
                _businessLayerProvider);
        }

        internal ISelectedObjectController CreateRealtimeRecognizerExternalController(IDisplayableObject selectedDisplayableObject)
        {
            return new RealtimeRecognizerExternalController(_rootConfigurableObject, _view, selectedDisplayableObject);
        }

        internal ISelectedObjectController CreateGlobalTrackerController(IDisplayableObject selectedDisplayableObject)
        {
            return new GlobalTrackerController(_rootConfigurableObject, _view, selectedDisplayableObject, _businessLayerProvider);
        }

        internal ISelectedObjectController CreateDefaultController(IDisplayableObject selectedDisplayableObject)
        {
            return createDefaultController(selectedDisplayableObject);
        }

        /// <summary>
        /// Fallback for unrecognised types: a plain grid controller on the view's grid control.
        /// </summary>
        private ISelectedObjectController createDefaultController(IDisplayableObject selectedDisplayableObject)
        {
            return new GridSupportedController(_rootConfigurableObject, _view, selectedDisplayableObject,
                _view.GridControl);
        }
    }
}
