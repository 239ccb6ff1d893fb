/*
 * Holds the colors, line settings and fonts used to draw primitives. The constructor fills every
 * setting except VertexColor and the two fonts, and LineWidth enforces a lower bound of 1. Clone
 * creates a new instance and then copies each of the fifteen settable properties onto it. The
 * public static mask colors and the public readonly zone and line colors are fixed values that
 * callers can read directly.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView
{
    [Serializable]
    public class PrimitiveViewStyle : IPrimitiveViewStyle
    {
        private const int LINE_WIDTH_MINIMUM_VALUE = 1;
        private const int LINE_WIDTH_DEFAULT_VALUE = 3;

        /// <summary>
        /// Black at alpha 100 of 255, about 39% opaque; the privacy variant uses alpha 150, about
        /// 59% opaque.
        /// </summary>
        public static readonly Color COLOR_FOR_EXPORT_MASK_PRIMITIVE = Color.FromArgb(100, 0, 0, 0);
        public static readonly Color COLOR_FOR_PRIVACY_MASK_PRIMITIVE =
            Color.FromArgb(150, 0, 0, 0);

        /// <summary>
        /// FromArgb(alpha, baseColor) keeps the named color's RGB and replaces only its alpha.
        /// </summary>
        private readonly Color OUTSIDE_AREA_COLOR_EDITABLE_STATE_DEFAULT_VALUE =
            Color.FromArgb(150, Color.Pink);

        private readonly Color OUTSIDE_AREA_COLOR_READONLY_STATE_DEFAULT_VALUE =
            Color.FromArgb(180, Color.DarkRed);

        private readonly Color INSIDE_AREA_COLOR_READONLY_STATE_DEFAULT_VALUE =
            Color.FromArgb(50, Color.Green);

        #region readonly

        /// <summary>
        /// These are instance fields, not static, so each style holds its own copy; the constructor
        /// uses them as the starting values of the matching properties.
        /// </summary>
        public readonly Color OBJECT_APPEARANCE_ZONE_COLOR =
            Color.FromArgb(75, 150, 192, 206);

        public readonly Color OBJECT_DISAPPEARANCE_ZONE_COLOR =
            Color.FromArgb(75, 190, 185, 181);

        public readonly Color INCLUSION_LINE_COLOR_DEFAULT_VALUE =
            Color.FromArgb(255, 0, 150, 255);

        public readonly Color INCLUSION_LINE_SECONDARY_COLOR_DEFAULT_VALUE =
            Color.White;

        public readonly Color IGNORE_LINE_COLOR_DEFAULT_VALUE =
            Color.FromArgb(255, 255, 4, 63);

        public readonly Color IGNORE_LINE_SECONDARY_COLOR_DEFAULT_VALUE =
            Color.White;

        #endregion

        #region private fields

        private int _lineWidth;

        #endregion

        #region constructor

        public PrimitiveViewStyle()
        {
            LineWidth = LINE_WIDTH_DEFAULT_VALUE;
            OutsideAreaColorForEditableState = OUTSIDE_AREA_COLOR_EDITABLE_STATE_DEFAULT_VALUE;
            OutsideAreaColorForReadOnlyState = OUTSIDE_AREA_COLOR_READONLY_STATE_DEFAULT_VALUE;
            InsideAreaColorForReadOnlyState = INSIDE_AREA_COLOR_READONLY_STATE_DEFAULT_VALUE;
            InsideColor = Color.Transparent;

            IsLineDashed = true;
            ObjectAppearanceZoneColor = OBJECT_APPEARANCE_ZONE_COLOR;
            ObjectDisappearanceZoneColor = OBJECT_DISAPPEARANCE_ZONE_COLOR;
            InclusionLineColor = INCLUSION_LINE_COLOR_DEFAULT_VALUE;
            InclusionLineSecondaryColor = INCLUSION_LINE_SECONDARY_COLOR_DEFAULT_VALUE;
            IgnoreLineColor = IGNORE_LINE_COLOR_DEFAULT_VALUE;
            IgnoreLineSecondaryColor = IGNORE_LINE_SECONDARY_COLOR_DEFAULT_VALUE;
        }

        #endregion

        #region public interface methods

        public IPrimitiveViewStyle Clone()
        {
            // The object initializer runs after the constructor, so every constructor default is
            // overwritten by the source's value, including a VertexColor or fonts the source never
            // set.
            return new PrimitiveViewStyle
            {
                LineWidth = LineWidth,
                IsLineDashed = IsLineDashed,
                InsideColor = InsideColor,
                InclusionLineColor = InclusionLineColor,
                InclusionLineSecondaryColor = InclusionLineSecondaryColor,
                IgnoreLineColor = IgnoreLineColor,
                IgnoreLineSecondaryColor = IgnoreLineSecondaryColor,
                VertexColor = VertexColor,
                OutsideAreaColorForEditableState = OutsideAreaColorForEditableState,
                OutsideAreaColorForReadOnlyState = OutsideAreaColorForReadOnlyState,
                InsideAreaColorForReadOnlyState = InsideAreaColorForReadOnlyState,
                ObjectAppearanceZoneColor = ObjectAppearanceZoneColor,
                ObjectDisappearanceZoneColor = ObjectDisappearanceZoneColor,
                SmallFont = SmallFont,
                NormalFont = NormalFont
            };
        }

        #endregion

        #region public properties

        public int LineWidth
        {
            get => _lineWidth;
            set
            {
                // Values below 1 are raised to 1, so 0 or -4 becomes 1 while 3 stays 3; there is
                // no upper bound.
                _lineWidth = value;
                if (_lineWidth < LINE_WIDTH_MINIMUM_VALUE)
                {
                    _lineWidth = LINE_WIDTH_MINIMUM_VALUE;
                }
            }
        }

        public bool IsLineDashed { get; set; }
        public Color InsideColor { get; set; }

        public Color InclusionLineColor { get; set; }
        public Color InclusionLineSecondaryColor { get; set; }

        public Color IgnoreLineColor { get; set; }
        public Color IgnoreLineSecondaryColor { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays default(Color), which is Color.Empty, until
        /// assigned.
        /// </summary>
        public Color VertexColor { get; set; }

        public Color OutsideAreaColorForEditableState { get; set; }

        public Color OutsideAreaColorForReadOnlyState { get; set; }

        public Color InsideAreaColorForReadOnlyState { get; set; }

        public Color ObjectAppearanceZoneColor { get; set; }

        public Color ObjectDisappearanceZoneColor { get; set; }

        /// <summary>
        /// The constructor leaves both fonts at their default until they are assigned or copied by
        /// Clone.
        /// </summary>
        public ThemeFont SmallFont { get; set; }

        public ThemeFont NormalFont { get; set; }
        #endregion
    }
}
