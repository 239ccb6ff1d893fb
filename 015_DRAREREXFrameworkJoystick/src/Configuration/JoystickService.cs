/*
 * Connects the first discovered joystick to a command executor. Start begins discovery, picks the
 * first joystick and subscribes to its state changes, and each change is turned into telemetry
 * commands and desktop commands. Telemetry commands come from the configuration for the given
 * state and go to the executor's telemetry proxy. Desktop commands come from a fixed set built
 * once and go to its desktop executor. Stop and Dispose stop discovery and unsubscribe the
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick.Configuration
{
    public class JoystickService : IJoystickService, IDisposable
    {
        private IJoystickDevice _joystickDevice;
        private readonly IJoystickDiscoveryService _joystickDiscoveryService;
        private readonly IJoystickTelemetryConfiguration _configuration;
        private IJoysticCommandExecutor _joysticCommandExecutor;

        /// <summary>
        /// Created once, so commands that keep state between events, such as a number sequence,
        /// keep it across every state change.
        /// </summary>
        private IEnumerable<IDesktopUSBCommand> _archiveCommands;

        public JoystickService(IJoystickDiscoveryService joystickDiscoveryService, IJoystickTelemetryConfiguration configuration)
        {
            _joystickDiscoveryService = Guard.ArgumentNotNull(joystickDiscoveryService, nameof(joystickDiscoveryService));
            _configuration = Guard.ArgumentNotNull(configuration, nameof(configuration));

            _archiveCommands = DesktopUSBCommandFactory.CreateCommands();
        }

        public void Start(IJoysticCommandExecutor service)
        {
            // Starting again with the same executor does nothing, so discovery is not restarted
            // and the handler is not subscribed twice.
            if (service == _joysticCommandExecutor)
            {
                return;
            }

            if (_joysticCommandExecutor != null)
            {
                // Unsubscribes from the previous joystick before a new one is chosen, so one state
                // change does not reach the handler twice.
                stop();
            }

            _joysticCommandExecutor = service;
            _joystickDiscoveryService.Start();
            if (_joystickDiscoveryService.Joysticks == null || _joystickDiscoveryService.Joysticks.Count() == 0)
            {
                // Throws when no joystick is attached. At that point discovery has already been
                // started; the executor is forgotten, so a later start with it subscribes again.
                _joysticCommandExecutor = null;
                Guard.ThrowValueNotSupported(_joystickDiscoveryService.Joysticks, "JoystickDriver: There are no joystick plugged to computer.");
            }

            // Only the first joystick is used; any others found by discovery are ignored.
            _joystickDevice = _joystickDiscoveryService.Joysticks.First();
            _joystickDevice.StateChanged += joystickDevice_StateChanged;
        }

        public void Dispose()
        {
            stop();
        }

        #region Private methods

        private void stop()
        {
            _joystickDiscoveryService.Stop();

            if (_joystickDevice != null)
            {
                _joystickDevice.StateChanged -= joystickDevice_StateChanged;
            }
        }

        private void joystickDevice_StateChanged(object sender, DataEventArgs<JoystickState> dataEventArgs)
        {
            foreach (var ukVSCommand in _configuration.GetCommands(dataEventArgs.Data))
            {
                // SetParameters must run before Execute in each pair, because Execute sends the
                // values captured from this state.
                ukVSCommand.SetParameters(dataEventArgs.Data);
                ukVSCommand.Execute(_joysticCommandExecutor.TelemetryServiceProxy);
            }

            // Only desktop commands whose Match accepts this state run, and they run after all
            // telemetry commands.
            foreach (var desktopUSBCommand in _archiveCommands.Where(command =>  command.Match(dataEventArgs.Data)))
            {
                desktopUSBCommand.SetParameters(dataEventArgs.Data);
                desktopUSBCommand.Execute(_joysticCommandExecutor.DesktopUsbCommandExecutor);
            }
        }

        #endregion Private methods
    }
}
