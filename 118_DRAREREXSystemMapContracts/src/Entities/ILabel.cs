/*
 * Text label sprite with padding, a style and a composite background image. TextSize is read-only,
 * so it comes from the implementation and cannot be set by callers.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface ILabel : ISprite
    {
        Padding Padding { get; set; }
        string Text { get; set; }
        ILabelStyle Style { get; set; }
        global::System.Drawing.Size TextSize { get; }

        ICompositeBackgroundImage BackgroundImage { get; set; }
    }
}
