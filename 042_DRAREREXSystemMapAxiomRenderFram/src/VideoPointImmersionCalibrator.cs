/*
 * Calibrates immersion mode against a single video point link. The map's 3D points are taken from
 * the links once, in the constructor. On each calibration, if the video frame contains the mouse
 * point, they are paired with 2D points built from the links, the link id and that point.
 * Otherwise a default-constructed ImmersionCalibration is returned.
 */
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class VideoPointImmersionCalibrator : ImmersionCalibrator
    {
        private readonly string _linkId;
        private readonly IEnumerable<Axiom.Math.Vector3> _map3DPoints;

        public VideoPointImmersionCalibrator(IImmersionModeContext context, string linkId, List<ImmersionModePointsLink> links) : base(context, links)
        {
            _linkId = linkId;
            _map3DPoints = GetPoints3D(links);
        }

        protected override ImmersionCalibration Calibrate(Point mousePoint)
        {
            if (Context.IsVideoFrameContainsPoint(mousePoint))
            {
                var points2D = GetPoints2D(Links, _linkId, mousePoint);
                return Calibrate(points2D, _map3DPoints);
            }
            return new ImmersionCalibration();
        }
    }
}
