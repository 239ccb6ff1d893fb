/*
 * Holds two containers supplied by the caller and tracks the video frame of the channel it was
 * last activated for. The bottom container's position and size are computed in code from the frame
 * and the substrate height. The right container and every button are anchored to the bottom
 * container by spring constraints. Layout does nothing until AddCustomContainers has run and
 * Activate has supplied a frame. Frame size and location events, plus this control's own moves and
 * resizes, all lead to setControlsSize. Toggling SearchPanelExpanded moves the bottom container's
 * top to half height and lifts its children to the top layer.
 */
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate.ArchiveToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.VideoStateSwitcher;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
    /// <summary>
    /// Search overlay that stretches a bottom container under the video frame and a right-hand
    /// panel to the frame's right. Both are resized whenever the frame or the substrate moves or resizes.
    /// </summary>
    public class SearchModeSubstrate : BaseSubstrateWithBottomToolbar, ISearchSubstrate
    {
        /// <summary>
        /// Positioned by setControlsSize rather than by constraints; everything else in the layout
        /// hangs off its edges.
        /// </summary>
        private IWidget _bottomControl;
        private IGraphicControl _rightControl;

        private IMonitorVideoFrame _frame;

        private bool _searchPanelExpanded;

        public SearchModeSubstrate(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory)
        {
        }

        public bool SearchPanelExpanded
        {
            get
            {
                return _searchPanelExpanded;
            }

            set
            {
                // Returning on an unchanged value avoids reassigning layers and resizing for
                // nothing.
                if (_searchPanelExpanded == value) return;

                _searchPanelExpanded = value;

                // _bottomControl must already be set when the value changes. For an archive
                // toolbar only its timeline is re-layered, not the toolbar itself.
                foreach (var control in _bottomControl.Controls)
                {
                    if (control is IArchiveToolbar archiveToolbar)
                    {
                        applyLayerToControl(archiveToolbar.Timeline);
                    }
                    else
                    {
                        applyLayerToControl(control);
                    }
                }

                setControlsSize();
            }
        }

        public override bool IsModeSupported(MonitorViewMode mode, IVideoChannel channel)
        {
            return (mode.IsSearching || mode.IsImmersionSearching) && (channel != null);
        }

        public void AddCustomContainers(IWidget bottomControl, IGraphicControl rightControl)
        {
            // Removing the previous pair first means a second call replaces the containers instead
            // of stacking more of them.
            removeCustomContainers();

            _bottomControl = Guard.ArgumentNotNull(bottomControl, "bottomControl");
            _rightControl = Guard.ArgumentNotNull(rightControl, "rightControl");

            Controls.Add(_bottomControl);
            Controls.Add(_rightControl);

            // Order matters: the containers are added, then the buttons are raised above them,
            // then constraints are set, then sizing runs once both containers exist.
            BringControlsToFront();
            setConstraintsToCustomControls();
            setControlsSize();
        }

        public override void Activate(ISelectableControl control, IVideoChannel channel)
        {
            base.Activate(control, channel);

            // The zoom buttons are added only on the first activation; the Contains check prevents
            // duplicate adds on later ones.
            if (!Controls.Contains(ZoomInButton))
            {
                Controls.Add(ZoomInButton);
                Controls.Add(ZoomOutButton);
            }

            // Same frame as before: the method returns here so handlers are not subscribed twice,
            // and no resize runs.
            if (_frame == channel.View.VideoFrame) return;

            if (_frame != null)
            {
                // Unsubscribing stops the previous frame from driving this substrate's layout.
                _frame.SizeChanged -= control_BoundsChanged;
                _frame.LocationChanged -= control_BoundsChanged;
            }

            _frame = channel.View.VideoFrame;

            // The channel's frame may be null, in which case nothing is subscribed and
            // setControlsSize returns early.
            if (_frame != null)
            {
                _frame.SizeChanged += control_BoundsChanged;
                _frame.LocationChanged += control_BoundsChanged;
            }

            setControlsSize();
        }

        protected override void UpdateButtons(bool isTimeCompressorOn = false)
        {
            var channel = Channel;

            // The archive button needs a channel with an available archive source and a camera.
            bool isVisible = channel != null && channel.IsArchiveDataSourceAvailable && (channel.Camera != null);

            // Even then it is shown only for the vendor flag, or when outside-screen controls are
            // not allowed and the compressor is off. The search button is always hidden in this
            // mode.
            ArchiveButton.IsVisible = isVisible && (OemSpecialVendors.IsLorrifen || (!IsAllowOutsideScreenControls && !isTimeCompressorOn));
            SearchButton.IsVisible = false;

            base.UpdateButtons(isTimeCompressorOn);
        }

        protected override void OnLocationChanged()
        {
            // Bottom container geometry is recomputed from the new position before the base
            // handler runs.
            setControlsSize();

            base.OnLocationChanged();
        }

        protected override void OnSizeChanged()
        {
            setControlsSize();

            base.OnSizeChanged();
        }

        protected override void SetElementsConstraints()
        {
            // Until containers exist the base constraints stay in place; afterwards the buttons'
            // old constraints are cleared so the new ones do not conflict.
            if (_rightControl == null) return;

            SpringLayout.RemoveLayoutControl(ImmersionInButton);
            SpringLayout.RemoveLayoutControl(ZoomInButton);
            SpringLayout.RemoveLayoutControl(ZoomOutButton);
            SpringLayout.RemoveLayoutControl(DefaultVideoStateSwitcher);
            SpringLayout.RemoveLayoutControl(MinimizedVideoStateSwitcher);

            // Immersion button sits at the substrate's right edge, level with the right panel's
            // bottom. Zoom-in sits to its left and zoom-out to the left of zoom-in, all sharing
            // one top edge.
            SpringLayout.SetConstraint(Edge.Right, ImmersionInButton, 0, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Bottom, ImmersionInButton, 0, Edge.Bottom, _rightControl);

            SpringLayout.SetConstraint(Edge.Right, ZoomInButton, 0, Edge.Left, ImmersionInButton);
            SpringLayout.SetConstraint(Edge.Top, ZoomInButton, 0, Edge.Top, ImmersionInButton);

            SpringLayout.SetConstraint(Edge.Right, ZoomOutButton, 0, Edge.Left, ZoomInButton);
            SpringLayout.SetConstraint(Edge.Top, ZoomOutButton, 0, Edge.Top, ZoomInButton);

            VideoStateSwitchers.ForEach(v =>
            {
                // Switchers go 43 px right of the bottom container's right edge, the same column
                // as the live and archive buttons.
                SpringLayout.SetConstraint(Edge.Left, v, 43, Edge.Right, _bottomControl);
                SpringLayout.SetConstraint(Edge.Top, v, 0, Edge.Top, ZoomInButton);
            });

            BringControlsToFront();
        }

        protected override void BringControlsToFront()
        {
            base.BringControlsToFront();

            Controls.BringToFront(ZoomInButton);
            Controls.BringToFront(ZoomOutButton);
            Controls.BringToFront(DefaultVideoStateSwitcher);
            Controls.BringToFront(MinimizedVideoStateSwitcher);
        }

        private void control_BoundsChanged(object sender, global::System.EventArgs e)
        {
            setControlsSize();
        }

        private void setConstraintsToCustomControls()
        {
            // The right panel spans horizontally from the bottom container's right edge to the
            // substrate's right edge.
            SpringLayout.SetConstraint(Edge.Left, _rightControl, 0, Edge.Right, _bottomControl);

            SpringLayout.SetConstraint(Edge.Right, _rightControl, 0, Edge.Right, this);

            SpringLayout.SetConstraint(Edge.Top, _rightControl, 0, Edge.Top, this);

            // The right panel stands beside the video frame and the bottom container (as wide as the
            // frame), down to the bottom container's top, so it shrinks when the search panel expands.
            SpringLayout.SetConstraint(Edge.Bottom, _rightControl, 0, Edge.Top, _bottomControl);

            SpringLayout.SetConstraint(Edge.Left, LiveButton, 43, Edge.Right, _bottomControl);
            // Archive button sits 1 px below the bottom container's top, and the live button 1 px
            // below the archive button.
            SpringLayout.SetConstraint(Edge.Top, ArchiveButton, 1, Edge.Top, _bottomControl);
            SpringLayout.SetConstraint(Edge.Left, ArchiveButton, 43, Edge.Right, _bottomControl);

            SpringLayout.SetConstraint(Edge.Top, LiveButton, 1, Edge.Bottom, ArchiveButton);

            // Time compressor button is pinned to the bottom container's bottom-right corner, and
            // its exit button to the top-right corner.
            SpringLayout.SetConstraint(Edge.Right, TimeCompressorButton, 0, Edge.Right, _bottomControl);
            SpringLayout.SetConstraint(Edge.Bottom, TimeCompressorButton, 0, Edge.Bottom, _bottomControl);

            SpringLayout.SetConstraint(Edge.Right, TimeCompressorExitButton, 0, Edge.Right, _bottomControl);
            SpringLayout.SetConstraint(Edge.Top, TimeCompressorExitButton, 0, Edge.Top, _bottomControl);

            // Constraints for the immersion, zoom and switcher buttons are then applied, now that
            // _rightControl is set.
            SetElementsConstraints();
        }

        private void setControlsSize()
        {
            // Needs both containers and a frame; earlier calls from resize events do nothing.
            if (_bottomControl == null || _rightControl == null || _frame == null) return;

            // Example: with Height 600, expanded gives Y = 300 and height 300; collapsed with a
            // 480 px frame gives Y = 429 and height 600 - 429 = 171.
            _bottomControl.Location = SearchPanelExpanded
                ? new Point(0, Height / 2)
                : new Point(0, _frame.Bounds.Height - 51);

            // Width follows the frame, so the right panel, attached to this container's right
            // edge, starts where the frame ends.
            _bottomControl.Size = new Size(_frame.Width, Height - _bottomControl.Location.Y);
        }

        private void removeCustomContainers()
        {
            if (_bottomControl != null)
            {
                SpringLayout.RemoveLayoutControl(_bottomControl);
                Controls.Remove(_bottomControl);
            }

            if (_rightControl != null)
            {
                SpringLayout.RemoveLayoutControl(_rightControl);
                Controls.Remove(_rightControl);
            }
        }

        private void applyLayerToControl(IGraphicControl control)
        {
            // Expanded puts the children on the top layer above other elements; collapsed returns
            // them to the video elements layer.
            control.Layer = _searchPanelExpanded ? LayerFactory.GetTopLayer() : LayerFactory.GetVideoElementsLayer();
        }
    }
}
