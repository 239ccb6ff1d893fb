/*
 * Binds one relay of a camera to a toggle-button view: the button shows the relay's current switch
 * state and tooltip, and a click asks the relay to switch asynchronously. Start subscribes to the
 * camera's ComponentChanged, the relay's StateChanged, and the view's SkinApplied and
 * SwitchStateRequested events, then fills the view; Stop removes the same subscriptions. When the
 * camera's components change, the relay is looked up again by name so the controller follows the
 * new instance.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    public class RelayController : IEquipmentController
    {
        private readonly IRelayView _view;
        private readonly ICameraAdapter _camera;
        /// <summary>
        /// Not readonly because camera_ComponentChanged may swap in a new relay object with the
        /// same name.
        /// </summary>
        private IRelay _relay;
        private bool _isStarted;
        private readonly IObjectNamingService _namingService;

        public RelayController(ICameraAdapter camera, IRelay relay, IRelayView view)
        {
            _camera = Guard.ArgumentNotNull(camera, "camera");
            _relay = Guard.ArgumentNotNull(relay, "relay");
            _view = Guard.ArgumentNotNull(view, "view");
            _namingService = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IObjectNamingService>(), "ObjectNamingService");
        }

        public IMovableGraphicControl View => _view;

        public string Name => _relay.Name;

        public void Start()
        {
            if (_isStarted)
            {
                return;
            }

            // Set before initializeView, which returns early while the flag is false.
            _isStarted = true;

            subscribeComponents();
            _view.SkinApplied += view_SkinApplied;
            _view.SwitchStateRequested += view_SwitchStateRequested;

            initializeView();
        }

        public void Stop()
        {
            if (!_isStarted)
            {
                return;
            }

            _isStarted = false;

            unsubscribeComponents();
            _view.SkinApplied -= view_SkinApplied;
            _view.SwitchStateRequested -= view_SwitchStateRequested;
        }

        private void subscribeComponents()
        {
            _camera.ComponentChanged += camera_ComponentChanged;
            _relay.StateChanged += relay_StateChanged;
        }

        private void unsubscribeComponents()
        {
            _camera.ComponentChanged -= camera_ComponentChanged;
            _relay.StateChanged -= relay_StateChanged;
        }

        private void camera_ComponentChanged(object sender, EventArgs e)
        {
            // Unsubscribing first detaches StateChanged from the old relay. The finally block then
            // resubscribes to whichever relay is current, even if the lookup throws.
            unsubscribeComponents();
            try
            {
                var relay = _camera.Relays.FirstOrDefault(r => r.Name == _relay.Name);

                // If no relay has the same name, the previous instance is kept.
                if (relay != null)
                {
                    _relay = relay;
                }
            }
            finally
            {
                subscribeComponents();
            }
        }

        private void initializeView()
        {
            if (!_isStarted)
            {
                return;
            }
            setViewToolTip();
            // The button state is read from GetCurrentSwitch each time, so a reapplied skin picks
            // up the current state.
            setViewButtonState();
        }

        private void view_SkinApplied(object sender, EventArgs e)
        {
            initializeView();
        }

        private void setViewToolTip()
        {
            _view.SetButtonTooltip(_namingService.GetDisplayName(_relay), _relay.DisplayName);
        }

        private void setViewButtonState()
        {
            _view.SetButtonState(_relay.GetCurrentSwitch());
        }

        /// <summary>
        /// In an async void handler an exception would not reach the caller, so failures of
        /// SwitchStateAsync are caught and logged here.
        /// </summary>
        private async void view_SwitchStateRequested(object sender, EventArgs e)
        {
            try
            {
                await _relay.SwitchStateAsync();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void relay_StateChanged(object sender, StateChangeEventArgs e)
        {
            // A relay state change refreshes only the button state; the tooltip stays as it was
            // set on start or skin change.
            CallHelper.AsyncInvoke(setViewButtonState);
        }
    }
}
