using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Container
{
    /// <summary>
    /// Represents vertical aligned container of IGraphicControls
    /// </summary>
    public partial class VerticalContainer
        : Widget.Widget, IVerticalContainer
    {
        /// <summary>
        /// Height in pixels added above the first item when AddTopMarginBeforeElements is used.
        /// </summary>
        private const int TOP_CONTROLS_MARGIN = 26;
        private readonly IWidget         _controlContainer;
        private readonly SpringLayout _layout;

        private int _topMarginBeforeElements;

        /// <summary>
        /// Application Layout for controls in this container
        /// </summary>
        private SpringLayout ContainerLayout { get; }

        public VerticalContainer(string                    skinId,
                                 IGraphicControlRenderer   renderer,
                                 IGraphicControlsFactory   factory)
            : base(skinId, renderer, factory.LayerFactory)
        {
            // Items live in this inner clipping widget, not in the container itself, so the outer
            // layout can stretch it while the inner layout stacks items.
            _controlContainer = factory.CreateWidget(string.Empty);
            _controlContainer.ClippingState = true;
            Controls.Add(_controlContainer);

            _layout = new SpringLayout();
            Layout = _layout;

            setConstraints();

            ContainerLayout = new SpringLayout();
            _controlContainer.Layout = ContainerLayout;
        }

        #region IVerticalContainer

        /// <summary>
        /// Indicates whether maximum width of contained controls should be constrained.
        /// </summary>
        public bool WidthConstraint { get; set; }

        /// <summary>
        /// Sets the vertical spacing between container items
        /// </summary>
        public int ControlsSpacing { get; set; }

        /// <summary>
        /// Event to inform about changes of maximum height
        /// </summary>
        public event EventHandler MaxHeightChanged;

        /// <summary>
        /// Adds space on top edge for controls
        /// </summary>
        public void AddTopMarginBeforeElements()
        {
            // Setting the margin is absolute, not cumulative: calling this twice still yields 26.
            _topMarginBeforeElements = TOP_CONTROLS_MARGIN;
            SetContainerConstraints();
            Size = new Size(Size.Width, GetControlsContainerMaxHeight());
        }

        /// <summary>
        /// Removed space on top edge from container controls margin
        /// </summary>
        public void RemoveTopMarginBeforeElements()
        {
            _topMarginBeforeElements = 0;
            SetContainerConstraints();
            Size = new Size(Size.Width, GetControlsContainerMaxHeight());
        }

        /// <inheritdoc />
        protected override void OnParentChanged(IWidget e)
        {
            // reset skin application state if parent changes to null
            if (Parent == null)
            {
                // Clearing the flag makes the skin apply again when the container is reattached.
                WasSkinApplied = false;
            }

            base.OnParentChanged(e);
        }

        /// <summary>
        /// Controls which this container contains
        /// </summary>
        /// <param name="controls">collection of controls</param>
        public void AddControls(IEnumerable<IGraphicControl> controls)
        {
            Guard.ArgumentNotNull(controls, nameof(controls));
            foreach (var control in controls)
            {
                addControl(control);
            }
            SetContainerConstraints();
        }

        /// <summary>
        /// Adds control 
        /// </summary>
        /// <param name="control">graphic control</param>
        public void AddControl(IGraphicControl control)
        {
            Guard.ArgumentNotNull(control, nameof(control));
            addControl(control);
            
            SetContainerConstraints();
        }

        /// <summary>
        /// Removes control 
        /// </summary>
        /// <param name="control">graphic control</param>
        public void RemoveControl(IGraphicControl control)
        {
            Guard.ArgumentNotNull(control, nameof(control));
            if (!_controlContainer.Controls.Contains(control))
            {
                return;
            }

            unsubscribeControl(control);

            _controlContainer.Controls.Remove(control);
            SetContainerConstraints();
        }

        /// <summary>
        /// Removes all controls without change size
        /// </summary>
        public void RemoveAllControls()
        {
            // Unlike Clear, controls are only detached and stay usable by the caller; the size is
            // not recalculated.
            ContainerLayout.DiscardConstraints();

            // Iterates the live collection, so unsubscribeControl must not modify it.
            foreach (var control in _controlContainer.Controls)
            {
                unsubscribeControl(control);
            }
            _controlContainer.Controls.Clear();
        }

        /// <summary>
        /// Removes and disposes all controls
        /// </summary>
        public void Clear()
        {
            ContainerLayout.DiscardConstraints();

            foreach (var control in _controlContainer.Controls)
            {
                unsubscribeControl(control);
                control.Dispose();
            }
            _controlContainer.Controls.Clear();
        }

        /// <summary>
        /// Get maximum height necessary to show all controls in container.
        /// (Summary of all controls heights, spacing, additionalTopSpace, Padding)
        /// </summary>
        /// <returns></returns>
        public int GetControlsContainerMaxHeight()
        {
            int itemsCount = _controlContainer.Controls.Count;
            // Spacing counts gaps only, e.g. three items of 30 with spacing 5, margin 26 and
            // vertical padding 10 gives 90 + 10 + 26 + 10 = 136.
            int spacing = itemsCount > 1 ? (itemsCount - 1) * ControlsSpacing : 0;
            return _controlContainer.Controls.Sum(control => control.Height) +
                   spacing + _topMarginBeforeElements + Padding.Vertical;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Sets the vertical spacing between container items
        /// and maximum width and placement in center of this Control for all <see cref="VerticalContainer._controlContainer"/> controls.
        /// This Method has to be called after any member of <see cref="VerticalContainer._controlContainer.Controls"/>
        /// is removed or added 
        /// </summary>
        protected void SetContainerConstraints()
        {
            // Constraints are rebuilt from scratch each time because each item is pinned to the
            // one before it; a removed item would otherwise leave a dangling reference.
            ContainerLayout.DiscardConstraints();

            IGraphicControl previousControl = null;
            foreach (var control in _controlContainer.Controls)
            {
                // maintain spatial layout - at this time items are placed relative to the _controlContainer
                if (previousControl == null)
                {
                    // The first item sits the top margin below the inner container's top; each
                    // later item sits ControlsSpacing below the previous item's bottom.
                    ContainerLayout.SetConstraint(Edge.Top, control, _topMarginBeforeElements, Edge.Top, _controlContainer);
                }
                else
                {
                    ContainerLayout.SetConstraint(Edge.Top, control, ControlsSpacing, Edge.Bottom, previousControl);
                }
                previousControl = control;

                // center items horizontally
                ContainerLayout.SetConstraint(Edge.HorizCenter, control, 0, Edge.HorizCenter, _controlContainer);

                if (WidthConstraint)
                {
                    // With horizontal centering also set, pinning the right edge effectively
                    // stretches each item to the container width.
                    ContainerLayout.SetConstraint(Edge.Right, control, 0, Edge.Right, _controlContainer);
                }
            }

            InvalidateLayout();
        }

        /// <summary>
        /// Sets fixed constraints for container.
        /// </summary>
        private void setConstraints()
        {
            _layout.DiscardConstraints();

            // Constrain control container's edges to ours
            _layout.SetConstraint(Edge.Bottom, _controlContainer, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Left, _controlContainer, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.HorizCenter, _controlContainer, 0, Edge.HorizCenter, this);
            _layout.SetConstraint(Edge.Top, _controlContainer, 0, Edge.Top, this);

            InvalidateLayout();
        }

        protected int GetContainerWidth()
        {
            // Max throws InvalidOperationException on an empty collection, so callers need at
            // least one control.
            return _controlContainer.Controls.Max(control => control.Width) + Padding.Horizontal;
        }

        private void control_SizeChanged(object sender, EventArgs e)
        {
            onMaxHeightChanged();
        }

        private void control_SkinApplied(object sender, EventArgs e)
        {
            onMaxHeightChanged();
        }

        /// <summary>
        /// Size and skin changes both can change item heights; the container only notifies and does
        /// not resize itself.
        /// </summary>
        private void onMaxHeightChanged()
        {
            OnMaxHeigthChanged();
        }

        private void addControl(IGraphicControl control)
        {
            // Duplicates are ignored so a control is never subscribed twice or laid out twice.
            if (_controlContainer.Controls.Contains(control))
            {
                return;
            }

            // Items adopt this container's layer as they are added; later layer changes of the
            // container are not propagated here.
            control.Layer = Layer;

            subscribeControl(control);

            _controlContainer.Controls.Add(control);
        }

        private void subscribeControl(IGraphicControl control)
        {
            control.SizeChanged += control_SizeChanged;
            control.SkinApplied += control_SkinApplied;
        }

        private void unsubscribeControl(IGraphicControl control)
        {
            if (control == null)
            {
                return;
            }

            control.SizeChanged -= control_SizeChanged;
            control.SkinApplied -= control_SkinApplied;
        }
        #endregion Private methods
    }
}
