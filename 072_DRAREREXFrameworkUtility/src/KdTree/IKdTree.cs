namespace DRAREREX.Framework.Utility.KdTree
{
    /// <summary>
    /// A static 2-D point index answering box and radius queries with indices into Points.
    /// </summary>
    public interface IKdTree<T>
    {
        T[] Points { get; }

        List<int> Range(double minX, double minY, double maxX, double maxY);

        List<int> Within(double qx, double qy, double r);
    }
}
