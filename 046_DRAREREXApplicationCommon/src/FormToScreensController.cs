using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.Common
{
    /// <summary>
    /// Controls the assotiation between form controller and its screenId. 
    /// Is used to remember during the user session and also gets\sets this values as well.
    /// </summary>
    public class FormToScreensController : IDisposable
    {
        #region Fields
        /// <summary>
        /// Guards against re-entry. Moving the second form raises its own
        /// LocationChanged/SizeChanged events, which call back into the switch logic while it is
        /// still running.
        /// </summary>
        private bool _formSwitchIsExecuting;
        /// <summary>
        /// Stores the last known screen id per controller. Comparing it with the form's current
        /// screen is how a move onto another screen is detected.
        /// </summary>
        private readonly IDictionary<IBaseFormController, string> _formControllersToScreenId;
        #endregion

        #region Events
        /// <summary>
        /// Event's raised when either form exchanges its place (screen) with another one or
        /// certain form is relocated on another screen, when client has changed monitors configuration.
        /// </summary>
        public event EventHandler MonitorConfigurationChanged;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="FormToScreensController"/> class.
        /// </summary>
        public FormToScreensController()
        {
            _formControllersToScreenId = new Dictionary<IBaseFormController, string>();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds the specified form controller and associates it with initial screen. 
        /// Also subscribes it to BoundsChanged event.
        /// </summary>
        /// <param name="formController">The form controller, that will be added.</param>
        public void Add(IBaseFormController formController)
        {
            // The indexer overwrites any previous entry. The stored screen becomes the form's
            // screen at the moment it is added.
            _formControllersToScreenId[formController] = formController.GetFormArrangement().ScreenId;
            subscribe(formController);
        }

        /// <summary>
        /// Removes the specified form controller along with association to screen.
        /// Also unsubscribes it from BoundsChanged.
        /// </summary>
        /// <param name="formController">The form controller, that will be removed.</param>
        public void Remove(IBaseFormController formController)
        {
            if (_formControllersToScreenId.ContainsKey(formController))
            {
                _formControllersToScreenId.Remove(formController);
                unsubscribe(formController);
            }
        }        

        /// <summary>
        /// Disposes this instance and removes all associations. Calls inner unsubscribe method as well.
        /// </summary>
        public void Dispose()
        {
            // Every form is unsubscribed before the map is cleared, so no handler keeps pointing
            // at this instance.
            foreach (var controllerToScreen in _formControllersToScreenId)
            {
                unsubscribe(controllerToScreen.Key);
            }
            _formControllersToScreenId.Clear();            
        }
        #endregion

        #region Event Handling

        #region Internal
        /// <summary>
        /// Forms' the bounds changed.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void form_BoundsChanged(object sender, EventArgs e)
        {
            // Senders that are not TemplateForm are ignored.
            var form = sender as TemplateForm;

            if (form == null)
            {
                return;
            }

            checkFormOverlapAndSwitchSceensIfSo(form);
            // Raised on every bounds change, including plain resizes with no swap.
            onMonitorConfigurationChanged();
        }
        #endregion

        #region Event raisers
        /// <summary>
        /// Checks whether specified form has switched screen and if it collides with another
        /// one form. Need to switch each form associations then.
        /// </summary>
        /// <param name="formToCheck">The form.</param>
        private void checkFormOverlapAndSwitchSceensIfSo(TemplateForm formToCheck)
        {
            var currentFormController = getFormControllerForForm(formToCheck);
            if (currentFormController == null)
            {
                return;
            }
            var currentScreenId = currentFormController.GetFormArrangement().ScreenId;

            // Nothing happens for unknown controllers, for moves within the same screen, or for
            // nested calls made during a swap.
            if (!_formControllersToScreenId.ContainsKey(currentFormController) ||
                _formControllersToScreenId[currentFormController] == currentScreenId ||
                _formSwitchIsExecuting)
            {
                return;
            }

            _formSwitchIsExecuting = true;

            // The moved form's own entry still holds its old screen id, so this lookup cannot
            // return the moved form itself. If several entries share the id, the first one found
            // is used.
            var secondFormController = getFormControllerForScreenId(currentScreenId);

            if (secondFormController != null)
            {
                // Swap example: form A (stored "1") is dragged onto "2", where form B is stored. B
                // is moved to "1", B's entry becomes "1", and A's entry becomes "2".
                secondFormController.MoveToScreen(ScreenHelper.GetScreenById(_formControllersToScreenId[currentFormController]));
                _formControllersToScreenId[secondFormController] = _formControllersToScreenId[currentFormController];
            }
            // Updated even when the target screen was empty, so a plain move is simply recorded.
            _formControllersToScreenId[currentFormController] = currentScreenId;

            _formSwitchIsExecuting = false;
        }

        /// <summary>
        /// Raises the <see cref="MonitorConfigurationChanged"/> event.
        /// </summary>
        private void onMonitorConfigurationChanged()
        {
            var handler = MonitorConfigurationChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Utility & Help 
        /// <summary>
        /// Gets the form controller for form.
        /// </summary>
        /// <param name="form">The form.</param>
        private IBaseFormController getFormControllerForForm(TemplateForm form)
        {
            return _formControllersToScreenId.Where(controllerToScreen => controllerToScreen.Key.Form == form)
                                             .Select(controllerToScreen => controllerToScreen.Key)
                                             .FirstOrDefault();
        }

        /// <summary>
        /// Gets the form controller for screen id.
        /// </summary>
        /// <param name="screenId">The screen id.</param>
        private IBaseFormController getFormControllerForScreenId(string screenId)
        {
            return _formControllersToScreenId.Where(controllerToScreen => controllerToScreen.Value == screenId)
                                             .Select(controllerToScreen => controllerToScreen.Key)
                                             .FirstOrDefault();
        }

        /// <summary> 
        /// Unsubscribes from Form LocationChanged& SizeChanged events.
        /// </summary>
        /// <param name="controller">The controller object.</param>
        private void unsubscribe(IBaseFormController controller)
        {
            controller.Form.LocationChanged -= form_BoundsChanged;
            controller.Form.SizeChanged -= form_BoundsChanged;
        }

        /// <summary>
        /// Subscribes to Form LocationChanged& SizeChanged events.
        /// </summary>
        /// <param name="controller">The controller object.</param>
        private void subscribe(IBaseFormController controller)
        {
            controller.Form.LocationChanged += form_BoundsChanged;
            controller.Form.SizeChanged += form_BoundsChanged;
        }        
        #endregion

        #endregion
    }
}
