/*
 * Runs a widget on the top layer holding two button pairs, and only the pair that matches
 * Alignment is visible. The bottom pair is a composite-background main button with a max button
 * beside it, anchored to the bottom edge. The top pair is a composite-background main button with
 * a min button beside it, anchored to the top edge. ButtonText and TitleText write to both main
 * buttons, and Click reaches subscribers from whichever main button is pressed. The widget's size
 * is recomputed from the bottom pair each time the bottom main button's skin is applied.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.Button.SlideButtonContainer
{
    public class SlideButtonContainer : UI.GraphicControls.Widget.Widget, ISlideButtonContainer
    {
        private readonly ISimpleButton _buttonMax;
        private readonly ISimpleButton _button;
        private readonly ISimpleButton _topButton;
        private readonly ISimpleButton _topButtonMin;
        private global::System.Windows.Forms.VisualStyles.VerticalAlignment _alignment;

        public global::System.Windows.Forms.VisualStyles.VerticalAlignment Alignment
        {
            get { return _alignment; }
            set
            {
                // Returning early when nothing changes is safe because the constructor already
                // shows the pair matching the initial alignment.
                if (_alignment == value)
                    return;
                _alignment = value;
                // Reads through the property, which already returns the new value assigned above.
                bool topA = (Alignment == global::System.Windows.Forms.VisualStyles.VerticalAlignment.Top);
                _button.IsVisible = _buttonMax.IsVisible = !topA;
                _topButton.IsVisible = _topButtonMin.IsVisible = topA;
            }
        }

        public string ButtonText
        {
            // Reads only the bottom button; the setter writes the same text to both main buttons,
            // so it matches the top one too.
            get { return _button.Text; }
            set { _button.Text = _topButton.Text = value; }
        }

        public string TitleText
        {
            get { return _button.ToolTipInfo.Title; }
            set { _button.ToolTipInfo.Title = _topButton.ToolTipInfo.Title = value; }
        }

        public event EventHandler Click
        {
            add
            {
                // One subscriber is attached to both main buttons, so it fires for whichever one
                // is visible; remove mirrors this so no handler is left on either.
                _button.Click += value;
                _topButton.Click += value;
            }
            remove
            {
                _button.Click -= value;
                _topButton.Click -= value;
            }
        }

        public event EventHandler MaxClick
        {
            add { _buttonMax.Click += value; }
            remove { _buttonMax.Click -= value; }
        }

        public event EventHandler MinClick
        {
            add { _topButtonMin.Click += value; }
            remove { _topButtonMin.Click -= value; }
        }

        public SlideButtonContainer(
            String buttonMaxSkinId,
            String buttonSkinId,
            String topButtonMaxSkinId,
            String topButtonSkinId,
            IGraphicControlsFactory factory,
            IGraphicControlRenderer renderer,
            global::System.Windows.Forms.VisualStyles.VerticalAlignment alignment = global::System.Windows.Forms.VisualStyles.VerticalAlignment.Bottom)
            : base(renderer, factory.LayerFactory)
        {
            ClippingState = true;
            this._alignment = alignment;
            // Every child button is given this same layer below.
            this.Layer = factory.LayerFactory.GetTopLayer();
            this.Layout = new SpringLayout();
            _buttonMax = factory.CreateSimpleButton(buttonMaxSkinId);
            _buttonMax.Layer = Layer;
            _button = factory.CreateCompositeBackgroundButton(buttonSkinId);
            _button.Layer = Layer;

            // Only the bottom main button's skin triggers a resize; the top pair's skins do not
            // change Size.
            _button.SkinApplied += button_SkinApplied;

            // The top min button is built from topButtonMaxSkinId.
            _topButtonMin = factory.CreateSimpleButton(topButtonMaxSkinId);
            _topButtonMin.Layer = Layer;
            _topButtonMin.IsVisible = false;
            _topButton = factory.CreateCompositeBackgroundButton(topButtonSkinId);
            _topButton.Layer = Layer;
            _topButton.IsVisible = false;
            // These two assignments set the final initial visibility, overriding the false set
            // above for the top pair.
            bool topAligned = (alignment == global::System.Windows.Forms.VisualStyles.VerticalAlignment.Top);
            _button.IsVisible = _buttonMax.IsVisible = !topAligned;
            _topButton.IsVisible = _topButtonMin.IsVisible = topAligned;

            Controls.Add(_buttonMax);
            Controls.Add(_button);
            Controls.Add(_topButtonMin);
            Controls.Add(_topButton);

            // Runs after Layout is set and all four buttons are added, since the constraints
            // reference them; setConstraints does nothing unless Layout is a SpringLayout.
            setConstraints();
        }

        private void button_SkinApplied(object sender, EventArgs e)
        {
            // Example: a main button 80 wide and a max button 20 wide by 24 high give a widget of
            // 100 by 24; the main button's own height is ignored.
            Size = new Size(_button.Width + _buttonMax.Width, _buttonMax.Height);
        }

        private void setConstraints()
        {
            var layout = Layout as SpringLayout;
            if (layout == null)
                return;
            // bottom buttons
            layout.SetConstraint(Edge.Bottom, _button, 0, Edge.Bottom, this);
            layout.SetConstraint(Edge.Bottom, _buttonMax, 0, Edge.Bottom, this);
            // The max button's right edge is pinned to the main button's left edge, so it sits
            // directly to its left.
            layout.SetConstraint(Edge.Right, _buttonMax, 0, Edge.Left, _button);

            // top buttons
            layout.SetConstraint(Edge.Top, _topButton, 0, Edge.Top, this);
            // The top main button hugs the top-right corner, and the min button is pinned directly
            // to its left.
            layout.SetConstraint(Edge.Right, _topButton, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Top, _topButtonMin, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Right, _topButtonMin, 0, Edge.Left, _topButton);
        }
    }
}
