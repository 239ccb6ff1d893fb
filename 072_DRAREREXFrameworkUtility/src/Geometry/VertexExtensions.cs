namespace DRAREREX.Framework.Utility.Geometry
{
    public static class VertexExtensions
    {
        /// <summary>
        /// The mean of the vertices: the centre of a rectangle given by its corners.
        /// </summary>
        public static Vertex Center(this IEnumerable<Vertex> vertices)
        {
            var list = vertices.ToList();
            return new Vertex(list.Average(vertex => vertex.X), list.Average(vertex => vertex.Y));
        }
    

        /// <summary>
        /// A new list of copies of the vertices.
        /// </summary>
        public static List<Vertex> Copy(this List<Vertex> vertices)
        {
            return vertices.Select(vertex => vertex.Copy).ToList();
        }

        /// <summary>
        /// Writes the coordinates of these vertices, in place, into the target vertices of the same
        /// index, so holders of the target vertices see the change.
        /// </summary>
        public static void Set(this List<Vertex> vertices, List<Vertex> target)
        {
            for (int i = 0; i < vertices.Count && i < target.Count; i++)
                target[i].Set(vertices[i]);
        }

        /// <summary>
        /// Index of the first vertex within threshold (axis by axis) of the point; -1 if none.
        /// </summary>
        public static int FindVertex(this List<Vertex> vertices, Vertex point, Vertex threshold)
        {
            return vertices.FindIndex(vertex => vertex.Near(point, threshold));
        }

        /// <summary>
        /// Index of the first edge of the closed contour near the point; edge i joins vertex i to
        /// the next one, the last to the first. With segment the point must lie beside the edge
        /// itself, not just its line. -1 if none.
        /// </summary>
        public static int FindEdge(this List<Vertex> contour, Vertex point, Vertex threshold, bool segment)
        {
            for (int i = 0; i < contour.Count; i++)
            {
                if (VertexHelper.NearEdge(contour[i], contour[(i + 1) % contour.Count], point, threshold, segment))
                    return i;
            }
            return -1;
        }
    }
}
