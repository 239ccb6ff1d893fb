/*
 * Label renderer contract: Draw paints a label, Measure sizes text within a maximum size, and
 * Invalidate is told whether the size changed.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Label {
    public interface ILabelRenderer : IGraphicControlRenderer {
        void Draw(ILabel label);
        Size Measure(ILabel label, string text, Size maxSize);
        void Invalidate(bool sizeChanged);
    }
}
