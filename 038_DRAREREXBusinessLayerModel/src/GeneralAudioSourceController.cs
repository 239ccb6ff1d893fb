/*
 * Exposes whether audio broadcasting can be toggled and whether it is on, across all cameras of
 * the layout manager's current layout, and toggles them together. Handlers are attached to each
 * camera's audio source adapter for availability, start and stop events, and they move when the
 * current layout changes. All of these handlers, plus a throttled busy check driven by an optional
 * frame timer, funnel into one AudioSourcePropertyChanged event. Dispose detaches from the layout
 * manager and the timer, stops the current sources and removes the adapter handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Model
{
    public class GeneralAudioSourceController : IGeneralAudioSourceController
    {
        private readonly ILayoutManager _layoutManager;
        /// <summary>
        /// Layout whose adapters currently carry this controller's handlers; it stays null until
        /// the first CurrentLayoutChanged event.
        /// </summary>
        private ILayout _currentLayout;
        private bool _isBusy;
        private IFrameTimer _frameTimer;
        /// <summary>
        /// Minimum gap between busy checks: with a timer ticking every 16 ms, setBusy runs roughly
        /// once per 300 ms instead of on every tick.
        /// </summary>
        private readonly TimeSpan _delta = TimeSpan.FromMilliseconds(300);
        private DateTime _lastUpdateTime = DateTime.Now;

        public GeneralAudioSourceController(ILayoutManager layoutManager)
        {
            _layoutManager = Guard.ArgumentNotNull(layoutManager, "LayoutManager");
            _layoutManager.CurrentLayoutChanged += layoutManager_CurrentLayoutChanged;
            // The frame timer is optional; without one the busy flag is never recomputed and stays
            // false.
            _frameTimer = ServiceLocator.GetInstanceOrDefault<IFrameTimer>();
            
            if (_frameTimer != null)
                _frameTimer.Elapsed += frameTimer_Elapsed;
        }

        public  event EventHandler AudioSourcePropertyChanged;

        private void layoutManager_CurrentLayoutChanged(object sender, DataEventArgs<Guid?> e)
        {
            // Handlers come off the old layout's adapters before switching, so adapters no longer
            // shown stop raising AudioSourcePropertyChanged.
            if (_currentLayout != null)
                removeCameras(_currentLayout.ContainedCameras);

            _currentLayout = _layoutManager.CurrentLayout;

            if (_currentLayout != null)
                addCameras(_currentLayout.ContainedCameras);
        }

        public bool IsBroadcastingAvailable
        {
            get
            {
                // Requires at least one camera with an available audio source and the busy flag
                // clear; reads the manager's layout directly rather than _currentLayout.
                return _layoutManager.CurrentLayout != null && 
                       _layoutManager.CurrentLayout.ContainedCameras.Any(adapter => adapter.AudioSourceAdapter != null && adapter.AudioSourceAdapter.IsAudioSourceAvailable) &&
                       !_isBusy;
            }
        }

        public bool IsBroadcastingOn
        {
            get
            {
                // True as soon as any single available source is working, not only when all of
                // them are.
                return _layoutManager.CurrentLayout != null && 
                    _layoutManager.CurrentLayout.ContainedCameras.Any(adapter => adapter.AudioSourceAdapter != null && adapter.AudioSourceAdapter.IsAudioSourceAvailable && adapter.AudioSourceAdapter.IsWorking);
            }
        }

        public void ChangeAudioSourceState()
        {
            if (!IsBroadcastingAvailable)
                return;

            // Toggles all sources together: with two cameras where only one is working,
            // IsBroadcastingOn is true, so both get Stop.
            if (IsBroadcastingOn)
               turnOff();
            else
                turnOn();
        }

        public void Dispose()
        {
            _layoutManager.CurrentLayoutChanged -= layoutManager_CurrentLayoutChanged;

            if (_frameTimer != null)
            {
                _frameTimer.Elapsed -= frameTimer_Elapsed;
                _frameTimer = null;
            }

            // Stop is sent to the manager's current layout; handlers are then removed from the
            // layout tracked in _currentLayout.
            turnOff();

            if (_currentLayout != null)
                removeCameras(_currentLayout.ContainedCameras);
        }

        private void frameTimer_Elapsed(object sender, EventArgs e)
        {
            var now = DateTime.Now;
            // Strictly greater than: a tick exactly 300 ms after the last check does not trigger
            // another one.
            if (now - _lastUpdateTime > _delta)
            {
                _lastUpdateTime = now;
                setBusy();
            }
        }

        private void setBusy()
        {
            // All returns true for an empty sequence, so a layout with cameras but no available
            // audio source counts as busy; with no layout at all the flag is false.
            bool busy = _layoutManager.CurrentLayout != null && _layoutManager.CurrentLayout.ContainedCameras
                .Where(adapter => adapter.AudioSourceAdapter != null && adapter.AudioSourceAdapter.IsAudioSourceAvailable)
                .All(adapter => adapter.AudioSourceAdapter.IsBusy);
            // Raises the event only when the flag actually flips, not on every throttled check.
            if (_isBusy != busy)
            {
                _isBusy = busy;
                onAudioSourcePropertyChanged();
            }
        }

        private void turnOff()
        {
            if (_layoutManager.CurrentLayout == null)
                return;

            foreach (var adapter in _layoutManager.CurrentLayout.ContainedCameras)
                adapter.AudioSourceAdapter?.Stop();
        }

        private void turnOn()
        {
            if (_layoutManager.CurrentLayout == null)
                return;

            foreach (var adapter in _layoutManager.CurrentLayout.ContainedCameras)
                adapter.AudioSourceAdapter?.Start();
        }

        private void addCameras(IEnumerable<ICameraAdapter> cameras)
        {
            // Only cameras with an adapter get handlers, and one change event is raised after all
            // of them are wired, not one per camera.
            foreach (var adapter in cameras.Where(c => c.AudioSourceAdapter != null))
            {
                adapter.AudioSourceAdapter.AudioSourceAvailabilityChanged += audioSourceAdapter_AudioSourceAvailabilityChanged;
                // Start and stop share one handler because either changes IsBroadcastingOn.
                adapter.AudioSourceAdapter.WorkStarted += audioSourceAdapter_WorkChanged;
                adapter.AudioSourceAdapter.WorkStopped += audioSourceAdapter_WorkChanged;
            }

            onAudioSourcePropertyChanged();
        }

        private void audioSourceAdapter_AudioSourceAvailabilityChanged(object sender, EventArgs e)
        {
            onAudioSourcePropertyChanged();
        }

        private void removeCameras(IEnumerable<ICameraAdapter> cameraAdapters)
        {
            cameraAdapters.ForEach(cameraAdapter =>
            {
                var audioSourceAdapter = cameraAdapter.AudioSourceAdapter;
                if (audioSourceAdapter != null)
                {
                    audioSourceAdapter.AudioSourceAvailabilityChanged -= audioSourceAdapter_AudioSourceAvailabilityChanged;
                    audioSourceAdapter.WorkStarted -= audioSourceAdapter_WorkChanged;
                    audioSourceAdapter.WorkStopped -= audioSourceAdapter_WorkChanged;
                }
            });
        }

        private void audioSourceAdapter_WorkChanged(object sender, EventArgs e)
        {
            onAudioSourcePropertyChanged();
        }

        private void onAudioSourcePropertyChanged()
        {
            AudioSourcePropertyChanged.Call(this);
        }
    }
}
