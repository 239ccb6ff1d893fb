/*
 * Draws one sortable column header: a label filling the space to the left of a sort-direction
 * image that is pinned to the right edge. Selecting the header shows the image and switches to the
 * selected background. Clicking a header that is already selected flips the sort order, which
 * swaps the image. Constructor setup and OnSkinApplied both rebuild the spring-layout constraints,
 * and the skin pass also reapplies the image and background from the skin-provided resource names.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class Title : Widget
    {
        public const string LABEL_SKIN_ID = "{55530086-DD31-45DA-99F7-AD83D1526711}";

        /// <summary>
        /// Kept as its own field because setConstraints adds constraints to it directly; the same
        /// object is also assigned to Layout.
        /// </summary>
        private readonly SpringLayout _layout;
        private ILabel                _label;
        private IImageBox             _image;
        private bool                  _isSelected;
        private bool                  _isAscendingOrder = true;

        public Title(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(skinId, renderer, factory.LayerFactory)
        {
            _layout = new SpringLayout();
            Layout = _layout;

            createControls(factory);
            
            setConstraints();
        }

        public int GetRequiredWidth()
        {
            // A header with no text asks for no width at all, not even room for its image.
            if (_label.Text == string.Empty)
            {
                return 0;
            }

            // The image width is counted even while the image is hidden, so the width stays the
            // same whether or not the header is selected.
            return _label.GetRequiredWidth(_label.VisibleText) + _image.Width + Padding.Right;
        }

        public string Text
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }

        public string AscendingOrderImage { get; set; }
        
        public string DescendingOrderImage { get; set; }

        public string SelectedBackground { get; set; }

        public string DeselectedBackground { get; set; }

        public bool IsAscendingOrder
        {
            get { return _isAscendingOrder; }
            set
            {
                // The image is replaced only on a real change, so setting the current value again
                // does nothing.
                if (_isAscendingOrder != value)
                {
                    _isAscendingOrder = value;
                    setImage();
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;

                    // The direction image appears only on the selected header.
                    _image.IsVisible = _isSelected;
                    setBackground();
                }
            }
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            // The resource names may be set before the skin arrives, so the image and background
            // are applied again here, followed by fresh constraints.
            setImage();
            setConstraints();
            setBackground();
        }

        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            // The first click on an unselected header keeps its order, and only later clicks flip
            // it. The flip happens before base.OnMouseClick, so anything that runs from there
            // reads the new order.
            if (IsSelected)
            {
                IsAscendingOrder = !IsAscendingOrder;
            }
            base.OnMouseClick(e);
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            base.OnMouseUp(e);
        }

        private void setBackground()
        {
            BackgroundImage = IsSelected ? SelectedBackground : DeselectedBackground;
        }

        private void setImage()
        {
            _image.Image = IsAscendingOrder ? AscendingOrderImage : DescendingOrderImage;
            // The box takes the resource's own size, so the label's right edge moves with the
            // image width.
            _image.Size = ResourceManager.GetResourceSize(_image.Image);
        }
        
        private void createControls(IGraphicControlsFactory factory)
        {
            _label = factory.CreateLabel(LABEL_SKIN_ID);
            // The children are disabled, so mouse input is handled by the header itself.
            _label.IsEnabled = false;
            _label.Layer = Layer;
            Controls.Add(_label);

            _image = factory.CreateImageBox(String.Empty);
            _image.IsEnabled = false;
            _image.IsVisible = false;
            Controls.Add(_image);
        }

        private void setConstraints()
        {
            // Constraints are removed first because this method runs again on each skin pass, and
            // it would otherwise add a second set.
            _layout.DiscardConstraints();

            _layout.SetConstraint(Edge.Right, _image, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.VerticalCenter, _image, 1, Edge.VerticalCenter, this);

            int offset = 0;

            _layout.SetConstraint(Edge.Left, _label, offset, Edge.Left, this);
            // The label stretches from the header's left edge to the image's left edge and fills
            // the full height.
            _layout.SetConstraint(Edge.Right, _label, offset, Edge.Left, _image);
            _layout.SetConstraint(Edge.Top, _label, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _label, 0, Edge.Bottom, this);
        }
    }
}
