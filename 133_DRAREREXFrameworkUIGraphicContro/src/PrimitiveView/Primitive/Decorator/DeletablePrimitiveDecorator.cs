/*
 * Adds a remove button and a menu button to a wrapped primitive, both hotspots created through the
 * controls factory and drawn on the video layer. Their position is derived from the first movable
 * hotspot of the primitive and recalculated after changes, completion, mouse up, drawing area or
 * visibility changes, movement of any movable hotspot, or a change of deletability. Clicking the
 * remove button raises RemoveRequested, while the menu button calls the primitive's menu methods.
 * Both hotspots are created before any placement runs, and Dispose releases them before the base
 * disposes the primitive.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.Utility.CustomUIA;
using HelpText = DRAREREX.Framework.Utility.CustomUIA.HelpText;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive.Decorator
{
    /// <summary>
    /// Allows to delete decorated primitive.
    /// </summary>
    public class DeletablePrimitiveDecorator : BasePrimitiveDecorator
    {
        /// <summary>
        /// Skin identifiers handed to the factory when the two hotspots are created.
        /// </summary>
        public const string DELETE_HOTSPOT_SKIN_ID = "{2B5D29F7-5CB8-464b-9A95-5D6E88560660}";

        public const string MENU_HOTSPOT_SKIN_ID = "{7CDDBF58-A4C6-4221-AD3A-0FEF0D102242}";

        /// <summary>
        /// Relative x offset from the first movable hotspot of the primitive for deleting hotspot. 
        /// </summary>
        private const int X_OFFSET_FOR_DELETE_HOTSPOT = 10;

        /// <summary>
        /// Relative y offset from the first movable hotspot of the primitive for deleting hotspot. 
        /// </summary>
        private const int Y_OFFSET_FOR_DELETE_HOTSPOT = 10;

        /// <summary>
        /// The hotspot which requests removal of the primitive.
        /// </summary>
        private IHotspot _removeHotspot;

        /// <summary>
        /// Sits to the right of the remove button and is shown only for a completed primitive that
        /// has a menu.
        /// </summary>
        private IHotspot _menuHotspot;

        /// <summary>
        /// The main constructor.
        /// </summary>
        public DeletablePrimitiveDecorator(IGraphicPrimitive primitive, IGraphicControlsFactory controlsFactory) : base(primitive, controlsFactory)
        {
            // Must run first: the placement method reads both hotspot fields.
            initializeRemoveHotspot();

            //Subscribing to child controls such as Hotspots.
            subscribeToHotspot();
            // Initial placement, based on the primitive's state at construction.
            setRemoveHotpotVisibilityAndLocation();
            // Listens to the wrapped primitive's event, not the decorator's own
            // IsDeletableChanged.
            Primitive.IsDeletableChanged += primitive_IsDeletableChanged;
        }

        public override void Dispose()
        {
            // Own hotspots are detached and disposed before base.Dispose disposes the primitive.
            Primitive.IsDeletableChanged -= primitive_IsDeletableChanged;
            _removeHotspot.Click -= removeHotspot_Click;
            _removeHotspot.Dispose();
            _menuHotspot.Click -= menuHotspot_Click;
            _menuHotspot.Dispose();
            base.Dispose();
        }

        #region Overrides

        public override IVideoFrameDrawingArea DrawingArea
        {
            get
            {
                return base.DrawingArea;
            }
            set
            {
                base.DrawingArea = value;
                // The anchor point is converted through the drawing area, so a new area needs a
                // new placement.
                setRemoveHotpotVisibilityAndLocation();
            }
        }

        public override IEnumerable<IGraphicControl> GetHotspots()
        {
            // Appends both buttons to the base list; for a read-only primitive the base list is
            // empty, so only these two are returned.
            return new List<IGraphicControl>(base.GetHotspots()) { _removeHotspot, _menuHotspot };
        }

        public override bool IsVisible
        {
            get
            {
                return base.IsVisible;
            }
            set
            {
                base.IsVisible = value;
                // The buttons copy IsVisible during placement, so they follow this change.
                setRemoveHotpotVisibilityAndLocation();
            }
        }

        protected override void PrimitiveCompletedProcess()
        {
            base.PrimitiveCompletedProcess();
            setRemoveHotpotVisibilityAndLocation();
        }

        protected override void PrimitiveChangedProcess()
        {
            base.PrimitiveChangedProcess();
            setRemoveHotpotVisibilityAndLocation();
        }

        public override void ProcessMouseUp(Point cursorLocation)
        {
            base.ProcessMouseUp(cursorLocation);
            // The mouse up may have moved vertices, so the buttons are placed again.
            setRemoveHotpotVisibilityAndLocation();
        }

        protected override void HotspotAddedProcess(IGraphicControl control)
        {
            base.HotspotAddedProcess(control);
            // Unsubscribing everything before resubscribing keeps one handler per movable hotspot,
            // since adding a handler twice would run placement twice per move.
            unsubscribeFromHotspot();
            subscribeToHotspot();
        }

        protected override void HotspotsRemovedProcess(IEnumerable<IGraphicControl> e)
        {
            base.HotspotsRemovedProcess(e);
            unsubscribeFromHotspot();
            subscribeToHotspot();
        }

        #endregion

        private void unsubscribeFromHotspot()
        {
            // Uses the decorator's GetMovableHotspots, which returns nothing for a read-only
            // primitive, so no subscriptions are made then.
            foreach (var hotspot in GetMovableHotspots()) hotspot.LocationChanged -= hotspot_LocationChanged;
        }

        private void subscribeToHotspot()
        {
            foreach (var hotspot in GetMovableHotspots()) hotspot.LocationChanged += hotspot_LocationChanged;
        }

        #region Event Listeners

        private void hotspot_LocationChanged(object sender, EventArgs e)
        {
            setRemoveHotpotVisibilityAndLocation();
        }

        private void primitive_IsDeletableChanged(object o, EventArgs e)
        {
            setRemoveHotpotVisibilityAndLocation();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Calculates remove-button location and visibility.
        /// Hides the button if the primitive has no movable hotspots, is not deletable or its anchor point is off screen.
        /// </summary>
        private void setRemoveHotpotVisibilityAndLocation()
        {
            // Done before the early return, so a primitive without a menu always hides the menu
            // button.
            if(!Primitive.HasMenu)
            {
                _menuHotspot.IsVisible = false;
            }

            // On this early return the menu button keeps its previous visibility and neither
            // hotspot's layout is validated.
            if (Primitive.GetMovableHotspots().Count() == 0 || !Primitive.IsDeletable)
            {
                _removeHotspot.IsVisible = false;
                return;
            }

            bool pointOnScreen;
            // The anchor is the first movable hotspot's vertex in zoomed screen coordinates;
            // pointOnScreen reports whether it is visible.
            Point anchorPoint = DrawingArea.GetZoomedAbsoluteCoord(Primitive.GetMovableHotspots().First().Vertex, out pointOnScreen, true, false);

            if (pointOnScreen)
            {
                // Example: anchor (100, 50) centres the remove button at (110, 60), and with a
                // remove width of 16 the menu button at (126, 60).
                AbstractPrimitive.SetHotspotLocationByCenterPoint(_removeHotspot, Point.Add(anchorPoint, new Size(X_OFFSET_FOR_DELETE_HOTSPOT, Y_OFFSET_FOR_DELETE_HOTSPOT)), DrawingArea);
                // Takes the decorator's visibility rather than forcing true, so a hidden primitive
                // keeps hidden buttons.
                _removeHotspot.IsVisible = IsVisible;

                if (Primitive.IsCompleted && Primitive.HasMenu)
                {
                    AbstractPrimitive.SetHotspotLocationByCenterPoint(_menuHotspot,
                                                    Point.Add(anchorPoint,
                                                              new Size(X_OFFSET_FOR_DELETE_HOTSPOT + _removeHotspot.Width, Y_OFFSET_FOR_DELETE_HOTSPOT)),
                                                    DrawingArea);
                    _menuHotspot.IsVisible = IsVisible;
                }
            }
            else
            {
                // An off-screen anchor hides both buttons.
                _removeHotspot.IsVisible = false;
                _menuHotspot.IsVisible = false;
            }
            // Applies the new location and visibility to both hotspots.
            _removeHotspot.ValidateLayout();
            _menuHotspot.ValidateLayout();
        }

        private void initializeRemoveHotspot()
        {
            // Tooltip text is the localized title plus the primitive's display name; the skin is
            // applied after the click handler is wired.
            _removeHotspot = ControlsFactory.PrimitiveFactory.CreateHotspot(DELETE_HOTSPOT_SKIN_ID, LocalizableResources.StringResources.Primitive_Hotspot_Remove_Tooltip_Title, DisplayName);
            _removeHotspot.Layer = ControlsFactory.LayerFactory.GetVideoLayer();
            _removeHotspot.Click += removeHotspot_Click;
            _removeHotspot.ApplySkin();

            _menuHotspot = ControlsFactory.PrimitiveFactory.CreateHotspot(MENU_HOTSPOT_SKIN_ID, LocalizableResources.StringResources.Primitive_Hotspot_Menu_Tooltip_Title, DisplayName);
            _menuHotspot.Layer = ControlsFactory.LayerFactory.GetVideoLayer();
            _menuHotspot.Click += menuHotspot_Click;
            _menuHotspot.LocationChanged += menuHotspot_LocationChanged;
            _menuHotspot.ApplySkin();
            // Starts hidden; placement shows it only when the primitive is completed and has a
            // menu.
            _menuHotspot.IsVisible = false;
        }

        #endregion

        #region Event Listeners

        private void removeHotspot_Click(object sender, EventArgs e)
        {
            // Detaches from the movable hotspots first, so their moves no longer reach this
            // decorator once removal is requested.
            unsubscribeFromHotspot();
            RemoveRequestedProcess();
        }

        private void menuHotspot_Click(object sender, EventArgs e)
        {
            // The menu button's location is passed as the point where the menu was called.
            Primitive.OnMenuCalled(_menuHotspot.Location);
        }

        private void menuHotspot_LocationChanged(object sender, EventArgs e)
        {
            // Moving the menu button reports its new location to the primitive's menu handlers.
            Primitive.OnMenuLocationChanged(_menuHotspot.Location);
        }

        #endregion

        #region IUIAProviderSupport implementation

        #region UIAChildControls
        
        /// <summary>
        /// Child controls of the decorator
        /// </summary>
        public override List<IUIAProviderSupport> UIAChildControls
        {
            get
            {
                // The base returns a fresh list holding the primitive, so appending the two
                // buttons makes them automation children too.
                List<IUIAProviderSupport> children = base.UIAChildControls;
                children.Add(_removeHotspot);
                children.Add(_menuHotspot);
                return children;
            }
        }

        #endregion

        #region HelpText

        public override HelpText HelpText
        {
            get
            {
                HelpText helpText = base.HelpText;
                // Exposes both offsets in the automation help text.
                helpText.AddValue("X_OFFSET_FOR_DELETE_HOTSPOT", X_OFFSET_FOR_DELETE_HOTSPOT, false);
                helpText.AddValue("Y_OFFSET_FOR_DELETE_HOTSPOT", Y_OFFSET_FOR_DELETE_HOTSPOT, false);
                return helpText;
            }
        }

        #endregion

        #endregion
    }
}
