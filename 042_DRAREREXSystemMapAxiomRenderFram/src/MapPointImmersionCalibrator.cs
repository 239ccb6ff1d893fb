/*
 * Finds the map point that best matches the current link. The current link's monitor position is
 * fixed as the last 2D point. Each mouse location tested by the base search supplies the matching
 * last 3D point, so the lowest-deviation location wins.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework {
    internal class MapPointImmersionCalibrator : ImmersionCalibrator {
        private readonly IEnumerable<PointF> _videoMonitor2DPoints;
        private readonly IEnumerable<Vector3> _map3DPoints;

        public MapPointImmersionCalibrator(IImmersionModeContext context, List<ImmersionModePointsLink> links, ImmersionModePointsLink currentLink) 
            : base(context, links) {
            _map3DPoints = GetPoints3D(links);

            var newLinks = new List<ImmersionModePointsLink>(links) {currentLink};

            _videoMonitor2DPoints = GetPoints2D(newLinks, Guid.Empty.ToString(), Point.Empty);
        }

        protected override ImmersionCalibration Calibrate(Point videoMonitorPoint) {
            // Locations that do not resolve to a map point yield an invalid calibration.
            if (Context.TryGetRelativePointForMouseLocation(videoMonitorPoint, out var map3DPoint)) {
                var map3DPoints = new List<Vector3>(_map3DPoints) {map3DPoint};
                return Calibrate(_videoMonitor2DPoints, map3DPoints);
            }

            return new ImmersionCalibration();
        }
    }
}
