/*
 * Maintains a recomputed list of a camera's VMDA sources and a flag saying whether VMDA recording
 * is available for it. Every trigger funnels into updateVmdaSourceCollection, which calls Update
 * on an AsyncValueContainer built around updateAvailableVmdaSources. The container's ValueCreated
 * marks the observer initialized and raises VmdaSourceCollectionChanged. Start subscribes to the
 * camera adapter and to detector activation. Each recomputation also subscribes to the camera's
 * source containers and to the host's first VMDA database and its collection. Stop removes all of
 * these, so Start and Stop must be called in pairs.
 */
namespace DRAREREX.BusinessLayer.LogicalObjects
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;

    using garvito.ngp.BusinessLayer;
    using garvito.ngp.BusinessLayer.Archive;
    using garvito.ngp.BusinessLayer.Impl.ArchiveImpl;
    using DRAREREX.BusinessLayer.Contracts.Domain;
    using DRAREREX.BusinessLayer.Contracts.MediaSource;

    /// <summary>
    /// Vmda sources observer.
    /// </summary>
    internal class CameraVmdaSourcesObserver
    {
        #region Member variables

        /// <summary>
        /// Vmda source container.
        /// </summary>
        private IEnumerable<ITypedContainer<IVmdaSource>> _vmdaSourceContainers;

        /// <summary>
        /// The constructor hands updateAvailableVmdaSources to this container as the function that
        /// produces its value, and listens for ValueCreated.
        /// </summary>
        private readonly AsyncValueContainer<IEnumerable<IVmdaSource>> _vmdaSourceCollection;

        private readonly ICameraAdapter _cameraAdapter;

        /// <summary>
        /// A snapshot of the adapter's capability, compared on each stream property change so that
        /// only a real toggle triggers recomputation.
        /// </summary>
        private bool _isSeparateStreamSupported;

        private readonly IBusinessLayerProvider _businessLayerProvider;

        /// <summary>
        /// Ensures the handler on Host.VmdaDatabases.CollectionChanged is attached at most once.
        /// Stop reads it to decide whether to detach.
        /// </summary>
        private bool _isSubscribedToVmdaDatabaseCollection;

        /// <summary>
        /// The cached first database of the host. Null means it has not been looked up yet, or it
        /// was dropped after the host's database collection changed.
        /// </summary>
        private IVmdaDatabase _vmdaDatabase;

        /// <summary>
        /// Written only by updateAvailableVmdaSources, so it keeps its default of false until that
        /// method has run.
        /// </summary>
        private bool _isVmdaRecordingAvailable;

        #endregion

        #region ctor

        /// <summary>
        /// The provider comes from the service locator. Subscriptions wait for Start, and the
        /// collection is only computed on demand or after a trigger.
        /// </summary>
        public CameraVmdaSourcesObserver(ICameraAdapter cameraAdapter)
        {
            _cameraAdapter = Guard.ArgumentNotNull(cameraAdapter, "cameraAdapter");
            _businessLayerProvider = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IBusinessLayerProvider>(), "IBusinessLayerProvider");
            _isSeparateStreamSupported = _cameraAdapter.IsSeparateStreamSupported;
            _vmdaSourceCollection = new AsyncValueContainer<IEnumerable<IVmdaSource>>(updateAvailableVmdaSources);

            _vmdaSourceCollection.ValueCreated += this.vmdaSourceCollection_ValueCreated;
        }

        #endregion

        #region Properties

        public bool IsInitialized { get; private set; }

        public IEnumerable<IVmdaSource> VmdaSources
        {
            get
            {
                return _vmdaSourceCollection.Value;
            }
        }

        public bool IsVmdaRecordingAvailable
        {
            get
            {
                // Until the first ValueCreated, each read asks for an update. It then returns the
                // backing field as it stands at that moment.
                if (!IsInitialized)
                {
                    _vmdaSourceCollection.Update();
                }

                return _isVmdaRecordingAvailable;
            }

            private set
            {
                _isVmdaRecordingAvailable = value;
            }
        }

        #endregion

        #region Events

        public event EventHandler VmdaSourceCollectionChanged;

        #endregion

        #region Public functions

        /// <summary>
        /// Each call adds another handler, so calling Start twice without Stop makes every event
        /// trigger two recomputations.
        /// </summary>
        public void Start()
        {
            _cameraAdapter.CameraStreamPropertiesChanged += this.cameraAdapter_CameraStreamPropertiesChanged;
            _cameraAdapter.LowQualityVideoChannelChanged += this.cameraAdapter_LowQualityVideoChannelChanged;
            _businessLayerProvider.ComponentPropertiesChangedObserver.IsActivatedChanged += this.componentPropertiesChangedObserver_IsActivatedChanged;
        }

        public void Stop()
        {
            _cameraAdapter.CameraStreamPropertiesChanged -= this.cameraAdapter_CameraStreamPropertiesChanged;
            _cameraAdapter.LowQualityVideoChannelChanged -= this.cameraAdapter_LowQualityVideoChannelChanged;
            if (this._businessLayerProvider.ComponentPropertiesChangedObserver != null)
            {
                this._businessLayerProvider.ComponentPropertiesChangedObserver.IsActivatedChanged -= this.componentPropertiesChangedObserver_IsActivatedChanged;
            }

            // Passing null detaches from the camera's source containers without attaching to new
            // ones.
            this.setVmdaSourceContainer(null);

            if (this._isSubscribedToVmdaDatabaseCollection)
            {
                _cameraAdapter.Camera.Host.VmdaDatabases.CollectionChanged -= this.vmdaDatabases_CollectionChanged;
            }

            this.unsubcribeFromVmdaDatabase();
        }

        public IEnumerable<IVmdaSource> GetOfflineAnaliticsVmdaSources()
        {
            // Flattens the offline analytics sources of every archive of the camera into one
            // sequence.
            return _cameraAdapter.Camera.Archives.SelectMany(this.GetOfflineAnaliticsVmdaSources);
        }

        public IEnumerable<IVmdaSource> GetOfflineAnaliticsVmdaSources(IArchive archive)
        {
            if (archive == null)
            {
                return Enumerable.Empty<IVmdaSource>();
            }

            // Takes only the bindings for this camera's name and skips bindings whose source list
            // is null.
            return archive.GetBindings<IOfflineAnaliticsSupported>(_cameraAdapter.Camera.Name)
                .Where(bnd => bnd.OfflineAnaliticsVmdaSources != null)
                .SelectMany(bnd => bnd.OfflineAnaliticsVmdaSources);
        }

        #endregion

        #region Private functions

        void cameraAdapter_CameraStreamPropertiesChanged(object sender, EventArgs e)
        {
            // Other stream property changes are ignored, and only a flip of separate-stream
            // support recomputes.
            if (_isSeparateStreamSupported != _cameraAdapter.IsSeparateStreamSupported)
            {
                _isSeparateStreamSupported = _cameraAdapter.IsSeparateStreamSupported;
                updateVmdaSourceCollection();
            }
        }

        void cameraAdapter_LowQualityVideoChannelChanged(object sender, VideoChannelEventArgs e)
        {
            updateVmdaSourceCollection();
        }

        void vmdaSourceCollection_ValueCreated(object sender, EventArgs e)
        {
            // Once set, IsInitialized is never cleared, so IsVmdaRecordingAvailable stops forcing
            // updates after the first value.
            this.IsInitialized = true;
            this.VmdaSourceCollectionChanged.Call(this);
        }
        
        /// <summary>
        /// Update available vmda sources.
        /// </summary>
        private IEnumerable<IVmdaSource> updateAvailableVmdaSources()
        {
            // Need to get all sources to sub to changes.
            setVmdaSourceContainer(new List<ITypedContainer<IVmdaSource>>
            {
                _cameraAdapter.Camera.VmdaSources,
                _cameraAdapter.Camera.HumanBoneSources,
                _cameraAdapter.Camera.MaskSources
            });

            // Only the regular VMDA sources are filtered through GetAvailableVmdaSources. All
            // human bone and mask sources are appended unfiltered.
            List<IVmdaSource> vmdaSources = _cameraAdapter.Camera.GetAvailableVmdaSources()
                .Concat(_cameraAdapter.Camera.HumanBoneSources)
                .Concat(_cameraAdapter.Camera.MaskSources)
                .ToList();
            
            Log.Debug("[CameraVmdaSourcesObserver]: {0} updateAvailableVmdaSources vmdaSources.Count={1}", _cameraAdapter.Camera, vmdaSources.Count);

            IVmdaDatabase vmdaDatabase = getVmdaDatabase();
            // Without a VMDA database nothing can be recorded, so the flag is false, but the full
            // source list is still returned.
            if (vmdaDatabase == null)
            {
                IsVmdaRecordingAvailable = false;
                return vmdaSources;
            }

            // Matches by Name only. For example, with sources A, B and C and a database holding
            // only B, this list contains B and the flag becomes true.
            List<IVmdaSource> sources = vmdaSources.Where(source => vmdaDatabase.Sources.Any(item => item.Name == source.Name)).ToList();
            List<IVmdaSource> offlineSources = GetOfflineAnaliticsVmdaSources().ToList();

            Log.Debug(
                "[CameraVmdaSourcesObserver]: {0} checkVmdaRecordAvailable sources.Any()={1}, offlineSources.Any()={2}",
                _cameraAdapter.Camera,
                sources.Any(),
                offlineSources.Any());

            IsVmdaRecordingAvailable = sources.Any() || offlineSources.Any();

            // The filtered lists only decide the flag. The caller always gets the complete
            // unfiltered list.
            return vmdaSources;
        }

        private void setVmdaSourceContainer(IEnumerable<ITypedContainer<IVmdaSource>> vmdaSourceContainers)
        {
            // Detaching from the old containers first keeps handlers from stacking, since every
            // recomputation calls this method again.
            if (this._vmdaSourceContainers != null)
            {
                this._vmdaSourceContainers.ForEach(o => o.CollectionChanged -= this.vmdaSourceContainer_CollectionChanged);
            }

            this._vmdaSourceContainers = vmdaSourceContainers;
            if (this._vmdaSourceContainers != null)
            {
                this._vmdaSourceContainers.ForEach(o => o.CollectionChanged += this.vmdaSourceContainer_CollectionChanged);
            }
        }

        private void vmdaSourceContainer_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // The summed count across all containers is for logging only.
            Log.Debug("[CameraVmdaSourcesObserver]: {0} vmdaSourceContainer_CollectionChanged {1}, items {2}",
                _cameraAdapter.Camera, e.Action, this._vmdaSourceContainers.Sum(o => o.Count));
            updateVmdaSourceCollection();
        }

        /// <summary>
        /// Updates vmda source collection.
        /// </summary>
        private void updateVmdaSourceCollection()
        {
            // The single path through which every change handler requests a recomputation.
            _vmdaSourceCollection.Update();
        }

        private void componentPropertiesChangedObserver_IsActivatedChanged(object sender, DataEventArgs<IActivatedComponent> e)
        {
            var detector = e.Data as IDetector2;
            // Only situation detectors bound to this observer's camera matter. Activation changes
            // of any other component are ignored.
            if (detector != null && detector.IsSituationDetector() && detector.Camera == _cameraAdapter.Camera)
            {
                Log.Debug("[CameraVmdaSourcesObserver]: {0} detector.IsActivatedChanged", _cameraAdapter.Camera);
                updateVmdaSourceCollection();
            }
        }

        private IVmdaDatabase getVmdaDatabase()
        {
            if (_vmdaDatabase == null)
            {
                // Only the first database of the host is used. When the host has none, the field
                // stays null and the lookup repeats on the next recomputation.
                _vmdaDatabase = _cameraAdapter.Camera.Host.VmdaDatabases.FirstOrDefault();
                if (_vmdaDatabase != null)
                {
                    _vmdaDatabase.IsActivatedChanged += this.vmdaDB_IsActivatedChanged;
                    _vmdaDatabase.OnSourcesAdded += this.vmdaDatabase_SourcesChanged;
                    _vmdaDatabase.OnSourcesRemoved += this.vmdaDatabase_SourcesChanged;
                }

                // This runs even when no database exists, so that adding one later triggers a
                // recomputation.
                if (!_isSubscribedToVmdaDatabaseCollection)
                {
                    _cameraAdapter.Camera.Host.VmdaDatabases.CollectionChanged += this.vmdaDatabases_CollectionChanged;
                    _isSubscribedToVmdaDatabaseCollection = true;
                }
            }

            return _vmdaDatabase;
        }

        private void vmdaDatabase_SourcesChanged(IEnumerable<string> sourceNames)
        {
           Log.Debug("[CameraVmdaSourcesObserver]: {0} vmdaDatabase_SourcesChanged items {1}",
                _cameraAdapter.Camera, sourceNames.Count());
           updateVmdaSourceCollection();
        }

        private void vmdaDatabases_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Dropping the cached database makes the next recomputation pick the current first one
            // and subscribe to it afresh.
            this.unsubcribeFromVmdaDatabase();
            updateVmdaSourceCollection();
        }

        private void unsubcribeFromVmdaDatabase()
        {
            if (_vmdaDatabase != null)
            {
                _vmdaDatabase.IsActivatedChanged -= this.vmdaDB_IsActivatedChanged;
                _vmdaDatabase.OnSourcesAdded -= this.vmdaDatabase_SourcesChanged;
                _vmdaDatabase.OnSourcesRemoved -= this.vmdaDatabase_SourcesChanged;
                // Clearing the field also makes getVmdaDatabase search the host again.
                _vmdaDatabase = null;
            }
        }

        private void vmdaDB_IsActivatedChanged(object sender, EventArgs e)
        {
            updateVmdaSourceCollection();
        }

        #endregion
    }
}
