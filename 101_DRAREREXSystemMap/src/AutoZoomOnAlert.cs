/*
 * Moves the map view onto the camera markers of active alerts, and puts the view back once no
 * alert is pending or on review. Changes to the alert list are sampled every 500 ms and observed
 * on the main thread. Each sample runs tryAdjustZoomAndPositionForAlertCameras, which saves the
 * view before the first auto-zoom and restores it later. A user zoom or a scene state transition
 * suspends auto-zoom and restarts a 2000 ms timer, whose tick resumes it and re-zooms at once. The
 * shared state is the enable flag, the remembered alert camera names, and the saved map, zoom,
 * position and camera state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.Contracts;
using MapViewMode = DRAREREX.BusinessLayer.Contracts.MapViewMode;

namespace DRAREREX.System.Map
{
    public class AutoZoomOnAlert : IDisposable
    {
        /// <summary>
        /// Camera names already zoomed to; only cameras missing from this list count as new alerts
        /// on the next pass.
        /// </summary>
        private IList<string> _camerasInAlertNames;
        private readonly IMapScene _scene;
        private readonly IMapViewController _mapViewController;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private bool _isDisposed;
        private bool _isAutoZoomEnabled;
        private readonly Timer _timer;
        private const int AUTO_RESUME_INTERVAL_MS = 2000;
        private const int AFTER_RESUME_DELAY_MS = 2000;
        private readonly IDisposable _cleanUp;
        /// <summary>
        /// View from before the first auto-zoom: zoom and position are restored on geo maps, the
        /// camera state on other maps, and resetInitialState clears all of them together.
        /// </summary>
        private int? _initialMapZoom;
        private PointF? _initialMapPosition;
        private CameraState _initialCameraState;
        private IMap _initialMap;

        public AutoZoomOnAlert(IMapScene scene, IMapViewController mapViewController)
        {
            _scene = scene;
            _mapViewController = mapViewController;
            _camerasInAlertNames = new List<string>();
            _businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            _scene.MapZoomChangedByUser += scene_MapZoomChangedByUser;

            _timer = new Timer();
            _timer.Tick += timer_Tick;
            _timer.Interval = AUTO_RESUME_INTERVAL_MS;

            // Sample passes on at most one change per 500 ms, so a burst of alert updates leads to
            // a single re-evaluation, run on the main thread.
            _cleanUp = _businessLayerProvider.AlertManager.Live.Connect().Sample(TimeSpan.FromMilliseconds(500)).ObserveOnMain().Subscribe(
                _ =>
                    {
                        tryAdjustZoomAndPositionForAlertCameras();
                    });

            _isAutoZoomEnabled = true;
        }

        public void Dispose()
        {
            // Repeat calls return here, so the subscription, handler and timer are released only
            // once.
            if (_isDisposed)
            {
                return;
            }

            _cleanUp.Dispose();
            _camerasInAlertNames.Clear();
            _scene.MapZoomChangedByUser -= scene_MapZoomChangedByUser;
            _timer.Dispose();
            _isDisposed = true;
        }

        private void Suspend(bool autoResume = false)
        {
            if (_isDisposed)
            {
                return;
            }

            _isAutoZoomEnabled = false;

            // Stop followed by Start restarts the countdown, so a user zooming at 0 s and again at
            // 1.5 s resumes auto-zoom at 3.5 s.
            _timer.Stop();

            if (autoResume)
            {
                _timer.Start();
            }
        }

        private void Resume(bool autoZoomImmediately = false)
        {
            if (_isDisposed)
            {
                return;
            }

            _timer.Stop();
            _isAutoZoomEnabled = true;

            if (!autoZoomImmediately)
            {
                // Resume from the timer passes true and re-zooms at once instead of after the delay.
                CallHelper.Delay(AFTER_RESUME_DELAY_MS, tryAdjustZoomAndPositionForAlertCameras);
            }
            else
            {
                tryAdjustZoomAndPositionForAlertCameras();
            }
        }

        private void tryAdjustZoomAndPositionForAlertCameras()
        {
            if (_mapViewController.SpecifiedMap == null)
            {
                return;
            }

            // The saved view belongs to another map, so it is dropped instead of being restored
            // onto the current one.
            if (_initialMap != null && _initialMap != _mapViewController.SpecifiedMap)
            {
                resetInitialState();
            }

            // Ordering by RaisedAt puts the most recently raised alert last, and setPosition zooms
            // to the last name it gets.
            var alerts = _businessLayerProvider.AlertManager.Live.Items.OrderBy(item => item.RaisedAt).ToList();

            var camerasInAlert = alerts.Where(
                alert => alert.OnReview || alert.Pending).Select(
                    alert => alert.CameraName);

            // No Alerts in progress
            if (!camerasInAlert.Any())
            {
                // restore initial zoom and position on Geo maps
                if (_mapViewController.SpecifiedMap is DRAREREX.BusinessLayer.Contracts.Map.IGeoMap)
                {
                    if (_initialMapZoom.HasValue && _initialMapPosition.HasValue)
                    {
                        _scene.SetMapZoomAndPosition(_initialMapZoom.Value, _initialMapPosition.Value);
                    }
                }
                else if (_initialCameraState != null)
                {
                    // restore saved state on AR maps
                    _scene.SetCameraState(_initialCameraState, true);
                }

                resetInitialState();

                return;
            }

            // Pruning runs before the enable checks, so a camera whose alert ends while auto-zoom
            // is suspended counts as new if it alerts again.
            _camerasInAlertNames.Except(camerasInAlert).ToList().ForEach(missedCameraName => _camerasInAlertNames.Remove(missedCameraName));

            if (!_isAutoZoomEnabled || !_scene.IsInteriorCreated || !_scene.CanZoomDragMap || _mapViewController.MapViewMode == MapViewMode.InteriorOnly || _mapViewController.MapViewMode == MapViewMode.MapOnly)
            {
                return;
            }

            // The pass is retried rather than skipped: Suspend(true) starts the timer, whose tick
            // re-runs this method after 2000 ms.
            if (_scene.IsStateTransitionInProgress)
            {
                Suspend(true);

                return;
            }

            // Except takes the list object the field holds now, so reassigning the field below
            // does not change this lazy result.
            var camerasWithNewAlerts = camerasInAlert.Except(_camerasInAlertNames);

            // New alerts are zoomed to only if at least one new camera has a video camera marker
            // on this map.
            var hasMapMarkers = camerasWithNewAlerts.Any() && _mapViewController.SpecifiedMap.Markers.OfType<IVideoCameraMarker>().Any(marker => camerasWithNewAlerts.Contains(marker.ComponentName));

            _camerasInAlertNames = camerasInAlert.ToList();

            if (hasMapMarkers)
            {
                setPosition(camerasWithNewAlerts);

                return;
            }

            // With no new marked camera, alerts the current user is reviewing take priority;
            // otherwise every pending or reviewed camera is passed, and setPosition picks the
            // last.
            var alertsOnReview = alerts.Where(
                alert => alert.OnReview && alert.Reviewer == _businessLayerProvider.MainSecurityManager.CurrentUser.Name).Select(
                    alert => alert.CameraName);

            setPosition(alertsOnReview.Any() ? alertsOnReview : camerasInAlert);
        }

        private void resetInitialState()
        {
            _initialMap = null;
            _initialMapZoom = null;
            _initialMapPosition = null;
            _initialCameraState = null;
            _camerasInAlertNames.Clear();
        }

        private void setPosition(IEnumerable<string> cameraNames)
        {
            if (_initialMap == null)
            {
                _initialMap = _mapViewController.SpecifiedMap;
            }

            // The ?? keeps the first captured values, so zooms between alerts never overwrite the
            // view that will be restored.
            _initialMapZoom = _initialMapZoom ?? _scene.MapZoom;

            _initialMapPosition = _initialMapPosition ?? _scene.MapPosition;

            if (_initialCameraState == null)
            {
                _initialCameraState = _scene.CameraState;
            }

            var markerNames = markerCameraNames(cameraNames.Last());

            _scene.AdjustZoomAndPositionForMarkers(markerNames);
        }

        private IEnumerable<string> markerCameraNames(string alertName)
        {
            // Matching is by substring: an alert camera named Cam12 selects both a marker named
            // Cam1 and one named Cam12.
            return _mapViewController.SpecifiedMap.Markers.OfType<IVideoCameraMarker>().Where(marker => alertName.Contains(marker.ComponentName)).Select(marker => marker.ComponentName);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            Resume(true);
        }

        private void scene_MapZoomChangedByUser(object sender, EventArgs e)
        {
            // Any user zoom pauses auto-zoom and schedules its resume.
            Suspend(true);
        }
    }
}
