using System.Drawing;

namespace DRAREREX.Framework.Utility.Geometry
{
    /// <summary>
    /// An axis-aligned box between two corners: First (least X and Y) and Second (greatest).
    /// Translate and Adjust change the box in place.
    /// </summary>
    public class Box
    {
        public Box(Vertex first, Vertex second)
        {
            First = first;
            Second = second;
        }

        public Vertex First { get; private set; }

        public Vertex Second { get; private set; }

        public Vertex Size => Second - First;

        public Vertex Center => new Vertex((First.X + Second.X) / 2, (First.Y + Second.Y) / 2);

        public static Box FromPointAndSize(Vertex point, Vertex size)
        {
            return new Box(point, point + size);
        }

        /// <summary>
        /// Moves both corners by offset.
        /// </summary>
        public void Translate(Vertex offset)
        {
            First += offset;
            Second += offset;
        }

        /// <summary>
        /// Moves First by firstOffset and Second back by secondOffset, so positive offsets shrink the
        /// box from each side, as a margin does.
        /// </summary>
        public void Adjust(Vertex firstOffset, Vertex secondOffset)
        {
            First += firstOffset;
            Second -= secondOffset;
        }

        public static explicit operator RectangleF(Box box)
        {
            var size = box.Size;
            return new RectangleF((float)box.First.X, (float)box.First.Y, (float)size.X, (float)size.Y);
        }
    }
}
