/*
 * Holds one node of the Supercluster clustering, either a single marker or a group of points,
 * stored as projected X/Y coordinates with a longitude/latitude Position worked out once. Equality
 * and hashing use Id, Index, NumPoints and Position only, so two instances that differ just in
 * Zoom or ParentId compare equal.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework.MarkerClustering
{
    /// <summary>
    /// Реализация алгоритма Supercluster.
    /// Оригинальный алгоритм: https://github.com/mapbox/supercluster
    /// </summary>
    internal class Cluster : IEquatable<Cluster>
    {
        public Cluster(double x, double y, int id = 0, int index = 0, int numPoints = 0, int zoom = Int32.MaxValue, int parentId = -1)
        {
            X = x;
            Y = y;
            Zoom = zoom;
            Id = id;
            Index = index;
            ParentId = parentId;
            NumPoints = numPoints;
            // X goes through XLng and Y through YLat, so Position.X is longitude and Position.Y
            // latitude, narrowed to float.
            Position = new PointF((float)SuperCluster.XLng(X), (float)SuperCluster.YLat(Y));
        }
        
        public double X { get; }
        public double Y { get; }
        public int Zoom { get; set; }
        public int Id { get; }
        public int Index { get; }
        public int NumPoints { get; }
        public int ParentId { get; set; }
        /// <summary>
        /// A NumPoints of zero marks a plain marker, so the constructor default makes a single
        /// marker unless a count is passed.
        /// </summary>
        public bool IsSingleMarker => NumPoints == 0;
        public PointF Position { get; }

        #region Equals
        public bool Equals(Cluster other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Id == other.Id && Index == other.Index && NumPoints == other.NumPoints && Position.PointEqual(other.Position);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Id, Index, NumPoints, Position);
        }
        #endregion
    }
}
