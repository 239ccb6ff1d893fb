using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.Application.Common.FormExtenders
{
    /// <summary>
    /// Places the map toolbar along the bottom of the form and lets dependent extenders
    /// attach their widgets to its top edge.
    /// </summary>
    public class MapToolbarExtender : BaseFormExtender
    {
        #region Constants

        public const string MAP_TOOLBAR_SKIN_ID = "{C1AE78DE-6DB7-4D25-87F7-B582CD945AC0}";

        #endregion

        #region Fields

        private readonly IGraphicControlsFactory _controlsFactory;
        private readonly IMapSystemFactory _mapSystemFactory;
        private readonly IEnumerable<IFormExtender> _dependentExtenders;

        #endregion

        #region Construction

        /// <summary>
        /// The controls and map-system factories are required; dependentExtenders may be null, in
        /// which case nothing is chained to the toolbar.
        /// </summary>
        public MapToolbarExtender(IGraphicControlsFactory controlsFactory,
                                  IMapSystemFactory mapSystemFactory,
                                  IEnumerable<IFormExtender> dependentExtenders)
        {
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            _mapSystemFactory = Guard.ArgumentNotNull(mapSystemFactory, nameof(mapSystemFactory));
            _dependentExtenders = dependentExtenders;
        }

        #endregion

        #region Properties

        public IMapSelectorController MapSelectorController { get; private set; }
        public IMapToolbarManager MapToolbarManager { get; private set; }
        public IMapToolbar MapToolbar { get; private set; }

        #endregion

        #region IFormExtender realization

        protected override void ExtendForm(TemplateForm form)
        {
            var mapManager = ServiceLocator.GetInstance<IMapManager>();

            MapToolbar = _controlsFactory.CreateMapToolbar(mapManager, MAP_TOOLBAR_SKIN_ID);

            form.AddControls(MapToolbar);
            MapSelectorController = _mapSystemFactory.CreateMapSelectorController(mapManager, MapToolbar.MapSelectorView);
            // One spring instance is both handed to the toolbar manager and used as the toolbar's
            // top offset, so the manager can move the toolbar by changing it. It starts at 0,
            // which puts the toolbar's top edge on the pane's bottom edge.
            var constantSpring = (ConstantSpring)Spring.Constant(0);
            MapToolbarManager = _mapSystemFactory.CreateMapToolbarManager(MapToolbar, constantSpring, mapManager);
            form.RootLayout.SetConstraint(Edge.Right, MapToolbar, 0, Edge.Right, form.RootPane);
            form.RootLayout.SetConstraint(Edge.Top, MapToolbar, constantSpring, Edge.Bottom, form.RootPane);

            // Dependent extenders run after the toolbar is constrained, because their constraints
            // reference MapToolbar.
            if (_dependentExtenders != null)
            {
                foreach (IFormExtender dependentExtender in _dependentExtenders)
                {
                    dependentExtender.SetWidgetConstraints(form.RootLayout, MapToolbar);
                }
            }
        }

        /// <summary>
        /// Called by another extender to chain a widget: its bottom edge is pinned to this toolbar's
        /// top edge.
        /// </summary>
        public override void SetWidgetConstraints(SpringLayout layout, IWidget widget)
        {
            layout.SetConstraint(Edge.Bottom, widget, 0, Edge.Top, MapToolbar);
        }

        #endregion

        #region IVideoMonitorFormExtender Members

        /// <summary>
        /// Must be set only after ExtendForm, since MapSelectorController is created there.
        /// </summary>
        public IMapViewController MapController
        {
            set { MapSelectorController.MapController = value; }
        }

        #endregion

        public override void UpdateVideoMonitorMinSize(Size minSize)
        {
            minSize.Height -= MapToolbar.Height;
        }

        /// <summary>
        /// The selector controller is nulled after disposal; the toolbar and manager are assumed to
        /// exist, so disposing before ExtendForm would throw.
        /// </summary>
        public override void Dispose()
        {
            if (MapSelectorController != null)
            {
                MapSelectorController.Dispose();
                MapSelectorController = null;
            }
            MapToolbar.Dispose();
            MapToolbarManager.Dispose();
            base.Dispose();
        }
    }
}
