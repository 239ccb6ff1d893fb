/*
 * Drawing style for the primitive view: line dash and width, inclusion and ignore line colors with
 * secondary variants, vertex color, editable and read-only area colors, object appearance and
 * disappearance zone colors, two theme fonts, and Clone for copies. InsideColor is the only
 * settable member.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView
{
    public interface IPrimitiveViewStyle
    {
        bool IsLineDashed { get; }
        Color InsideColor { get; set; }
        int LineWidth { get; }
        Color InclusionLineColor { get; }
        Color InclusionLineSecondaryColor { get; }
        Color IgnoreLineColor { get; }
        Color IgnoreLineSecondaryColor { get; }
        Color VertexColor { get; }
        Color OutsideAreaColorForEditableState { get; }
        Color OutsideAreaColorForReadOnlyState { get; }
        Color InsideAreaColorForReadOnlyState { get; }
        Color ObjectAppearanceZoneColor { get; }
        Color ObjectDisappearanceZoneColor { get; }
        ThemeFont SmallFont { get; }
        ThemeFont NormalFont { get; }
        IPrimitiveViewStyle Clone();
    }
}
