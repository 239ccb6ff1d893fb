using System;
using System.Drawing;
using Norvivio.Bl.Layout;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// Place and look of a sensor or link indicator on the video of a camera: its position, the
    /// direction of its arrow (negative for none), its size relative to the frame height (0 keeps
    /// the icon size of the style) and its title with the title's offset and font.
    /// </summary>
    [Serializable]
    public class LinkInfo
    {
        public LinkInfo(PointF location, bool isSensor)
        {
            Location = location;
            IsSensor = isSensor;
            Direction = -1;
            Title = string.Empty;
            TitleFontColor = Color.White;
        }

        /// <summary>
        /// Takes a position as the layout stores it; skin type 0 means no arrow, and the arrow
        /// directions follow from 1 on.
        /// </summary>
        public LinkInfo(ComponentPosition position, bool isSensor)
            : this(new PointF((float)position.Position.X, (float)position.Position.Y), isSensor)
        {
            if (position.Icon != null)
            {
                Direction = (int)position.Icon.SkinType - 1;
                Scale = position.Icon.Scale ?? 0f;
            }

            var label = position.Label;
            if (label == null)
                return;

            Title = label.Text;
            if (label.NormalizedOffset != null)
                TitleLocation = new PointF((float)label.NormalizedOffset.X, (float)label.NormalizedOffset.Y);

            if (label.Font == null)
                return;

            TitleFontName = label.Font.Name;
            TitleFontSize = label.Font.Size;
            TitleFontStyle = (FontStyle)label.Font.Style;
            if (label.Font.Color != null)
            {
                TitleFontColor = Color.FromArgb(
                    (int)Math.Round((label.Font.Color.Alpha ?? 1) * 255),
                    (int)Math.Round(label.Font.Color.Red * 255),
                    (int)Math.Round(label.Font.Color.Green * 255),
                    (int)Math.Round(label.Font.Color.Blue * 255));
            }
        }

        public PointF Location { get; set; }

        public int Direction { get; set; }

        public float Scale { get; set; }

        public bool IsSensor { get; set; }

        /// <summary>
        /// A sensor that keeps the icon size of the style, as one that nobody placed or sized yet.
        /// </summary>
        public bool IsDefaultSensor => IsSensor && Scale == 0;

        public string Title { get; set; }

        public PointF TitleLocation { get; set; }

        public string TitleFontName { get; set; }

        public float TitleFontSize { get; set; }

        public FontStyle TitleFontStyle { get; set; }

        public Color TitleFontColor { get; set; }
    }
}
