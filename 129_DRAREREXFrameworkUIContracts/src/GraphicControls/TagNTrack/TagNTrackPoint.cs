/*
 * Pairs a point in the video image with a telemetry position. Equality and hashing use only the
 * video point's coordinates, so two points at the same spot are equal whatever their telemetry.
 */
using System.Drawing;

using DRAREREX.Framework.Utility;

using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TagNTrack
{
  public class TagNTrackPoint
  {
    #region fields

    public readonly PointF VideoPoint;
    /// <summary>
    /// TelemetryPoint stays writable while VideoPoint is readonly, and changing it does not affect
    /// equality.
    /// </summary>
    public AbsolutePositionInformation TelemetryPoint;
    #endregion

    #region ctor

    public TagNTrackPoint(PointF videoPoint, AbsolutePositionInformation telemetryPoint)
    {
      VideoPoint = videoPoint;
      TelemetryPoint = telemetryPoint;
    }
    #endregion

    #region funcs

    public override bool Equals(object obj)
    {
      if (obj is TagNTrackPoint)
      {
        TagNTrackPoint point = (TagNTrackPoint)obj;
        return VideoPoint.X.FloatCompare(point.VideoPoint.X) == 0 && VideoPoint.Y.FloatCompare(point.VideoPoint.Y) == 0;
      }
      return false;
    }

    public override int GetHashCode()
    {
      return HashCodeUtility.GetHashForObjects(VideoPoint.X, VideoPoint.Y);
    }
    #endregion
  }
}
