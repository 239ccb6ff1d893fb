/*
 * Keeps a host node's storage summary: its archives, the video channels of its devices, its root
 * folders and their disk space. Archive and camera caches are filled from the node's unit tree
 * when the object is built, while root folders fill only while someone subscribes to RootFolders.
 * Space figures come from polling the node's remote file system. ArchiveSpaceAllocation combines
 * the latest host totals with each archive's capacity. The object's editing status reflects only
 * the DefaultArchive property of the cameras, and Save and ResetProperties act only on that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using JetBrains.Annotations;
using DynamicData;
using DynamicData.Alias;
using DynamicData.Binding;
using DynamicData.Kernel;
using FileInfo = Norvivio.Bl.Config.FileInfo;
using System.Reactive.Subjects;
using garvito.ngp.BusinessLayer;
using Unit = System.Reactive.Unit;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    /// <summary>
    /// Класс оболочка для HostSummaryInfoTypeDescriptor для возможности отображения во внешних компонентах
    /// и надёжного доступа служ. функций и свойств
    /// </summary>
    [PublicAPI]
    public sealed class HostSummaryInfoTypeDescriptor : BaseObjectDescriptor, IHostSummaryInfoTypeDescriptor
    {
        /// <summary>
        /// Polling period for root-folder space, in milliseconds: 10000 means one query every 10
        /// seconds while an allocation stream is subscribed.
        /// </summary>
        private const int SPACE_UPDATE_INTERVAL_MS = 10000;

        /// <summary>
        /// Доступ к файловой системе
        /// </summary>
        private readonly INodeRemoteFileSystem _remoteFileSystem;

        /// <summary>
        /// Общий объем и доступное место для записи в хранилище
        /// </summary>
        private SpaceInfo _spaceInfo;

        /// <summary>
        /// Cameras keyed by Uid, fed from the video channels of every DeviceIpint unit under the
        /// node.
        /// </summary>
        private readonly SourceCache<IVideoSourceUnitTypeDescriptor, string> _cameraUnits
            = new SourceCache<IVideoSourceUnitTypeDescriptor, string>(c => c.Uid);

        private readonly SourceCache<IArchiveUnitTypeDescriptor, string> _archiveUnits
            = new SourceCache<IArchiveUnitTypeDescriptor, string>(a => a.Uid);

        /// <summary>
        /// Keyed by folder Name, so two folders with the same name share one entry.
        /// </summary>
        private readonly SourceCache<IRootFolderSpaceInfoDescriptor, string> _rootFolders
            = new SourceCache<IRootFolderSpaceInfoDescriptor, string>(v => v.Name);


        public HostSummaryInfoTypeDescriptor(IUnitTypeDescriptor nodeUnit) : base(false, nodeUnit)
        {
            NodeUnit = nodeUnit;
            // The host is found by matching a node's Name to the unit's DisplayId in the unit's
            // domain; if none matches, _remoteFileSystem stays null and no root folders or space
            // data arrive.
            IHost hostNode = ServiceLocator.GetInstance<IBusinessLayerProvider>()
                .RootCollection
                .GetRoot(nodeUnit.Domain)
                .DomainComponentCollections
                .Nodes
                .Items
                .FirstOrDefault(n => n.Name == nodeUnit.DisplayId);
            _remoteFileSystem = hostNode?.RemoteFileSystem;

            // One unit stream feeds both the archive cache and the camera pipeline.
            var archiveUnitsChanged = NodeUnit.WhenUnitsChanged();
            Cleanup.Add(
                archiveUnitsChanged
                    .Filter(unit => unit.Type == UnitType.Archive)
                    .Transform(u => (IArchiveUnitTypeDescriptor)u)
                    .PopulateInto(_archiveUnits));

            // Runs on a worker thread; its subscription is added to Cleanup from there.
            createCameraObservableAsync(archiveUnitsChanged);

            // Any add, update or remove of a camera recomputes the editing status.
            _cameraUnits.Connect().Subscribe(_ => UpdateEditingStatus());
        }

        public IUnitTypeDescriptor NodeUnit { get; }

        /// <inheritdoc />>
        public IObservableCache<IArchiveUnitTypeDescriptor, string> Archives => _archiveUnits;

        /// <inheritdoc />>
        public IObservableCache<IVideoSourceUnitTypeDescriptor, string> Cameras => _cameraUnits;

        /// <inheritdoc />>
        public IObservable<ArchiveSpaceAllocation> ArchiveSpaceAllocation
            => createArchiveSpaceAllocationObservable()
                .DistinctUntilChanged();

        /// <inheritdoc />>
        public SpaceInfo SpaceInfo
        {
            get => _spaceInfo;
            // SetAndRaise stores the value and raises a change notification.
            private set => SetAndRaise(ref _spaceInfo, value);
        }

        /// <inheritdoc />>
        public IObservable<IChangeSet<IRootFolderSpaceInfoDescriptor, string>> RootFolders =>
            Observable.Create<IChangeSet<IRootFolderSpaceInfoDescriptor, string>>(
                observer => 
                {
                    // Subscribers first get the current cache content, then changes as the remote
                    // file system reports new folder lists.
                    IDisposable subscription = _rootFolders.Connect().Subscribe(observer);
                    // With no remote file system only the cache is connected, so the cache stays
                    // as it is.
                    IDisposable updater = _remoteFileSystem
                        ?.RootFolders
                        .Subscribe(updateRootFolders)
                        ?? Disposable.Empty;

                    return new CompositeDisposable(subscription, updater);
                });

        /// <summary>
        /// Syncs the cache with the reported list by name: with cached {A, B} and reported {B, C},
        /// A is removed, C is added, and B keeps its existing descriptor together with its last
        /// known SpaceInfo.
        /// </summary>
        private void updateRootFolders(IReadOnlyList<FileInfo> rootFolders)
        {
            _rootFolders.Edit(
                updater =>
                {
                    _rootFolders
                        .Items
                        .Where(
                            current => !rootFolders.Any(v => v.Name == current.Name))
                        .ForEach(v => _rootFolders.Remove(v.Name));
                    foreach (FileInfo rootFolder in rootFolders)
                    {
                        // Existing entries are not replaced, so cached space data survives each
                        // refresh.
                        if (!_rootFolders.Lookup(rootFolder.Name).HasValue) // если каталога нет, добавляем
                        {
                            updater.AddOrUpdate(new RootFolderSpaceInfoDescriptor(rootFolder));
                        }
                    }
                });

        }

        public IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory) =>
            winFormsControlsFactory.CreateHostSummaryInfoEditor();

        /// <summary>
        /// Only modified cameras are reset, and only their DefaultArchive property.
        /// </summary>
        public override void ResetProperties()
        {
            foreach (var camera in _cameraUnits.Items.Where(camera => camera.IsModified()))
            {
                camera.ResetProperty(PropertyName.DefaultArchive);
            }
            UpdateEditingStatus();
        }

        /// <summary>
        /// Saves each modified camera, then recomputes the status.
        /// </summary>
        public void Save()
        {
            foreach (var camera in _cameraUnits.Items.Where(camera => camera.IsModified()))
            {
                camera.Save();
            }
            UpdateEditingStatus();
        }

        protected override IList<global::System.ComponentModel.PropertyDescriptor> GetObjectPropertiesCollection()
        {
            // This descriptor builds no property list of its own.
            throw new NotSupportedException();
        }

        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            // No own properties are added; signalling initialization lets code waiting on it
            // continue.
            RaisePropertiesInitialized();
        }

        protected override EditingStatus HasChanges()
        {
            // Folds all cameras together starting from Unchanged; with no cameras the result is
            // Unchanged.
            return _cameraUnits.Items.Aggregate(EditingStatus.Unchanged, getResultEditingStatus);
        }

        /// <summary>
        /// A camera without a DefaultArchive property leaves the status as it was; otherwise its
        /// status is combined with the running one by bitwise OR.
        /// </summary>
        private EditingStatus getResultEditingStatus(EditingStatus current, IVideoSourceUnitTypeDescriptor descriptor)
        {
            Optional<PropertyDescriptorWrapper> defaultArchiveItem = descriptor[PropertyName.DefaultArchive];
            if (!defaultArchiveItem.HasValue)
            {
                return current;
            }
            return current | defaultArchiveItem.Value.EditingStatus;
        }

        /// <summary>
        /// Each DeviceIpint unit gets its own VideoChannel cache, copied into _cameraUnits; when
        /// the device leaves the stream, the disposal removes that device's channel keys from
        /// _cameraUnits and tears down the per-device cache.
        /// </summary>
        private void createCameraObservableAsync(IObservable<IChangeSet<IUnitTypeDescriptor, string>> unitsChanged)
        {
            Task.Run(() =>
            {
                Cleanup.Add(
                    unitsChanged
                        .Where(unit => unit.Type == UnitType.DeviceIpint)
                        .SubscribeMany(c =>
                        {
                            // Each channel also gets a watcher on its DefaultArchive property,
                            // alive as long as the channel stays in this cache.
                            IObservableCache<IVideoSourceUnitTypeDescriptor, string> channels = c.WhenUnitsChanged().Where(unit => unit.Type == UnitType.VideoChannel)
                                .Transform(cameraUnit => (IVideoSourceUnitTypeDescriptor) cameraUnit)
                                .SubscribeMany(watchDefaultArchivePropertyEditingStatusChange)
                                .AsObservableCache();
                            return new CompositeDisposable(
                                channels.Connect().PopulateInto(_cameraUnits),
                                Disposable.Create(() => _cameraUnits.Remove(channels.Keys)),
                                channels);
                        })
                        .Subscribe());
            });
        }

        /// <summary>
        /// Keeps exactly one editing-status subscription per camera on whichever DefaultArchive
        /// descriptor is current, using the base-class subscribe and unsubscribe helpers.
        /// </summary>
        private IDisposable watchDefaultArchivePropertyEditingStatusChange(IVideoSourceUnitTypeDescriptor unit)
        {
            return unit.PropertiesChanged.Watch(PropertyName.DefaultArchive)
                .Subscribe(
                    change =>
                    {
                        switch (change.Reason)
                        {
                            case ChangeReason.Add:
                                SubscribeToEditingStatusChangedOf(change.Current);
                                break;
                            case ChangeReason.Update:
                                PropertyDescriptorWrapper prevDescriptor = change.Previous.Value;
                                // An update with the same instance needs no change; re-subscribing
                                // would stack a second handler.
                                if (!ReferenceEquals(prevDescriptor, change.Current))
                                {
                                    UnsubscribeFromEditingStatusChangedOf(prevDescriptor);
                                    SubscribeToEditingStatusChangedOf(change.Current);
                                }
                                break;
                            case ChangeReason.Remove:
                                UnsubscribeFromEditingStatusChangedOf(change.Current);
                                break;
                        }
                    });
        }

        /// <summary>
        /// Recomputes the allocation when an archive capacity changes or when fresh host space data
        /// arrives, emitting nothing until host totals are known.
        /// </summary>
        private IObservable<ArchiveSpaceAllocation> createArchiveSpaceAllocationObservable()
        {
            return Observable.Create<ArchiveSpaceAllocation>(
                observer =>
                {
                    // One lock serializes both triggers so createArchiveSpaceAllocation never runs
                    // twice at once.
                    object gate = new object();
                    IObservable<Unit> nodeSpaceInfoChanged = createNodeSpaceInfoObservable().Synchronize(gate).Select(_ => Unit.Default);
                    Subject<Unit> onArchiveSizeChanged = new Subject<Unit>();

                    /*
                            Для расчета доступных размеров необдимо реагировать на:
                            - размер выделенный под архив или его удаление
                            - смену точки монтирования 
                     */
                    IDisposable handleArchiveCapacityChanged = _archiveUnits.Connect().SubscribeMany(
                            unit => unit
                                .WhenValueChanged(u => u.CapacityBytes)
                                .Subscribe(_ => onArchiveSizeChanged.OnNext(Unit.Default)))
                        .Subscribe();

                    IDisposable calculateArchiveSpaceAllocation = onArchiveSizeChanged
                        .Sample(TimeSpan.FromMilliseconds(500))
                        .Synchronize(gate)
                        .Merge(nodeSpaceInfoChanged)
                        .Select(_ => createArchiveSpaceAllocation())
                        .Where(v => v != null)
                        .Subscribe(observer);

                    return new CompositeDisposable(handleArchiveCapacityChanged, calculateArchiveSpaceAllocation);
                });
        }

        /// <summary>
        /// Создает источник данных с информацией о свободном и общем месте на сервере.
        /// Источник работает с задержкой зависящей от содержимого поля RootFolders, и задержкой равной SPACE_UPDATE_INTERVAL_MS обновления значения
        /// Отключения источника отключает опрос
        /// </summary>
        /// <returns></returns>
        private IObservable<SpaceInfo> createNodeSpaceInfoObservable()
        {
            // Each subscription starts its own timer, and disposing it stops the polling.
            return Observable.Create<SpaceInfo>(observer =>
            {
                object gate = new object();

                // A change to the folder set triggers an immediate recalculation, without waiting
                // for the timer.
                IObservable<IEnumerable<IRootFolderSpaceInfoDescriptor>> rootFoldersChanged = 
                    _rootFolders
                        .Connect()
                        .QueryWhenChanged()
                        .Synchronize(gate)
                        .Select(q => q.Items);

                IObservable<IEnumerable<IRootFolderSpaceInfoDescriptor>> spaceInfoUpdateTimer = 
                    Observable.Interval(
                            TimeSpan.FromMilliseconds(SPACE_UPDATE_INTERVAL_MS))
                        .Synchronize(gate)
                        .Select(_ => _rootFolders.Items);

                // Concat runs the async queries one at a time in arrival order, so a new
                // calculation waits for the previous one; disposing the subscription cancels the
                // token of the running query.
                IDisposable spaceCalculation = rootFoldersChanged
                    .Merge(spaceInfoUpdateTimer)
                    .Select(rootFolders => 
                        Observable.FromAsync(
                            token => updateNodeSpaceInfoAsync(rootFolders.AsArray(), token)))
                    .Concat()
                    .Subscribe(observer);

                return new CompositeDisposable(spaceCalculation);
            });
        }

        /// <summary>
        /// Sums free and total bytes over all folders; with folders at 100 free of 200 and 40 free
        /// of 300 the result is 140 free of 500.
        /// </summary>
        private async Task<SpaceInfo> updateNodeSpaceInfoAsync(IRootFolderSpaceInfoDescriptor[] rootFolders,
            CancellationToken token)
        {
            SpaceInfo spaceInfo = new SpaceInfo();
            SpaceInfo[] cachedSpaceInfo = new SpaceInfo[rootFolders.Length];
            for (int i = 0; i < rootFolders.Length; i++)
            {
                // The folder's previous value is the fallback if the query fails.
                SpaceInfo rootFolderSpaceInfo = rootFolders[i].SpaceInfo;
                try
                {
                    rootFolderSpaceInfo =
                        await _remoteFileSystem.GetSpaceInfoAsync(rootFolders[i].Path, cancellationToken: token);
                }
                catch (global::System.IO.FileNotFoundException)
                {
                    /* ignored */
                }
                catch (NotDirectoryException)
                {
                    /* ignored */
                }
                catch (TaskCanceledException)
                {
                    // Cancellation stops the loop before later folders are queried.
                    break; // в случае отмены, данные о месте не обновляем
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Cannot get space info for file '{rootFolders[i].Path}'");
                }

                cachedSpaceInfo[i] = rootFolderSpaceInfo;

                // A folder with no known value adds nothing to the totals.
                if (rootFolderSpaceInfo != null)
                {
                    spaceInfo.FreeBytes += rootFolderSpaceInfo.FreeBytes;
                    spaceInfo.CapacityBytes += rootFolderSpaceInfo.CapacityBytes;
                }
            }

            // On cancellation the previous host total is returned and no folder or host value is
            // changed.
            if (token.IsCancellationRequested)
            {
                return SpaceInfo;
            }

            // The host total is published before the per-folder values are written back.
            SpaceInfo = spaceInfo;

            for (int i = 0; i < rootFolders.Length; i++)
            {
                rootFolders[i].SpaceInfo = cachedSpaceInfo[i];
            }

            return spaceInfo;
        }

        private ArchiveSpaceAllocation createArchiveSpaceAllocation()
        {
            // Reads the field once so the null check and the returned snapshot see the same value.
            SpaceInfo hostSpaceInfo = _spaceInfo;
            if (hostSpaceInfo == null)
            {
                return null;
            }

            // The archive list is copied, so a later cache change does not alter the result.
            IArchiveUnitTypeDescriptor[] archives = _archiveUnits.Items.AsArray();
            return new ArchiveSpaceAllocation
            {
                NodeSpaceInfo = hostSpaceInfo,
                Archives = archives
                    .Select(a => new ArchiveInfo(a.Uid, a.DisplayName, a.Color, a.CapacityBytes))
                    .ToList()
            };
        }
    }
}
