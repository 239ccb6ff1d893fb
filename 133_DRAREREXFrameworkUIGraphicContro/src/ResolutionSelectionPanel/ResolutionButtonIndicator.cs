/*
 * Shows a count badge: a background image with a text label centered on it, hidden when the count
 * is not positive. The widget's Size follows the background image through its SizeChanged event. A
 * SpringLayout built in the constructor keeps both children centered on the widget.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ResolutionSelectionPanel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.GraphicControls.ResolutionSelectionPanel
{
    public class ResolutionButtonIndicator : Widget.Widget, IResolutionButtonIndicator
    {
        public const string RESOLUTION_BUTTON_INDICATOR_SKIN_ID = "{618735E7-94F0-4ED4-9655-9F2948E3F7BD}";
        public const string INDICATOR_LABEL_SKIN_ID = "{F95EBFAC-B31C-4188-A5F0-E4ABA154E2FF}";

        private readonly ILabel _counterLabel;
        private readonly IImageBox _backgroundImage;

        public ResolutionButtonIndicator(IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(renderer, factory.LayerFactory)
        {
            _counterLabel = factory.CreateLabel(INDICATOR_LABEL_SKIN_ID, false);
            _backgroundImage = factory.CreateImageBox(RESOLUTION_BUTTON_INDICATOR_SKIN_ID);
            // Subscribed before the image is added and laid out, so size changes from that point
            // on resize the widget. The constructor itself does not copy the image's current size.
            _backgroundImage.SizeChanged += backgroundImage_SizeChanged;
            Controls.Add(_backgroundImage);
            Controls.Add(_counterLabel);
            setConstraints();
        }

        public void SetCount(int count)
        {
            // Zero or negative hides the badge and leaves the previous text in the label. For
            // example, SetCount(3) shows '3', and SetCount(0) then hides the badge with '3' still
            // set.
            if (count > 0)
            {
                _counterLabel.Text = count.ToString();
                IsVisible = true;
            }
            else
            {
                IsVisible = false;
            }
        }

        private void backgroundImage_SizeChanged(object sender, EventArgs e)
        {
            Size = _backgroundImage.Size;
        }
        //----------------------------------------------------------
        private void setConstraints()
        {
            SpringLayout layot = new SpringLayout();
            layot.SetConstraint(Edge.HorizontalCenter, _backgroundImage, 0, Edge.HorizontalCenter, this);
            layot.SetConstraint(Edge.VerticalCenter, _backgroundImage, 0, Edge.VerticalCenter, this);
            // The +1 and -1 offsets nudge the label one unit right and one unit up from the
            // image's exact center.
            layot.SetConstraint(Edge.HorizontalCenter, _counterLabel, 1, Edge.HorizontalCenter, _backgroundImage);
            layot.SetConstraint(Edge.VerticalCenter, _counterLabel, -1, Edge.VerticalCenter, _backgroundImage);

            Layout = layot;
        }
    }
}
