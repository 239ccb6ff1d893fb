/*
 * Drives still-image previews for camera snapshot controls. Each attached control is tracked by
 * camera name, and when it becomes visible or active the camera is queued, resolved to an adapter,
 * registered as a viewport with the video monitor model and connected to a low-resolution stream.
 * When a viewport update brings a rendered texture and the snapshot accepts it, the image is
 * copied into a keyed cache and the viewport is released, so each connection yields one frame. The
 * frame timer drains the queue at most one camera per half second, and Rx subjects batch each
 * later hop in 250 ms windows. Queued cameras are drained only after Start attaches the timer
 * handler; Stop tears down subscriptions, viewports and cached bitmaps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using ICameraPreviewManager = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog.ICameraPreviewManager;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
   /// <summary>
   /// Previews sit in a concurrent dictionary because the background connection handler reads it
   /// while main-thread handlers change its entries.
   /// </summary>
   public class CameraPreviewManager: ICameraPreviewManager, IDisposable
   {
      /// <summary>
      /// Age after which a cached image is handed to the expiry handler in Start, which keeps it
      /// only if its preview is still active.
      /// </summary>
      private const int IMAGE_EXPIRING_TIMEOUT_MS = 3 * 60 * 1000; // 3 min
      /// <summary>
      /// Expiry is checked by polling at this interval, so an image can outlive its timeout by up
      /// to this long.
      /// </summary>
      private const int IMAGE_EXPIRING_POOLING_INTERVAL_MS = 15000; // 15 sec
      /// <summary>
      /// Minimum gap between two dequeues from the pending-camera queue; however often the frame
      /// timer fires, at most one camera starts connecting per 500 ms.
      /// </summary>
      private const int CAMERA_CONNECTION_UPDATE_INTERVAL_MS = 500;
      /// <summary>
      /// Buffer window shared by the connection pipelines in Start; items arriving within 250 ms
      /// are handled as one batch.
      /// </summary>
      private const int WAIT_MILLISECONDS = 250;

      /// <summary>
      /// One captured frame for a camera, keyed in the image cache by CameraName; it owns the
      /// bitmap, and Dispose frees it and blanks the name and size.
      /// </summary>
      private class DeviceSnapshotContent: IDisposable
      {
         public DeviceSnapshotContent(string cameraName, Bitmap contentImage, Size sourceSize)
         {
            CameraName = cameraName;
            ContentImage = contentImage;
            SourceSize = sourceSize;
         }

         public string CameraName { get; private set; }
         public Bitmap ContentImage { get; private set; }
         public Size SourceSize { get; private set; }

         public void Dispose()
         {
            ContentImage?.Dispose();
            ContentImage = null;
            SourceSize = Size.Empty;
            CameraName = "";
         }
      }

      /// <summary>
      /// Both collaborators are checked by Guard. The frame timer comes from the service locator,
      /// so an IFrameTimer registration must exist when the manager is built. No events are hooked
      /// here; that happens in Start.
      /// </summary>
      public CameraPreviewManager(IBusinessLayerProvider businessLayerProvider, IVideoMonitorModelProxy videoMonitorModel)
      {
         _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, nameof(businessLayerProvider));
         _videoMonitorModel = Guard.ArgumentNotNull(videoMonitorModel, nameof(videoMonitorModel));
         _cameraPreviews = new ConcurrentDictionary<string, CameraPreviewData>();
         _frameTimer = DependencyInjector.ServiceLocator.GetInstance<IFrameTimer>();
      }

      /// <summary>
      /// Same as Stop; a second call finds the CompositeDisposable already disposed and the cache
      /// already empty.
      /// </summary>
      public void Dispose()
      {
         Stop();
      }

      /// <summary>
      /// Binds a snapshot control to a camera keyed by its AccessPoint. An existing entry keeps its
      /// domain and name but first loses its old control's handlers and viewport, so a re-attached
      /// camera starts disconnected.
      /// </summary>
      public void AttachPreview(IVideoSourceUnitTypeDescriptor camera, IDeviceSnapshot preview)
      {
         var cameraName = camera.AccessPoint;

         CameraPreviewData previewData;
         if(!_cameraPreviews.TryGetValue(cameraName, out previewData))
         {
            previewData = new CameraPreviewData { Snapshot = preview, CameraName = cameraName, Domain = camera.Domain };
            _cameraPreviews.TryAdd(cameraName, previewData);
         }
         else
         {
            // Unhooks the replaced control and frees its viewport before the new snapshot is
            // stored, so events from the old control no longer reach this manager.
            detachPreviewControl(previewData);
            previewData.Snapshot = preview;
         }

         // May be we have already something to show in cache
         preview.ReleaseContent();
         // Only a visible control is queued now; a hidden one waits for VisibleChanged. The queue
         // call may instead fill the control straight from the image cache.
         if(preview.Control.Visible)
         {
            enqueueCameraConnectionUpdate(cameraName);
         }

         // Both events share one handler because connecting depends on Control.Visible and
         // IsActive together, as isPreviewActive checks.
         preview.Control.VisibleChanged += preview_VisibleChanged;
         preview.ActiveChanged += preview_VisibleChanged;
      }

      /// <summary>
      /// Removes the entry first, so later pipeline stages no longer find it, then unhooks the
      /// control and frees any viewport. A cached image for the camera stays until expiry, when the
      /// handler finds no preview and disposes it.
      /// </summary>
      public void DetachPreview(string cameraName)
      {
         CameraPreviewData previewData;
         if(_cameraPreviews.TryRemove(cameraName, out previewData))
         {
            detachPreviewControl(previewData);
         }
      }

      /// <summary>
      /// Builds every subscription into a fresh CompositeDisposable and hooks the viewport and
      /// timer events last. The final Disposable.Create entry undoes those hooks and frees
      /// viewports, so Stop only has to dispose _cleanup. The connection path runs queued names to
      /// adapters on a background thread, then registration and stream connection on the main
      /// thread.
      /// </summary>
      public void Start()
      {
         _cleanup = new CompositeDisposable();

         // перехватчик - очистка кэша изображений рендера
         _cleanup.Add(_contentImageCache
                         .ExpireAfter(contentExpire, TimeSpan.FromMilliseconds(IMAGE_EXPIRING_POOLING_INTERVAL_MS),
                                      CallHelper.BackgroundScheduler)
                         .Subscribe(items =>
                                    {
                                       // ExpireAfter has already taken these items out of the
                                       // cache; entries whose bitmap is null are let go without
                                       // further work.
                                       var expired = items
                                          .Where(item => item.Value.ContentImage != null)
                                          .ToArray();

                                       if(expired.Length == 0)
                                       {
                                          return;
                                       }

                                       var saved = 0;
                                       var removed = 0;

                                       try
                                       {
                                          // An image whose preview is still visible and active is
                                          // put back, which restarts its timeout; any other is
                                          // disposed, freeing the bitmap. Example: three expired
                                          // entries, one still shown, give saved=1 and removed=2.
                                          expired.ForEach(content =>
                                                          {
                                                             CameraPreviewData preview;
                                                             if(_cameraPreviews.TryGetValue(content.Key, out preview)
                                                                && isPreviewActive(preview.Snapshot))
                                                             {
                                                                _contentImageCache.AddOrUpdate(content.Value);
                                                                saved++;
                                                             }
                                                             else
                                                             {
                                                                content.Value.Dispose();
                                                                removed++;
                                                             }
                                                          });
                                       }
                                       catch(Exception e)
                                       {
                                          Log.Error(e, "Clear content's image from cache");
                                       }

                                       // Runs even after an exception, with counts reflecting the
                                       // items handled before it.
                                       Log.Info($"Content's image cache expired={expired.Length}: removed={removed}, saved={saved}, cached={_contentImageCache.Count}");
                                    }));

         // Очистка кэша для камер, которых больше нет
         _cleanup.Add(_businessLayerProvider.RootCollection.Roots.Connect()
                                            .OnItemRemoved(root =>
                                                           {
                                                              // When a root is removed, every camera it held loses
                                                              // its preview; a root without component collections
                                                              // has nothing to clean.
                                                              var cameras = root.DomainComponentCollections;
                                                              if(cameras == null)
                                                              {
                                                                 return;
                                                              }

                                                              // Each camera is removed from the previews and its
                                                              // control detached, as in DetachPreview.
                                                              cameras.Cameras.Items
                                                                     .ForEach(removeCameraPreview);
                                                           }, true)
                                            .SubscribeMany(root => root.DomainComponentCollections.Cameras.Connect()
                                                                       .OnItemRemoved(removeCameraPreview, true)
                                                                       .Subscribe())
                                            .Subscribe());

         // Подключения к камерам
         _cleanup.Add(_onCameraConnectionsUpdate
                      .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                      .ObserveOnBackground()
                      .Where(cameras => cameras.Count > 0)
                      .Subscribe(onCameraConnectionsUpdate));

         // Регистрация в плеере
         _cleanup.Add(_onRegisterPreviewSource
                         .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                         .Where(c => c.Count > 0)
                         .ObserveOnMain()
                         .Subscribe(onRegisterPreviewSource));
         // Registration and stream connection both run on the main thread. Connection is its own
         // hop, so viewports registered close together are connected as one batch after another
         // 250 ms window.
         _cleanup.Add(_onConnectToStream
                      .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                      .Where(c => c.Count > 0)
                      .ObserveOnMain()
                      .Subscribe(onConnectToStream));

         // Teardown for the events hooked below and for every viewport still held; the Model null
         // check lets it run when no model is present.
         _cleanup.Add(Disposable.Create(() =>
                                        {
                                           _frameTimer.Elapsed -= frameTimer_Elapsed;
                                           if(_videoMonitorModel.Model != null)
                                           {
                                              _videoMonitorModel.Model.ViewportUpdated -= videoMonitorModel_ViewportUpdated;
                                           }
                                           // Viewport ids are collected before the dictionary is
                                           // cleared, since clearing would lose them.
                                           onDisconnectViewports(_cameraPreviews.Values.Select(p => p.ViewportId).ToArray());
                                           _cameraPreviews.Clear();
                                        }));

         // Event hooks come after all pipelines exist, so the first timer tick or viewport update
         // already has subscribers to feed.
         _videoMonitorModel.Model.ViewportUpdated += videoMonitorModel_ViewportUpdated;
         _frameTimer.Elapsed += frameTimer_Elapsed;
      }

      /// <summary>
      /// Disposing _cleanup stops the pipelines and runs the teardown registered in Start. Cached
      /// bitmaps are then disposed and the cache emptied, so a later Start begins with no stored
      /// images. Called before any Start, it only clears the cache.
      /// </summary>
      public void Stop()
      {
         _cleanup?.Dispose();
         _contentImageCache.Items
                           .ForEach(c => c.Dispose());
         _contentImageCache.Clear();
      }

      /// <summary>
      /// Background handler for one 250 ms batch of names. Names detached since they were queued
      /// are dropped, and the rest are grouped by Domain so each root resolves its adapters in one
      /// async call. Example: A and B in domain 1 and C in domain 2 make two GetCameraAdaptersAsync
      /// calls.
      /// </summary>
      private void onCameraConnectionsUpdate(IList<string> cameras)
      {
         var previews = new List<CameraPreviewData>();
         cameras.ForEach(camera =>
                         {
                            CameraPreviewData preview;
                            if(_cameraPreviews.TryGetValue(camera, out preview))
                            {
                               previews.Add(preview);
                            }
                         });

         // ForEach does not await the async lambdas, so this method returns before adapters
         // arrive; a failure in one group is logged inside its own lambda and does not affect the
         // others.
         previews.GroupBy(v => v.Domain)
                 .ForEach(async group =>
                          {
                             try
                             {
                                var root = _businessLayerProvider.RootCollection.GetRoot(group.Key);
                                var cameraInstances = await root.DomainComponentCollections
                                                               .GetCameraAdaptersAsync(group.Select(v => v.CameraName))
                                                               .ConfigureAwait(false);

                                // Each adapter goes to the registration subject, which batches
                                // again and moves to the main thread.
                                cameraInstances.ForEach(a => _onRegisterPreviewSource.OnNext(a));
                             }
                             catch(Exception e)
                             {
                                Log.Error(e, nameof(onCameraConnectionsUpdate));
                             }
                          });
      }

      /// <summary>
      /// Main-thread handler for a batch of adapters. The broken-connection flag is copied to the
      /// snapshot of every known camera, but only a working camera gets a new viewport: any old one
      /// is removed, the new id and video data are stored, and the name is passed on to be
      /// connected.
      /// </summary>
      private void onRegisterPreviewSource(IList<ICameraAdapter> cameras)
      {
         cameras.ForEach(camera =>
                         {
                            CameraPreviewData preview;
                            if(!_cameraPreviews.TryGetValue(camera.Name, out preview))
                            {
                               return;
                            }

                            if(preview.Snapshot == null)
                            {
                               return;
                            }

                            preview.Snapshot.IsConnectionBroken = camera.IsConnectionBroken;
                            if(camera.IsConnectionBroken)
                            {
                               return;
                            }

                            // Drops a viewport from an earlier registration so one preview never
                            // holds two viewports.
                            disconnectViewport(preview);
                            var viewportId = _videoMonitorModel.Model.RegisterPreviewSource(camera, GlobalConsts.DEFAULT_VIEW_PORT_SIZE, out var videoData);
                            preview.VideoData = videoData;
                            preview.ViewportId = viewportId;

                            _onConnectToStream.OnNext(camera.Name);
                         });
      }

      /// <summary>
      /// Checks _cleanup because a batch already scheduled on the main thread may still be
      /// delivered after Stop has freed the viewports. For each known camera, disconnect runs
      /// before connect; at most one acts, since one needs an inactive preview and the other an
      /// active one.
      /// </summary>
      private void onConnectToStream(IList<string> cameras)
      {
         if(_cleanup.IsDisposed)
         {
            return;
         }
         cameras.ForEach(camera =>
                         {
                            CameraPreviewData cameraData;
                            if(!_cameraPreviews.TryGetValue(camera, out cameraData))
                            {
                               return;
                            }

                            var isActive = isPreviewActive(cameraData.Snapshot);
                            disconnectFromCameraIfNeeded(cameraData, isActive);
                            connectToCameraIfNeeded(cameraData, isActive);
                         });
      }

      /// <summary>
      /// Finds the camera by scanning for the entry whose snapshot is this very object, so events
      /// from a replaced or detached control match nothing and are ignored.
      /// </summary>
      private void preview_VisibleChanged(object sender, EventArgs e)
      {
         var snapshot = sender as IDeviceSnapshot;
         if(snapshot == null)
         {
            return;
         }

         var cameraPreview = _cameraPreviews.FirstOrDefault(data => ReferenceEquals(data.Value.Snapshot, snapshot));
         // A missed search returns the default pair, whose Key is null, hence the empty check.
         if(cameraPreview.Key.IsNullOrEmpty())
         {
            return;
         }

         enqueueCameraConnectionUpdate(cameraPreview.Key);
      }

      /// <summary>
      /// Skips names already waiting, so repeated visibility changes queue a camera once. When the
      /// cache holds an image and the snapshot accepts it, no connection is needed; otherwise the
      /// name waits for the frame timer to release it.
      /// </summary>
      private void enqueueCameraConnectionUpdate(string cameraName)
      {
         if(string.IsNullOrEmpty(cameraName) || _cameraConnectionsToUpdate.Contains(cameraName))
         {
            return;
         }
         CameraPreviewData data;
         var contentUpdated = false;
         if(_cameraPreviews.TryGetValue(cameraName, out data))
         {
            _contentImageCache.Lookup(cameraName)
                             .IfHasValue(existent =>
                                         {
                                            if(existent.ContentImage != null)
                                            {
                                               // A successful update also re-adds the image to the
                                               // cache and frees any viewport.
                                               contentUpdated = updateContent(data, existent);
                                            }
                                         });
         }
         if(!contentUpdated)
         {
            _cameraConnectionsToUpdate.Enqueue(cameraName);
         }
      }

      private void disconnectFromCameraIfNeeded(CameraPreviewData cameraData, bool isActive)
      {
         // Only an inactive preview whose viewport shows live video is disconnected; with a null
         // Model the check yields false.
         if(!shouldDisconnectCamera(isActive, cameraData.ViewportId))
         {
            return;
         }
         disconnectViewport(cameraData);
      }

      private void connectToCameraIfNeeded(CameraPreviewData cameraData, bool isActive)
      {
         // Example: an active preview whose IsLiveVideo is false connects; with a null Model the
         // comparison is null == false, which is false, so nothing connects.
         if(!shouldConnectCamera(isActive, cameraData.ViewportId))
         {
            return;
         }
         connectToStream(cameraData);
      }

      /// <summary>
      /// Active means present, visible and flagged active; this decides connecting and whether a
      /// cached image survives expiry.
      /// </summary>
      private bool isPreviewActive(IDeviceSnapshot snapshot)
      {
         return snapshot != null && snapshot.Control.Visible && snapshot.IsActive;
      }

      /// <summary>
      /// An entry without a snapshot requests Size.Empty; streams are always requested at low
      /// resolution.
      /// </summary>
      private void connectToStream(CameraPreviewData previewData)
      {
         var previewSize = previewData.Snapshot?.ViewportSize ?? Size.Empty;
         _videoMonitorModel.Model.ConnectToPreviewStream(previewData.ViewportId, previewSize, CameraStreamResolution.Low);
      }

      /// <summary>
      /// Unhooks both events and clears the snapshot before freeing the viewport; with the snapshot
      /// null, later viewport updates and timer ticks skip this entry.
      /// </summary>
      private void detachPreviewControl(CameraPreviewData previewData)
      {
         if(previewData.Snapshot == null)
         {
            return;
         }
         previewData.Snapshot.Control.VisibleChanged -= preview_VisibleChanged;
         previewData.Snapshot.ActiveChanged -= preview_VisibleChanged;
         previewData.Snapshot = null;
         disconnectViewport(previewData);
      }

      private bool shouldConnectCamera(bool isActive, int viewportId)
      {
         return isActive && _videoMonitorModel.Model?.IsLiveVideo(viewportId) == false;
      }

      private bool shouldDisconnectCamera(bool isActive, int viewportId)
      {
         return !isActive && (_videoMonitorModel.Model?.IsLiveVideo(viewportId) ?? false);
      }

      private void onDisconnectViewports(IList<int> viewports)
      {
         viewports.ForEach(viewport => _videoMonitorModel.Model?.RemoveViewportSource(viewport));
      }

      private void disconnectViewport(CameraPreviewData previewData)
      {
         // -1 marks an entry without a viewport, so calling this again does nothing.
         if(previewData.ViewportId == -1)
         {
            return;
         }

         onDisconnectViewports(new []{previewData.ViewportId});

         // После рассоединения привязка к видео-ресурсу пропадает
         // Обновим информацию, что мы теперь с камерой не связаны
         previewData.ViewportId = -1;
         previewData.VideoData = null;
      }

      /// <summary>
      /// Turns live video into a still image. For each updated viewport that belongs to an active
      /// preview and has a ready texture, the texture is read into a bitmap and offered to the
      /// snapshot. When it is accepted, the image is cached and the viewport disconnected, so
      /// streaming stops after the first usable frame.
      /// </summary>
      private void videoMonitorModel_ViewportUpdated(object sender, DataEventArgs<IEnumerable<int>> e)
      {
         _cameraPreviews.Values
                        .Where(data => e.Data.Contains(data.ViewportId)
                                       && data.Snapshot?.IsActive == true
                                       && data.VideoData.CurrentTexture?.IsEmpty == false
                                       && data.VideoData.CurrentTexture.IsInitialized)
                        .ForEach(previewData =>
                                 {
                                    try
                                    {
                                       // De-virtualize texture, used as part of scene
                                       var tex = previewData.VideoData.CurrentTexture;
                                       var textureImage = tex.GetTextureImage();
                                       var sourceSize = tex.VideoSourceSize;
                                       var snapshotContent = new DeviceSnapshotContent(previewData.CameraName, textureImage, sourceSize);
                                       var dataUpdated = updateContent(previewData, snapshotContent);
                                       if(!dataUpdated)
                                       {
                                          // Dispose, because texture image added to cache wasn't saved in attached viewport
                                          // So, no forward to memory release
                                          snapshotContent.ContentImage.Dispose();
                                       }
                                    }
                                    catch(Exception ex)
                                    {
                                       Log.Error(ex, "Cannot create snapshot for device " + previewData.CameraName);
                                    }
                                 });
      }

      /// <summary>
      /// Returns whether the snapshot took the image. On success the content goes into the cache,
      /// replacing any entry with the same camera name, and the viewport is released because the
      /// still image now serves. On false nothing is cached, and the caller decides what to do with
      /// the bitmap.
      /// </summary>
      private bool updateContent(CameraPreviewData data, DeviceSnapshotContent content)
      {
         if(data.Snapshot.ProcessContentUpdate(content.ContentImage, content.SourceSize))
         {
            // Перекладываем рисунок в кэш, дабы он не "протух" от долгого диалога
            _contentImageCache.AddOrUpdate(content);
            disconnectViewport(data);
            return true;
         }
         return false;
      }

      /// <summary>
      /// Every entry gets the same fixed timeout, whatever its content.
      /// </summary>
      private TimeSpan? contentExpire(DeviceSnapshotContent content)
      {
         return TimeSpan.FromMilliseconds(IMAGE_EXPIRING_TIMEOUT_MS);
      }

      /// <summary>
      /// Each tick animates every attached snapshot, then may release one queued camera.
      /// </summary>
      private void frameTimer_Elapsed(object sender, EventArgs e)
      {
         // Process animations for all attached previews to show look-and-feel Blinking selection
         _cameraPreviews.Values
                        .Select(previewData => previewData.Snapshot)
                        .Where(s => s != null)
                        .ForEach(s => s.ProcessAnimation());

         updateNextPreviewCameraConnection();
      }

      /// <summary>
      /// Throttles connection starts: within 500 ms of the last restart nothing happens. Otherwise
      /// names are dequeued until one still has a preview, and names of detached cameras are
      /// discarded. The stopwatch restarts both when a camera is sent and when the queue runs
      /// empty, so the next check waits another 500 ms either way.
      /// </summary>
      private void updateNextPreviewCameraConnection()
      {
         if(_cameraConnectionUpdateStopwatch.ElapsedMilliseconds < CAMERA_CONNECTION_UPDATE_INTERVAL_MS)
         {
            return;
         }

         string cameraName;
         do
         {
            if(_cameraConnectionsToUpdate.Count == 0)
            {
               resetStopwatch();
               return;
            }
            cameraName = _cameraConnectionsToUpdate.Dequeue();
         }
         while(!_cameraPreviews.ContainsKey(cameraName));

         _onCameraConnectionsUpdate.OnNext(cameraName);

         resetStopwatch();
      }

      private void resetStopwatch()
      {
         _cameraConnectionUpdateStopwatch.Restart();
      }

      /// <summary>
      /// Looks up by adapter Name, the same key AttachPreview takes from AccessPoint; an unknown
      /// name is ignored.
      /// </summary>
      private void removeCameraPreview(ICameraAdapter camera)
      {
         CameraPreviewData removed;
         if(!_cameraPreviews.TryRemove(camera.Name, out removed))
         {
            return;
         }

         detachPreviewControl(removed);
      }

      #region Fields
      /// <summary>
      /// Pending camera names, filled by enqueueCameraConnectionUpdate and drained one at a time by
      /// the frame timer; the Contains check keeps each name in it once.
      /// </summary>
      private readonly Queue<string> _cameraConnectionsToUpdate = new Queue<string>();
      /// <summary>
      /// Started at construction, so the first dequeue can happen 500 ms after the manager is
      /// created.
      /// </summary>
      private readonly Stopwatch _cameraConnectionUpdateStopwatch = Stopwatch.StartNew();
      /// <summary>
      /// Stage subjects: names to resolve, adapters to register and names to connect; each is
      /// buffered in Start.
      /// </summary>
      private readonly Subject<string> _onCameraConnectionsUpdate = new Subject<string>();
      private readonly Subject<ICameraAdapter> _onRegisterPreviewSource = new Subject<ICameraAdapter>();
      private readonly Subject<string> _onConnectToStream = new Subject<string>();
      /// <summary>
      /// Keyed by camera AccessPoint; each entry holds a preview's snapshot, domain, viewport id
      /// and video data.
      /// </summary>
      private readonly ConcurrentDictionary<string, CameraPreviewData> _cameraPreviews;
      /// <summary>
      /// Still images per camera name; they outlive viewports, so a preview shown again can be
      /// filled without reconnecting.
      /// </summary>
      private readonly SourceCache<DeviceSnapshotContent, string> _contentImageCache = new SourceCache<DeviceSnapshotContent, string>(c => c.CameraName);
      private readonly IVideoMonitorModelProxy _videoMonitorModel;
      private readonly IFrameTimer _frameTimer;
      /// <summary>
      /// Null until Start, which replaces it on each call.
      /// </summary>
      private CompositeDisposable _cleanup;
      private readonly IBusinessLayerProvider _businessLayerProvider;
      private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<CameraPreviewManager>();
      #endregion
   }
}
