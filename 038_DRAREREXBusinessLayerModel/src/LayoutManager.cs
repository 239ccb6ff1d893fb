/*
 * Holds the client's layouts, each a set of cells carrying camera adapters or board settings, and
 * decides which one is current. Persistent layouts sit in one concurrent table and on-demand
 * layouts in another. The ordered id list _layoutPreservedOrder decides which persistent layouts
 * are listed and in what order. Every write stores a clone and most reads hand out clones, so
 * callers never edit stored instances by accident. InitLayoutsAsync loads a snapshot through the
 * configuration provider, resolves camera adapters, picks the current layout and subscribes to
 * server change notifications, which doUpdateAsync handles one at a time. Local edits are packed
 * into an UpdateRequest and queued as a SaveLayoutCommand, while _saveTransaction holds back
 * remote Modified handling during a pending save.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Norvivio.Bl.Layout;
using Norvivio.Bl.Security;
using DynamicData;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.Model.Save;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Action = System.Action;
using EquipmentInfo = DRAREREX.BusinessLayer.Contracts.LogicalObjects.EquipmentInfo;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class LayoutManager : ILayoutManager
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<LayoutManager>();

        /// <summary>
        /// Persistent layouts keyed by id. Entries are written only as clones through
        /// addOrUpdateLayout or PredefinedLayoutBuilder, and applyLayoutSnapshotAsync clears and
        /// rebuilds the table. A layout here that is absent from _layoutPreservedOrder can still be
        /// fetched by id but is not listed by Layouts or SelectLayouts.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ILayout> _layoutsTable = new ConcurrentDictionary<Guid, ILayout>();
        /// <summary>
        /// Layouts fetched on demand by TryGetLayout or stored through
        /// AddOrUpdateNonPersistentLayout. They are never listed by Layouts or SelectLayouts, and
        /// applyLayoutSnapshotAsync leaves this table untouched.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ILayout> _nonPersistentLayoutsTable = new ConcurrentDictionary<Guid, ILayout>();
        /// <summary>
        /// Passed to PredefinedLayoutBuilder.AddLayouts each time a snapshot rebuilds the
        /// predefined layouts.
        /// </summary>
        private readonly bool _isScreenWide;

        /// <summary>
        /// Cached search and alarm-review layouts, reused while their inputs match. They are kept
        /// outside both tables, so they never appear in layout lists.
        /// </summary>
        private ILayout _searchLayout;
        private ILayout _alarmBoardLayout;
        /// <summary>
        /// Backing field of CurrentLayout. It may hold a layout that is in neither table, such as a
        /// search, alarm-review or temporary layout.
        /// </summary>
        private ILayout _currentLayout;
        /// <summary>
        /// Id last written by SaveCurrentLayout or read from the snapshot. SaveCurrentLayout uses
        /// it to skip repeating the same implicit save, and it is reset to Guid.Empty whenever the
        /// persistent table no longer holds that id.
        /// </summary>
        private Guid _lastSavedCurrentLayoutId;

        /// <summary>
        /// Owns the layout configuration provider and the layout-update subscription, so Dispose
        /// releases both together.
        /// </summary>
        private readonly CompositeDisposable _cleanup;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly ILayoutConfigurationProvider _layoutConfigurationProvider;
        private IDisposable _cameraChangedSubscription;
        private IDisposable _updateSubscription;
        /// <summary>
        /// A completed source means no save is pending. doUpdateAsync awaits its Task before
        /// comparing etags, so remote Modified notifications wait while BeginSaveTransaction has
        /// started a save that has not yet ended or been cancelled.
        /// </summary>
        private TaskCompletionSource<bool> _saveTransaction;

        private bool _isFavoriteLayoutEnabled;
        private bool _isDynamicLayoutEnabled;
        /// <summary>
        /// Per-layout ownership, sharing and write-access records. Every lookup is a linear search
        /// by LayoutGuid, and a layout with no record here gets the defaults chosen by each query
        /// method.
        /// </summary>
        private IList<LayoutDescription> _layoutDescriptions;
        private Guid _favoriteLayoutGuid;
        /// <summary>
        /// Ordered ids of the persistent layouts to list. Every ordered query walks this list and
        /// looks each id up in _layoutsTable, dropping ids that have no entry.
        /// </summary>
        private IList<Guid> _layoutPreservedOrder = new List<Guid>();

        private Guid _alarmLayoutGuid;
        private bool _isAlarmLayoutEnabled;
        private ISelectedArchivesCollection _selectedArchivesCollection;

        /// <summary>
        /// The configuration provider is created here and added to _cleanup so Dispose releases it;
        /// the cast requires LayoutConfigurationProvider to implement IDisposable. A null
        /// businessLayerProvider is handed to Guard.ArgumentNotNull before anything else is built.
        /// </summary>
        public LayoutManager(IBusinessLayerProvider businessLayerProvider, IRootContainer root, bool isScreenWide)
        {
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, nameof(businessLayerProvider));
            CurrentDomain = root;
            _isScreenWide = isScreenWide;
            SlideshowLayouts = new List<Slideshow>();
            _layoutDescriptions = new List<LayoutDescription>();
            _cleanup = new CompositeDisposable
            {
                (IDisposable)(_layoutConfigurationProvider = new LayoutConfigurationProvider(_businessLayerProvider, root))
            };
            // Starting with an already completed source means doUpdateAsync does not wait when no
            // BeginSaveTransaction call has happened yet.
            _saveTransaction = new TaskCompletionSource<bool>();
            _saveTransaction.SetResult(true);
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        /// <summary>
        /// Wraps the stored instances, not clones, in LayoutStrippedInfo, following
        /// _layoutPreservedOrder. Each read enumerates the tables again and builds a new array.
        /// </summary>
        public ILayoutStrippedInfo[] Layouts => selectLayouts(false).Select(layout => new LayoutStrippedInfo(layout)).ToArray();

        public ILayout CurrentLayout
        {
            get { return _currentLayout; }
            set
            {
                // Assigning a layout that Equals the current one does nothing. When there is no
                // current layout yet, any value goes to changeCurrentLayout, which ignores null.
                if (_currentLayout == null || _currentLayout.Equals(value) == false)
                {
                    changeCurrentLayout(value);
                }
            }
        }

        public IRootContainer CurrentDomain { get; private set; }
        /// <summary>
        /// Passing the same root reference returns a completed task. Otherwise the provider is
        /// switched to the new domain first, so the reload below reads that domain's snapshot;
        /// reload failures are logged inside reloadLayoutsAsync and are not thrown to the caller.
        /// </summary>
        public Task SetCurrentDomainAsync(IRootContainer root)
        {
            if (CurrentDomain == root)
            {
                return Task.FromResult(true);
            }
            CurrentDomain = root;
            _layoutConfigurationProvider.SetCurrentDomain(root);
            return reloadLayoutsAsync();
        }

        public List<Slideshow> SlideshowLayouts { get; private set; }
        public bool HasTemporaryLayouts { get; set; }

        /// <summary>
        /// Sets the field directly, without raising CurrentLayoutChanged and without sharing the
        /// layout on view.
        /// </summary>
        public void UpdateCurrentLayoutValue(ILayout layout) => _currentLayout = layout;

        /// <summary>
        /// The switch runs inside CallHelper.SyncMarshalToUiIfRequired. It first swaps cells whose
        /// cameras have disappeared for empty adapters, then stores the layout and raises
        /// CurrentLayoutChanged with the previous id, which is null when there was none. Exceptions
        /// from that work or from its handlers are logged and not rethrown.
        /// </summary>
        private void changeCurrentLayout(ILayout layout)
        {
            if (layout == null)
                return;

            var prevId = _currentLayout?.LayoutGuid;

            CallHelper.SyncMarshalToUiIfRequired(
                () =>
                {
                    try
                    {
                        UpdateCurrentLayoutValue(clearAbsentCameraAdaptersFromCells(layout));
                        CallHelper.Call(this, CurrentLayoutChanged, prevId);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "An error occurred while changing current layout.");
                    }
                });

            // Only persistent layouts are shared on view; search, alarm-review and non-persistent
            // layouts are not. The check reads _currentLayout, which the delegate above has set,
            // and the returned task is not awaited.
            if (_layoutsTable.ContainsKey(layout.LayoutGuid))
                _layoutConfigurationProvider.ShareLayoutOnViewAsync(_currentLayout);
        }

        public void SwitchToOffEditingMode(ILayout currentLayout)
        {
            SwitchCurrentLayoutToOnEditingMode.Call(currentLayout, false);
        }

        public void SwitchToOnEditingMode(ILayout currentLayout)
        {
            SwitchCurrentLayoutToOnEditingMode.Call(currentLayout, true);
        }

        public event DataEventHandler<Guid?> CurrentLayoutChanged;
        public event DataEventHandler<bool> SwitchCurrentLayoutToOnEditingMode;

        /// <summary>
        /// The cached search layout is reused only when its contained cameras match the request in
        /// the same order. For example, cached [A, B] with request [A, B] is reused with recreated
        /// false, while request [B, A] builds a new layout. On reuse, only cell 0 has its equipment
        /// info refreshed, and only from the first tuple.
        /// </summary>
        public ILayout GetSearchLayout(IEnumerable<(ICameraAdapter camera, EquipmentInfo info)> camerasInfo, out bool recreated)
        {
            if (_searchLayout != null)
            {
                if (_searchLayout.ContainedCameras.SequenceEqual(camerasInfo.Select(info => info.camera)))
                {
                    var cell = _searchLayout.GetCellAtPosition(0);
                    var (camera, equipment) = camerasInfo.First();
                    if (cell.CameraAdapter == camera && equipment is not null)
                    {
                        cell.VideoParameters.EquipmentInfo = equipment;
                    }
                    recreated = false;
                    return _searchLayout;
                }
            }
            recreated = true;
            return createSearchLayout(camerasInfo);
        }

        /// <summary>
        /// Adds one 1x1 cell per tuple at position i, with -1 for every neighbour argument.
        /// Equipment info is copied into each cell before fillCellsCameraAdapter hands the cameras
        /// out in the same order, and the new layout replaces the cached search layout.
        /// </summary>
        private ILayout createSearchLayout(IEnumerable<(ICameraAdapter camera, EquipmentInfo equipment)> camerasInfo)
        {
            var layout = DRAREREX.BusinessLayer.LogicalObjects.Layout.CreateNormalLayout(StandardLayoutId.SEARCH_GUID, "ForSearchOnly", "ForSearchOnly");

            camerasInfo.ForEach(
                (info, i) =>
                {
                    layout.AddCell(i, -1, -1, -1, -1, new SizeF(1, 1), 0, 0);
                    if (info.equipment is not null)
                    {
                        var cell = layout.GetCellAtPosition(i);
                        cell.VideoParameters.EquipmentInfo = info.equipment;
                    }
                });
            fillCellsCameraAdapter(layout, camerasInfo.Select(info => info.camera));
            _searchLayout = layout;

            return layout;
        }

        /// <summary>
        /// Reused only while the cached layout's selected camera is the same adapter. The board
        /// settings are still replaced on the single board cell so the newest alarm settings take
        /// effect.
        /// </summary>
        public ILayout GetAlarmReviewLayout(IFullBoardSettings alarmBoardSettings, ICameraAdapter camera)
        {
            if (_alarmBoardLayout != null && _alarmBoardLayout.SelectedCamera == camera)
            {
                //set newly created, differs from cashed ones
                _alarmBoardLayout.Cells.Single(cell => cell.BoardSettings != null).BoardSettings = alarmBoardSettings;
                return _alarmBoardLayout;
            }
            return createAlarmReviewLayout(alarmBoardSettings, camera);
        }

        /// <summary>
        /// Builds two cells side by side: the camera at position 0 takes 0.3 of the width and the
        /// board at position 1 takes 0.7. Each cell names the other's position in its AddCell
        /// arguments, and the camera cell also lists the board as a linked sibling. The camera is
        /// read for its Name, so it must be non-null.
        /// </summary>
        private ILayout createAlarmReviewLayout(IFullBoardSettings alarmBoardSettings, ICameraAdapter camera)
        {
            const int alarmCameraPosition = 0;
            const int boardPosition = 1;

            var layout = DRAREREX.BusinessLayer.LogicalObjects.Layout.CreateNormalLayout(StandardLayoutId.ALARM_REVIEW_GUID, "ForAlarmReviewOnly", "ForAlarmReviewOnly");

            var alarmCell = layout.AddCell(alarmCameraPosition, -1, boardPosition, -1, -1, new SizeF(0.3f, 1), 0, 0);
            var boardCell = layout.AddCell(boardPosition, alarmCameraPosition, -1, -1, -1, new SizeF(0.7f, 1), 0, 0);
            alarmCell.LinkedSiblingsPositions.Add(boardCell.Position);
            boardCell.BoardSettings = alarmBoardSettings;
            alarmCell.CameraAdapter = camera;
            alarmCell.CameraAdapterNameForResolve = camera.Name;

            _alarmBoardLayout = layout;
            return layout;
        }

        public bool IsSearchLayoutActive => _currentLayout != null && StandardLayoutId.SEARCH_GUID == _currentLayout.LayoutGuid;

        public bool BeforeLayoutEditing { get; set; }

        /// <summary>
        /// Looks only in the persistent table and returns a clone. A missing id is logged and
        /// yields null; the non-persistent table is not consulted and nothing is loaded.
        /// </summary>
        public ILayout GetLayout(Guid layoutId)
        {
            if (!tryGetLayout(layoutId, true, out var ret))
            {
                Log.Error($"There is no layout with the specified identifier {layoutId} or it was not be loaded.");
            }
            return ret;
        }

        /// <summary>
        /// Wraps the stored instance without cloning. The LayoutStrippedInfo is built only when the
        /// id is found.
        /// </summary>
        public ILayoutStrippedInfo GetLayoutStrippedInfo(Guid layoutId)
        {
            if (!tryGetLayout(layoutId, false, out var ret))
            {
                Log.Error($"There is no layout with the specified identifier {layoutId} or it was not be loaded.");
            }
            return ret == null ? null : new LayoutStrippedInfo(ret);
        }

        public bool ContainsLayout(Guid layoutId)
        {
            return _layoutsTable.Keys.Contains(layoutId);
        }

        /// <summary>
        /// Prefers the current layout, so CurrentLayout must be set. Otherwise it scans the ordered
        /// layouts, skips map-only and map-present ones and keeps the one with the fewest cells;
        /// the strict comparison keeps the earlier layout on a tie. For example, 9-cell and 4-cell
        /// candidates give the 4-cell one. With no candidate, a temporary one-camera layout is
        /// built.
        /// </summary>
        public ILayout GetLayoutFor(ICameraAdapter adapter)
        {
            if (CurrentLayout.CameraContains(adapter.Identity))
            {
                return CurrentLayout;
            }

            ILayout selected = null;
            foreach (var layout in SelectLayouts(l => l.CameraContains(adapter.Identity) && l.MapViewMode != MapViewMode.Only && l.MapViewMode != MapViewMode.Present))
            {
                if (selected == null || selected.Cells.Count > layout.Cells.Count)
                    selected = layout;
            }

            return selected ?? CreateOneKratorLayoutForCamera(adapter);
        }

        /// <summary>
        /// Starts from a clone of the predefined one-camera layout, so the stored template is not
        /// changed. The layout is marked temporary, and a null camera is replaced by an empty
        /// adapter so its Name can be recorded for later resolving.
        /// </summary>
        public ILayout CreateOneKratorLayoutForCamera(ICameraAdapter camera)
        {
            var layout = GetLayout(StandardLayoutId.XKRATOR_ONE_GUID);
            layout.IsTemporary = true;
            var cell = layout.GetCellAtPosition(0);
            cell.CameraAdapter = camera ?? _businessLayerProvider.CreateCameraAdapterWithoutCamera();
            cell.CameraAdapterNameForResolve = cell.CameraAdapter.Name;
            return layout;
        }

        /// <summary>
        /// Leaves the adapter null and records only the name. When the layout becomes current,
        /// clearAbsentCameraAdaptersFromCells puts an empty adapter into the null cell, and
        /// resolving by the stored name can fill it later.
        /// </summary>
        public ILayout CreateOneKratorLayoutForCamera(string name)
        {
            var layout = GetLayout(StandardLayoutId.XKRATOR_ONE_GUID);
            layout.IsTemporary = true;
            var cell = layout.GetCellAtPosition(0);
            cell.CameraAdapter = null;
            cell.CameraAdapterNameForResolve = name;
            return layout;
        }

        public bool TryGetLayout(Guid layoutId, out ILayout layout)
        {
            // Lookup order is a persistent clone, then a non-persistent clone, then a load through
            // the configuration provider.
            if (tryGetLayout(layoutId, true, out layout) || tryGetNonPersistenLayout(layoutId, true, out layout))
                return true;
            if (!tryLoadLayout(layoutId, out layout))
                return false;

            // The loaded layout is cached as a clone in the non-persistent table, so later calls
            // find it without loading again. The caller receives the loaded instance, whose camera
            // restore tryLoadLayout started without awaiting.
            AddOrUpdateNonPersistentLayout(layout);
            return true;
        }

        /// <summary>
        /// Stores a clone under the layout's own id but does not touch the order, the descriptions
        /// or the server. Handlers of LayoutReplaced receive the caller's instance, not the stored
        /// copy.
        /// </summary>
        public void ReplaceLayout(ILayout layout)
        {
            addOrUpdateLayout(layout);
            LayoutReplaced.Call(this, layout);
        }

        public event DataEventHandler<ILayout> LayoutReplaced;

        public event EventHandler LayoutConfigurationChanged;
        public event EventHandler LayoutsOrderChanged;

        /// <summary>
        /// Only user-defined layouts are renamed. The new name is set on the clone returned by
        /// TryGetLayout, and a Modified entry with that layout's etag is queued for saving. The
        /// table keeps its own copy until a later update replaces it. The current layout is renamed
        /// separately when it has the same id.
        /// </summary>
        public void RenameLayout(Guid layoutId, string displayName)
        {
            if (TryGetLayout(layoutId, out var layout) && layout.IsUserDefined)
            {
                if (layout.DisplayName != displayName)
                {
                    layout.DisplayName = displayName;

                    var request = new UpdateRequest();
                    var modifiedLayout = new Norvivio.Bl.Layout.Layout(layout);
                    request.Modified.Add(new TaggedLayout { Body = modifiedLayout, Etag = layout.Etag });
                    saveChangesAsync(request);
                }
            }

            if (_currentLayout.LayoutGuid == layoutId && _currentLayout.IsUserDefined)
                _currentLayout.DisplayName = displayName;
        }

        /// <summary>
        /// Same pattern as RenameLayout, applied to DisplayId. The string is converted with an
        /// explicit cast both for the comparison and for the assignment.
        /// </summary>
        public void ChangeLayoutID(Guid layoutId, string displayId)
        {
            if (TryGetLayout(layoutId, out var layout) && layout.IsUserDefined)
            {
                if (layout.DisplayId != (DisplayId)displayId)
                {
                    layout.DisplayId = (DisplayId)displayId;

                    var request = new UpdateRequest();
                    var modifiedLayout = new Norvivio.Bl.Layout.Layout(layout);
                    request.Modified.Add(new TaggedLayout { Body = modifiedLayout, Etag = layout.Etag });
                    saveChangesAsync(request);
                }
            }

            if (_currentLayout.LayoutGuid == layoutId && _currentLayout.IsUserDefined)
                _currentLayout.DisplayId = (DisplayId)displayId;
        }

        /// <summary>
        /// The clone is cast to the concrete Layout class, so a source of any other ILayout
        /// implementation throws InvalidCastException. The copy gets a fresh id, a name built from
        /// that id and the user-defined flag. It is not stored; callers add it through
        /// AddOrUpdateLayout.
        /// </summary>
        public ILayout CreateLayout(ILayout sourceLayout)
        {
            var layout = (DRAREREX.BusinessLayer.LogicalObjects.Layout)sourceLayout.Clone();
            layout.LayoutGuid = Guid.NewGuid();
            layout.IsUserDefined = true;
            layout.Name = $"Layout.{layout.LayoutGuid}";
            layout.DisplayName = sourceLayout.DisplayName;
            return layout;
        }

        public ILayout CreateEmptyDynamicLayout()
        {
            // Unless some layout is found under Guid.Empty, CreateLayout falls back to a camera
            // count of 0, which getAutomaticLayoutByCameraCount maps to the one-camera layout.
            return CreateDynamicLayout(Guid.Empty, new List<ICameraAdapter>());
        }

        /// <summary>
        /// The result is always retagged with the dynamic id, whatever template it came from. It is
        /// then stored, the dynamic flag is turned on (which queues a save of the special layouts
        /// only if the flag changed), and the layout is made current.
        /// </summary>
        public ILayout CreateDynamicLayout(Guid guidLayout, IEnumerable<ICameraAdapter> cameraAdapters)
        {
            var layout = CreateLayout(guidLayout, cameraAdapters);
            layout.LayoutGuid = StandardLayoutId.DYNAMIC_GUID;
            layout.DisplayName = StringResources.LayoutSelectorView_DynamicLayout;
            ReplaceLayout(layout);
            IsDynamicLayoutEnabled = true;
            CurrentLayout = layout;
            return layout;
        }

        /// <summary>
        /// Creates a new layout for the specified number of cameras.
        /// </summary>
        public ILayout CreateLayout(Guid template, IEnumerable<ICameraAdapter> cameraAdapters)
        {
            // A template found through TryGetLayout, which may load it from the provider, is
            // filled with the cameras. An unknown template falls back to choosing a layout by
            // camera count.
            if (TryGetLayout(template, out var layout))
            {
                fillCellsCameraAdapter(layout, cameraAdapters);
                return layout;
            }

            return CreateLayout(cameraAdapters);
        }

        public ILayout CreateLayout(IEnumerable<ICameraAdapter> cameraAdapters)
        {
            // The sequence is enumerated here to count it and enumerated again while filling, so a
            // one-pass sequence would be empty on the second pass.
            var camerasCount = cameraAdapters.Count();
            var layout = getAutomaticLayoutByCameraCount(camerasCount);
            fillCellsCameraAdapter(layout, cameraAdapters);
            return layout;
        }

        public bool IsFavoriteLayoutEnabled
        {
            get => _isFavoriteLayoutEnabled;
            set
            {
                // Unchanged values return early, so no save is queued and no
                // FavoriteLayoutEnableChanged event is raised.
                if (_isFavoriteLayoutEnabled == value)
                    return;

                _isFavoriteLayoutEnabled = value;
                saveSpecialLayouts();
                CallHelper.Call(this, FavoriteLayoutEnableChanged);
            }
        }

        public bool IsDynamicLayoutEnabled
        {
            get => _isDynamicLayoutEnabled;
            set
            {
                if (_isDynamicLayoutEnabled == value)
                    return;

                _isDynamicLayoutEnabled = value;
                saveSpecialLayouts();
            }
        }

        /// <summary>
        /// Returns the stored instance directly, not a clone, and the indexer requires the
        /// favourite id to be in the table whenever the flag is on. DynamicLayout below follows the
        /// same rule.
        /// </summary>
        public ILayout FavoriteLayout =>
            IsFavoriteLayoutEnabled
                ? _layoutsTable[StandardLayoutId.FAVORITE_GUID]
                : null;

        public ILayout DynamicLayout =>
            IsDynamicLayoutEnabled
                ? _layoutsTable[StandardLayoutId.DYNAMIC_GUID]
                : null;

        public bool IsEditingMode { get; set; }

        public Guid FavoriteLayoutGuid
        {
            get => _favoriteLayoutGuid;
            set
            {
                // Unlike the flag setters, there is no equality check, so every assignment queues
                // a save of the special layouts. AlarmLayoutGuid behaves the same way.
                _favoriteLayoutGuid = value;
                saveSpecialLayouts();
            }
        }

        public Guid AlarmLayoutGuid
        {
            get => _alarmLayoutGuid;
            set
            {
                _alarmLayoutGuid = value;
                saveSpecialLayouts();
            }
        }

        public bool IsAlarmLayoutEnabled
        {
            get => _isAlarmLayoutEnabled;
            set
            {
                if (_isAlarmLayoutEnabled == value)
                    return;

                _isAlarmLayoutEnabled = value;
                saveSpecialLayouts();
            }
        }

        /// <summary>
        /// Returns a clone, and null when the flag is off or the alarm id is not stored.
        /// </summary>
        public ILayout AlarmLayout =>
            IsAlarmLayoutEnabled && tryGetLayout(StandardLayoutId.ALARM_GUID, true, out var layout)
                ? layout
                : null;

        /// <summary>
        /// The getter returns a layout only while AlarmLayoutGuid points at the template id. The
        /// setter stores the given layout under the template id whatever its own id is; null clears
        /// AlarmLayoutGuid to Guid.Empty. Both branches queue a save through the AlarmLayoutGuid
        /// setter.
        /// </summary>
        public ILayout AlarmLayoutTemplate
        {
            get =>
                Equals(AlarmLayoutGuid, StandardLayoutId.ALARM_TEMPLATE_GUID) && tryGetLayout(AlarmLayoutGuid, true, out var layout)
                    ? layout
                    : null;
            set
            {
                if (value != null)
                {
                    addOrUpdateLayout(value, StandardLayoutId.ALARM_TEMPLATE_GUID);
                    AlarmLayoutGuid = StandardLayoutId.ALARM_TEMPLATE_GUID;
                }
                else
                {
                    AlarmLayoutGuid = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Always sends all three special-layout entries together, built from the current property
        /// values, so each save overwrites the whole set. The dynamic entry always uses the fixed
        /// dynamic id.
        /// </summary>
        private void saveSpecialLayouts()
        {
            var request = new UpdateRequest();
            request.Specials = new SpecialLayouts
            {
                Favorite = new SpecialLayout
                {
                    Id = FavoriteLayoutGuid.ToString(),
                    Enabled = IsFavoriteLayoutEnabled
                },
                Dynamic = new SpecialLayout
                {
                    Id = StandardLayoutId.DYNAMIC_GUID.ToString(),
                    Enabled = IsDynamicLayoutEnabled
                },
                Alarm = new SpecialLayout
                {
                    Id = AlarmLayoutGuid.ToString(),
                    Enabled = IsAlarmLayoutEnabled
                }
            };
            saveChangesAsync(request);
        }

        public Guid DefaultLayoutGuid { get; set; }

        /// <summary>
        /// With useAsDefault null, this is an implicit save. It is skipped when a default layout is
        /// already set, when the layout is null, or when the same id was saved last. With an
        /// explicit value, true makes CurrentLayout's id the default and false clears it. The flag
        /// sent to the provider is true only when that default equals the passed layout's id, so
        /// passing a layout other than CurrentLayout with true sends false.
        /// </summary>
        public void SaveCurrentLayout(ILayout currentLayout, bool? useAsDefault = null)
        {
            if (!useAsDefault.HasValue)
            {
                if (DefaultLayoutGuid != Guid.Empty
                 || currentLayout == null
                 || (_lastSavedCurrentLayoutId != Guid.Empty && _lastSavedCurrentLayoutId == currentLayout.LayoutGuid))
                {
                    return;
                }
            }

            DefaultLayoutGuid = (useAsDefault.HasValue && useAsDefault.Value) ? CurrentLayout.LayoutGuid : Guid.Empty;
            _layoutConfigurationProvider.SaveCurrentLayout(currentLayout.LayoutGuid, DefaultLayoutGuid == currentLayout.LayoutGuid);
            _lastSavedCurrentLayoutId = currentLayout.LayoutGuid;
        }

        /// <summary>
        /// When the current layout is the one being deleted, picks its neighbour in the ordered
        /// list: the next one, or the previous one if it was last. If it is the only layout listed,
        /// or is not in the list at all, it stays. For example, with order [A, B, C], deleting B
        /// gives C and deleting C gives B.
        /// </summary>
        private ILayout switchCurrentLayoutIfDeleted(ILayout currentLayout, Guid deletedLayoutId)
        {
            if (currentLayout == null || currentLayout.LayoutGuid != deletedLayoutId)
                return currentLayout;
            var newLayout = currentLayout;
            using (var layouts = SelectLayouts().GetEnumerator())
            {
                ILayout previous = null;

                while (layouts.MoveNext())
                {
                    if (layouts.Current != null && currentLayout.LayoutGuid == layouts.Current.LayoutGuid)
                    {
                        if (layouts.MoveNext())
                        {
                            newLayout = layouts.Current;
                            break;
                        }
                        if (previous != null)
                        {
                            newLayout = previous;
                        }
                        break;
                    }
                    previous = layouts.Current;
                }
                return newLayout;
            }
        }

        public async Task RestoreCameraAdaptersForLayoutAsync(ILayout layout)
        {
            // The null check runs before any camera work starts.
            Guard.ArgumentNotNull(layout, nameof(layout));
            await layout.AssignCameraAdapterForEachCell(_businessLayerProvider).ConfigureAwait(false);
        }

        public void ApplyLayout(Guid layoutId)
        {
            // Goes through TryGetLayout, so a layout that is not cached can be loaded from the
            // provider and cached as non-persistent before it becomes current.
            if (!TryGetLayout(layoutId, out var layout))
            {
                Log.Error("Cannot find the specified layout.");
                return;
            }

            CurrentLayout = layout;
        }

        /// <summary>
        /// Only user-defined layouts and the alarm template are accepted; anything else is logged,
        /// asserted and ignored. The rest of the method stores the layout, puts it in the order,
        /// records its ownership, adds it to the default slideshow and tells saveCommand, then
        /// raises LayoutConfigurationChanged.
        /// </summary>
        public void AddOrUpdateLayout(ILayout layout, bool generateUniqueName = false, ISaveLayoutCommand saveCommand = null)
        {
            Guard.ArgumentNotNull(layout, nameof(layout));

            if (!layout.IsUserDefined && layout.LayoutGuid != StandardLayoutId.ALARM_TEMPLATE_GUID)
            {
                Guard.LogAndAssert(layout.IsUserDefined, "The specified layout cannot be saved.");
                return;
            }

            // Unique names are generated only for ids not yet stored. Counting starts at the
            // number of listed layouts plus one and goes up until no listed layout uses the
            // formatted name. For example, with three layouts where the name for 4 is taken, the
            // name for 5 is used.
            if (!_layoutsTable.ContainsKey(layout.LayoutGuid) && generateUniqueName)
            {
                var displayNameIndex = Layouts.Length + 1;
                while (true)
                {
                    var newName = StringResources.NewLayout_DisplayNameFormat(displayNameIndex);

                    if (!selectLayouts(false, o => o.DisplayName == newName).Any()) //not many layouts to build a Dictionary
                    {
                        layout.DisplayName = newName;
                        break;
                    }

                    displayNameIndex++;
                }
            }

            // Evaluated before the description is added below, so it tells whether this id is new
            // to this user's metadata rather than to the table.
            var newLayoutDescriptionNeeds = _layoutDescriptions.All(d=>d.LayoutGuid != layout.LayoutGuid);
           
            addOrUpdateLayout(layout);

            // New ids go to the front of the order. The alarm template is kept out of the order,
            // so it is never listed.
            if (!_layoutPreservedOrder.Contains(layout.LayoutGuid) && layout.LayoutGuid != StandardLayoutId.ALARM_TEMPLATE_GUID)
                _layoutPreservedOrder.Insert(0, layout.LayoutGuid);

            if (newLayoutDescriptionNeeds)
            {
                // A locally added layout is recorded as owned by the current user with write
                // access, so ownership and access queries answer correctly before the server
                // reports back.
                _layoutDescriptions.Add(new LayoutDescription
                {
                    LayoutGuid = layout.LayoutGuid,
                    Owner = CurrentDomain.SecurityManager.CurrentUser.Sid,
                    IsOwnedByCurrentUser = true,
                    HasWriteAccess = true
                });

                // When no slideshow exists yet, a new one is built from Layouts, which already
                // includes this layout. The Contains check below keeps its id from being added
                // twice.
                var defaultSlideshow = getOrCreateDefaultSlideShow();
                //Do not add dynamic layout to default Slideshow
                if (!layout.IsDynamic && !defaultSlideshow.LayoutsIds.Contains(layout.LayoutGuid.ToString()))
                    defaultSlideshow.LayoutsIds.Add(layout.LayoutGuid.ToString());

                // saveCommand is optional; without one, the layout changes only locally here. A
                // new layout passes the full order and the default slideshow, while an update
                // passes only the layout.
                saveCommand?.AddNewLayout(layout, _layoutPreservedOrder, defaultSlideshow);
            }
            else
            {
                saveCommand?.UpdateLayout(layout);
            }

            CallHelper.Call(this, LayoutConfigurationChanged);
        }

        private void addOrUpdateLayout(ILayout layout)
        {
            addOrUpdateLayout(layout, layout.LayoutGuid, _layoutsTable);
        }

        private void addOrUpdateLayout(ILayout layout, Guid layoutId)
        {
            addOrUpdateLayout(layout, layoutId, _layoutsTable);
        }

        private void addOrUpdateNonPersistenLayout(ILayout layout)
        {
            addOrUpdateLayout(layout, layout.LayoutGuid, _nonPersistentLayoutsTable);
        }

        private void addOrUpdateLayout(ILayout layout, Guid layoutId, ConcurrentDictionary<Guid, ILayout> layoutTable)
        {
            // Every write path stores a clone, so later changes the caller makes to its own
            // instance do not reach the table.
            layoutTable[layoutId] = layout.Clone();
        }

        private bool tryGetLayout(Guid layoutId, bool withClone, out ILayout layout)
        {
            return tryGetLayout(layoutId, _layoutsTable, withClone, out layout);
        }

        private bool tryGetNonPersistenLayout(Guid layoutId, bool withClone, out ILayout layout)
        {
            return tryGetLayout(layoutId, _nonPersistentLayoutsTable, withClone, out layout);
        }

        /// <summary>
        /// With withClone false the stored instance itself is returned, and any change made to it
        /// changes the table entry.
        /// </summary>
        private bool tryGetLayout(Guid layoutId, ConcurrentDictionary<Guid, ILayout> layoutTable, bool withClone, out ILayout layout)
        {
            if (layoutTable.TryGetValue(layoutId, out layout))
            {
                if (withClone)
                {
                    layout = layout.Clone();
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// The first slideshow serves as the default. If there are none, one is created with a new
        /// id, holding all listed layout ids in their current order.
        /// </summary>
        private Slideshow getOrCreateDefaultSlideShow()
        {
            if (!SlideshowLayouts.Any())
            {
                var show = new Slideshow { Id = Guid.NewGuid().ToString() };
                show.LayoutsIds.AddRange(Layouts.Select(id => id.LayoutGuid.ToString()));
                SlideshowLayouts.Add(show);
            }

            return SlideshowLayouts.First();
        }

        public void AddOrUpdateNonPersistentLayout(ILayout layout)
        {
            addOrUpdateNonPersistenLayout(layout);
        }

        public ISelectedArchivesCollection SelectedArchives
        {
            // Created on first read when nothing has been assigned.
            get => _selectedArchivesCollection ??= new SelectedArchivesCollection();
            set => _selectedArchivesCollection = value;
        }

        public ILayoutConfigurationProvider LayoutConfiguration => _layoutConfigurationProvider;

        /// <summary>
        /// The server's layout service saves the current user's layouts only (an UpdateRequest); other users' orders
        /// and current layouts can't be written through it.
        /// </summary>
        public void UpgradeUserLayouts(IList<LayoutDescription> layoutDescriptions, IEnumerable<ILayout> layouts, IEnumerable<Pair<Guid, IList<Guid>>> layoutOrders, IEnumerable<Pair<Guid, Guid>> currentLayouts)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deletions count only when something other than the alarm layout, the favourite layout or
        /// a dynamic layout is deleted. The order counts as changed whenever newOrder is non-null,
        /// even if it is identical. Slideshows are compared element by element with their Equals.
        /// The new order is applied before the early return, so a pure reorder with nothing else to
        /// save still updates the local order.
        /// </summary>
        public bool DeleteAndOrderLayouts(IEnumerable<ILayout> allDeletedLayouts, IEnumerable<Guid> newOrder, IEnumerable<Slideshow> slideShows)
        {
            var hasDeletedLayouts = !allDeletedLayouts.Where(l => l.LayoutGuid != StandardLayoutId.ALARM_GUID && l.LayoutGuid != StandardLayoutId.FAVORITE_GUID && !l.IsDynamic).ToList().IsNullOrEmpty();
            var hasOrderChanged = newOrder != null;
            var hasSlideshowsChanged = !SlideshowLayouts.SequenceEqual(slideShows);

            if (hasOrderChanged)
            {
                _layoutPreservedOrder = new List<Guid>(newOrder);
            }

            if (!hasDeletedLayouts && !hasOrderChanged && !hasSlideshowsChanged)
            {
                // With nothing to save, it still makes sure the current layout is one of the
                // listed layouts.
                enableDynamicLayoutIfNeeded();
                return false;
            }

            var updateRequest = new UpdateRequest();

            if (hasDeletedLayouts)
            {
                // The full set is passed, including any favourite, alarm or dynamic layouts, so
                // those are also removed locally and queued for removal.
                deleteLayouts(allDeletedLayouts, updateRequest);
            }

            // Positions are taken from _layoutPreservedOrder after deleteLayouts has removed the
            // deleted ids. For example, order [A, B, C] with B deleted sends A at 0 and C at 1.
            if (newOrder != null)
            {
                var position = 0;
                _layoutPreservedOrder.ForEach(id => updateRequest.Ordering.Add(new UpdateOrdering { LayoutId = id.ToString(), NewPosition = position++ }));
            }

            // Sends every given slideshow as updated and removes ids that exist locally but are
            // missing from the new set. SlideshowLayouts itself is not replaced here.
            if (hasSlideshowsChanged)
            {
                updateRequest.UpdatedSlideshows.AddRange(slideShows);
                updateRequest.RemovedSlideshows.AddRange(SlideshowLayouts.Select(id => id.Id).Except(slideShows.Select(id => id.Id)));
            }

            enableDynamicLayoutIfNeeded();
            saveChangesAsync(updateRequest);
            CallHelper.Call(this, LayoutConfigurationChanged);

            return true;
        }

        /// <summary>
        /// The replacement for the current layout is carried from one deletion to the next, so
        /// deleting several neighbours moves on correctly. Each layout is removed from the order
        /// and the table, and the removal is queued only when a description exists and a request
        /// was given. An owned layout loses its description; a layout shared with the user instead
        /// has the user's roles removed from its sharing map.
        /// </summary>
        private void deleteLayouts(IEnumerable<ILayout> layouts, UpdateRequest updateRequest)
        {
            ILayout newLayout = CurrentLayout;
            foreach (var layout in layouts)
            {
                newLayout = switchCurrentLayoutIfDeleted(newLayout, layout.LayoutGuid);
                var layoutId = layout.LayoutGuid;
                _layoutPreservedOrder.Remove(layoutId);
                _layoutsTable.TryRemove(layoutId, out _);
                var description = _layoutDescriptions.FirstOrDefault(o => o.LayoutGuid == layoutId);

                if (description != null)
                {
                    updateRequest?.Removed.Add(layout.LayoutGuid.ToString());
                    if (description.IsOwnedByCurrentUser)
                    {
                        _layoutDescriptions.Remove(description);
                    }
                    else
                    {
                        CurrentDomain.SecurityManager.CurrentUser.Roles.ForEach(r => description.SharedRolesPrivileges.Remove(r.Sid));
                    }
                }
            }

            // The switch happens only when a different layout was chosen and it is still stored.
            // If every listed layout was deleted, the deleted layout itself remains as the choice,
            // fails the ContainsKey check and is not applied.
            if (!Equals(newLayout, CurrentLayout) && ContainsLayout(newLayout.LayoutGuid))
            {
                CurrentLayout = newLayout;
            }
        }

        /// <summary>
        /// Builds the complete sharing state: every role id plus a property set per role. An empty
        /// time-zone string is sent as null.
        /// </summary>
        private static void updateSharing(LayoutDescription description, string etag, UpdateRequest request)
        {
            var updateSharing = new UpdateSharing { LayoutId = description.LayoutGuid.ToString(), Etag = etag };
            updateSharing.RoleIds.Add(description.SharedRolesPrivileges.Keys.Select(id => id.ToString()));
            updateSharing.SharingProperties.Add(description.SharedRolesPrivileges
                .ToDictionary(p => p.Key.ToString(),
                              p => new SharingProperty
                              {
                                  HasWriteAccess = p.Value.HasWriteAccess,
                                  TimezoneId = p.Value.TimeZone == "" ? null : p.Value.TimeZone
                              }));
            request.Sharing.Add(updateSharing);
        }

        /// <summary>
        /// Queues the command on the processor obtained from ServiceLocator and returns at once;
        /// the saving itself happens when the processor runs the command.
        /// </summary>
        private void saveChangesAsync(UpdateRequest updateRequest)
        {
            var processor = ServiceLocator.GetInstance<ISaveChangesProcessor>();
            var command = new SaveLayoutCommand(this, updateRequest);
            processor.AddCommand(command);
        }

        private bool tryLoadLayout(Guid layoutGuid, out ILayout layout)
        {
            if(!_layoutConfigurationProvider.TryLoadLayout(layoutGuid, out layout))
                return false;

            // The camera restore is started but not awaited, so the layout is returned before its
            // adapters are assigned.
            _ = RestoreCameraAdaptersForLayoutAsync(layout);
            return true;
        }

        /// <summary>
        /// Null from the provider means the layout was not found, and then nothing changes.
        /// Otherwise the order and slideshows are refreshed first, so a newly visible layout gets a
        /// position. The layout's old description is replaced, and camera adapters are restored
        /// before it is returned.
        /// </summary>
        private async Task<ILayout> loadLayoutAsync(Guid layoutGuid, CancellationToken token)
        {
            var (layout, description) = await _layoutConfigurationProvider.GetLayoutAsync(layoutGuid, token).ConfigureAwait(false);
            if (layout != null)
            {
                await updateLayoutsOrderAsync(token);
                var old = _layoutDescriptions.FirstOrDefault(l => l.LayoutGuid == layout.LayoutGuid);
                if (old != null)
                {
                    _layoutDescriptions.Remove(old);
                }
                _layoutDescriptions.Add(description);
                await RestoreCameraAdaptersForLayoutAsync(layout);
            }
            return layout;
        }

        /// <summary>
        /// An equal collection changes nothing and returns false. Otherwise the caller's list
        /// instance is stored as the order and LayoutsOrderChanged is raised.
        /// </summary>
        public bool RestoreLayoutsOrder(List<Guid> layoutsOrder)
        {
            if (_layoutPreservedOrder.CollectionEquals(layoutsOrder))
            {
                return false;
            }
            _layoutPreservedOrder = layoutsOrder;
            CallHelper.Call(this, LayoutsOrderChanged);
            return true;
        }

        public bool TrySwitchToEditingMode()
        {
            // The permission check runs only when not already editing; already editing counts as
            // success.
            if (IsEditingMode || SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.LAYOUT_EDIT))
            {
                if (!IsEditingMode)
                {
                    // A layout with no boards and no cameras, including one with no cells because
                    // All is true on an empty set, is replaced by a new empty dynamic layout,
                    // which then enters editing. A dynamic layout with content enters editing
                    // directly. Other layouts return true without raising the editing event.
                    if (CurrentLayout.Cells.All(o => o.BoardSettings == null && o.CameraAdapter.Camera == null))
                    {
                        CreateEmptyDynamicLayout();
                        SwitchToOnEditingMode(CurrentLayout);
                    }
                    else if (CurrentLayout.IsDynamic)
                    {
                        if (CurrentLayout.Cells.Any(o => o.BoardSettings != null || o.CameraAdapter.Camera != null))
                        {
                            SwitchToOnEditingMode(CurrentLayout);
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// With no alarm layouts stored, every camera counts as applied. Otherwise the result is
        /// true only when some alarm layout has a cell whose stored camera name matches. Only the
        /// persistent table is searched.
        /// </summary>
        public bool AppliedToAlarmLayout(string cameraName)
        {
            var alarmLayouts = _layoutsTable.Values.Where(layout => layout.IsForAlarm).ToList();

            if (!alarmLayouts.Any()) return true;

            return alarmLayouts.Any(layout => layout.Cells.Any(cell => cell.CameraAdapterNameForResolve == cameraName));
        }

        /// <summary>
        /// Returns true only when the snapshot was applied and a current layout was set.
        /// applyLayoutSnapshotAsync catches its own errors, so the subscription is made even when
        /// applying fails; this catch handles failures of the snapshot load and of subscribing.
        /// </summary>
        public async Task<bool> InitLayoutsAsync()
        {
            var initialized = false;
            try
            {
                var layoutsSnapshot = await _layoutConfigurationProvider.LoadLayoutsSnapshotAsync();
                initialized = await applyLayoutSnapshotAsync(layoutsSnapshot);
                subscribeLayoutUpdates();
            }
            catch (Exception e)
            {
                Log.Error(e, "Initializing layouts failed.");
            }
            return initialized;
        }

        private void subscribeLayoutUpdates()
        {
            // The old subscription is disposed only if it was still registered in _cleanup, so a
            // subscription already released by Dispose is not disposed twice.
            if (_updateSubscription != null && _cleanup.Remove(_updateSubscription))
                _updateSubscription.Dispose();

            // Each notification is observed on the main scheduler and wrapped in a deferred async
            // call. Concat runs those calls strictly one after another in arrival order, so a slow
            // reload holds back the next notification.
            _updateSubscription =
                CurrentDomain.NotificationService.LayoutsChanged.Connect().ObserveOnMain()
                    .Select(
                        update =>
                        Observable.FromAsync(token => doUpdateAsync(update, token), CallHelper.MainScheduler))
                    .Concat()
                    .Subscribe();
            _cleanup.Add(_updateSubscription);
        }

        /// <summary>
        /// Changes the given list in place and returns the same instance. For example, [A, B, C]
        /// with default C becomes [C, A, B]; a default not in the list leaves it unchanged.
        /// </summary>
        private IList<Guid> moveDefaultLayoutToFirstPosition(IList<Guid> layoutsOrder, Guid defaultLayoutId)
        {
            if (layoutsOrder.IndexOf(defaultLayoutId) >= 0)
            {
                layoutsOrder.Remove(defaultLayoutId);
                layoutsOrder.Insert(0, defaultLayoutId);
            }
            return layoutsOrder;
        }

        /// <summary>
        /// Rebuilds all persistent state from a snapshot. Fields are assigned directly instead of
        /// through the property setters, so loading queues no saves and raises no enable events.
        /// Cameras are resolved before the current layout is chosen, and LayoutConfigurationChanged
        /// is raised last.
        /// </summary>
        private async Task<bool> applyLayoutSnapshotAsync(LayoutsSnapshot snapshot)
        {
            try
            {
                _layoutDescriptions = snapshot.LayoutDescriptions ?? new List<LayoutDescription>();

                // The favourite and alarm layouts are copied out before the table is cleared,
                // because rebuilding from predefined layouts could otherwise drop them. User
                // layouts added afterwards with the same ids replace these copies.
                tryGetLayout(StandardLayoutId.FAVORITE_GUID, true, out var fav);
                tryGetLayout(StandardLayoutId.ALARM_GUID, true, out var alarm);

                _layoutsTable.Clear();
                _layoutPreservedOrder.Clear();
                // The old camera subscriptions are disposed before subscribeCameraChanged creates
                // new ones, so each rebuild keeps only one pair listening.
                _cameraChangedSubscription?.Dispose();

                addPredefinedLayouts();

                if (fav != null)
                {
                    _layoutsTable[StandardLayoutId.FAVORITE_GUID] = fav;
                }
                if (alarm != null)
                {
                    _layoutsTable[StandardLayoutId.ALARM_GUID] = alarm;
                }

                // Each user layout is stored as a clone under its own id through the
                // single-argument overload.
                snapshot.UserLayouts.ForEach(addOrUpdateLayout);
                // Waits for the first camera signal; see subscribeCameraChanged for what completes
                // it.
                await subscribeCameraChanged();

                // With UseCurrentLayoutAsDefault, the snapshot's own order list is changed in
                // place to put the current layout first.
                _layoutPreservedOrder = snapshot.UseCurrentLayoutAsDefault
                                      ? moveDefaultLayoutToFirstPosition(snapshot.LayoutsOrder, snapshot.CurrentLayout)
                                      : snapshot.LayoutsOrder;

                _lastSavedCurrentLayoutId = snapshot.CurrentLayout;
                SlideshowLayouts = snapshot.Slideshows.ToList();
                // Called for its side effect: there is always at least one slideshow after a
                // snapshot.
                getOrCreateDefaultSlideShow();

                _favoriteLayoutGuid = snapshot.FavoriteLayoutGuid;
                _isFavoriteLayoutEnabled = snapshot.IsFavoriteLayoutEnabled;
                _alarmLayoutGuid = snapshot.AlarmLayoutGuid;
                _isAlarmLayoutEnabled = snapshot.IsAlarmLayoutEnabled;
                _isDynamicLayoutEnabled = snapshot.IsDynamicLayoutEnabled;

                if (snapshot.UseCurrentLayoutAsDefault)
                {
                    DefaultLayoutGuid = snapshot.CurrentLayout;
                    // Drops a current layout with a different id so initCurrentLayout falls back
                    // to the saved one. A current layout with the same id is kept and refreshed
                    // there.
                    if (_currentLayout?.LayoutGuid != snapshot.CurrentLayout)
                    {
                        _currentLayout = null;
                    }
                }

                // A saved id that is no longer stored is cleared, so SaveCurrentLayout does not
                // skip a save because of a stale match.
                if (_lastSavedCurrentLayoutId != Guid.Empty && !_layoutsTable.ContainsKey(_lastSavedCurrentLayoutId))
                {
                    _lastSavedCurrentLayoutId = Guid.Empty;
                }

                if (snapshot.IsAlarmLayoutEnabled)
                {
                    _businessLayerProvider.AlertWorkflowProcessor.UpdateAlarmLayout();
                }

                // Adapters are assigned before the current layout is chosen, so the absent-camera
                // cleanup in changeCurrentLayout sees resolved cameras.
                await loadLayoutCamerasAsync();
                initCurrentLayout();
                CallHelper.Call(this, LayoutConfigurationChanged);
            }
            catch (Exception e)
            {
                Log.Error(e, "Initializing layouts failed.");
                return false;
            }

            return CurrentLayout != null;
        }

        /// <summary>
        /// The returned task completes on the first of two signals. A camera collection change
        /// resolves all cells by name and gives true; a domain host added or updated gives false
        /// when there are no missing cameras to load or the load fails. TrySetResult ignores later
        /// signals, but both subscriptions stay active, so later camera changes keep resolving
        /// cells.
        /// </summary>
        private Task subscribeCameraChanged()
        {
            var tcs = new TaskCompletionSource<bool>();
            var domainHosts =
                CurrentDomain.DomainComponentCollections.Nodes.Connect()
                             .WhereReasonsAre(ChangeReason.Add, ChangeReason.Update)
                             .Select(
                                 _ =>
                                 Observable.FromAsync(
                                     async token =>
                                     {
                                         try
                                         {
                                             // A pass that did load cameras leaves the task
                                             // pending, waiting for the camera collection to
                                             // report them.
                                             if (!(await loadLayoutMissedCamerasAsync(token).ConfigureAwait(false)).Any())
                                                 tcs.TrySetResult(false);
                                         }
                                         catch (Exception e)
                                         {
                                             Log.Error(e, "");
                                             tcs.TrySetResult(false);
                                         }
                                     }))
                             .Concat()
                             .Subscribe();
            var cameras =
                CurrentDomain.DomainComponentCollections.Cameras.Connect()
                             .ObserveOnMain()
                             .Subscribe(
                                 _ =>
                                 {
                                     resolveLayoutCameras();
                                     tcs.TrySetResult(true);
                                 });
            _cameraChangedSubscription = new CompositeDisposable(domainHosts, cameras);
            return tcs.Task;
        }

        /// <summary>
        /// Gathers the names of missing cameras from all persistent layouts and, when the alarm
        /// layout is enabled, the names of zones with an active alert. Each distinct name is
        /// requested once.
        /// </summary>
        private Task<IReadOnlyCollection<ICameraAdapter>> loadLayoutMissedCamerasAsync(CancellationToken token)
        {
            var cameraNames = _layoutsTable.Values.SelectMany(layout => layout.GetMissingCameraNames()).ToList();
            if (IsAlarmLayoutEnabled)
                cameraNames.AddRange(getAlertCameras());
            return _businessLayerProvider.GetCameraAdaptersAsync(cameraNames.Distinct(), CurrentDomain, token);
        }

        private IEnumerable<string> getAlertCameras()
        {
            return _businessLayerProvider.AlertManager.Zones.Items
                .Where(zone => zone.HasActiveAlert)
                .Select(z => z.Name).Distinct();
        }

        /// <summary>
        /// Requests adapters for every distinct stored camera name in one bulk call. It then gives
        /// every cell of every persistent layout its matching adapter, or an empty adapter when the
        /// cell has no name or the name was not found. If the bulk call fails, each cell is
        /// resolved on its own instead.
        /// </summary>
        private async Task loadLayoutCamerasAsync()
        {
            try
            {
                var layoutCameraNames = new List<string>();
                layoutCameraNames.AddRange(_layoutsTable.Values.SelectMany(layout => layout.Cells
                    .Where(cell => !cell.CameraAdapterNameForResolve.IsNullOrEmpty()).Select(cell => cell.CameraAdapterNameForResolve)).Distinct());

                var adapters = await _businessLayerProvider.GetCameraAdaptersAsync(layoutCameraNames).ConfigureAwait(false);

                _layoutsTable.Values.ForEach(
                    layout =>
                    {
                        layout.Cells.ForEach(
                            cell =>
                            {
                                var camera = _businessLayerProvider.CreateCameraAdapterWithoutCamera();

                                if (!cell.CameraAdapterNameForResolve.IsNullOrEmpty())
                                {
                                    var adapter =
                                        adapters.FirstOrDefault(
                                            candidate => candidate.Name == cell.CameraAdapterNameForResolve);
                                    if (adapter != null)
                                    {
                                        camera = adapter;
                                    }
                                }

                                cell.CameraAdapter = camera;
                            });
                    });
            }
            catch (Exception e)
            {
                Log.Error(e, "Load camera adapters failed.");
                resolveLayoutCameras();
            }
        }

        private void resolveLayoutCameras()
        {
            _layoutsTable.Values.ForEach(
                layout

                    => layout.Cells.ForEach(
                        cell
                            => cell.ResolveAndSetCameraAdapter(_businessLayerProvider)));
        }

        /// <summary>
        /// Chooses the current layout in this order: a temporary current layout is left alone; a
        /// current layout that is non-persistent or dynamic is kept; otherwise a fresh clone with
        /// the same id; otherwise the last saved layout; otherwise the first listed one; otherwise
        /// an initial layout is created. The out argument inside the condition overwrites layout
        /// and sets it to null when the id is not stored.
        /// </summary>
        private void initCurrentLayout()
        {
            if (_lastSavedCurrentLayoutId != Guid.Empty && !_layoutsTable.ContainsKey(_lastSavedCurrentLayoutId))
            {
                _lastSavedCurrentLayoutId = Guid.Empty;
            }

            if (_currentLayout?.IsTemporary == true)
            {
                return;
            }
            var layout = _currentLayout;
            if (layout == null
             || (!_nonPersistentLayoutsTable.ContainsKey(layout.LayoutGuid)
                    && !layout.IsDynamic
                    && !tryGetLayout(layout.LayoutGuid, true, out layout)))
            {
                tryGetLayout(_lastSavedCurrentLayoutId, true, out layout);
            }
            if (layout == null)
            {
                layout = SelectLayouts().FirstOrDefault();
            }
            if (layout != null)
            {
                // Goes through the setter, which does nothing if this clone Equals the layout
                // already current.
                CurrentLayout = layout;
            }
            else
            {
                createInitialLayoutIfNone();
            }
        }

        private void addPredefinedLayouts()
        {
            new PredefinedLayoutBuilder(_layoutsTable, _businessLayerProvider).AddLayouts(_isScreenWide);
        }

        /// <summary>
        /// Runs only when no non-temporary layout is listed. It prefers the alarm layout, then the
        /// favourite, then the dynamic one. As a last resort it creates an empty dynamic layout;
        /// CreateEmptyDynamicLayout has already stored a clone, so only the returned instance is
        /// marked temporary, not the stored copy.
        /// </summary>
        private void createInitialLayoutIfNone()
        {
            if (selectLayouts(false, o => !o.IsTemporary).Any())
            {
                return;
            }

            if (AlarmLayout != null)
            {
                changeCurrentLayout(AlarmLayout);
            }
            else if (FavoriteLayout != null)
            {
                changeCurrentLayout(FavoriteLayout);
            }
            else if (DynamicLayout != null)
            {
                changeCurrentLayout(DynamicLayout);
            }
            else
            {
                Log.Info("Creating initial layout.");
                var layout = CreateEmptyDynamicLayout();
                layout.IsTemporary = true;
                changeCurrentLayout(layout);
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so a cell is reset when its adapter is null, or when
        /// it is empty and its name no longer resolves to a camera. Cells are changed in place and
        /// the same instance is returned.
        /// </summary>
        private ILayout clearAbsentCameraAdaptersFromCells(ILayout savedLayout)
        {
            foreach (var cell in savedLayout.Cells)
            {
                if (cell.CameraAdapter == null || cell.CameraAdapter.IsEmpty && _businessLayerProvider.GetCameraAdapter(cell.CameraAdapter.Name) == null)
                    cell.CameraAdapter = _businessLayerProvider.CreateCameraAdapterWithoutCamera();
            }

            return savedLayout;
        }

        /// <summary>
        /// Board cells are skipped and use up no camera. Each other cell takes the next camera
        /// while one remains and the index is below range.End; otherwise it gets an empty adapter.
        /// For example, four cells with a board at position 1 and cameras [A, B] give 0:A, 2:B and
        /// 3 empty.
        /// </summary>
        private void fillCellsCameraAdapter(NumberRange range, ILayout layout, IEnumerator<ICameraAdapter> cameraAdapterEnumerator, int cameraIndex)
        {
            foreach (var cell in layout.Cells)
            {
                if (cell.BoardSettings == null)
                {
                    bool available = isCameraAvailable(range, cameraAdapterEnumerator, cameraIndex);
                    cell.CameraAdapter = available ? cameraAdapterEnumerator.Current : _businessLayerProvider.CreateCameraAdapterWithoutCamera();
                    // The adapter's name is stored so the cell can be resolved again later; a null
                    // adapter leaves an empty name.
                    cell.CameraAdapterNameForResolve = cell.CameraAdapter?.Name ?? "";
                    cameraIndex++;
                }
            }
        }

        private void fillCellsCameraAdapter(ILayout layout, IEnumerable<ICameraAdapter> cameraAdapters)
        {
            // The source is enumerated once by Count and then again through the enumerator, so it
            // must give the same items on each pass.
            fillCellsCameraAdapter(new NumberRange(cameraAdapters.Count()), layout, cameraAdapters.GetEnumerator(), 0);
        }

        private static bool isCameraAvailable(NumberRange range, IEnumerator<ICameraAdapter> cameraAdapterEnumerator, int cameraIndex)
        {
            // MoveNext is called first, so the enumerator advances even when the index check then
            // fails.
            return cameraAdapterEnumerator.MoveNext() && cameraIndex < range.End;
        }

        /// <summary>
        /// Maps a camera count to the first predefined layout whose bound covers it. For example, 5
        /// cameras give the nine layout and 17 give the twenty-five layout. Zero or negative counts
        /// give the one-camera layout, and any count above 49 gives the sixty-four layout. The
        /// result is a clone from GetLayout.
        /// </summary>
        private ILayout getAutomaticLayoutByCameraCount(int cameraCount)
        {
            Guid layoutId;

            if (cameraCount <= 1)
            {
                layoutId = StandardLayoutId.XKRATOR_ONE_GUID;
            }
            else if (cameraCount <= 4)
            {
                layoutId = StandardLayoutId.XKRATOR_FOUR_GUID;
            }
            else if (cameraCount <= 9)
            {
                layoutId = StandardLayoutId.XKRATOR_NINE_GUID;
            }
            else if (cameraCount <= 16)
            {
                layoutId = StandardLayoutId.XKRATOR_SIXTEEN_GUID;
            }
            else if (cameraCount <= 25)
            {
                layoutId = StandardLayoutId.XKRATOR_TWENTYFIVE_GUID;
            }
            else if (cameraCount <= 36)
            {
                layoutId = StandardLayoutId.XKRATOR_THIRTYSIX_GUID;
            }
            else if (cameraCount <= 49)
            {
                layoutId = StandardLayoutId.XKRATOR_FORTYNINE_GUID;
            }
            else
            {
                layoutId = StandardLayoutId.XKRATOR_SIXTYFOUR_GUID;
            }

            return GetLayout(layoutId);
        }

        /// <summary>
        /// With no listed layouts, the current layout becomes a clone of the stored dynamic layout
        /// if dynamic is enabled and the current one is not dynamic; otherwise it becomes a new
        /// empty dynamic layout. When layouts exist but the current one is not among them, the
        /// first listed layout becomes current.
        /// </summary>
        private void enableDynamicLayoutIfNeeded()
        {
            var firstLayout = Layouts.FirstOrDefault();

            if (firstLayout == null)
            {
                CurrentLayout = IsDynamicLayoutEnabled && !CurrentLayout.IsDynamic
                              ? GetLayout(StandardLayoutId.DYNAMIC_GUID)
                              : CreateEmptyDynamicLayout();
            }
            else if (Layouts.Any(x => x.LayoutGuid == CurrentLayout?.LayoutGuid) == false)
            {
                CurrentLayout = SelectLayouts(l => l.LayoutGuid == firstLayout.LayoutGuid).First();
            }
        }

        /// <summary>
        /// Nothing happens for a layout with no description. Unshared roles are removed from the
        /// sharing map, and shared roles get their settings added or overwritten. The complete
        /// resulting sharing state is appended to the command's request rather than queued here, so
        /// saveCommand must be non-null.
        /// </summary>
        public void SetLayoutShare(ILayout layout, IEnumerable<ILayoutShare> layoutShares, ISaveLayoutCommand saveCommand)
        {
            var layoutDescription = _layoutDescriptions.FirstOrDefault(o => o.LayoutGuid == layout.LayoutGuid);
            if (layoutDescription == null)
                return;

            foreach (var shareInfo in layoutShares)
            {
                if (shareInfo.IsShared == false)
                {
                    layoutDescription.SharedRolesPrivileges.Remove(shareInfo.Role.Sid);
                }
                else
                {
                    layoutDescription.SharedRolesPrivileges[shareInfo.Role.Sid] = shareInfo.Settings;
                }
            }
            updateSharing(layoutDescription, layout.Etag, saveCommand.LayoutUpdateRequest);
        }

        /// <summary>
        /// A layout with no description is always allowed. Otherwise it is allowed when any of the
        /// user's roles either has no sharing entry or time zone, or has a time zone that is
        /// currently active. For example, R1 with an inactive zone and R2 with no entry allow it
        /// through R2. A user with no roles is refused, because Any over an empty set is false.
        /// </summary>
        public bool IsLayoutAllowedByTZ(ILayout layout)
        {
            var layoutDescription = _layoutDescriptions.FirstOrDefault(o => o.LayoutGuid == layout.LayoutGuid);
            if (layoutDescription == null)
            {
                return true;
            }

            return
                CurrentDomain.SecurityManager.CurrentUser.Roles.Any(
                    role =>
                    {
                        layoutDescription.SharedRolesPrivileges.TryGetValue(role.Sid, out var settings);
                        var timeZone = settings?.TimeZone ?? string.Empty;
                        return string.IsNullOrEmpty(timeZone) || CurrentDomain.TimeZoneManager.IsTimezoneActive(timeZone);
                    });
        }

        public string GetOwnerNameForLayout(ILayout layout)
        {
            var layoutDescription = _layoutDescriptions.FirstOrDefault(o => o.LayoutGuid == layout.LayoutGuid);
            if (layoutDescription == null)
                return null;

            // Null when the layout has no description or its owner is not among the known users.
            return CurrentDomain.SecurityManager.Users.FirstOrDefault(usr => usr.Sid == layoutDescription.Owner)?.Name;
        }

        public bool IsLayoutSharedForRole(ILayout layout, Guid roleSid, out SharedRolesSettings privileges)
        {
            // A null description list or layout gives false with SharedRolesSettings.Empty instead
            // of a lookup.
            var layoutDescription = _layoutDescriptions != null && layout != null ? _layoutDescriptions.FirstOrDefault(o => o.LayoutGuid == layout.LayoutGuid) : null;

            if (layoutDescription != null && layoutDescription.SharedRolesPrivileges.TryGetValue(roleSid, out privileges))
            {
                return true;
            }

            privileges = SharedRolesSettings.Empty;
            return false;
        }

        /// <summary>
        /// A layout with no description, or a null layout, counts as owned, so IsSharedLayout
        /// reports it as not shared. HasWriteAccess below defaults to false for the same case.
        /// </summary>
        public bool IsOwnedByCurrentUser(ILayout layout)
            => _layoutDescriptions.FirstOrDefault(o => o.LayoutGuid == layout?.LayoutGuid)?.IsOwnedByCurrentUser ?? true;

        public bool IsSharedLayout(ILayout layout)
            => !IsOwnedByCurrentUser(layout);

        public bool HasWriteAccess(ILayout layout)
            => _layoutDescriptions.FirstOrDefault(o => o.LayoutGuid == layout.LayoutGuid)?.HasWriteAccess ?? false;

        /// <summary>
        /// Applies one server notification; calls never overlap because of the Concat in
        /// subscribeLayoutUpdates. Exceptions are caught and logged so one failed update does not
        /// fault the chain that delivers later ones.
        /// </summary>
        private async Task doUpdateAsync(LayoutsChangedEvent update, CancellationToken token)
        {
            try
            {
                switch (update.Action)
                {
                    case LayoutsChangedEvent.Types.ChangeAction.Reorder:
                        // LayoutConfigurationChanged is raised only when the order was actually
                        // refreshed.
                        if (!await updateLayoutsOrderAsync(token))
                            return;
                        CallHelper.Call(this, LayoutConfigurationChanged);
                        break;
                    case LayoutsChangedEvent.Types.ChangeAction.Modified:
                        if (!Guid.TryParse(update.LayoutId, out var layoutId))
                            return;

                        // A known layout is reloaded only when its etag differs from the
                        // notification's, and only after any pending save has finished. A
                        // notification with a matching etag causes no reload.
                        if (tryGetLayout(layoutId, false, out var layout))
                        {
                            await _saveTransaction.Task;
                            if (layout.Etag != update.Etag)
                            {
                                layout = await loadLayoutAsync(layoutId, token);
                                if (layout == null || token.IsCancellationRequested)
                                    return;
                                addOrUpdateLayout(layout);
                                updateCurrentLayoutIfChanged(layout);
                                CallHelper.Call(this, LayoutConfigurationChanged);
                            }
                        }
                        else if (tryGetNonPersistenLayout(layoutId, false, out layout))
                        {
                            await _saveTransaction.Task;
                            if (layout.Etag != update.Etag)
                            {
                                layout = await loadLayoutAsync(layoutId, token);
                                if (layout == null || token.IsCancellationRequested)
                                    return;
                                AddOrUpdateNonPersistentLayout(layout);
                                updateCurrentLayoutIfChanged(layout);
                                CallHelper.Call(this, LayoutConfigurationChanged);
                            }
                        }
                        else
                        {
                            // A layout not yet known locally is loaded and stored as persistent.
                            // loadLayoutAsync has refreshed the order, which decides whether the
                            // layout is listed.
                            layout = await loadLayoutAsync(layoutId, token);
                            if (layout == null || token.IsCancellationRequested)
                                return;
                            addOrUpdateLayout(layout);
                            updateCurrentLayoutIfChanged(layout);
                            CallHelper.Call(this, LayoutConfigurationChanged);
                        }
                        break;
                    case LayoutsChangedEvent.Types.ChangeAction.Deleted:
                    case LayoutsChangedEvent.Types.ChangeAction.Unshare:
                        // Acts only on persistent layouts, and only when the notification's
                        // subject is one of the current user's roles. Deleted always removes the
                        // layout locally; Unshare removes it only when the user does not own it.
                        // LayoutConfigurationChanged is raised in either case.
                        if (Guid.TryParse(update.LayoutId, out layoutId) && tryGetLayout(layoutId, false, out layout))
                        {
                            if (CurrentDomain.SecurityManager.CurrentUser.Roles.Select(r => r.Sid).Contains(update.SubjectId.ToGuid()))
                            {
                                var description = _layoutDescriptions.FirstOrDefault(o => o.LayoutGuid == layoutId);
                                if (update.Action == LayoutsChangedEvent.Types.ChangeAction.Deleted
                                 || (description != null && description.IsOwnedByCurrentUser == false))
                                {
                                    deleteLayouts(new[] { layout }, null);
                                }
                                // Checked after deleteLayouts, which may already have moved the
                                // current layout. If it still points at this id, the first listed
                                // layout that is not special and not temporary takes over, or else
                                // any stored dynamic layout.
                                if (_currentLayout != null && _currentLayout.LayoutGuid == layoutId)
                                {
                                    var layoutNew = SelectLayouts(l => (l.LayoutGuid != StandardLayoutId.ALARM_GUID)
                                                                    && (l.LayoutGuid != StandardLayoutId.FAVORITE_GUID)
                                                                    && (l.LayoutGuid != StandardLayoutId.ALARM_TEMPLATE_GUID)
                                                                    && (l.LayoutGuid != AlarmLayoutGuid)
                                                                    && !l.IsTemporary).FirstOrDefault();

                                    if (layoutNew == null)
                                    {
                                        layoutNew = _layoutsTable.Values.FirstOrDefault(x => x.IsDynamic);
                                    }
                                
                                    var layoutNewValue = layoutNew;

                                    CurrentLayout = layoutNewValue!;
                                }

                                CallHelper.Call(this, LayoutConfigurationChanged);
                            }
                        }

                        break;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(doUpdateAsync));
            }
        }
        
        /// <summary>
        /// Item1 is the order, Item2 the slideshows and Item3 the default layout id, which is moved
        /// to the front of the order. An empty slideshow list keeps the current slideshows. Returns
        /// false when nothing came back or the token was cancelled.
        /// </summary>
        private async Task<bool> updateLayoutsOrderAsync(CancellationToken token)
        {
            var layouts = await _layoutConfigurationProvider.GetLayoutsOrderAndSlideShowAsync(token);
            if (layouts != null && !token.IsCancellationRequested)
            {
                _layoutPreservedOrder = moveDefaultLayoutToFirstPosition(layouts.Item1, layouts.Item3);
                if (layouts.Item2.Any())
                {
                    SlideshowLayouts = layouts.Item2;
                }
                if (layouts.Item3 != DefaultLayoutGuid)
                {
                    DefaultLayoutGuid = layouts.Item3;
                }
                return true;
            }

            return false;
        }

        private void updateCurrentLayoutIfChanged(ILayout changed)
        {
            var oldLayout = _currentLayout;
            // Replaces the current layout only with a newer version of the same layout, meaning
            // same id and different etag; dynamic layouts are never replaced this way.
            if (oldLayout != null && oldLayout.Etag != changed.Etag && changed.LayoutGuid == oldLayout.LayoutGuid && !oldLayout.IsDynamic)
            {
                CurrentLayout = changed;
            }
        }

        /// <summary>
        /// Like InitLayoutsAsync but returns nothing; a null snapshot leaves all state and the
        /// existing subscription unchanged.
        /// </summary>
        private async Task reloadLayoutsAsync()
        {
            try
            {
                var layoutsSnapshot = await _layoutConfigurationProvider.LoadLayoutsSnapshotAsync();
                if (layoutsSnapshot != null)
                {
                    await applyLayoutSnapshotAsync(layoutsSnapshot);
                    subscribeLayoutUpdates();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Layouts loading failed.");
            }
        }

        public Task SaveLayoutsAsync(UpdateRequest updateRequest, CancellationToken token = default)
        {
            return _layoutConfigurationProvider.SaveLayoutsAsync(updateRequest, token);
        }

        /// <summary>
        /// From here on, doUpdateAsync holds back Modified notifications for known layouts until
        /// EndSaveTransaction or CancelSaveTransaction completes this source.
        /// </summary>
        public void BeginSaveTransaction()
        {
            Log.Trace(nameof(BeginSaveTransaction));
            _saveTransaction = new TaskCompletionSource<bool>();
        }

        public void EndSaveTransaction(UpdateRequest updateRequest)
        {
            // Releases every held-back update; CancelSaveTransaction releases them the same way
            // with false, and doUpdateAsync does not look at the result.
            _saveTransaction.TrySetResult(true);
            Log.Trace(nameof(EndSaveTransaction));
        }

        public void CancelSaveTransaction()
        {
            _saveTransaction.TrySetResult(false);
        }

        public IEnumerable<ILayout> SelectLayouts(Func<ILayout, bool> predicate = null)
        {
            return selectLayouts(true, predicate);
        }

        /// <summary>
        /// Lazy: nothing is read until enumeration, and each enumeration reflects the current order
        /// and tables. Ids without a table entry are skipped. The predicate runs on the stored
        /// instance before any clone is made, so it must not change the layout.
        /// </summary>
        private IEnumerable<ILayout> selectLayouts(bool withClone, Func<ILayout, bool> predicate = null)
        {
            return
                _layoutPreservedOrder
                    .Select(
                        layoutId =>
                        {
                            tryGetLayout(layoutId, false, out var layout);
                            return layout;
                        })
                    .Where(layout => layout != null && (predicate?.Invoke(layout) ?? true))
                    .Select(layout => withClone ? layout.Clone() : layout);
        }
    }
}
