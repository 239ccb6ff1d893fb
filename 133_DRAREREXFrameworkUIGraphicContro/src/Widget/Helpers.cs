/*
 * Static helpers for direction-based layout code: they map a direction or edge to its counterpart
 * and read or build sizes along a given direction. Each throws ArgumentException for any enum
 * value outside its named cases.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.Widget
{
    static class Helpers
    {
        /// <summary>
        /// Swaps Horizontal and Vertical.
        /// </summary>
        public static Direction OrthogonalDirection(Direction direction)
        {
            switch (direction)
            {
                case Direction.Horizontal:
                    return Direction.Vertical;
                case Direction.Vertical:
                    return Direction.Horizontal;
                default:
                    throw new ArgumentException(string.Format("direction = {0}", direction.ToString()));
            }
        }

        /// <summary>
        /// Maps each edge to the edge across from it, for example Left to Right.
        /// </summary>
        public static Edge GetOppositEdge(Edge edge)
        {
            switch (edge)
            {
                case Edge.Top:
                    return Edge.Bottom;
                case Edge.Bottom:
                    return Edge.Top;
                case Edge.Right:
                    return Edge.Left;
                case Edge.Left:
                    return Edge.Right;
                default:
                    throw new ArgumentException(string.Format("edge={0}", edge));
            }
        }

        /// <summary>
        /// Reads Width for Horizontal and Height for Vertical.
        /// </summary>
        public static int GetSizeComponent(Direction direction, IGraphicControl control)
        {
            switch (direction)
            {
                case Direction.Horizontal:
                    return control.Width;
                case Direction.Vertical:
                    return control.Height;
                default:
                    throw new ArgumentException(string.Format("direction={0}", direction.ToString()));
            }

        }

        /// <summary>
        /// val1 goes along direction1 and val2 across it. Example: Vertical with 10 and 30 gives
        /// Size(30, 10).
        /// </summary>
        public static Size MakeSize(Direction direction1, int val1, int val2)
        {
            switch (direction1)
            {
                case Direction.Horizontal:
                    return new Size(val1, val2);
                case Direction.Vertical:
                    return new Size(val2, val1);
                default:
                    throw new ArgumentException(string.Format("direction={0}", direction1));
            }
        }
    }
}
