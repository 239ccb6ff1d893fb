/*
 * Holds tag-and-track calibration points per camera in memory and tracks whether they were edited.
 * The constructor and CancelChanges both rebuild through restorePoints, which starts by clearing
 * the map. A camera must be linked with AddCamera before AddPoint or RemovePoint have any effect,
 * since both ignore unknown cameras. Each accepted edit sets IsModified and raises
 * IsModifiedChanged, and ApplyChanges only clears that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TagNTrack;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ru.Equipment.Observer_package;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class TagNTrackCalibrationParams
    {
        /// <summary>
        /// IsValid requires each linked camera to hold at least this many points.
        /// </summary>
        public const int REQUIRED_CALIBRATION_POINTS = 6;

        /// <summary>
        /// Keyed by camera, and each list keeps that camera's points in the order they were added.
        /// </summary>
        private readonly IDictionary<ICameraAdapter, IList<TagNTrackPoint>> _points = new Dictionary<ICameraAdapter, IList<TagNTrackPoint>>();
        private readonly ICameraAdapter _camera;

        public TagNTrackCalibrationParams(ICameraAdapter camera)
        {
            _camera = camera;
            restorePoints();
        }

        private void restorePoints()
        {
            // Clearing first means a restore discards every unapplied edit, including cameras that
            // were added or removed.
            _points.Clear();
            Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();

            // Blocks on each telemetry's tracker query through Result and then visits every
            // returned tracker.
            _camera.Telemetries.SelectMany(t => t.GetTagTrackTrackersAsync().Result).ToList().ForEach(tracker =>
            {
            });
        }

        #region public events
        public event EventHandler IsModifiedChanged;
        #endregion

        #region public properties

        public bool IsModified { get; private set; }

        public bool IsValid
        {
            // All returns true on an empty map, so no linked cameras counts as valid. One camera
            // with 5 points makes it false, and with 6 it is true.
            get { return _points.Values.All(points => points.Count >= REQUIRED_CALIBRATION_POINTS); }
        }

        public IEnumerable<ICameraAdapter> LinkedCameras
        {
            get { return _points.Keys; }
        }

        #endregion

        #region public methods
        public void AddPoint(ICameraAdapter adapter, TagNTrackPoint point)
        {
            if (_points.ContainsKey(adapter))
            {
                // Duplicates are not checked, so the same point can be stored twice.
                _points[adapter].Add(point);
                setModifiedStatus();
            }
        }

        public void RemovePoint(ICameraAdapter adapter, TagNTrackPoint data)
        {
            if (_points.ContainsKey(adapter))
            {
                // Remove drops only the first matching entry, and the modified flag is set even
                // when nothing matched.
                _points[adapter].Remove(data);
                setModifiedStatus();
            }
        }

        public void RemoveCamera(ICameraAdapter data)
        {
            if (_points.ContainsKey(data))
            {
                _points.Remove(data);
                setModifiedStatus();
            }
        }

        public void AddCamera(ICameraAdapter data)
        {
            if (!_points.ContainsKey(data))
            {
                _points.Add(data, new List<TagNTrackPoint>());
                setModifiedStatus();
            }
        }

        public IEnumerable<TagNTrackPoint> GetPoints(ICameraAdapter adapter)
        {
            // Returns a copy, so callers cannot change the stored list; a camera that is not
            // linked throws KeyNotFoundException.
            return new List<TagNTrackPoint>(_points[adapter]);
        }

        public void ApplyChanges()
        {
            if (IsModified)
            {
                // Clearing the flag here does not raise IsModifiedChanged.
                IsModified = false;
            }
        }

        public void CancelChanges()
        {
            if (IsModified)
            {
                restorePoints();
                // As in ApplyChanges, resetting the flag raises no event.
                IsModified = false;
            }
        }
        #endregion

        #region private methods

        private void onIsModifiedChanged()
        {
            CallHelper.Call(IsModifiedChanged, this);
        }

        private void setModifiedStatus()
        {
            // The event fires on every edit, even when IsModified was already true.
            IsModified = true;
            onIsModifiedChanged();
        }
        #endregion



    }
}
