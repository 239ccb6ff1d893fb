/*
 * Adds a pair of up and down scroll buttons, stacked in a narrow container at the right edge, to
 * the scrolling panel provided by ScrollPanelBase. The constructor builds the buttons and the
 * container. When a skin is applied, the container is sized and SpringLayout constraints place it
 * and fit ControlPanel into the remaining width. Clicks scroll one step in the matching direction,
 * and UpdateScrollButtonsEnable enables each button from CanScrollUp and CanScrollDown.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.ControlToolbar
{
    public class ScrollPanelWithButtons : ScrollPanelBase
    {
        public const string SCROLL_UP_BUTTON_SKIN = @"{9E42D7C2-460A-48C2-B0FE-C1055E325E38}";
        public const string SCROLL_DOWN_BUTTON_SKIN = @"{DE65570E-3A74-409D-BA78-C9B16DEA4077}";

        #region Fields

        protected readonly ISimpleButton ScrollUpButton;

        protected readonly ISimpleButton ScrollDownButton;

        protected readonly IWidget ScrollBarContainer;

        #endregion

        #region .Ctor

        public ScrollPanelWithButtons(string skinId, IGraphicControlsFactory controlsFactory,
            IGraphicControlRenderer renderer, string scrollUpButtonSkinId, string scrollDownButtonSkinId)
            : base(skinId, controlsFactory, renderer)
        {
            ScrollUpButton = controlsFactory.CreateSimpleButton(scrollUpButtonSkinId);
            // Buttons are kept out of focus handling and get localized tooltip titles.
            ScrollUpButton.IsFocusable = false;
            ScrollUpButton.ToolTipInfo.Title = LocalizableResources.StringResources.ThumbnailToolbar_ScrollUpButton_ToolTipTitle;

            ScrollDownButton = controlsFactory.CreateSimpleButton(scrollDownButtonSkinId);
            ScrollDownButton.IsFocusable = false;
            ScrollDownButton.ToolTipInfo.Title = LocalizableResources.StringResources.ThumbnailToolbar_ScrollDownButton_ToolTipTitle;

            ScrollUpButton.Click += scrollUpButton_Click;
            ScrollDownButton.Click += scrollDownButton_Click;

            // The container is created with an empty skin id; it holds only the two buttons and
            // gets its own layout in SetConstraints.
            ScrollBarContainer = controlsFactory.CreateWidget(string.Empty);
            ScrollBarContainer.Controls.Add(ScrollUpButton);
            ScrollBarContainer.Controls.Add(ScrollDownButton);
            // A container resize is reported to the base through OnContainerWidthChanged.
            ScrollBarContainer.SizeChanged += (s, e) => OnContainerWidthChanged();
            Controls.Add(ScrollBarContainer);
        }

        #endregion

        #region Properties

        public Size ScrollUpButtonSize
        {
            get { return ScrollUpButton.Size; }
            set { ScrollUpButton.Size = value; }
        }

        public Size ScrollDownButtonSize
        {
            get { return ScrollDownButton.Size; }
            set { ScrollDownButton.Size = value; }
        }

        public override int ContainerWidth
        {
            get
            {
                // Width available to the content is the client width less the down button's width.
                return ClientSize.Width - ScrollDownButtonSize.Width;
            }
        }

        #endregion

        #region Overrides

        protected virtual void SetConstraints()
        {
            // A fresh SpringLayout is built and assigned to the container on each call, so
            // constraints from an earlier skin are not carried over.
            SpringLayout layout = new SpringLayout();
            ScrollBarContainer.Layout = layout;

            // Within the container the up button is pinned to the top and the down button to the
            // bottom.
            layout.SetConstraint(Edge.Top, ScrollUpButton, 0, Edge.Top, ScrollBarContainer);
            layout.SetConstraint(Edge.Bottom, ScrollDownButton, 0, Edge.Bottom, ScrollBarContainer);

            SpringLayout.SetConstraint(Edge.VerticalCenter, ScrollBarContainer, 0, Edge.VerticalCenter, this);
            SpringLayout.SetConstraint(Edge.Right, ScrollBarContainer, 0, Edge.Right, this);

            // ControlPanel stretches from this panel's left edge to the container's left edge, so
            // it gets all the width not taken by the buttons.
            SpringLayout.SetConstraint(Edge.Left, ControlPanel, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Right, ControlPanel, 0, Edge.Left, ScrollBarContainer);
        }

        protected override Size GetSizeForControlPanel()
        {
            var baseSize = base.GetSizeForControlPanel();
            // For example, a base size of 300 by 60 with a 20-pixel container yields 280 by 60.
            return new Size(baseSize.Width - ScrollBarContainer.Width, baseSize.Height);
        }

        protected override void OnSkinApplied()
        {
            // The container is sized to the up button's width by ScrollBarHeight before
            // constraints are set and before the base reacts to the skin, so both work with its
            // final size.
            ScrollBarContainer.Size = new Size(ScrollUpButton.Width, ScrollBarHeight);

            SetConstraints();

            base.OnSkinApplied();
        }

        protected override void UpdateScrollButtonsEnable()
        {
            ScrollDownButton.IsEnabled = CanScrollDown();
            ScrollUpButton.IsEnabled = CanScrollUp();
            // Scrolling counts as enabled when either direction is available.
            IsScrollEnabled = ScrollUpButton.IsEnabled || ScrollDownButton.IsEnabled;
        }

        #endregion

        #region Event handlers

        private void scrollUpButton_Click(object sender, EventArgs e)
        {
            // Rechecked at click time, so a click when no scroll is possible does nothing.
            if (CanScrollUp())
            {
                ScrollOnce(isScrollUp: true);
            }
        }

        private void scrollDownButton_Click(object sender, EventArgs e)
        {
            if (CanScrollDown())
            {
                ScrollOnce(isScrollUp: false);
            }
        }

        #endregion
    }
}
