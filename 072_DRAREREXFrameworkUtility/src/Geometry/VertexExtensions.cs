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
    }
}
