/*
 * Adds a map toolbar to a template form, pinned to the root pane's right and bottom edges, and
 * builds the map selector controller and toolbar manager around it. Extend resolves the map
 * manager from the service locator and hands that one instance to the toolbar, the selector
 * controller and the toolbar manager. The manager also receives the constant spring that sets the
 * toolbar's top offset. After layout, each dependent extender is given the toolbar to constrain
 * its own widgets against. The MapController setter forwards to the selector controller, which
 * only exists after Extend.
 */
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.Contracts;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Application.Common
{
    public partial class MapToolbarExtender : IFormExtender
    {
        public const string MAP_TOOLBAR_SKIN_ID = "{C1AE78DE-6DB7-4D25-87F7-B582CD945AC0}";

        private readonly IGraphicControlsFactory _controlsFactory;
        private readonly IMapSystemFactory _mapSystemFactory;
        /// <summary>
        /// Non-null once Extend has run; guards against a second call.
        /// </summary>
        private TemplateForm _form = null;

        /// <summary>
        /// May be null, in which case no dependent extender is notified.
        /// </summary>
        private readonly IEnumerable<IFormExtender> _dependentExtenders;

        public MapToolbarExtender(IGraphicControlsFactory controlsFactory, IMapSystemFactory mapSystemFactory, IEnumerable<IFormExtender> dependentExtenders)
        {
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            _mapSystemFactory = Guard.ArgumentNotNull(mapSystemFactory, nameof(mapSystemFactory));
            _dependentExtenders = dependentExtenders;
        }

        public IMapSelectorController MapSelectorController { get; private set; }

        public IMapToolbarManager MapToolbarManager { get; private set; }

        public IMapToolbar MapToolbar { get; private set; }

        /// <summary>
        /// Forwards to the selector controller created in Extend, so Extend must run first.
        /// </summary>
        public IMapViewController MapController 
        {
            set
            {
                MapSelectorController.MapController = value;
            } 
        }
        
        public event EventHandler SkinApplied
        {
            add { }
            remove { }
        }

        public TemplateForm Extend(TemplateForm form)
        {
            if (_form != null)
            {
                // A second call logs a failure and returns the given form without building another
                // toolbar.
                Guard.LogAndFail("[SideToolbarExtender] Attempt to call the Extend method for the second time.");
                return form;
            }

            _form = Guard.ArgumentNotNull(form, nameof(form));
            
            var mapManager = DependencyInjector.ServiceLocator.GetInstance<IMapManager>();
            MapToolbar = _controlsFactory.CreateMapToolbar(mapManager, MAP_TOOLBAR_SKIN_ID);
            _form.AddControls(MapToolbar);

            // Must follow toolbar creation because it uses the toolbar's selector view.
            MapSelectorController = _mapSystemFactory.CreateMapSelectorController(mapManager, MapToolbar.MapSelectorView);
            
            // The same spring object goes to the manager and to the top constraint below, tying
            // the toolbar's vertical offset from the pane bottom to that spring; it starts at 0.
            var spaceForToolbar = (ConstantSpring)Spring.Constant(0);
            MapToolbarManager = _mapSystemFactory.CreateMapToolbarManager(MapToolbar, spaceForToolbar, mapManager);

            // Right edges aligned with zero gap.
            _form.RootLayout.SetConstraint(Edge.Right, MapToolbar, 0, Edge.Right, _form.RootPane);
            _form.RootLayout.SetConstraint(Edge.Top, MapToolbar, spaceForToolbar, Edge.Bottom, _form.RootPane);

            if (_dependentExtenders != null)
            {
                foreach (var extender in _dependentExtenders)
                {
                    // The toolbar is passed as the widget, letting each dependent extender attach
                    // its controls to it.
                    extender.SetWidgetConstraints(_form.RootLayout, MapToolbar);
                }
            }

            return _form;
        }

        public void SetWidgetConstraints(SpringLayout layout, DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget widget)
        {
            // Ties the given widget's bottom to the toolbar's top with no gap, placing it directly
            // above the toolbar.
            layout.SetConstraint(Edge.Bottom, widget, 0, Edge.Top, MapToolbar);
        }

        public Size UpdateVideoMonitorMinSize(Size minSize)
        {
            // Size is a value type, so only the copy changes; e.g. 600 high with a 40-pixel
            // toolbar returns 560.
            minSize.Height -= MapToolbar.Height;
            return minSize;
        }

        public void Dispose()
        {
            if (MapSelectorController != null)
            {
                // Nulled after disposal so a repeated Dispose skips it.
                MapSelectorController.Dispose();
                MapSelectorController = null;
            }

            MapToolbar.Dispose();
            MapToolbarManager.Dispose();
        }
    }
}
