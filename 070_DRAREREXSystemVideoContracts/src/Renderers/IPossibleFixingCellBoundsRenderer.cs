using System.Drawing;

namespace DRAREREX.System.Video.Contracts.Renderers
{
    /// <summary>
    /// Outlines possible fixing cell matching with current window on Virtual Matrix.
    /// </summary>
    public interface IPossibleFixingCellBoundsRenderer
    {
        /// <summary>
        /// Outlines the given bounds on the virtual matrix.
        /// </summary>
        void Draw(Rectangle possibleFixingCellBounds);
    }
}
