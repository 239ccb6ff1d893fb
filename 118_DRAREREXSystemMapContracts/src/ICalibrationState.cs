/*
 * Contract for a calibration state that exposes an orientation, a position and a field of view;
 * callers can update it from lists of 2D and 3D points, or reset it.
 */
namespace DRAREREX.System.Map.Contracts
{
    using global::System.Collections.Generic;
    using global::System.Drawing;

    using global::Axiom.Math;

    public interface ICalibrationState
    {
        Quaternion Orientation { get; }

        Vector3 Position { get; }

        Radian FieldOfView { get; }

        bool UpdateCalibration(List<Point> points2D, List<Vector3> points3D);

        void Reset();
    }
}
