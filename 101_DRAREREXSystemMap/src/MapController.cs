/*
 * Provides the shared plumbing for a controller that ties a map marker to a business component
 * through a component adapter. The constructor resolves the component, builds the marker entity
 * through the abstract factory methods and subscribes to video channel, configuration, root and
 * adapter events. These events feed three subjects, each throttled and observed on the main
 * thread, which drive state refresh, activation sync and component re-resolution. Titles follow
 * the ShowCameraId option and are redone when it flips. Dispose tears down subscriptions and
 * events and clears references, after which the guarded members do nothing. A small loader at the
 * end serves one in-memory stream for map images.
 */
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System;
using System.IO;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace DRAREREX.System.Map
{
    /// <summary>
    /// Base class for controllers for items on the display
    /// </summary>
    /// <typeparam name="M">Type of marker </typeparam>
    /// <typeparam name="ME">Type of marker entity</typeparam>
    /// <typeparam name="C">Type of component attached to the marker</typeparam>
    /// <typeparam name="CA">Type of component adapter attached to the marker</typeparam>
    public abstract class MarkerController<M, ME, C, CA> : IMarkerController
        where M : class, IMarker
        where ME : class, IMarkerEntity
        where C : class, IBaseComponent
        where CA : class, IComponentAdapter
    {
        #region Constants
        /// <summary>
        /// Each subject runs its handler only after 500 ms pass with no new value, so bursts of
        /// events are merged into one call.
        /// </summary>
        private const int UPDATE_DELAY_MS = 500;
        #endregion

        #region Fields
        protected readonly IBusinessLayerProvider BusinessLayerProvider;
        /// <summary>
        /// Owns the throttled subscriptions and anything derived classes add through AddDisposable;
        /// it is disposed first in Dispose.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private readonly ISubject<Unit> _updateMarkerState = new Subject<Unit>();
        private readonly ISubject<Unit> _updateActivatedState = new Subject<Unit>();
        private readonly ISubject<Unit> _onComponentChanged = new Subject<Unit>();
        /// <summary>
        /// Cached ShowCameraId value, compared in onConfigurationChanged so titles are redone only
        /// when the option really changes.
        /// </summary>
        private bool _showComponentId;
        private IConfigurationManager _configurationManager;
        #endregion

        #region Constructor
        protected MarkerController(M marker, CA componentAdapter, IBusinessLayerProvider businessLayerProvider, IVideoMonitorView videoMonitorView, IMapScene mapScene, IMap map)
        {
            Marker = marker.ArgumentNotNull(nameof(marker));
            Map = map.ArgumentNotNull(nameof(map));
            BusinessLayerProvider = businessLayerProvider.ArgumentNotNull(nameof(businessLayerProvider));
            VideoMonitorView = videoMonitorView;
            VideoChannelCollection = videoMonitorView.ChannelCollection;
            MapScene = mapScene.ArgumentNotNull(nameof(mapScene));
            _configurationManager = BusinessLayerProvider.MainConfigurationManager;

            ComponentAdapter = componentAdapter;

            // The subjects are subscribed before the entity is created because derived setup may
            // already call UpdateMarkerState, and a Subject drops any value that arrives while it
            // has no subscriber.
            AddDisposable(
                _updateMarkerState
                .Throttle(TimeSpan.FromMilliseconds(UPDATE_DELAY_MS))
                .ObserveOnMain()
                .Subscribe(_ =>
                {
                    OnUpdateMarkerState();
                }));

            AddDisposable(
                _updateActivatedState
                .Throttle(TimeSpan.FromMilliseconds(UPDATE_DELAY_MS))
                .ObserveOnMain()
                .Subscribe(_ =>
                {
                    onActivatedChanged();
                }));

            AddDisposable(
                _onComponentChanged
                .Throttle(TimeSpan.FromMilliseconds(UPDATE_DELAY_MS))
                .ObserveOnMain()
                .Subscribe(_ =>
                {
                    OnComponentChanged();
                }));

            // The component must be resolved first: CreateAndSetupMarkerEntity copies its
            // IsActivated value, and derived factories use it.
            updateComponent();

            CreateAndSetupMarkerEntity(Map, marker);

            VideoChannelCollection.ChannelRemoved += channelCollectionChanged;
            VideoChannelCollection.ChannelAdded += channelCollectionChanged;
            VideoChannelCollection.ChannelVideoSourceChanged += channelCollection_ChannelVideoSourceChanged;
            BusinessLayerProvider.RootCollection.MainRootChanged += rootCollection_MainRootChanged;

            if (ComponentAdapter is ICameraAdapter cameraAdapter)
            {
                cameraAdapter.ArmStateChanged += cameraAdapter_ArmStateChanged;
            }

            if (ComponentAdapter != null)
            {
                ComponentAdapter.ComponentChanged += componentAdapter_ComponentChanged;
            }

            // Read after the entity is created, so any title set during CreateAndSetupMarkerEntity
            // used the default false (DisplayName); the call below then applies the real option.
            _showComponentId = _configurationManager.UIOptions.ShowCameraId;
            _configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;

            UpdateMarkerTitleAndToolTip();
        }
        #endregion Constructor

        #region Implementation of IDisposable
        /// <summary>
        /// Performs object disposal
        /// </summary>
        public virtual void Dispose()
        {
            if(IsDisposed)
                return;

            // Disposing first stops the throttled subscriptions, so no queued refresh reaches the
            // handlers while references are being cleared.
            _cleanup.Dispose();

            if (ComponentAdapter is ICameraAdapter cameraAdapter)
            {
                cameraAdapter.ArmStateChanged -= cameraAdapter_ArmStateChanged;
            }

            if(ComponentAdapter != null)
            {
                ComponentAdapter.ComponentChanged -= componentAdapter_ComponentChanged;
                ComponentAdapter = null;
            }

            VideoChannelCollection.ChannelRemoved -= channelCollectionChanged;
            VideoChannelCollection.ChannelAdded -= channelCollectionChanged;
            VideoChannelCollection.ChannelVideoSourceChanged -= channelCollection_ChannelVideoSourceChanged;
            VideoChannelCollection = null;
            _configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
            BusinessLayerProvider.RootCollection.MainRootChanged -= rootCollection_MainRootChanged;

            if (Component != null)
            {
                Component.IsActivatedChanged -= component_IsActivatedChanged;
                Component = null;
            }

            MapScene = null;
            MarkerEntity = null;

            // Set last; every guarded member checks this flag, so afterwards the controller
            // ignores further calls.
            IsDisposed = true;
        }
        #endregion Implementation of IDisposable

        #region Interface implementation
        public abstract void OnUpdateMarkerState();

        public abstract void RemoveMarkerFromScene();

        public virtual bool IsRelatedToComponent(string cameraName)
        {
            // Plain string equality on the adapter's identity name; returns false once disposed or
            // when there is no adapter.
            return !IsDisposed && ComponentAdapter != null && ComponentAdapter.Identity.Name == cameraName;
        }

        /// <summary>
        /// Initiates marker state updating with some constant delay
        /// </summary>
        public void UpdateMarkerState()
        {
            _updateMarkerState.OnNext(Unit.Default);
        }

        public virtual void ShowContextMenu(global::System.Drawing.Point mouseLocation)
        {
        }

        public void SetRelativePosition(Vector3 relativePosition)
        {
            if (IsDisposed || MarkerEntity == null)
            {
                return;
            }
            MarkerEntity.SetRelativePosition(relativePosition);
        }
        #endregion Implementation of interface

        #region Public and protected properties

        /// <summary>
        /// WithContext is called on every access of this property.
        /// </summary>
        protected ILogger Log => global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        protected IVideoMonitorView VideoMonitorView { get; private set; }

        protected IVideoChannelCollection VideoChannelCollection { get; private set; }
        protected IMapScene MapScene { get; private set; }
        protected IMap Map { get; }
        protected CA ComponentAdapter { get; private set; }
        protected bool IsDisposed { get; private set; }
        protected C Component { get; private set; }
        public M Marker { get; }
        protected ME MarkerEntity { get; private set; }
        #endregion Public and protected properties

        #region Protected methods

        protected abstract C GetComponent(string componentName);
        protected abstract ME CreateMarkerEntity(IMap map, M marker);

        protected virtual void CreateAndSetupMarkerEntity(IMap map, M marker)
        {
            MarkerEntity = CreateMarkerEntity(map, marker);
            // Activation is copied only when a component is attached; otherwise the entity keeps
            // its own default.
            if (Component != null)
            {
                MarkerEntity.IsActivated = Component.IsActivated;
            }
        }



        private string getComponentTitle()
        {
            // Example: a component with ShowCameraId on gets DisplayIdWithName, with it off gets
            // DisplayName, and no component gives an empty title, which triggers the warning in
            // UpdateMarkerTitleAndToolTip.
            if (Component == null)
            {
                return string.Empty;
            }
            if (!_showComponentId)
            {
                return Component.Identity.DisplayName;
            }
            return Component.Identity.DisplayIdWithName;
        }

        protected virtual void UpdateMarkerTitleAndToolTip()
        {
            if(IsDisposed || MarkerEntity == null)
            {
                return;
            }

            string componentTitle = getComponentTitle();

            // The empty title is still written below, so text from an earlier component does not
            // remain on the marker.
            if(componentTitle.IsNullOrEmpty())
            {
                Log.Warn($"[{nameof(MarkerController<M, ME, C, CA>)}]: title for [{MarkerEntity.Name}] is empty");
            }

            MarkerEntity.Title = componentTitle;
            MarkerEntity.ToolTipInfo.Title = componentTitle;
        }
        #endregion Protected methods

        #region Internal IVideoChannel event handlers
        private void channelCollectionChanged(object sender, DataEventArgs<IVideoChannel> e)
        {
            // Only channels whose camera name matches this controller's adapter trigger a refresh.
            updateMarkerStateIfRelatedComponentStateChanged(e.Data.Camera.Name);
        }

        private void updateMarkerStateIfRelatedComponentStateChanged(string nameOfChangedCamera)
        {
            if(IsRelatedToComponent(nameOfChangedCamera))
            {
                UpdateMarkerState();
            }
        }

        private void channelCollection_ChannelVideoSourceChanged(object sender, DataEventArgs<IVideoChannel> e)
        {
            // Unlike add and remove, a video source change refreshes every controller, whatever
            // the camera.
            UpdateMarkerState();
        }
        #endregion Internal IVideoChannel event handlers

        #region Internal IConfigurationManager event handlers
        private void configurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e)
        {
            // Other settings groups are ignored, so ShowCameraId is re-read only on BusinessLayer
            // changes.
            if (e.Data == ConfigurationSettingsGroup.BusinessLayer)
            {
                onConfigurationChanged();
            }
        }
        #endregion Internal IConfigurationManager event handlers

        #region Other internal event handlers
        private void rootCollection_MainRootChanged(object sender, EventArgs e)
        {
            // The handler moves from the old manager to the new one before the option is re-read,
            // so events from the replaced manager no longer arrive.
            _configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
            _configurationManager = BusinessLayerProvider.MainConfigurationManager;
            _configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
            onConfigurationChanged();
        }

        private void componentAdapter_ComponentChanged(object sender, EventArgs e)
        {
            // Component is replaced at once and the old one detached, but the new IsActivatedChanged
            // subscription is made only when the throttled OnComponentChanged runs updateComponent.
            if (Component != null)
            {
                Component.IsActivatedChanged -= component_IsActivatedChanged;
            }
            Component = GetComponent(Marker.ComponentName);
            _onComponentChanged.OnNext(Unit.Default);
        }

        protected virtual void OnComponentChanged()
        {
            // Marker is checked because updateComponent reads Marker.ComponentName.
            if (IsDisposed || Marker == null || MarkerEntity == null)
            {
                return;
            }

            // Re-resolves the component and attaches IsActivatedChanged to it. OnUpdateMarkerState
            // is called directly because this method already runs on the main thread after the
            // throttle.
            updateComponent();
            OnUpdateMarkerState();

            UpdateMarkerTitleAndToolTip();
        }
        #endregion Other internal event handlers
        protected void AddDisposable(IDisposable disposable)
        {
            // After disposal the item is neither added nor disposed by this controller.
            if(IsDisposed)
                return;

            _cleanup.Add(disposable);
        }
        private void component_IsActivatedChanged(object sender, EventArgs e)
        {
            _updateActivatedState.OnNext(Unit.Default);
        }

        private void onActivatedChanged()
        {
            if (IsDisposed || MarkerEntity == null || Component == null)
            {
                return;
            }

            // Copies activation to the entity, then refreshes state so the drawing matches.
            MarkerEntity.IsActivated = Component.IsActivated;
            OnUpdateMarkerState();
        }

        private void cameraAdapter_ArmStateChanged(object sender, EventArgs e)
        {
            // Moves to the UI thread when needed before pushing into the throttled state subject.
            CallHelper.AsyncMarshalToUiIfRequired(UpdateMarkerState);
        }

        private void onConfigurationChanged()
        {
            bool showComponentId = _configurationManager.UIOptions.ShowCameraId;
            if (showComponentId != _showComponentId)
            {
                _showComponentId = showComponentId;
                UpdateMarkerTitleAndToolTip();
            }
        }

        private void updateComponent()
        {
            // Detaching before replacing keeps exactly one handler even when GetComponent returns
            // the same instance: -= then += leaves a single subscription.
            if (Component != null)
            {
                Component.IsActivatedChanged -= component_IsActivatedChanged;
            }

            Component = GetComponent(Marker.ComponentName);

            if (Component != null)
            {
                Component.IsActivatedChanged += component_IsActivatedChanged;
            }
        }
    }

    /// <summary>
    /// Serves map images from one stream supplied by the caller, whatever resource is asked for.
    /// </summary>
    public class MapImageBufferLoader : IMapImageResourceLoader
    {
        private readonly Stream _bufferStream;

        public MapImageBufferLoader(Stream bufferStream)
        {
            _bufferStream = bufferStream.ArgumentNotNull(nameof(bufferStream));
        }

        public Stream OpenResource(IMapImageResource resource)
        {
            // Rewound on each call so every read starts at the beginning. All callers get the same
            // stream object, so disposing it affects later calls.
            _bufferStream.Position = 0;
            return _bufferStream;
        }
    }
}
