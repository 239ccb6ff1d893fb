/*
 * Hands the current joystick service, or null, to the JoysticServiceManager of every registered
 * form controller. The constructor subscribes to the template form's DeviceCollectionChanged
 * event, registers the main form controller, tries to build the service and then initializes all
 * controllers. A service is built only when a fresh discovery service reports at least one
 * joystick, and it is configured from the raw XML of the "telemetryJoystickMapping" configuration
 * section. Each device change re-runs that check: a missing service is created, and an existing
 * one is disposed and cleared when no joysticks remain. Errors while building are registered
 * through Guard.RegisterException instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.Joystick;
using DRAREREX.Framework.Joystick.Configuration;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Application.Common.JoysticService
{
    public class JoystickManager : IDisposable
    {
        #region Fields

        /// <summary>
        /// The main controller is added without checks; AddFormController keeps out null and
        /// duplicate entries.
        /// </summary>
        IList<IBaseFormController> _formControllers;
        TemplateForm _templateForm;
        IJoystickService _joystickService;

        #endregion Fields

        #region Constructors

        public JoystickManager(TemplateForm templateForm, IBaseFormController mainFormController)
        {
            _templateForm = Guard.ArgumentNotNull(templateForm, "templateForm");
            // Subscribed before the first attempt, so later device changes re-run
            // tryCreateJoystickService.
            _templateForm.DeviceCollectionChanged += mainForm_NewDeviceAdded;
            // create controller for main form
            _formControllers = new List<IBaseFormController>();
            _formControllers.Add(mainFormController);
            // create joystick service
            tryCreateJoystickService();
            ((IGraphicControl)templateForm.RootPane).RequestFocus();
            // init controllers
            updateJoysticManagers();
        }

        #endregion Constructors

        #region Methods

        #region public

        public void AddFormController(IBaseFormController formController)
        {
            if (formController == null || _formControllers.Contains(formController))
                return;
            _formControllers.Add(formController);
            // The new controller receives the current service at once; existing controllers are
            // initialized again with the same value.
            updateJoysticManagers();
        }

        //remove form controller
        public void RemoveFormController(IBaseFormController formController)
        {
            if (formController == null || !_formControllers.Contains(formController))
                return;
            // The controller is given null before removal, so it no longer holds the service once
            // it leaves the list.
            formController.JoysticServiceManager.Initialize(null);
            _formControllers.Remove(formController);
        }

        #endregion public

        #region IDisposable Members

        public void Dispose()
        {
            _templateForm.DeviceCollectionChanged -= mainForm_NewDeviceAdded;
            // Setting the field to null before updating initializes every remaining controller
            // with null.
            _joystickService = null;
            updateJoysticManagers();
        }

        #endregion IDisposable Members

        #region private

        private void tryCreateJoystickService()
        {
            try
            {
                IJoystickDiscoveryService joystickDiscoveryService = new JoystickDiscoveryService();
                if (checkJoystickDiscoveryServiceAvalability(joystickDiscoveryService))
                {
                    // An existing service is kept, so the configuration is read and parsed only
                    // when no service exists yet.
                    if (_joystickService == null)
                    {
                        Configuration rootConfiguration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                        DefaultSection joystickSection = (DefaultSection)rootConfiguration.GetSection("telemetryJoystickMapping");
                        // The section's raw XML is parsed into an XDocument, and
                        // JoystickConfigurationParser turns it into the mapping given to
                        // JoystickService.
                        XDocument xDoc = XDocument.Parse(joystickSection.SectionInformation.GetRawXml());
                        _joystickService = new JoystickService(joystickDiscoveryService, new JoystickConfigurationParser().Parse(xDoc));
                    }
                }
                else if (_joystickService != null)
                {
                    ((IDisposable)_joystickService).Dispose();
                    _joystickService = null;
                }
                // Runs after either branch, pushing the new, existing or cleared service to all
                // controllers.
                updateJoysticManagers();
            }
            catch (Exception ex)
            {
                // When an exception is thrown before this update, the controllers keep whatever
                // service they were last given.
                Guard.RegisterException(ex, "Cannot initialize joystick service.");
            }
        }

        private void mainForm_NewDeviceAdded(object sender, EventArgs e)
        {
            tryCreateJoystickService();
        }

        private static bool checkJoystickDiscoveryServiceAvalability(IJoystickDiscoveryService joystickDiscoveryService)
        {
            // A null sequence or zero joysticks both count as unavailable.
            return joystickDiscoveryService.Joysticks != null
                && joystickDiscoveryService.Joysticks.Count() > 0;
        }

        private void updateJoysticManagers()
        {
            foreach(IBaseFormController controller in _formControllers)
            {
                controller.JoysticServiceManager.Initialize(_joystickService);
            }
        }

        #endregion private

        #endregion Methods
    }
}
