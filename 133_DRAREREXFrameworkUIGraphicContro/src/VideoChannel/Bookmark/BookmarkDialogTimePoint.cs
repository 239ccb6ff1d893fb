/*
 * One entry in a bookmark dialog for a single time point. A composite button fills the whole
 * control and shows the position as text, and a simple remove button sits on top of it near the
 * right edge. Clicking the time button raises Selected, and clicking the remove button raises
 * RemoveRequested. Layout constraints are set in OnSkinApplied, after the base skin step, and use
 * the remove button's width at that moment.
 */
using System;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark
{
    public class BookmarkDialogTimePoint : Widget.Widget, IBookmarkDialogTimePoint
    {
        public const string TIME_POINT_SKIN_ID = "{84572195-0135-495A-B9C8-740CE8501F9F}";
        public const string REMOVE_BUTTON_SKIN_ID = "{4B7D2794-38DF-44D9-8046-DACF294F3660}";
        private readonly DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ISimpleButton _removeButton;
        private readonly ICompositeBackgroundButton _timePoint;

        public event EventHandler RemoveRequested;

        public event EventHandler Selected;

        public BookmarkDialogTimePoint(DateTime position, string skinId,
            IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            Position = position;
            _timePoint = controlsFactory.CreateCompositeBackgroundButton(TIME_POINT_SKIN_ID);
            // The text is set only here, which matches Position having no setter.
            _timePoint.Text = position.GetShortDateLongTimePreview();
            Controls.Add(_timePoint);
            _timePoint.Click += timePoint_Click;

            _removeButton = controlsFactory.CreateSimpleButton(REMOVE_BUTTON_SKIN_ID);
            _removeButton.Click += removeButton_Click;
            Controls.Add(_removeButton);

            Layout = new SpringLayout();
        }

        public DateTime Position { get; }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // The constraints are applied after the base method returns, so the remove button's
            // width is read after the skin step.
            setConstraint();
        }

        private void setConstraint()
        {
            var spring = Layout as SpringLayout;

            // If Layout is later swapped for something other than a SpringLayout, no constraints
            // are set.
            if (spring == null)
            {
                return;
            }

            // timePoint
            spring.SetConstraint(Edge.Left, _timePoint, 0, Edge.Left, this);
            spring.SetConstraint(Edge.Bottom, _timePoint, 0, Edge.Bottom, this);
            spring.SetConstraint(Edge.Top, _timePoint, 0, Edge.Top, this);
            spring.SetConstraint(Edge.Right, _timePoint, 0, Edge.Right, this);

            // removeButton
            spring.SetConstraint(Edge.VerticalCenter, _removeButton, 0, Edge.VerticalCenter, this);
            // The offset grows with the button's own width plus a fixed 20. For example, a 24-wide
            // button gives an offset of -44.
            spring.SetConstraint(Edge.Right, _removeButton, -_removeButton.Size.Width - 20, Edge.Right, this);
        }

        /// <summary>
        /// Re-raises the inner button's click as this control's own event.
        /// </summary>
        private void timePoint_Click(object sender, EventArgs e) =>
            CallHelper.Call(this, Selected);

        private void removeButton_Click(object sender, EventArgs e) =>
            CallHelper.Call(RemoveRequested, this);
    }
}
