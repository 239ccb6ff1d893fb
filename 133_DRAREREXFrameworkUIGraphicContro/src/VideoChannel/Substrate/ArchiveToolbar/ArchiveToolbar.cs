/*
 * Hosts a timeline and a time compressor view on the same area of the toolbar and shows one of
 * them at a time. Each child is stretched to fill the toolbar by zero-offset spring constraints on
 * all four edges, so the two overlap exactly. Assigning either child first detaches the previous
 * one from both the control list and the layout. Setting the time compressor switches to the
 * timeline. The two Is*Active properties read the child directly, so that child must already be
 * set.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate.ArchiveToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.ArchiveToolbar
{
    public class ArchiveToolbar : Widget.Widget, IArchiveToolbar
    {
        private ITimeCompressorView _timeCompressor;
        private IHorizontalTimeline _timeline;

        /// <summary>
        /// Kept as a typed field so constraints can be set and removed through the SpringLayout API
        /// while the same instance serves as Layout.
        /// </summary>
        private readonly SpringLayout _layout;

        public ArchiveToolbar(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _layout = new SpringLayout();

            Layout = _layout;
        }

        public override void Dispose()
        {
            // Both children are detached before base disposal; removeControl skips a child that
            // was never set.
            removeControl(_timeCompressor);
            removeControl(_timeline);

            base.Dispose();
        }

        public IHorizontalTimeline Timeline
        {
            get
            {
                return _timeline;
            }

            set
            {
                // Detaching the old timeline first keeps a replaced timeline from staying in
                // Controls with stale constraints beside the new one.
                removeControl(_timeline);

                _timeline = Guard.ArgumentNotNull(value, "timeline");

                Controls.Add(_timeline);

                setConstraintsForPanel(_timeline);
            }
        }

        public void SetTimeCompressorControl(ITimeCompressorView timeCompressor)
        {
            removeControl(_timeCompressor);

            _timeCompressor = Guard.ArgumentNotNull(timeCompressor, "timeCompressor");

            Controls.Add(_timeCompressor);

            setConstraintsForPanel(_timeCompressor);

            // A newly set compressor therefore starts hidden, and the timeline is shown if one is
            // set.
            OpenTimeline();
        }

        public void OpenTimeline()
        {
            setControlsVisibility(false, true);
        }

        public void OpenTimeCompressor()
        {
            setControlsVisibility(true, false);
        }

        public bool IsTimeCompressorActive
        {
            get 
            {
                // Requires SetTimeCompressorControl to have been called, since _timeCompressor is
                // dereferenced without a null check.
                return _timeCompressor.IsVisible;
            }
        }

        public bool IsTimelineActive
        {
            get
            {
                // Requires Timeline to have been set, for the same reason.
                return _timeline.IsVisible;
            }
        }

        private void setConstraintsForPanel(IWidget panel)
        {
            // All four offsets are 0, so the panel takes exactly the toolbar's bounds; both panels
            // get identical constraints and stack on top of each other.
            _layout.SetConstraint(Edge.Top, panel, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Left, panel, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, panel, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, panel, 0, Edge.Bottom, this);
        }

        private void removeControl(IWidget control)
        {
            // The null skip lets the first assignment and Dispose run before any child exists.
            if (control == null) return;

            Controls.Remove(control);
            _layout.RemoveLayoutControl(control);
        }

        private void setControlsVisibility(bool isTimeCompressorVisible, bool isTimelineVisible)
        {
            // Null checks let OpenTimeline and OpenTimeCompressor run before either child is set,
            // as happens when the compressor is set before the timeline.
            if(_timeCompressor != null)
            {
                _timeCompressor.IsVisible = isTimeCompressorVisible;
            }

            if(_timeline != null)
            {
                _timeline.IsVisible = isTimelineVisible;
            }
        }
    }
}
