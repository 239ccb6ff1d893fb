/*
 * Keeps a record of which screen, by device name, each tracked form controller belongs to, and
 * keeps forms on separate screens. When a form's bounds move it onto another screen, the form
 * already recorded there is moved to the first form's old screen and the two swap records. When
 * display settings change, forms found sharing a screen are moved onto screens holding no tracked
 * form, and any left over are closed. Closing a form drops it from the record. Dispose detaches
 * from the static system event and from every tracked form.
 */
namespace DRAREREX.Framework.UI.Controllers
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Windows.Forms;
    using DRAREREX.Framework.UI.Contracts.Controllers;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Portability;
    using DRAREREX.Framework.Utility.SystemMonitor;
    using DRAREREX.System.Video.Contracts.Controllers.Monitor;
    using Microsoft.Win32;

    /// <summary>
    /// Represents a controller for connection between <see cref="IBaseFormController"/>s and screens.
    /// </summary>
    public class FormToScreensController : IDisposable
    {
        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="FormToScreensController"/> class.
        /// </summary>
        /// <param name="systemMonitor">A system monitor.</param>
        /// <param name="formCreator">Some object that allows to create additional forms.</param>
        public FormToScreensController(
            ISystemMonitorController systemMonitor,
            IAdditionalFormCreator formCreator)
        {
            _systemMonitor = systemMonitor;
            // ToDictionary uses subscribe as its key selector, so each controller is subscribed to
            // its form's events as it is added, and its current screen becomes its recorded
            // screen. A controller appearing twice makes ToDictionary throw after the first copy
            // is already subscribed.
            _formToScreenMapping = formCreator.FormControllers
                .ToDictionary(
                    subscribe,
                    controller => controller.Screen.DeviceName);
            // SystemEvents.DisplaySettingsChanged is static and holds this instance until Dispose
            // removes the handler.
            SystemEvents.DisplaySettingsChanged += systemEvents_DisplaySettingsChanged;
        }

        #endregion

        #region Events

        /// <summary>
        /// Fires when any of the forms has changed the screen containing it.
        /// </summary>
        public event EventHandler DesktopLayoutChanged;

        /// <summary>
        /// Fires when an additional form has been closed.
        /// </summary>
        public event DataEventHandler<IBaseFormController> AdditionalFormClosed;

        #endregion

        #region Fields

        /// <summary>
        /// Set while this class itself moves forms, so BoundsChanged raised by those moves does not
        /// start another swap.
        /// </summary>
        private bool _formSwitchIsExecuting;

        private readonly ISystemMonitorController _systemMonitor;

        /// <summary>
        /// Recorded screen device name per controller. It can lag the form's actual Screen until a
        /// bounds change or a display change reconciles it.
        /// </summary>
        private readonly IDictionary<IBaseFormController, string> _formToScreenMapping;

        #endregion

        #region Methods

        /// <summary>
        /// Gets <see cref="IBaseFormController"/>s that are under control being observed.
        /// </summary>
        public IEnumerable<IBaseFormController> FormControllers
        {
            // Returns the dictionary's live key collection, so callers see later additions and
            // removals and cannot enumerate it while forms are added or closed.
            get { return _formToScreenMapping.Keys; }
        }

        /// <summary>
        /// Adds <see cref="IBaseFormController"/>.
        /// </summary>
        /// <param name="formController"><see cref="IBaseFormController"/>.</param>
        /// <param name="screenId">Screen Id.</param>
        public void Add(IBaseFormController formController, string screenId)
        {
            // Overwrites the recorded screen if the controller is already tracked.
            _formToScreenMapping[formController] = screenId;
            subscribe(formController);
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        public void Dispose()
        {
            SystemEvents.DisplaySettingsChanged -= systemEvents_DisplaySettingsChanged;

            foreach (var kvp in _formToScreenMapping)
            {
                unsubscribe(kvp.Key);
            }
            _formToScreenMapping.Clear();
        }

        /// <summary>
        /// An event when size of a form has changed - may become a reason for switching a form to
        /// another screen.
        /// </summary>
        /// <param name="sender">Event sender - a form.</param>
        /// <param name="e">Event arguments.</param>
        private void form_BoundsChanged(object sender, EventArgs e)
        {
            var form = sender as IMonitorForm;
            if (form != null)
            {
                // DesktopLayoutChanged is raised only when the check reports that the recorded
                // screen changed.
                bool switched = checkFormOverlapAndSwitchScreensIfSo(form);
                {
                    if (switched)
                    {
                        CallHelper.Call(DesktopLayoutChanged, this);
                    }
                }
            }
        }

        /// <summary>
        /// An event when a form has been closed (destroyed).
        /// If it was an additional form we should remove it from our mapping.
        /// </summary>
        /// <param name="sender">Event sender - a form.</param>
        /// <param name="e">Event arguments.</param>
        private void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            var form = sender as IMonitorForm;
            if (form == null)
            {
                return;
            }

            // Detached before the lookup, so the handler leaves this form even when no tracked
            // controller owns it.
            form.FormClosed -= form_FormClosed;

            var removedEntry = _formToScreenMapping.Keys .FirstOrDefault(c => c.Form == form);
            if (removedEntry != null)
            {
                unsubscribe(removedEntry);
                _formToScreenMapping.Remove(removedEntry);

                // Main forms are dropped silently; only additional forms are reported.
                if (!removedEntry.Form.IsMain)
                {
                    CallHelper.Call(this, AdditionalFormClosed, removedEntry);
                }
            }
        }

        /// <summary>
        /// Compares a current screen with a forecasted one and switches a form to another screen if so.
        /// </summary>
        /// <param name="formToCheck">A form to be observed.</param>
        private bool checkFormOverlapAndSwitchScreensIfSo(IMonitorForm formToCheck)
        {
            var formController = getFormControllerForForm(formToCheck);
            if (formController == null)
            {
                return false;
            }

            // The controller's Screen is where the form is now; the dictionary value is where it
            // was last recorded.
            var screenIdPossiblyOverlapped = formController.Screen.DeviceName;
            // No swap happens when the form is untracked, has not changed screen, or the bounds
            // change comes from a move this class is already making.
            if (!_formToScreenMapping.ContainsKey(formController) ||
                _formToScreenMapping[formController] == screenIdPossiblyOverlapped ||
                _formSwitchIsExecuting)
            {
                return false;
            }

            _formSwitchIsExecuting = true;
            // Example: A is recorded on screen X and B on Y, and A is dragged onto Y. B is the
            // occupant of Y, so B is moved to X and recorded on X, then A is recorded on Y.
            var occupantOfScreenTarget = getFormControllerForScreenId(screenIdPossiblyOverlapped);
            if (occupantOfScreenTarget != null)
            {
                occupantOfScreenTarget.MoveToScreen(
                    _systemMonitor.GetScreenById(_formToScreenMapping[formController]));

                _formToScreenMapping[occupantOfScreenTarget] = _formToScreenMapping[formController];
            }

            var hasChanged = _formToScreenMapping[formController] != screenIdPossiblyOverlapped;
            _formToScreenMapping[formController] = screenIdPossiblyOverlapped;
            _formSwitchIsExecuting = false;
            // The monitor controller's resolution follows the bounds of the screen the form is now
            // on.
            formController.MonitorController.ScreenResolution = formController.Screen.Bounds.Size;
            return hasChanged;
        }

        private IBaseFormController getFormControllerForForm(IMonitorForm form)
        {
            return (from controllerToScreen in _formToScreenMapping
                    where controllerToScreen.Key.Form == form
                    select controllerToScreen.Key)
                      .FirstOrDefault();
        }

        /// <summary>
        /// If several controllers are recorded on one screen, the first in dictionary order is
        /// returned; null when none is.
        /// </summary>
        private IBaseFormController getFormControllerForScreenId(string screenId)
        {
            return (from controllerToScreen in _formToScreenMapping
                    where controllerToScreen.Value == screenId
                    select controllerToScreen.Key)
                     .FirstOrDefault();
        }

        /// <summary>
        /// Отписаться от событий.
        /// </summary>
        /// <param name="controller">Контроллер.</param>
        private void unsubscribe(IBaseFormController controller)
        {
            controller.Form.BoundsChanged -= form_BoundsChanged;
            controller.Form.FormClosed -= form_FormClosed;
        }

        /// <summary>
        /// Подписаться на события.
        /// </summary>
        /// <param name="controller">Контроллер.</param>
        private IBaseFormController subscribe(IBaseFormController controller)
        {
            controller.Form.BoundsChanged += form_BoundsChanged;
            controller.Form.FormClosed += form_FormClosed;
            return controller;
        }

        /// <summary>
        /// Событие: разрешение экрана изменено.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Аргументы события.</param>
        private void systemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            var overlappedForms = findOverlappingForms();
            if (overlappedForms.Count() > 0)
            {
                moveOverlappingForms(overlappedForms);
            }

            // Raised after every display change, whether or not any form was moved.
            CallHelper.Call(this, DesktopLayoutChanged);
        }

        /// <summary>
        /// Compares every pair of tracked forms once and picks one form from each pair found on the
        /// same current screen. The HashSet keeps a form picked by several pairs only once.
        /// </summary>
        private IEnumerable<IBaseFormController> findOverlappingForms()
        {
            var overlappingForms = new HashSet<IBaseFormController>();
            // A snapshot is iterated because the loop writes to the dictionary. Comparisons read
            // the snapshot values, so those writes do not affect later pairs.
            var arrayKeys = _formToScreenMapping.ToArray();

            for (int i = 0; i < arrayKeys.Length; i++)
            {
                var firstPair = arrayKeys[i];

                for (int j = i + 1; j < arrayKeys.Length; j++)
                {
                    var secondPair = arrayKeys[j];

                    if (secondPair.Key.Screen.DeviceName != firstPair.Key.Screen.DeviceName)
                    {
                        continue;
                    }

                    // A main form is picked only when both forms are main. Between two additional
                    // forms, the second is picked when the first is still on its recorded screen
                    // and the second has left its own; otherwise the first is picked. Example: B,
                    // recorded on Y but now on X, next to A recorded on X, gives B.
                    if (firstPair.Key.Form.IsMain || (!secondPair.Key.Form.IsMain && firstPair.Key.Screen.DeviceName == firstPair.Value && secondPair.Key.Screen.DeviceName != secondPair.Value))
                    {
                        overlappingForms.Add(secondPair.Key);
                    }
                    else
                    {
                        overlappingForms.Add(firstPair.Key);
                    }
                }

                // Each form's recorded screen becomes its current one, including the last form,
                // whose inner loop is empty.
                _formToScreenMapping[firstPair.Key] = firstPair.Key.Screen.DeviceName;
            }

            return overlappingForms;
        }

        /// <summary>
        /// Screens are visited in GetScreens order. Each screen with no tracked form currently on
        /// it receives the next form from changedForms. Example: with screens X, Y and Z, A and B
        /// on X, C on Y, and B picked, only Z is free, so B moves there.
        /// </summary>
        private void moveOverlappingForms(IEnumerable<IBaseFormController> changedForms)
        {
            using (var formEnumerator = changedForms.GetEnumerator())
            {
                ScreenEx[] allScreens = _systemMonitor.GetScreens();
                for (int currentScreen = 0; currentScreen < allScreens.Length; currentScreen++)
                {
                    var screen = allScreens[currentScreen];
                    if (!_formToScreenMapping.Keys.Any(c => c.Screen.DeviceName == screen.DeviceName))
                    {
                        if (formEnumerator.MoveNext())
                        {
                            // The flag stops the move's BoundsChanged from starting a swap;
                            // finally clears it even if the move throws.
                            _formSwitchIsExecuting = true;
                            try
                            {
                                formEnumerator.Current.MoveToScreen(screen);
                                _formToScreenMapping[formEnumerator.Current] = formEnumerator.Current.Screen.DeviceName;
                            }
                            finally
                            {
                                _formSwitchIsExecuting = false;
                            }
                        }
                    }
                }

                while (formEnumerator.MoveNext())
                {
                    formEnumerator.Current.Form.Close(); // Не хватит мониторов, ничего не сделаешь
                }
            }
        }

        #endregion
    }
}
