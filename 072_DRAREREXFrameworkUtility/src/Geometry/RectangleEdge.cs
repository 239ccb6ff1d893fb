namespace DRAREREX.Framework.Utility.Geometry
{
    /// <summary>
    /// One side of a rectangle, from First to Second.
    /// </summary>
    public class RectangleEdge
    {
        public RectangleEdge(Vertex first, Vertex second)
        {
            First = first;
            Second = second;
        }

        public Vertex First { get; }

        public Vertex Second { get; }

        /// <summary>
        /// The side of the rectangle this edge is, when it was made by VertexHelper.RectangleEdges.
        /// </summary>
        public System.Windows.Forms.VisualStyles.Edges Edge { get; private set; }

        public RectangleEdge(Vertex first, Vertex second, System.Windows.Forms.VisualStyles.Edges edge)
            : this(first, second)
        {
            Edge = edge;
        }

        /// <summary>
        /// True when the vertex lies on the side, its ends included.
        /// </summary>
        public bool Contains(Vertex vertex)
        {
            return VertexHelper.Between(First, Second, vertex);
        }
    }
}
