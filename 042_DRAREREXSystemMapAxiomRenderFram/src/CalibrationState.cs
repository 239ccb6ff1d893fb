/*
 * Keeps a camera orientation, position and field of view found by calibrating the scene camera
 * against matching 2D screen points and 3D points. UpdateCalibration passes the points, the scene
 * width and height rounded through MathHelper.Round, and the scene camera to
 * ImmersionModeHelper.CalibrateCamera. It stores the results only when the status is NoError;
 * otherwise it logs the status, returns false and keeps the earlier values. Reset instead copies
 * the current orientation and position of the camera's parent node and the camera's own field of
 * view.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class CalibrationState: ICalibrationState
    {
        readonly IMapScene _scene;

        /// <summary>
        /// These three keep their default values until UpdateCalibration succeeds or Reset is
        /// called.
        /// </summary>
        Quaternion _orientation;
        Vector3 _position;
        Radian _fieldOfView;

        public Quaternion Orientation
        {
            get
            {
                return _orientation;
            }
        }

        public Vector3 Position
        {
            get
            {
                return _position;
            }
        }

        public Radian FieldOfView
        {
            get
            {
                return _fieldOfView;
            }
        }

        public CalibrationState(IMapScene scene)
        {
            _scene = Guard.ArgumentNotNull(scene, "scene");
        }

        public bool UpdateCalibration(List<Point> points2D, List<Vector3> points3D)
        {
            Quaternion orientation;
            Vector3 position;
            double fieldOfView;
            var calibrationStatus = ImmersionModeHelper.CalibrateCamera(points2D.Select(point => (PointF)point), points3D, new Size(MathHelper.Round((double)_scene.Width), MathHelper.Round((double)_scene.Height)), _scene.Camera, out orientation, out position, out fieldOfView);
            if (calibrationStatus != CameraCalibrationStatus.NoError)
            {
                Log.Error("Camera calibration failed '{0}'.", calibrationStatus);
                return false;
            }
            _orientation = orientation;
            _position = position;
            _fieldOfView = fieldOfView;
            return true;
        }

        public void Reset()
        {
            _orientation = _scene.Camera.ParentNode.Orientation;
            _position = _scene.Camera.ParentNode.Position;
            _fieldOfView = _scene.Camera.FieldOfView;
        }
    }
}
