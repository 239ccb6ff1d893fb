/*
 * Lays out a row of toolbar buttons inside a widget with a spring layout, optionally after a group
 * image. Each added button also gets a divider image, and both are anchored to the previous
 * button's right edge, or to the group image or the container for the first button. The _buttons
 * list keeps that order, so each new button knows what to anchor to. RemoveButtons clears the
 * controls and that list but keeps the group image, whose own position constraints are set only
 * when a skin is applied.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.SystemToolbar
{
    public class ButtonGroupContainer : Widget.Widget, IButtonGroupContainer
    {
        private readonly SpringLayout _springLayout;
        private readonly IList<IGraphicControl> _buttons = new List<IGraphicControl>();
        private readonly IGraphicControl _groupImage;
        private readonly IGraphicControlsFactory _factory;

        public ButtonGroupContainer(IGraphicControlsFactory factory, IGraphicControlRenderer renderer, string groupImageSkinId) : base(renderer, factory.LayerFactory)
        {
            _factory = factory;
            _springLayout = new SpringLayout();
            Layout = _springLayout;
            
            if (groupImageSkinId != string.Empty)
            {
                _groupImage = factory.CreateGraphicControl(groupImageSkinId);
                _groupImage.AutoSize = true;
                Controls.Add(_groupImage);
            }
        }
        public bool IsGroupImageVisible { set => _groupImage.IsVisible = value; }
        public Padding GroupImageMargin { get; set; }

        protected override global::System.Drawing.Size GetPreferredSize(global::System.Drawing.Size proposedSize)
        {
            // The size comes from the spring constraints alone, and the proposed size is ignored.
            return _springLayout.GetPreferredLayoutSize(this);
        }

        public void AddButton(IGraphicControl button)
        {
            Guard.ArgumentNotNull(button, "button");

            var dividerImage = _factory.CreateGraphicControl("{9C6E063C-4E56-4014-AA50-8006D1C2D2A0}");
            dividerImage.AutoSize = true;
            Controls.Add(dividerImage);

            var lastButton = _buttons.LastOrDefault();
            if (lastButton == null)
            {
                if(_groupImage != null)
                {
                    _springLayout.SetConstraint(Edge.Left, dividerImage, GroupImageMargin.Right, Edge.Right, _groupImage);
                    // The first button and its divider sit GroupImageMargin.Right units to the
                    // right of the group image's right edge.
                    _springLayout.SetConstraint(Edge.Left, button, GroupImageMargin.Right, Edge.Right, _groupImage);
                }
                else
                    _springLayout.SetConstraint(Edge.Left, button, 0, Edge.Left, this);
            }
            else
            {
                // The offset of -1 overlaps the new button by one unit onto the previous one. For
                // example, a previous right edge at 80 puts the left edges of both the divider and
                // the new button at 79.
                _springLayout.SetConstraint(Edge.Left, dividerImage, -1, Edge.Right, lastButton);
                _springLayout.SetConstraint(Edge.Left, button, -1, Edge.Right, lastButton);
            }

            _springLayout.SetConstraint(Edge.Top, button, 0, Edge.Top, this);

            Controls.Add(button);
            // Sending the divider to the back of the z-order lets the button draw over it where
            // they overlap.
            Controls.SendToBack(dividerImage);
            
            _buttons.Add(button);
        }
        
        public void RemoveButtons()
        {
            // Remove all button dividers and buttons using the spring layout
            foreach (var control in Controls.ToList())
            {
                if (control != _groupImage)
                {
                    _springLayout.RemoveLayoutControl(control);
                    Controls.Remove(control);
                }
            }
            _buttons.Clear();
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            if (_groupImage != null)
            {
                _springLayout.SetConstraint(Edge.Top, _groupImage, 0, Edge.Top, this);
                _springLayout.SetConstraint(Edge.Left, _groupImage, GroupImageMargin.Left, Edge.Left, this);
            }
        }
    }
}
