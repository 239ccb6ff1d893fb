/*
 * Holds the latest per-band audio levels for one NGP viewport and raises TrackingDataChanged
 * whenever they are replaced or cleared. UpdateTrackingData parses rendering results through a
 * scalar collector into a map from band id to dB. CurrentAudioLevel then folds that map into a
 * single level through AudioLevelCalculator. The viewport id, source group and binding are fixed
 * at construction and are only exposed to callers.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.mmss.Monitor;
using System.Collections.Generic;
using System;

namespace DRAREREX.System.Video.OpenGL.Model
{
    // Класс для хранения информации о текущем аудиообеспечении в данных нгп вьюпорта
    internal class AudioTrackingData
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AudioTrackingData>();
        
        private readonly int _ngpViewportId;
        private readonly IDictionary<int, double> _trackingData;
        private readonly IAppDataCollector<ScalarObject> _collector;
        private readonly ISourceToMonitorBinding _sourceBinding;
        private readonly IMediaSourceGroup _sourceGroup;

        internal int AudioTrackingViewportId
        {
            get { return _ngpViewportId; }
        }

        internal ISourceToMonitorBinding SourceBinding
        {
            get { return _sourceBinding; }
        }

        internal IMediaSourceGroup SourceGroup
        {
            get { return _sourceGroup; }
        }

        /// <summary>
        /// Current audio level for AudioTrackingData.
        /// Calculated as total of the tracking data.
        /// </summary>
        internal int CurrentAudioLevel
        {
            // An empty map yields int.MinValue as a no-data marker, instead of the 0 the
            // calculator would return. Otherwise the cast truncates toward zero: bands of -10 and
            // -20 dB become 0.1 and 0.01, which average 0.055, giving -12.6 dB and an int level of
            // -12.
            get
            {
                if (_trackingData.Count == 0)
                {
                    return int.MinValue;
                }

                var audioLevel = (int)AudioLevelCalculator.CalculateTotalAudioLevel(_trackingData);
                return audioLevel;
            }
        }

        internal event EventHandler TrackingDataChanged;

        public AudioTrackingData(int ngpViewportId, IMediaSourceGroup sourceGroup, ISourceToMonitorBinding sourceToMonitorBinding)
        {
            _sourceBinding = Guard.ArgumentNotNull(sourceToMonitorBinding, "sourceToMonitorBinding");
            _sourceGroup = Guard.ArgumentNotNull(sourceGroup, "sourceGroup");
            _ngpViewportId = ngpViewportId;
            _trackingData = new Dictionary<int, double>();

            // Each instance owns its own scalar collector and reuses it for every update.
            _collector = AppDataCollectorFactory.CreateScalarCollector();
        }

        /// <summary>
        /// Clears current tracking data.
        /// </summary>
        internal void ClearTrackingData()
        {
            _trackingData.Clear();
            onTrackingDataChanged();
        }

        /// <summary>
        /// Update current tracking data.
        /// </summary>
        internal void UpdateTrackingData(SAppDataRenderingResults appData)
        {
            // Old values are dropped first, so a failed parse leaves only what was copied before
            // the exception, and the event still fires. When an id repeats, the last value seen
            // wins.
            _trackingData.Clear();
            try
            {
                _collector.Update(appData.DataPtr, appData.Length);
                foreach (var scalarObject in _collector.Objects)
                {
                    _trackingData[scalarObject.id] = scalarObject.value;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occured while collecting audio tracking data for NGP viewport.");
            }

            onTrackingDataChanged();
        }

        private void onTrackingDataChanged()
        {
            CallHelper.Call(TrackingDataChanged, this);
        }
    }
}
