/*
 * Carries read-only clustering settings: the zoom range, the extent, the minimum number of points
 * that form a cluster (default 2) and the index node size (default 64).
 */
namespace DRAREREX.System.Map.AxiomRenderFramework.MarkerClustering
{
    internal class Options
    {
        public Options(int minZoom, int maxZoom, int extent, int minPoints = 2, int nodeSize = 64)
        {
            MinZoom = minZoom;
            MaxZoom = maxZoom;
            MinPoints = minPoints;
            Extent = extent;
            NodeSize = nodeSize;
        }

        public int MinZoom { get; }
        public int MaxZoom { get; }
        public int MinPoints { get; }
        public int Extent { get; }
        public int NodeSize { get; }
    }
}
