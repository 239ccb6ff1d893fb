/*
 * Converts a relative layout, where each cell is given as fractions of the container, into pixel
 * rectangles, with an optional padding that shrinks a cell inward. Subclasses set ContainerBounds
 * at the start of CalculateCellBounds and then call CalculateBounds or GetBoundsF, both of which
 * read it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Layouts.XKrator.BoundsCalculator
{
    public abstract class AbstractBoundCalculator
    {
        public abstract IList<RectangleF> CalculateCellBounds(RectangleF[] relativeLayout, Rectangle containerBounds,
                                                              int selectedIndex,
                                                              IEnumerable<int> indexes = null);

        /// <summary>
        /// Scales each edge by the container size, applies the indent inward and rounds. Example:
        /// container 1000x500, relative (0.5, 0, 0.5, 0.5) and a left indent of 10 give left 510,
        /// top 0, right 1000, bottom 250. The container's X and Y are not added, so results are
        /// relative to its origin.
        /// </summary>
        protected RectangleF GetBoundsF(RectangleF relativeBounds, Padding indent)
        {
            var left = (float)global::System.Math.Round(relativeBounds.X * ContainerBounds.Width + indent.Left);
            var top = (float)global::System.Math.Round(relativeBounds.Y * ContainerBounds.Height + indent.Top);
            var right = (float)global::System.Math.Round(relativeBounds.Right * ContainerBounds.Width - indent.Right);
            var bottom = (float)global::System.Math.Round(relativeBounds.Bottom * ContainerBounds.Height - indent.Bottom);
            return RectangleF.FromLTRB(left, top, right, bottom);
        }

        protected IList<RectangleF> CalculateBounds(RectangleF[] relativeLayout, Padding indent)
        {
            // One rectangle per layout entry, in the same order.
            return relativeLayout.Select(x => GetBoundsF(x, indent)).ToList();
        }

        protected Rectangle ContainerBounds { get; set; }

        public Padding SubstrateOffset { get; set; }

        public bool IsMouseIdle { get; set; }
    }
}
