/*
 * Groups map markers into clusters over a range of zoom levels. Positions are projected onto a
 * unit square, with longitude linear and latitude in Mercator form. Calculate rebuilds a kd-tree
 * for each zoom level whenever the markers or the cluster radius change. It then queries the tree
 * for the visible bounds and returns single markers mixed with cached cluster markers. Each
 * cluster id encodes its origin point index and its zoom, which lets GetChildren and GetMarkers
 * walk down the hierarchy. When nothing relevant has changed, the previous result list is returned
 * as-is.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.KdTree;

namespace DRAREREX.System.Map.AxiomRenderFramework.MarkerClustering
{
    internal class SuperCluster
    {
        internal static readonly Options DefaultOptions = new Options(0, 16, 512, 2, 64);

        /// <summary>
        /// Holds one tree per zoom level from MinZoom to MaxZoom, plus the tree at MaxZoom + 1 that
        /// holds the unclustered markers; hence the array length is MaxZoom + 2.
        /// </summary>
        private readonly KdTree<Cluster>[] _trees;
        /// <summary>
        /// Cluster ids depend on the marker count and the point indices, so load clears this cache
        /// on every rebuild.
        /// </summary>
        private readonly ConcurrentDictionary<int, IClusterMarker> _clusterMarkers = new ConcurrentDictionary<int, IClusterMarker>();
        
        private IReadOnlyList<MarkerProxy> _markers = Array.Empty<MarkerProxy>();
        private IReadOnlyList<IMarker> _displayableMarkers;
        private double[] _visibleBounds;
        private double _clusterRadius;
        /// <summary>
        /// Starts at -1 so that the first zoom compared in Calculate differs.
        /// </summary>
        private int _zoom = -1;

        public SuperCluster(Options options)
        {
            Options = options;
            _trees = new KdTree<Cluster>[options.MaxZoom + 2];
        }

        public Options Options { get; }

        /// <summary>
        /// Rebuilds the trees if the radius or the marker set changed. It then decides whether to
        /// requery: a rebuild, a changed zoom or changed bounds all trigger a requery. Otherwise it
        /// returns the cached list.
        /// </summary>
        public IReadOnlyList<IMarker> Calculate(IReadOnlyList<IMarker> markers, double[] visibleBounds, int zoom, double clusterRadius)
        {
            var needUpdate = false;

            if (!MathHelper.DoubleEqual(_clusterRadius, clusterRadius))
            {
                _clusterRadius = clusterRadius;
                needUpdate = true;
            }

            if (checkMarkerCollectionChanged(markers, out var newProxyMarkers))
            {
                _markers = newProxyMarkers;
                needUpdate = true;
            }

            if (needUpdate)
                load();

            if (!needUpdate)
            {
                // Zooms above MaxZoom all clamp to the same tree. For example, with MaxZoom 16, a
                // move from 17 to 20 does not count as a change, but a move from 16 to 17 does.
                if (_zoom <= Options.MaxZoom || zoom <= Options.MaxZoom)
                    needUpdate = _zoom != zoom; // if zoom not changed, getClusters will return equal result
            }

            needUpdate = needUpdate || !CollectionHelper.CollectionEquals<double>(_visibleBounds, visibleBounds, MathHelper.DoubleComparer);
            
            if (!needUpdate)
                return _displayableMarkers;

            _zoom = zoom;
            _visibleBounds = visibleBounds;

            var clusters = getClusters(visibleBounds, zoom);

            var result = new List<IMarker>();

            foreach (var cluster in clusters)
            {
                if (cluster.IsSingleMarker)
                {
                    // A single-marker cluster carries its position in _markers, which maps it back
                    // to the original IMarker.
                    result.Add(_markers[cluster.Index].Marker);
                    continue;
                }

                // Reusing a cached marker keeps the same object for a cluster id until the next
                // load.
                if (!_clusterMarkers.TryGetValue(cluster.Id, out var clusterMarker))
                {
                    clusterMarker = createClusterMarker(cluster);
                    _clusterMarkers[cluster.Id] = clusterMarker;
                }

                result.Add(clusterMarker);
            }

            _displayableMarkers = result;
            return _displayableMarkers;
        }

        /// <summary>
        /// Reports a change when the count differs, or when any incoming marker and position pair
        /// is missing from the current set. The proxy list is always filled but is stored only on a
        /// change; a marker that moved counts as changed.
        /// </summary>
        private bool checkMarkerCollectionChanged(IReadOnlyList<IMarker> markers, out List<MarkerProxy> proxyList)
        {
            proxyList = new List<MarkerProxy>(markers.Count);

            if (_markers.Count != markers.Count)
            {
                proxyList.AddRange(markers.Select(m => new MarkerProxy(m)));
                return true;
            }

            var hashSet = new HashSet<MarkerProxy>(_markers);
            var markerCollectionChanged = false;

            foreach (var m in markers)
            {
                var p = new MarkerProxy(m);
                // Once a change is found, the short-circuit stops calling Add, but every proxy is
                // still appended.
                markerCollectionChanged = markerCollectionChanged || hashSet.Add(p);

                proxyList.Add(p);
            }

            return markerCollectionChanged;
        }

        private IClusterMarker createClusterMarker(Cluster cluster)
        {
            var markers = GetMarkers(cluster.Id);
            // The cluster marker is built from the component names of every leaf beneath the
            // cluster.
            return new ClusterMarker(cluster.Id, cluster.Position, markers.Select(m => m.ComponentName));
        }

        public List<IMarker> GetMarkers(int clusterId)
        {
            var markers = new List<IMarker>();
            appendLeaves(markers, clusterId);
            return markers;
        }
        
        public IReadOnlyList<Cluster> GetChildren(int clusterId)
        {
            // Example with 100 markers: id 207 gives 207 - 100 = 107, so the origin is 107 >> 5 =
            // 3 and the zoom is 107 % 32 = 11. That zoom is the input tree's level, one above the
            // zoom the cluster was built at.
            var originId = getOriginId(clusterId);
            var originZoom = GetOriginZoom(clusterId);
            var tree = _trees[originZoom];
            var origin = tree.Points[originId];
            // Searches with the same radius that created the cluster. It keeps only points whose
            // ParentId is this id, which includes the origin point itself.
            var r = getRadius(originZoom - 1);
            var ids = tree.Within(origin.X, origin.Y, r);
            return ids.Select(id => tree.Points[id]).Where(c => c.ParentId == clusterId).ToList();
        }

        private void load()
        {
            // Cached cluster markers are invalid after a rebuild because ids can change.
            _clusterMarkers.Clear();
            
            var minZoom = Options.MinZoom;
            var maxZoom = Options.MaxZoom;

            // generate a cluster object for each point and index input by position
            var clusters = new List<Cluster>();
            for (var i = 0; i < _markers.Count; i++)
            {
                clusters.Add(createSingleMarkerCluster(_markers[i].Position, i));
            }

            var tree = createKdTree(clusters);
            // cluster points on max zoom, then cluster the results on previous zoom, etc.;
            // results in a cluster hierarchy across zoom levels
            _trees[maxZoom + 1] = tree;
            // Each pass clusters the points of the tree one level finer. createClusters also
            // writes Zoom and ParentId onto those points, and GetChildren later relies on these
            // values.
            for (var z = maxZoom; z >= minZoom; z--) {
                // create a new set of clusters for the zoom and index them with a kd-tree
                clusters = createClusters(tree, z);
                tree = createKdTree(clusters);
                _trees[z] = tree;
            }
        }

        private KdTree<Cluster> createKdTree(List<Cluster> clusters)
        {
            return new KdTree<Cluster>(
                    clusters.ToArray(),
                    getX,
                    getY,
                    Options.NodeSize
            );
        }

        private IReadOnlyList<Cluster> getClusters(double[] bbox, int zoom)
        {
            // Wraps longitude into the range -180 to 180 and clamps latitude to between -90 and
            // 90. A maximum of exactly 180 is kept rather than wrapped to -180.
            var minLng = ((bbox[0] + 180) % 360 + 360) % 360 - 180;
            var minLat = Math.Max(-90, Math.Min(90, bbox[1]));
            var maxLng = Math.Abs(bbox[2] - 180) < double.Epsilon ? 180d : ((bbox[2] + 180) % 360 + 360) % 360 - 180;
            var maxLat = Math.Max(-90, Math.Min(90, bbox[3]));

            if (bbox[2] - bbox[0] >= 360) 
            {
                minLng = -180;
                maxLng = 180;
            } 
            else if (minLng > maxLng) 
            {
                var easternHem = getClusters(new [] { minLng, minLat, 180, maxLat}, zoom);
                var westernHem = getClusters(new [] { -180, minLat, maxLng, maxLat}, zoom);
                return easternHem.Concat(westernHem).ToList();
            }

            var tree = _trees[limitZoom(zoom)];
            // The projected y grows southward, so the northern latitude gives the smaller y bound.
            return tree.Range(lngX(minLng), latY(maxLat), lngX(maxLng), latY(minLat)).Select(id => tree.Points[id]).ToList();
        }

        /// <summary>
        /// Collects leaves depth-first, recursing into child clusters until only single markers
        /// remain.
        /// </summary>
        private void appendLeaves(List<IMarker> result, int clusterId)
        {
            var children = GetChildren(clusterId);

            foreach (var child in children)
            {
                if (child.IsSingleMarker)
                    result.Add(_markers[child.Index].Marker);
                else
                    appendLeaves(result, child.Id);
            }
        }

        private int limitZoom(int z)
        {
            return MathHelper.FitToInterval(z, Options.MinZoom, Options.MaxZoom);
        }

        private List<Cluster> createClusters(KdTree<Cluster> tree, int zoom)
        {
            // A single marker weighs 1 and a cluster weighs its point count, so the sums below
            // count the underlying markers.
            int numPointsOrOne(Cluster p) => p.IsSingleMarker ? 1 : p.NumPoints;

            var clusters = new List<Cluster>();
            var r = getRadius(zoom);
            var minPoints = Options.MinPoints;
            var points = tree.Points;

            for (var i = 0; i < points.Length; i++) {
                var p = points[i];

                // skip already processed points
                if (p.Zoom <= zoom)
                    continue;

                p.Zoom = zoom;

                // find all nearby points
                var neighborIds = tree.Within(p.X, p.Y, r);

                var numPoints = numPointsOrOne(p);
                var clusterPointsCount = numPoints;

                foreach (var id in neighborIds)
                {
                    var marker = tree.Points[id];
                    // filter out neighbors that are already processed
                    if (marker.Zoom <= zoom)
                        continue;

                    clusterPointsCount += numPointsOrOne(marker);
                }

                // Forms a cluster only when neighbours add weight and the total reaches MinPoints.
                // For example, with MinPoints 2, two lone markers merge into a cluster of 2 at
                // their midpoint; with MinPoints 3 they stay separate.
                if (clusterPointsCount > numPoints && clusterPointsCount >= minPoints)
                {
                    var clusterX = p.X * numPoints;
                    var clusterY = p.Y * numPoints;

                    // encode the origin point index and the zoom into the cluster id
                    var clusterInd = (i << 5) + (zoom + 1) + _markers.Count;

                    foreach (var id in neighborIds)
                    {
                        var clusterPoint = tree.Points[id];
                        if (clusterPoint.Zoom <= zoom)
                            continue;

                        clusterPoint.Zoom = zoom;

                        var pointNumPoints = numPointsOrOne(clusterPoint);

                        // Each point is weighted by its marker count, so the centroid below is a
                        // weighted mean.
                        clusterX += clusterPoint.X * pointNumPoints;
                        clusterY += clusterPoint.Y * pointNumPoints;
                        
                        clusterPoint.ParentId = clusterInd;
                    }

                    p.ParentId = clusterInd;
                    clusters.Add(createCluster(clusterX / clusterPointsCount, clusterY / clusterPointsCount, clusterInd, clusterPointsCount));
                }
                else
                {
                    clusters.Add(p);

                    // Neighbours that did not form a cluster are marked as taken and carried
                    // unchanged to this level.
                    if (clusterPointsCount > 1)
                    {
                        foreach (var marker in neighborIds.Select(id => tree.Points[id]).Where(m => m.Zoom > zoom))
                        {
                            marker.Zoom = zoom;
                            clusters.Add(marker);
                        }
                    }
                }
            }

            return clusters;
        }

        private int getOriginId(int clusterId)
        {
            return (clusterId - _markers.Count) >> 5;
        }

        public int GetOriginZoom(int clusterId)
        {
            return (clusterId - _markers.Count) % 32;
        }

        /// <summary>
        /// Converts the pixel radius into unit-square units at this zoom; for example, 40 / (512 ×
        /// 2^3) is about 0.0098.
        /// </summary>
        private double getRadius(int zoom)
        {
            return _clusterRadius / (Options.Extent * Math.Pow(2, zoom));
        }

        private Cluster createSingleMarkerCluster(PointF position, int index)
        {
            // Stores the projected position and the marker index; Calculate and appendLeaves read
            // _markers at that index.
            return new Cluster(lngX(position.X), latY(position.Y), 0, index, 0, int.MaxValue, -1);
        }

        private Cluster createCluster(double x, double y, int id, int numPoints)
        {
            return new Cluster(x, y, id, 0, numPoints, int.MaxValue, -1);
        }

        private static double lngX(double lng)
        {
            // Maps -180 to 0, 0 to 0.5 and 180 to 1.
            return lng / 360 + 0.5;
        }

        private static double latY(double lat)
        {
            // Mercator projection clamped to between 0 and 1; latitude 0 gives 0.5, and northern
            // latitudes move toward 0.
            double y = Math.Sin(lat * Math.PI / 180);
            double y2 = 0.5 - 0.25 * Math.Log((1 + y)/(1 - y)) / Math.PI;
            return y2 < 0 ? 0 : y2 > 1 ? 1 : y2;
        }

        public static double XLng(double x) => (x - 0.5) * 360;

        public static double YLat(double y)
        {
            // Inverse of latY without clamping; for example, y = 0.5 gives 360 × atan(1) / pi -
            // 90, which is 0.
            var y2 = (1 - y * 2) * Math.PI;
            return 360 * Math.Atan(Math.Exp(y2)) / Math.PI - 90;
        }

        private double getX(Cluster p) => p.X;
        private double getY(Cluster p) => p.Y;

        /// <summary>
        /// Captures the position when constructed, so a marker that later moves no longer equals
        /// its old proxy.
        /// </summary>
        private class MarkerProxy : IEquatable<MarkerProxy>
        {
            public MarkerProxy(IMarker marker)
            {
                Marker = marker;
                Position = marker.Position;
            }

            public PointF Position { get; }
            public IMarker Marker { get; }

            public bool Equals(MarkerProxy other)
            {
                if (other == null)
                    return false;

                if (ReferenceEquals(this, other))
                    return true;

                // Markers are compared by reference, and positions are compared with MathHelper
                // tolerance.
                return Marker == other.Marker && MathHelper.PointEqual(Position, other.Position);
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                
                if (ReferenceEquals(this, obj))
                    return true;

                return obj.GetType() == GetType() && Equals((MarkerProxy)obj);
            }

            /// <summary>
            /// The hash combines the position with the marker's ComponentName and Domain.
            /// </summary>
            public override int GetHashCode() => HashCodeUtility.GetHashForObjects(Position, Marker.ComponentName, Marker.Domain);
        }
    }
}
