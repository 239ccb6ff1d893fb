/*
 * Keeps at most one running controller, tied to the object currently selected in the detectors
 * dialog. Select ignores a selection equal to the current one. Otherwise it gets a controller for
 * the object's type from the factory, disposes the previous controller, and starts the new one
 * unless the object is null or an already-disposed ICancelable. Reset disposes the active
 * controller and forgets the selection.
 */
using System.Reactive.Disposables;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Contracts.Devices;

namespace DRAREREX.System.Configuration.Controllers.Detectors.SelectedObjectController
{
    public class SelectedObjectControllerManager
    {
        private readonly SelectedObjectControllerFactory _selectedObjectControllerFactory;
        private ISelectedObjectController _controller;
        private IDisplayableObject _currentObject;
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<SelectedObjectControllerManager>();

        public SelectedObjectControllerManager(SelectedObjectControllerFactory selectedObjectControllerFactory)
        {
            _selectedObjectControllerFactory =
                Guard.ArgumentNotNull(selectedObjectControllerFactory, nameof(selectedObjectControllerFactory));
        }

        public ISelectedObjectController SelectedObjectController => _controller;

        public void Select(IDisplayableObject selectedDisplayableObject)
        {
            // Selecting an equal object again keeps the running controller instead of rebuilding
            // and reloading it.
            if (_currentObject != null && _currentObject.Equals(selectedDisplayableObject))
            {
                return;
            }

            // The new controller is created before Reset, so if the factory throws, the previous
            // controller stays active.
            var controller = getController(selectedDisplayableObject);

            Reset();

            _currentObject = selectedDisplayableObject;

            // For an already-disposed object, the new controller is neither started nor kept.
            // _currentObject still records the object, so selecting it again returns early at the
            // equality check.
            if (_currentObject is null || controller is null || _currentObject is ICancelable { IsDisposed: true }) return;

            controller.Start();
            // Assigned only after Start returns, so if Start throws, no controller is kept.
            _controller = controller;
        }

        public void Reset()
        {
            // The selection is cleared only when a controller exists. A remembered object without
            // a controller, such as a disposed one, stays remembered.
            if (_controller != null)
            {
                _controller.Dispose();
                _currentObject = null;
                _controller = null;
            }
        }

        private ISelectedObjectController getController(IDisplayableObject selectedDisplayableObject)
        {
            // Common maps to the host-info controller. Unknown types are logged at debug level and
            // get the default grid controller.
            switch (selectedDisplayableObject.Type)
            {
                case DisplayableObjectType.Common:
                    return _selectedObjectControllerFactory.CreateHostInfoController(selectedDisplayableObject);

                case DisplayableObjectType.RealtimeRecognizerExternal:
                    return _selectedObjectControllerFactory.CreateRealtimeRecognizerExternalController(selectedDisplayableObject);

                case DisplayableObjectType.GlobalTracker:
                    return _selectedObjectControllerFactory.CreateGlobalTrackerController(selectedDisplayableObject);

                default:
                    Log.Debug($"Unknown object type. Selected object = '{selectedDisplayableObject}'");
                    return _selectedObjectControllerFactory.CreateDefaultController(selectedDisplayableObject);
            }
        }
    }
}
