using System.Drawing;

namespace DRAREREX.Framework.Utility.Geometry
{
    /// <summary>
    /// An axis-aligned box between two corners: First (least X and Y) and Second (greatest).
    /// Translate and Adjust change the box in place.
    /// </summary>
    public class Box
    {
        public Box()
            : this(new Vertex(), new Vertex())
        {
        }

        /// <summary>
        /// A copy of the box, new corners included; with the implicit conversion, also a box from a RectangleF.
        /// </summary>
        public Box(Box box)
            : this(box.First.Copy, box.Second.Copy)
        {
        }

        public Box(Vertex first, Vertex second)
        {
            First = first;
            Second = second;
        }

        public Vertex First { get; private set; }

        public Vertex Second { get; private set; }

        /// <summary>
        /// The corner itself, 0 First and 1 Second, so changing it changes the box.
        /// </summary>
        public Vertex this[int index] => index == 0 ? First : Second;

        public Vertex Size => Second - First;

        public Box Copy => new Box(this);

        public Vertex Center => new Vertex((First.X + Second.X) / 2, (First.Y + Second.Y) / 2);

        /// <summary>
        /// The box from (0, 0) to (1, 1), in which relative coordinates lie; a new one each time.
        /// </summary>
        public static Box NORMALIZED => new Box(new Vertex(0, 0), new Vertex(1, 1));

        /// <summary>
        /// The same box with First the least and Second the greatest coordinates, as after a drag
        /// of one corner past the other: (0.6, 0.2)-(0.2, 0.4) gives (0.2, 0.2)-(0.6, 0.4).
        /// </summary>
        public Box Corrected => new Box(Vertex.Min(First, Second), Vertex.Max(First, Second));

        /// <summary>
        /// The box with each corner moved to the nearest whole coordinates.
        /// </summary>
        public Box Rounded => new Box(new Vertex(First.X.Round(), First.Y.Round()), new Vertex(Second.X.Round(), Second.Y.Round()));

        public static Box FromCenterAndSize(Vertex center, Vertex size)
        {
            return new Box(center - size / 2, center + size / 2);
        }

        /// <summary>
        /// A new box moved by offset; this one stays.
        /// </summary>
        public Box Translated(Vertex offset)
        {
            return new Box(First + offset, Second + offset);
        }

        /// <summary>
        /// The vertex moved, axis by axis, to the nearest point of the box.
        /// </summary>
        public Vertex KeepIn(Vertex vertex)
        {
            return new Vertex(vertex.X.FitToInterval(First.X, Second.X), vertex.Y.FitToInterval(First.Y, Second.Y));
        }

        /// <summary>
        /// The box moved, without a change of size, the least distance that brings it inside area:
        /// (0.8, 0.1)-(1.2, 0.3) in NORMALIZED gives (0.6, 0.1)-(1, 0.3). A box larger than area
        /// along an axis is put at area's first edge there.
        /// </summary>
        public static Box KeepIn(Box box, Box area)
        {
            var offset = new Vertex();
            for (int index = 0; index < 2; index++)
            {
                if (box.Second[index] > area.Second[index])
                {
                    offset[index] = area.Second[index] - box.Second[index];
                }
                if (box.First[index] + offset[index] < area.First[index])
                {
                    offset[index] = area.First[index] - box.First[index];
                }
            }
            return box.Translated(offset);
        }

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

        /// <summary>
        /// The relative box placed in the bounds: (0.5, 0.5)-(1, 1) in (10, 20)-(50, 60) gives
        /// (30, 40)-(50, 60). Bounds from (0, 0) to a scale scale the box.
        /// </summary>
        public static Box operator *(Box box, Box bounds)
        {
            return new Box(bounds.First + Vertex.MultiplyCoords(box.First, bounds.Size), bounds.First + Vertex.MultiplyCoords(box.Second, bounds.Size));
        }

        /// <summary>
        /// The box relative to the bounds, the inverse of the product.
        /// </summary>
        public static Box operator /(Box box, Box bounds)
        {
            return new Box(box.First / bounds, box.Second / bounds);
        }

        public static implicit operator Box(RectangleF rectangle)
        {
            return new Box(new Vertex(rectangle.Left, rectangle.Top), new Vertex(rectangle.Right, rectangle.Bottom));
        }

        public static implicit operator RectangleF(Box box)
        {
            var size = box.Size;
            return new RectangleF((float)box.First.X, (float)box.First.Y, (float)size.X, (float)size.Y);
        }

        /// <summary>
        /// The relative vertex placed in the bounds, the inverse of Vertex / Box: (0.5, 0.5) in (10, 20)-(50, 60) gives
        /// (30, 40).
        /// </summary>
        public static Vertex operator *(Vertex vertex, Box bounds)
        {
            return bounds.First + Vertex.MultiplyCoords(vertex, bounds.Size);
        }
    }
}
