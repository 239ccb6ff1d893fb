/*
 * Style for linked-map transition markers with a settable integer Size.
 */
using System.Drawing;

namespace DRAREREX.System.Map.Contracts
{
    public interface ITransitionToLinkedMapStyle : IMarkerEntityStyle, IBillboardStyle
    {
        Size Size { get; set; }
    }
}
