/*
 * Builds the layout-editing overlay for a video channel: twelve fix and unfix buttons around the
 * edges and a swap area beneath them, with presses and drags on them turned into events. The
 * constructor creates the swap button first, then the buttons, then spring-layout constraints that
 * pin the buttons to the substrate and stretch the swap area between them. Activate stores the
 * channel, puts its zoom controller into layout editing and listens to global mouse moves to show
 * a hover check on the swap area; Deactivate reverses these steps. Each button carries its
 * direction in Tag, and a press, a captured drag or a plain click on it raises
 * SpringChangeRequesting, SpringChangeRequested or CellFixingRequest.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
    public class EditingModeSubstrate : BaseCustomSubstrate, IEditingModeSubstrate
    {
        /// <summary>
        /// GetControlPadding returns this value on all four sides.
        /// </summary>
        public const int FIX_BUTTONS_PADDING = 16;
        /// <summary>
        /// Skin ids passed verbatim to CreateSimpleButton in createFixButtons, selecting the look
        /// of each fix button.
        /// </summary>
        public const string CELL_FIXING_BOTTOM_LEFT = "63af6d32-8392-4320-9bbe-dbc9c2c4a990";
        public const string CELL_FIXING_BOTTOM_RIGHT = "1e2388db-dd6e-4919-821a-f77744ef890f";
        public const string CELL_FIXING_BOTTOM = "3f9bd48b-b7e5-4073-81ff-e86e8f60ce21";
        public const string CELL_FIXING_LEFT = "ff2aada2-96ad-4d2b-a6cb-6f731c7153ad";
        public const string CELL_FIXING_RIGHT = "b94de47a-72e8-40aa-8c70-0bf6f5b16edc";
        public const string CELL_FIXING_TOP_LEFT = "91b1f4d8-831f-424e-80b8-7961c817cc32";
        public const string CELL_FIXING_TOP_RIGHT = "d4ac3fba-d3d1-4f8a-81ec-ae7c205e7c8b";
        public const string CELL_FIXING_TOP = "031aa253-c7cf-4396-ac06-f858a64bd3aa";

        /// <summary>
        /// Skin ids for the four unfix buttons, passed verbatim to the factory like the fix ids.
        /// </summary>
        public const string CELL_UNFIXING_RIGHT = "{67EB458B-6B21-4427-BED9-F1119C6AFA61}";
        public const string CELL_UNFIXING_TOP = "{7DA71EFD-8B52-45A3-A135-A5C14F0B7DC3}";
        public const string CELL_UNFIXING_BOTTOM = "{00FE43B5-71D1-4677-A57E-ADA29939963C}";
        public const string CELL_UNFIXING_LEFT = "{04E14E09-9F6B-427B-8140-514A2F490916}";
        /// <summary>
        /// Skin id for the composite swap button created in the constructor.
        /// </summary>
        public const string SWAP_SELECTION_WINDOW = "F7C488AD-92C7-48C1-A3B0-A65F17C722AD";

        /// <summary>
        /// Resolved from the service locator when the instance is created, before the constructor
        /// body runs; used only to attach and detach the global mouse-move handler.
        /// </summary>
        private readonly IGlobalEvents _globalEvents = DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();

        /// <summary>
        /// Assigned once in createFixButtons from the constructor; the visibility setters and
        /// layout code dereference these fields without null checks.
        /// </summary>
        private ISimpleButton _fixTopLeftButton;
        private ISimpleButton _fixTopRightButton;
        private ISimpleButton _fixBottomLeftButton;
        private ISimpleButton _fixBottomRightButton;
        private ISimpleButton _fixTopButton;
        private ISimpleButton _fixBottomButton;
        private ISimpleButton _fixLeftButton;
        private ISimpleButton _fixRightButton;
        private ISimpleButton _unfixTopButton;
        private ISimpleButton _unfixBottomButton;
        private ISimpleButton _unfixLeftButton;
        private ISimpleButton _unfixRightButton;
        /// <summary>
        /// Set in Activate and cleared in Deactivate, so it is null whenever the substrate is
        /// inactive.
        /// </summary>
        private IVideoChannel _channel;
        /// <summary>
        /// Root-coordinate point of the last press on a fix button, recorded in MouseDown and never
        /// updated by MouseMove, so every reported delta is measured from the press point rather
        /// than from the previous move.
        /// </summary>
        private Point _mouseLocation;
        /// <summary>
        /// Reset on each press and set by any captured move, so a press that turns into a drag does
        /// not also raise CellFixingRequest on release.
        /// </summary>
        private bool _wasMouseMove;

        public ICompositeBackgroundButton SwapWindow { get; }

        public EditingModeSubstrate(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(skinId, renderer, factory)
        {
            SwapWindow = factory.CreateCompositeBackgroundButton(SWAP_SELECTION_WINDOW);
            SwapWindow.ZOrder = -3;
            Controls.Add(SwapWindow);
            // Must run before setConstraintsToSwapImage, which anchors SwapWindow to the edge fix
            // buttons. Added after SwapWindow, the buttons lie above it (their ZOrder), and a press
            // on one reaches it, not the swap area's drag.
            createFixButtons();

            // Places every fix and unfix button before the swap area is anchored to the edge
            // buttons.
            setFixButtonsConstraint();
            setConstraintsToSwapImage();
        }
        /// <summary>
        /// Left empty: this substrate builds all its controls in the constructor instead.
        /// </summary>
        protected override void CreateToolbarElements()
        {

        }

        protected override void SetElementsConstraints()
        {

        }

        /// <summary>
        /// Provides event to be subscribed wihtout IGraphicControl interface
        /// </summary>
        public event EventHandler<ChainedMouseEventArgs> SwapWindowMouseDown
        {
            // Handlers are attached straight to SwapWindow.MouseDown with no wrapper, so removing
            // the same delegate detaches it from SwapWindow.
            add { SwapWindow.MouseDown += value; }
            remove { SwapWindow.MouseDown -= value; }
        }
        /// <summary>
        /// Provides direction of requested cell fixing
        /// </summary>
        public event DataEventHandler<Contracts.Zoom.CellFixingDirection> CellFixingRequest;
        /// <summary>
        /// The channel is stored before base.Activate runs; a null channel skips the zoom-mode
        /// switch but the global mouse handler is still attached.
        /// </summary>
        public override void Activate(ISelectableControl control, IVideoChannel channel)
        {
            _channel = channel;
            base.Activate(control, channel);

            _channel?.View.ZoomController.SetLayoutEditingMode(true);
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
        }
        /// <summary>
        /// Detaches the global mouse handler first, then turns layout editing off on the stored
        /// channel, if any, and forgets it, before the base class deactivates.
        /// </summary>
        public override void Deactivate()
        {
            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            if (_channel != null)
            {
                _channel.View.ZoomController.SetLayoutEditingMode(false);
                _channel = null;
            }

            base.Deactivate();
        }
        /// <summary>
        /// True for layout editing or cell fixing unless immersion editing is also set; for
        /// example, IsCellFixing true with IsImmersionEditing true yields false.
        /// </summary>
        public override bool IsModeSupported(DRAREREX.Framework.UI.Contracts.LayoutManager.MonitorViewMode mode, IVideoChannel channel)
        {
            return !mode.IsImmersionEditing && (mode.IsLayoutEditing || mode.IsCellFixing);
        }
       
        /// <summary>
        /// Reserves FIX_BUTTONS_PADDING on every side; the value comes from the constant, not from
        /// measured button sizes.
        /// </summary>
        public override global::System.Windows.Forms.Padding GetControlPadding()
        {
            return new global::System.Windows.Forms.Padding(FIX_BUTTONS_PADDING);
        }
        /// <summary>
        /// Corner buttons follow the two sides they touch: top true with left false shows the top
        /// button but hides the top-left corner. The non-short-circuit &amp; on bools gives the
        /// same result as &amp;&amp;.
        /// </summary>
        public void SetFixButtonsVisibility(bool left, bool top, bool right, bool bottom)
        {
            _fixLeftButton.IsVisible = left;
            _fixTopButton.IsVisible = top;
            _fixRightButton.IsVisible = right;
            _fixBottomButton.IsVisible = bottom;

            _fixTopLeftButton.IsVisible = top & left;
            _fixTopRightButton.IsVisible = top & right;
            _fixBottomLeftButton.IsVisible = bottom & left;
            _fixBottomRightButton.IsVisible = bottom & right;
        }

        /// <summary>
        /// Creates a button with the given skin and adds it to Controls without layout constraints
        /// or event wiring; the caller positions it and later passes it to RemoveLinkButton.
        /// </summary>
        public ISimpleButton AddLinkButton(string skinId)
        {
            ISimpleButton linkButton = ControlsFactory.CreateSimpleButton(skinId);
            Controls.Add(linkButton);
            return linkButton;
        }

        public void RemoveLinkButton(ISimpleButton linkButton)
        {
            Controls.Remove(linkButton);
        }

        /// <summary>
        /// The horizontal flag drives the left and right unfix buttons together, and the vertical
        /// flag drives top and bottom.
        /// </summary>
        public void SetUnfixButtonsVisibility(bool horizontal, bool vertical)
        {
            _unfixRightButton.IsVisible = _unfixLeftButton.IsVisible = horizontal;
            _unfixBottomButton.IsVisible = _unfixTopButton.IsVisible = vertical;
        }

        /// <summary>
        /// Runs on every global mouse move while active: the swap area is checked only when the
        /// pointer is over it with no mouse button held, so dragging across it or leaving it clears
        /// the check.
        /// </summary>
        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        { SwapWindow.SetCheck(e.ControlWithMouse == SwapWindow && e.Button == global::System.Windows.Forms.MouseButtons.None); }


        /// <summary>
        /// All four unfix buttons share one tooltip title; only their direction and skin differ.
        /// </summary>
        private void createFixButtons()
        {
            _fixTopLeftButton = createFixButton(Contracts.Zoom.CellFixingDirection.TopLeft, CELL_FIXING_TOP_LEFT, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_FixTopLeftButton_ToolTipTitle);
            _fixTopRightButton = createFixButton(Contracts.Zoom.CellFixingDirection.TopRight, CELL_FIXING_TOP_RIGHT, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_FixTopRightButton_ToolTipTitle);
            _fixBottomLeftButton = createFixButton(Contracts.Zoom.CellFixingDirection.BottomLeft, CELL_FIXING_BOTTOM_LEFT, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_FixBottomLeftButton_ToolTipTitle);
            _fixBottomRightButton = createFixButton(Contracts.Zoom.CellFixingDirection.BottomRight, CELL_FIXING_BOTTOM_RIGHT, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_FixBottomRightButton_ToolTipTitle);
            _fixBottomButton = createFixButton(Contracts.Zoom.CellFixingDirection.Bottom, CELL_FIXING_BOTTOM, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_FixBottomButton_ToolTipTitle);
            _fixTopButton = createFixButton(Contracts.Zoom.CellFixingDirection.Top, CELL_FIXING_TOP, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_FixTopButton_ToolTipTitle);
            _fixLeftButton = createFixButton(Contracts.Zoom.CellFixingDirection.Left, CELL_FIXING_LEFT, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_FixLeftButton_ToolTipTitle);
            _fixRightButton = createFixButton(Contracts.Zoom.CellFixingDirection.Right, CELL_FIXING_RIGHT, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_FixRightButton_ToolTipTitle);

            _unfixBottomButton = createFixButton(Contracts.Zoom.CellFixingDirection.UnfixBottom, CELL_UNFIXING_BOTTOM, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_UnFixButton_ToolTipTitle);
            _unfixTopButton = createFixButton(Contracts.Zoom.CellFixingDirection.UnfixTop, CELL_UNFIXING_TOP, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_UnFixButton_ToolTipTitle);
            _unfixLeftButton = createFixButton(Contracts.Zoom.CellFixingDirection.UnfixLeft, CELL_UNFIXING_LEFT, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_UnFixButton_ToolTipTitle);
            _unfixRightButton = createFixButton(Contracts.Zoom.CellFixingDirection.UnfixRight, CELL_UNFIXING_RIGHT, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_UnFixButton_ToolTipTitle);
        }

        /// <summary>
        /// Tag holds the direction, which every mouse handler casts back; ZOrder -1 keeps each
        /// button above SwapWindow at -3.
        /// </summary>
        private ISimpleButton createFixButton(Contracts.Zoom.CellFixingDirection fixDirection, string skinId, string tooltip)
        {
            ISimpleButton fixButton = ControlsFactory.CreateSimpleButton(skinId);
            fixButton.ZOrder = -1;
            fixButton.Tag = fixDirection;
            fixButton.ToolTipInfo.Title = tooltip;
            subscribeToFixButtonEvents(fixButton);
            Controls.Add(fixButton);

            return fixButton;
        }

        /// <summary>
        /// Click decides a fix request, while down, move and up together form the drag that adjusts
        /// a spring.
        /// </summary>
        private void subscribeToFixButtonEvents(ISimpleButton fixButton)
        {
            fixButton.Click += cellFixingButton_Click;
            fixButton.MouseUp += cellFixingButton_MouseUp;
            fixButton.MouseDown += cellFixingButton_MouseDown;
            fixButton.MouseMove += cellFixingButton_MouseMove;
        }

        /// <summary>
        /// Raises CellFixingRequest only when no captured move happened since the press. The Tag
        /// cast depends on createFixButton having stored a CellFixingDirection.
        /// </summary>
        private void cellFixingButton_Click(object sender, EventArgs e)
        {
            var fixButton = sender as ISimpleButton;

            if (fixButton != null && !_wasMouseMove)
            {
                DRAREREX.Framework.UI.Contracts.Zoom.CellFixingDirection fixDirection = (DRAREREX.Framework.UI.Contracts.Zoom.CellFixingDirection)fixButton.Tag;
                onCellFixingRequest(fixDirection);
            }
        }

        /// <summary>
        /// Releasing capture ends the drag, so later moves over the button are ignored by the
        /// MouseMove handler.
        /// </summary>
        private void cellFixingButton_MouseUp(object sender, global::System.Windows.Forms.MouseEventArgs e)
        {
            var fixButton = sender as ISimpleButton;

            if (fixButton != null)
            {
                fixButton.Capture = false;
            }
        }

        /// <summary>
        /// Works only while the button holds capture. Any captured move sets _wasMouseMove, even
        /// one that leaves the tracked coordinate unchanged, and corner directions match neither
        /// branch, so they raise nothing here.
        /// </summary>
        private void cellFixingButton_MouseMove(object sender, global::System.Windows.Forms.MouseEventArgs e)
        {
            var fixButton = sender as ISimpleButton;

            if (fixButton != null && fixButton.Capture)
            {
                _wasMouseMove = true;
                Point location = fixButton.ClientPointToRoot(e.Location);
                Contracts.Zoom.CellFixingDirection fixDirection = (Contracts.Zoom.CellFixingDirection)fixButton.Tag;

                // Left, Right and their unfix counterparts report horizontal movement; the first
                // branch that fires returns, so one move raises at most one delta.
                if (_mouseLocation.X != location.X && 
                    (fixDirection == Contracts.Zoom.CellFixingDirection.Left ||
                    fixDirection == Contracts.Zoom.CellFixingDirection.Right ||
                    fixDirection == Contracts.Zoom.CellFixingDirection.UnfixLeft ||
                    fixDirection == Contracts.Zoom.CellFixingDirection.UnfixRight))
                {
                    // Example: a press at root X=200 followed by a move to X=190 raises -10; a
                    // further move to X=185 raises -15, because _mouseLocation is not updated.
                    onSpringChangeRequested(location.X - _mouseLocation.X);
                    return;
                }

                // Top, Bottom and their unfix counterparts report vertical movement in the same
                // way, using Y.
                if (_mouseLocation.Y != location.Y && 
                    (fixDirection == Contracts.Zoom.CellFixingDirection.Top ||
                     fixDirection == Contracts.Zoom.CellFixingDirection.Bottom ||
                     fixDirection == Contracts.Zoom.CellFixingDirection.UnfixTop ||
                     fixDirection == Contracts.Zoom.CellFixingDirection.UnfixBottom))

                {
                    onSpringChangeRequested(location.Y - _mouseLocation.Y);
                    return;
                }
            }

        }

        /// <summary>
        /// The flag is cleared before the sender check so each press starts with Click enabled.
        /// </summary>
        private void cellFixingButton_MouseDown(object sender, global::System.Windows.Forms.MouseEventArgs e)
        {
            _wasMouseMove = false;
            var fixButton = sender as ISimpleButton;

            if (fixButton != null)
            {
                fixButton.Capture = true;
                // Stored in root coordinates, matching the conversion in MouseMove, so both points
                // are compared in the same frame.
                _mouseLocation = fixButton.ClientPointToRoot(e.Location);
                Contracts.Zoom.CellFixingDirection fixDirection = (Contracts.Zoom.CellFixingDirection) fixButton.Tag;

                // Corner directions are excluded: they capture the mouse but never raise
                // SpringChangeRequesting.
                if (fixDirection == Contracts.Zoom.CellFixingDirection.Left ||
                    fixDirection == Contracts.Zoom.CellFixingDirection.Right ||
                    fixDirection == Contracts.Zoom.CellFixingDirection.Top ||
                    fixDirection == Contracts.Zoom.CellFixingDirection.Bottom ||
                    fixDirection == Contracts.Zoom.CellFixingDirection.UnfixLeft ||
                    fixDirection == Contracts.Zoom.CellFixingDirection.UnfixRight ||
                    fixDirection == Contracts.Zoom.CellFixingDirection.UnfixTop ||
                    fixDirection == Contracts.Zoom.CellFixingDirection.UnfixBottom)
                {
                    onSpringChangeRequesting(fixDirection);
                }
            }
        }

        /// <summary>
        /// Raised through CallHelper with this substrate as the sender and the button's direction
        /// as data.
        /// </summary>
        private void onCellFixingRequest(Contracts.Zoom.CellFixingDirection direction)
        {
            CallHelper.Call(CellFixingRequest, this, direction);
        }

        /// <summary>
        /// SpringChangeRequesting fires once per press on an edge or unfix button, before any
        /// SpringChangeRequested deltas from the drag that follows it.
        /// </summary>
        public event DataEventHandler<Contracts.Zoom.CellFixingDirection> SpringChangeRequesting;
        public event DataEventHandler<int> SpringChangeRequested;

        private void onSpringChangeRequested(int value)
        {
            CallHelper.Call(SpringChangeRequested, this, value);
        }

        private void onSpringChangeRequesting(Contracts.Zoom.CellFixingDirection fixDirection)
        {
            CallHelper.Call(SpringChangeRequesting, this, fixDirection);
        }

        /// <summary>
        /// Each button is removed from the spring layout and then given two zero-offset
        /// constraints, one per axis.
        /// </summary>
        private void setFixButtonsConstraint()
        {
            base.SpringLayout.RemoveLayoutControl(_fixTopLeftButton);
            base.SpringLayout.RemoveLayoutControl(_fixTopRightButton);
            base.SpringLayout.RemoveLayoutControl(_fixBottomLeftButton);
            base.SpringLayout.RemoveLayoutControl(_fixBottomRightButton);
            base.SpringLayout.RemoveLayoutControl(_fixBottomButton);
            base.SpringLayout.RemoveLayoutControl(_fixTopButton);
            base.SpringLayout.RemoveLayoutControl(_fixLeftButton);
            base.SpringLayout.RemoveLayoutControl(_fixRightButton);

            base.SpringLayout.RemoveLayoutControl(_unfixBottomButton);
            base.SpringLayout.RemoveLayoutControl(_unfixTopButton);
            base.SpringLayout.RemoveLayoutControl(_unfixLeftButton);
            base.SpringLayout.RemoveLayoutControl(_unfixRightButton);

            // Corner buttons sit flush in the matching corners of this substrate, and edge buttons
            // are centred along their side.
            base.SpringLayout.SetConstraint(Edge.Top, _fixTopLeftButton, 0, Edge.Top, this);
            base.SpringLayout.SetConstraint(Edge.Left, _fixTopLeftButton, 0, Edge.Left, this);

            base.SpringLayout.SetConstraint(Edge.Top, _fixTopRightButton, 0, Edge.Top, this);
            base.SpringLayout.SetConstraint(Edge.Right, _fixTopRightButton, 0, Edge.Right, this);

            base.SpringLayout.SetConstraint(Edge.Left, _fixBottomLeftButton, 0, Edge.Left, this);
            base.SpringLayout.SetConstraint(Edge.Bottom, _fixBottomLeftButton, 0, Edge.Bottom, this);

            base.SpringLayout.SetConstraint(Edge.Right, _fixBottomRightButton, 0, Edge.Right, this);
            base.SpringLayout.SetConstraint(Edge.Bottom, _fixBottomRightButton, 0, Edge.Bottom, this);

            base.SpringLayout.SetConstraint(Edge.HorizontalCenter, _fixBottomButton, 0, Edge.HorizontalCenter, this);
            base.SpringLayout.SetConstraint(Edge.Bottom, _fixBottomButton, 0, Edge.Bottom, this);

            base.SpringLayout.SetConstraint(Edge.HorizontalCenter, _fixTopButton, 0, Edge.HorizontalCenter, this);
            base.SpringLayout.SetConstraint(Edge.Top, _fixTopButton, 0, Edge.Top, this);

            base.SpringLayout.SetConstraint(Edge.Left, _fixLeftButton, 0, Edge.Left, this);
            base.SpringLayout.SetConstraint(Edge.VerticalCenter, _fixLeftButton, 0, Edge.VerticalCenter, this);

            base.SpringLayout.SetConstraint(Edge.Right, _fixRightButton, 0, Edge.Right, this);
            base.SpringLayout.SetConstraint(Edge.VerticalCenter, _fixRightButton, 0, Edge.VerticalCenter, this);

            // Unfix buttons are placed beside fix buttons on the opposite side: the bottom unfix
            // button sits just left of the top fix button, and the left unfix button sits just
            // above the right fix button.
            base.SpringLayout.SetConstraint(Edge.Right, _unfixBottomButton, 0, Edge.Left, _fixTopButton);
            base.SpringLayout.SetConstraint(Edge.Top, _unfixBottomButton, 0, Edge.Top, _fixTopButton);

            base.SpringLayout.SetConstraint(Edge.Right, _unfixTopButton, 0, Edge.Left, _fixBottomButton);
            base.SpringLayout.SetConstraint(Edge.Top, _unfixTopButton, 0, Edge.Top, _fixBottomButton);

            base.SpringLayout.SetConstraint(Edge.Left, _unfixLeftButton, 0, Edge.Left, _fixRightButton);
            base.SpringLayout.SetConstraint(Edge.Bottom, _unfixLeftButton, 0, Edge.Top, _fixRightButton);

            base.SpringLayout.SetConstraint(Edge.Left, _unfixRightButton, 0, Edge.Left, _fixLeftButton);
            base.SpringLayout.SetConstraint(Edge.Bottom, _unfixRightButton, 0, Edge.Top, _fixLeftButton);
        }

        /// <summary>
        /// The swap area stretches from the outer edge of each edge button; since those buttons are
        /// pinned flush to this substrate, it covers the whole substrate beneath them.
        /// </summary>
        private void setConstraintsToSwapImage()
        {

            base.SpringLayout.SetConstraint(Edge.Top, SwapWindow, 0, Edge.Top, this._fixTopButton);
            base.SpringLayout.SetConstraint(Edge.Left, SwapWindow, 0, Edge.Left, this._fixLeftButton);
            base.SpringLayout.SetConstraint(Edge.Bottom, SwapWindow, 0, Edge.Bottom, this._fixBottomButton);
            base.SpringLayout.SetConstraint(Edge.Right, SwapWindow, 0, Edge.Right, this._fixRightButton);
        }
    }
}
