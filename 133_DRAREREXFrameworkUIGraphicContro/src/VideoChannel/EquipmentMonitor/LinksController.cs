/*
 * Controls one linked camera's buttons in the equipment monitor: a click asks the layout switcher
 * to open that camera, and each button's tooltip shows the camera's display id and name. Start and
 * Stop each run only once in a row and pair the LinkClick and SkinApplied subscriptions. The
 * tooltip is set on start and again whenever a skin is reapplied.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    public class LinksController : IEquipmentController
    {
        private readonly string _link;
        private readonly ILinksView _view;
        private bool _isStarted;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly VideoChannelStateType _state;

        public LinksController(IBusinessLayerProvider businessLayerProvider, string camera, ILinksView view, VideoChannelStateType state)
        {
            _link = Guard.ArgumentNotNull(camera, "sensor");
            _view = Guard.ArgumentNotNull(view, "view");
            _state = state;

            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, nameof(businessLayerProvider));
        }

        void view_ButtonClick(object o, EventArgs e)
        {
            // Any channel state other than Online opens the camera in Online mode. For an Online
            // channel the mode is OnlineSearch when the search layout is active and IncidentView
            // otherwise.
            var mode = _state != VideoChannelStateType.Online
                ? OpenCameraViewMode.Online :
                _businessLayerProvider.LayoutManager.IsSearchLayoutActive
                    ? OpenCameraViewMode.OnlineSearch
                    : OpenCameraViewMode.IncidentView;

            ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>().
               OpenCamera(_businessLayerProvider.GetCameraAdapter(_link), viewMode: mode);
        }

        /// <summary>
        /// Exposed so the manager can place the view and match a delete click back to this
        /// controller.
        /// </summary>
        public IMovableGraphicControl View => _view;

        public string Name => _link;

        public void Start()
        {
            if (_isStarted) { return; }

            _view.LinkClick += view_ButtonClick;
            // The flag must be set before initializeView is called, because initializeView does
            // nothing while it is false.
            _isStarted = true;
            _view.SkinApplied += view_SkinApplied;

            initializeView();
        }

        public void Stop()
        {
            if (!_isStarted) { return; }

            _view.LinkClick -= view_ButtonClick;
            _isStarted = false;
            _view.SkinApplied -= view_SkinApplied;
        }

        private void initializeView()
        {
            // Guards the SkinApplied path so that tooltips are only written for a started
            // controller.
            if (_isStarted)
            {
                setViewToolTip();
            }
        }

        private void view_SkinApplied(object sender, EventArgs e)
        {
            initializeView();
        }

        private void setViewToolTip()
        {
            _view.Buttons.ForEach(o =>
            {
                // The camera adapter is looked up again for every button and must implement
                // IFriendlyNamedComponent, or the cast throws.
                o.ToolTipInfo.Title = ((IFriendlyNamedComponent)_businessLayerProvider.GetCameraAdapter(_link)).DisplayIdWithName;
                o.ToolTipInfo.InitialDelay = 100;
            });
        }
    }
}
