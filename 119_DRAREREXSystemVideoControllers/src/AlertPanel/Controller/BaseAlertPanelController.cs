using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.AlertCache;
using DRAREREX.System.Video.Contracts.Controls.AlertPanel;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.AlertSelector;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using DRAREREX.System.Video.OpenGL.Model;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.System.Video.OpenGL.Archive;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using ESeverity = Norvivio.Bl.Events.AlertState.Types.ESeverity;

namespace DRAREREX.System.Video.Controllers.AlertPanel.Controller
{
    public abstract class BaseAlertPanelController : IBaseAlertPanelController
    {
        protected readonly IBaseAlertCache Cache;
        protected readonly IAlertPanel AlertPanel;
        protected readonly ThumbnailBuilder ThumbnailBuilder;
        protected readonly SortedList<IAlertInfo, IAlertThumbnail> DisplayedAlerts;
        private readonly TimeSpan _alertPreviewDuration;
        protected readonly int MaxAlertCount;
        private readonly ConfigurationStorage _configurationStorage;
        private bool _isAlertZommed = true;
        private Guid _selectedAlertId;

        protected abstract void FillAlerts();

        protected IVideoMonitorModelProxy VideoModel { get; private set; }

        public BaseAlertPanelController(
            IBaseAlertCache alertCache,
            IAlertPanel alertPanel,
            IUIControlsFactory controlFactory,
            TimeSpan alertPreviewDuration,
            int maxAlertCount)
        {
            Cache = alertCache.ArgumentNotNull("alertCache");
            AlertPanel = alertPanel.ArgumentNotNull("alertPanel");
            AlertPanel.SkinApplied += alertPanel_SkinApplied;
            MaxAlertCount = maxAlertCount;
            _alertPreviewDuration = alertPreviewDuration;
            ThumbnailBuilder = new ThumbnailBuilder(controlFactory, AlertPanel.DetectorImageKeys);
            DisplayedAlerts = new SortedList<IAlertInfo, IAlertThumbnail>(maxAlertCount, new AlertInfoSortedListComparer());
            _configurationStorage = DependencyInjector.ServiceLocator.GetInstance<ConfigurationStorage>().ArgumentNotNull("configurationStorage");
        }

        #region IBaseAlertPanelController implementation

        public bool IsStarted { get; private set; }

        public event DataEventHandler<IAlertInfo> AlertSelected;

        public virtual void Start(IVideoMonitorModelProxy model)
        {
            if (IsStarted)
            {
                return;
            }
            IsStarted = true;
            SubscribeToCache();
            subscribeToView();
            VideoModel = model.ArgumentNotNull("model");
            VideoModel.Model.ViewportUpdated += model_ViewportUpdated;
            _archiveIteratorAdapter = new ArchiveIteratorAdapter(VideoModel.Model);

            FillAlerts();
        }

        public virtual void Stop()
        {
            if (!IsStarted)
            {
                return;
            }
            clearDisplayedAlerts();
            IsStarted = false;
            UnsubscribeFromCache();
            unsubscribeFromView();
            _archiveIteratorAdapter = null;
            VideoModel.Model.ViewportUpdated -= model_ViewportUpdated;
            VideoModel = null;
        }

        public void ZoomAlerts(bool isAlertZommed)
        {
            _isAlertZommed = isAlertZommed;
            foreach (IAlertThumbnail thumbnail in DisplayedAlerts.Values)
            {
                zoomAlert(thumbnail);
            }
        }

        protected virtual void RemoveAlert(Guid alertId)
        {
            RemoveDisplayedAlert(GetAlertInfoBy(alertId));
        }

        protected IAlertInfo GetAlertInfoBy(Guid alertId)
        {
            return DisplayedAlerts.Keys.FirstOrDefault(info => info.AlertId == alertId);
        }

        protected void RegisterSource(IAlertInfo alertInfo, IAlertThumbnail thumbnail)
        {
            if (alertInfo.ViewportId == -1)
            {
                IVideoData videoData;
                var videoMonitorModel = VideoModel.Model;
                alertInfo.ViewportId = videoMonitorModel.RegisterSource(alertInfo.Camera, Size.Empty, out videoData);
                alertInfo.Data = videoData;
                thumbnail.VideoData = videoData;
                setMetadata(alertInfo);
                zoomAlert(thumbnail);
            }
        }

        protected void RemoveAlertSource(IAlertInfo alertInfo)
        {
            if (alertInfo == null)
            {
                return;
            }
            if (alertInfo.ViewportId != -1)
            {
                VideoModel.Model.RemoveSource(alertInfo.ViewportId);
                alertInfo.ViewportId = -1;
                alertInfo.Data = null;
                IAlertThumbnail thumbnail;
                if (DisplayedAlerts.TryGetValue(alertInfo, out thumbnail))
                {
                    thumbnail.VideoData = null;
                }
            }
        }

        protected virtual void ProcessAlertSelected(IAlertInfo alertInfo)
        {
            _selectedAlertId = alertInfo.AlertId;
            CallHelper.Call(AlertSelected, this, alertInfo);
        }

        private void setBorderColorBySeverity(IAlertThumbnail thumbnail, IAlertInfo alertInfo)
        {
            var color = Color.DarkGray;
            switch (alertInfo.Severity)
            {
                case ESeverity.Warning:
                    color = Color.Orange;
                    break;
                case ESeverity.Alert:
                    color = Color.Red;
                    break;
                case ESeverity.Normal:
                    color = Color.ForestGreen;
                    break;
            }
            thumbnail.BorderColor = color;
        }

        protected virtual IAlertThumbnail ShowAlert(IAlertInfo alertInfo, IBaseAlertCache cache)
        {
            if (alertInfo != null && alertInfo.Archives.Length > 0)
            {
                if (DisplayedAlerts.ContainsKey(alertInfo))
                {
                    return DisplayedAlerts[alertInfo];
                }
                IAlertThumbnail thumbnail = ThumbnailBuilder.CreateThumbnail(alertInfo);
                RegisterSource(alertInfo, thumbnail);
                if (alertInfo.State.Closed)
                {
                    setBorderColorBySeverity(thumbnail, alertInfo);
                }
                DisplayedAlerts.Add(alertInfo, thumbnail);
                AlertPanel.Insert(thumbnail, DisplayedAlerts.IndexOfKey(alertInfo));
                DisplayAlert(alertInfo, cache);
                removeOldestAlertsFromView();
                return thumbnail;
            }
            return null;
        }

        protected void ShowAlerts(IEnumerable<IAlertInfo> alerts, IBaseAlertCache cache)
        {
            alerts.ForEach(alert => ShowAlert(alert, cache));
        }

        protected virtual void DisplayAlert(IAlertInfo alertInfo, IBaseAlertCache cache)
        {
            DisplayVideoSnapshot(alertInfo);
        }

        private void clearDisplayedAlerts()
        {
            foreach (IAlertInfo alert in DisplayedAlerts.Keys)
            {
                RemoveAlertSource(alert);
                IAlertThumbnail thumbnail;
                if (DisplayedAlerts.TryGetValue(alert, out thumbnail))
                {
                    AlertPanel.Remove(thumbnail);
                }
            }
            DisplayedAlerts.Clear();
        }

        protected void StopArchive(IAlertInfo alertInfo)
        {
            if (alertInfo != null && alertInfo.ViewportId != -1)
            {
                RemoveAlertSource(alertInfo);
            }
        }

        protected void RemoveDisplayedAlert(IAlertInfo alertsToRemove)
        {
            if (alertsToRemove == null)
            {
                return;
            }
            if (alertsToRemove.State.Closed)
            {
                RemoveAlertSource(alertsToRemove);
            }
            IAlertThumbnail alertThumbnail;
            if (DisplayedAlerts.TryGetValue(alertsToRemove, out alertThumbnail))
            {
                AlertPanel.Remove(alertThumbnail);
                DisplayedAlerts.Remove(alertsToRemove);
                VideoModel.Model.DisconnectViewport(alertsToRemove.ViewportId);
            }
        }

        private void removeOldestAlertsFromView()
        {
            while (DisplayedAlerts.Count > MaxAlertCount)
            {
                IAlertInfo alertInfo = DisplayedAlerts.Keys.Min();
                if (alertInfo == null)
                {
                    Log.Debug("[BaseAlertPanelController]: Alert info to remove is null.");
                    break;
                }
                RemoveDisplayedAlert(alertInfo);
            }
        }

        private void setMetadata(IAlertInfo alertInfo)
        {
            DetectorMetadataBuilder.FillMetadataForEvents(alertInfo.Data.Metadata, alertInfo.DetectorEvent);
        }

        private void zoomAlert(IAlertThumbnail thumbnail)
        {
            if (thumbnail.Frame.VideoData == null)
            {
                return;
            }
            if (_isAlertZommed)
            {
                thumbnail.Frame.ZoomStrategy.SetZoomPositionByBounds(thumbnail.Frame.VideoData.Metadata,
                                                                     _configurationStorage.
                                                                         MultiplierAlertPreviewWindowZoom,
                                                                     _configurationStorage.
                                                                         MaxAlertPreviewWindowZoom);
            }
            else
            {
                thumbnail.Frame.ZoomStrategy.ExecuteZoomInstant(1f);
            }
        }

        protected virtual void UnsubscribeFromCache()
        {
            UnsubscribeFromCache(Cache);
        }

        private void cache_ReinitializeRequested(object sender, EventArgs e)
        {
            ReloadAlerts();
        }

        protected void ReloadAlerts()
        {
            clearDisplayedAlerts();
            if (IsStarted)
            {
                FillAlerts();
            }
        }

        protected virtual void SubscribeToCache()
        {
            SubscribeToCache(Cache);
        }

        protected void SubscribeToCache(IBaseAlertCache cache)
        {
            cache.ReinitializeRequested += cache_ReinitializeRequested;
            cache.AddAlertRequested += cache_AddAlertRequested;
            cache.RemoveAlertRequested += cache_RemoveAlertRequested;
            cache.ConnectionBroken += cache_ConnectionBrokenChanged;
        }

        protected void UnsubscribeFromCache(IBaseAlertCache cache)
        {
            cache.ReinitializeRequested -= cache_ReinitializeRequested;
            cache.AddAlertRequested -= cache_AddAlertRequested;
            cache.RemoveAlertRequested -= cache_RemoveAlertRequested;
            cache.ConnectionBroken -= cache_ConnectionBrokenChanged;
        }

        private void cache_ConnectionBrokenChanged(object sender, DataEventArgs<Pair<bool, IEnumerable<Guid>>> e)
        {
            foreach (Guid alertId in e.Data.Second)
            {
                Guid id = alertId;
                IAlertInfo alert = DisplayedAlerts.Keys.FirstOrDefault(info => info.AlertId == id);
                if (alert != null)
                {
                    IAlertThumbnail thumbnail = DisplayedAlerts[alert];
                    thumbnail.SetConnectionBrokenState(e.Data.First);
                }
            }
        }

        private void cache_RemoveAlertRequested(object sender, DataEventArgs<Guid> e)
        {
            RemoveAlert(e.Data);
        }

        private void cache_AddAlertRequested(object sender, DataEventArgs<Guid> e)
        {
            ShowAlert(Cache.CreateAlertInfo(e.Data), sender as IBaseAlertCache);
        }
        
        private void view_ViewportSizeChanged(object sender, ViewportSizeChangedEventArgs e)
        {
        }

        private void thumbnailStateChanged(object sender, DataEventArgs<IAlertThumbnail> e)
        {
            IAlertInfo alertInfo = e.Data.Tag as IAlertInfo;
            if (IsStarted && AlertPanel.IsVisible && e.Data.IsVisible)
            {
                if ((e.Data as Controls.AlertSelector.AlertThumbnail).PlaybackButton.IsChecked)
                {
                    SetupArchive(e.Data.Tag as IAlertInfo, TimeSpan.Zero, _alertPreviewDuration, PlaySpeed.DefaultPositivePlaySpeed);
                }
                else
                {
                    DisplayVideoSnapshot(alertInfo);
                }
            }
            else
            {
                StopArchive(alertInfo);
            }
        }

        private void subscribeToView()
        {
            AlertPanel.AlertSelected += view_AlertSelected;
            AlertPanel.ViewportSizeChanged += view_ViewportSizeChanged;
            AlertPanel.ThumbnailStateChanged += thumbnailStateChanged;
        }

        private void unsubscribeFromView()
        {
            AlertPanel.ViewportSizeChanged -= view_ViewportSizeChanged;
            AlertPanel.AlertSelected -= view_AlertSelected;
            AlertPanel.ThumbnailStateChanged -= thumbnailStateChanged;
        }

        protected void DisplayVideoSnapshot(IAlertInfo alertInfo)
        {
            SetupArchive(alertInfo, TimeSpan.Zero, _alertPreviewDuration, new PlaySpeed(1, 1) { IsPause = true });
        }

        protected void SetupArchive(IAlertInfo alertInfo, TimeSpan shift, TimeSpan duration, PlaySpeed speed)
        {
            try
            {
                IAlertThumbnail alertThumbnail;
                if (DisplayedAlerts.TryGetValue(alertInfo, out alertThumbnail))
                {
                    RegisterSource(alertInfo, alertThumbnail);
                    TimeRange range = new TimeRange(alertInfo.AlertDateTime - shift, alertInfo.AlertDateTime.Add(duration));

                    bool pause = speed.IsPause;
                    if (alertInfo.Data.As<VideoData>().ArchiveIterator == null)
                    {
                        alertThumbnail.Frame.IsContentReceived = false;
                        Log.Debug("SetupArchive: {0}",alertInfo);
                        _archiveIteratorAdapter.ConnectViewportToSingleArchive(alertInfo.ViewportId, alertInfo.Archives, new IVmdaSource[0], "");
                        pause = true;
                    }

                    _archiveIteratorAdapter.ChangeArchiveRange(alertInfo.ViewportId, range);

                    if (pause)
                    {
                        _archiveIteratorAdapter.ChangeArchivePosition(alertInfo.ViewportId, alertInfo.AlertDateTime - shift, SeekPosition.Begin);
                    }

                    _archiveIteratorAdapter.ChangeArchivePlaySpeed(alertInfo.ViewportId, speed, false);
                    
                    alertThumbnail.IsFlickerSymbolActive = !speed.IsPause;

                    VideoModel.Model.ChangeViewportSize(alertInfo.ViewportId, new Size(2048, 1556));

                    var vmdaSource = alertInfo.Camera.GetAvailableVmdaSources().Where(source => source.Type == VmdaSourceType.Vmda).ToArray();
                    VideoModel.Model.ConnectVmdaTracking(alertInfo.ViewportId, vmdaSource);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Display archive video failed.");
            }
        }


        private void view_AlertSelected(object sender, DataEventArgs<IAlertThumbnail> e)
        {
            ProcessAlertSelected(e.Data.Tag as IAlertInfo);
        }

        private void alertPanel_SkinApplied(object sender, EventArgs e)
        {
            ThumbnailBuilder.ApplyStyle(AlertPanel.DetectorImageKeys);
            AlertPanel.SkinApplied -= alertPanel_SkinApplied;
        }

        void model_ViewportUpdated(object sender, DataEventArgs<IEnumerable<int>> e)
        {
            foreach (KeyValuePair<IAlertInfo, IAlertThumbnail> pair in DisplayedAlerts)
            {
                if (e.Data.Contains(pair.Key.ViewportId))
                {
                    pair.Value.ProcessContentUpdate();
                }
            }
        }

        private ArchiveIteratorAdapter _archiveIteratorAdapter;
        #endregion
    }
}
