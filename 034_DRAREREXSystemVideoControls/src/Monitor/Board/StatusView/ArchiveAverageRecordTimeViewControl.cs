/*
 * Shows one archive's average recording time as a small icon tinted with the archive's colour,
 * followed by a duration label. Assigning AverageRecordTime drives everything. A colour change
 * re-tints the icon by replacing the colour at the icon's centre with the archive colour. Every
 * change rewrites the label from the record time in seconds, and GetRequiredWidth reports icon
 * plus text width.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.LayoutManager;


namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class ArchiveAverageRecordTimeViewControl : Widget
    {
        /// <summary>
        /// Made once per instance and passed as the image name to LoadImage, so each control loads
        /// its recoloured bitmap under its own key.
        /// </summary>
        private readonly string _guidForImageName = Guid.NewGuid().ToString();
        private ArchiveAverageRecordTime _averageRecordTime;

        private readonly IImageBox _image;
        private readonly ILabel _label;
        private readonly SpringLayout _layout;
        private const string ARCHIVE_MASK_ICON = "ArchiveConfigurationPanel_Archive_Normal_Icon";

        public ArchiveAverageRecordTimeViewControl(IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(string.Empty, renderer, factory.LayerFactory)
        {
            _layout = new SpringLayout();
            Layout = _layout;

            _image = factory.CreateImageBox(string.Empty);
            Controls.Add(_image);

            _label = factory.CreateLabel("{0B0939AA-6FA4-4AC7-8AE7-365E86A6CFAB}");
            Controls.Add(_label);

            setConstraints();

            IsEnabled = false;
        }

        public ArchiveAverageRecordTime AverageRecordTime
        {
            get { return _averageRecordTime; }
            set
            {
                if (object.Equals(_averageRecordTime, value))
                {
                    return;
                }

                var oldValue = _averageRecordTime;
                _averageRecordTime = value;

                // The icon is rebuilt only on the first assignment or when the colour differs. The
                // field is updated above first because updateImage reads the colour from
                // _averageRecordTime, not from value.
                if (oldValue == null || oldValue.ArchiveColor != value.ArchiveColor)
                {
                    updateImage();
                }

                // RecordTime is treated as seconds; for example 90000 becomes a TimeSpan of 25
                // hours before formatting.
                _label.Text = TimeSpan.FromSeconds(value.RecordTime).FormatAsDaysOrMinutesWithPostfix(true);
            }
        }

        public int GetRequiredWidth()
        {
            // The result is the icon's current width plus the measured width of the label's
            // visible text, matching the layout where the label starts at the icon's right edge.
            return _image.Width + _label.GetRequiredWidth(_label.VisibleText);
        }

        private void updateImage()
        {
            var resource = ResourceManager.GetResource(ARCHIVE_MASK_ICON);
            // A missing resource clears the icon rather than failing.
            if (resource == null)
            {
                _image.Image = null;
                return;
            }

            var baseBitmap = new global::System.Drawing.Bitmap(resource);
            // The colour at the bitmap's centre is taken as the mask colour to replace; for a 32
            // by 32 icon, integer division picks pixel (16, 16).
            var maskColor = baseBitmap.GetPixel(baseBitmap.Width / 2, baseBitmap.Height / 2);

            var bitmap = baseBitmap.ReplaceColor(maskColor, _averageRecordTime.ArchiveColor);

            _image.LoadImage(bitmap, _guidForImageName);
            _image.Size = ResourceManager.GetResourceSize(_image.Image);
        }

        private void setConstraints()
        {
            // The icon is only centred vertically; the label fills the full height from the icon's
            // right edge to this widget's right edge.
            _layout.SetConstraint(Edge.CenterY, _image, 0, Edge.CenterY, this);
            _layout.SetConstraint(Edge.Left, _label, 0, Edge.Right, _image);
            _layout.SetConstraint(Edge.Right, _label, 0, Edge.Right, this);

            _layout.SetConstraint(Edge.Top, _label, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _label, 0, Edge.Bottom, this);
        }
    }
}
