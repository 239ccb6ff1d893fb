/*
 * Shows the camera stream quality as one auto-sized text label. SetQuality maps a
 * CameraStreamResolution value to a localized string resource, and Clear empties the text. After
 * either call the widget resizes to the label's width at a fixed height of 20. A SpringLayout pins
 * the label's left and right edges to the widget's edges with zero offset.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    public class StreamQuality : Widget.Widget, IStreamQuality
    {
        public const string QUALITY_LABEL_SKIN = "{BC06A78F-CF03-4A3E-9EA3-B320BBC7F0BC}";

        private readonly ILabel _qualityLabel;

        public StreamQuality(IGraphicControlRenderer renderer, IUIControlsFactory factory)
            : base(renderer, factory.LayerFactory)
        {
            Layout = new SpringLayout();

            _qualityLabel = factory.CreateLabel(QUALITY_LABEL_SKIN);
            _qualityLabel.AutoSize = true;
            Controls.Add(_qualityLabel);

            setConstraintsOnControl();
        }

        public void SetQuality(CameraStreamResolution quality)
        {
            // Any enum value not matched below leaves the text null, and null is what the label
            // receives.
            string text = null;

            switch (quality)
            {
                case CameraStreamResolution.Auto:
                    text = StringResources.MenuItem_QualitySelectionAuto;
                    break;
                case CameraStreamResolution.High:
                    text = StringResources.VideoChannelElements_StreamQualityHigh;
                    break;
                case CameraStreamResolution.Low:
                    text = StringResources.VideoChannelElements_StreamQualityLow;
                    break;
                case CameraStreamResolution.Other:
                    text = StringResources.MenuItem_QualitySelectionOther;
                    break;
            }
            _qualityLabel.Text = text;
            updateSize();
        }

        public void Clear()
        {
            _qualityLabel.Text = string.Empty;
            updateSize();
        }

        private void setConstraintsOnControl()
        {
            // The cast relies on the constructor having set Layout to a SpringLayout before this
            // call.
            SpringLayout layout = (SpringLayout)Layout;
            layout.SetConstraint(Edge.Left, _qualityLabel, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _qualityLabel, 0, Edge.Right, this);
        }

        private void updateSize()
        {
            // Called after the text changes so the auto-sized label's new width is used; the
            // height is always 20 regardless of the label.
            Size = new global::System.Drawing.Size(_qualityLabel.Width, 20);
        }
    }
}
