/*
 * Read-only width and colour for drawing a line.
 */
using Axiom.Core;

namespace DRAREREX.System.Map.Contracts
{
    public interface ILineStyle
    {
        float Width { get;}
        ColorEx Color { get; }
    }
}
