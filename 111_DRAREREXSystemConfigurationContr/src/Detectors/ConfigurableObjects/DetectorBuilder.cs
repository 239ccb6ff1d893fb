/*
 * Builds the context menu used to create detectors under a parent unit, and reports whether any
 * detector can be created there. The factory list is fetched from the configuration service and
 * cached in _loadedFactories. Update and the parent's Updated event clear that cache and post a
 * request, and requests are batched over a 500 ms window before one refresh runs. Building the
 * menu reloads the cache if it is empty. A menu click checks camera access, reloads the list,
 * confirms the chosen factory is still offered, adds the new unit and selects it in the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl.Config;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;

public class DetectorBuilder : IDisposable
{
    /// <summary>
    /// One menu entry: the visual group it belongs to, its label, the type value passed to the
    /// factory, and the factory's unit type.
    /// </summary>
    private struct FactoryWrapper
    {
        public string GroupDisplayName;
        public string GroupValue;
        public string DisplayName;
        public string TypeValue;
        public UnitType FactoryType;
    }

    private const int WAIT_MILLISECONDS = 500;

    private const ECameraAccess DefaultCameraAccess = (ECameraAccess)10;

    private const ECameraAccess EditCameraAccess = (ECameraAccess)60;

    private static readonly string _othersGroup = "Others";

    /// <summary>
    /// Position in this array sets the order of the groups in the menu; see groupWeight.
    /// </summary>
    private static readonly string[] _groupsOrder = new string[7] { "TrackingDetectors", "TamperDetectors", "FaceDetectors", "LprDetectors", "PoseBasedDetectors", "EnvDetectors", "RetailDetectors" };

    private static readonly UnitType[] _acceptFactories = UnitType.Detectors;

    private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<DetectorBuilder>();

    private IList<FactoryWrapper> _loadedFactories;

    private readonly CompositeDisposable _cleanup;

    private readonly IConfigurableObject _parent;

    private readonly IUnitTypeDescriptor _parentUnit;

    private readonly CancellationDisposable _cancellation;

    /// <summary>
    /// Seeded with whether the parent's factory types overlap the accepted detector types, so
    /// subscribers get a value before any list is loaded.
    /// </summary>
    private readonly BehaviorSubject<bool> _creationAvailableChanged;

    private readonly Subject<bool> _updateRequest;

    public IObservable<bool> CreationAvailableChanged => _creationAvailableChanged.DistinctUntilChanged();

    public DetectorBuilder(IConfigurableObject parent, IUnitTypeDescriptor parentUnit)
    {
        _parent = parent.ArgumentNotNull("parent");
        _parentUnit = parentUnit.ArgumentNotNull("parentUnit");
        _updateRequest = new Subject<bool>();
        _cancellation = new CancellationDisposable();
        _creationAvailableChanged = new BehaviorSubject<bool>(_acceptFactories.IsIntersectWith(_parentUnit.FactoryTypes));
        CompositeDisposable compositeDisposable = new CompositeDisposable();
        compositeDisposable.Add(_cancellation);
        // A parent update throws away the cached list, so the next refresh or menu build fetches
        // it again.
        compositeDisposable.Add(_parentUnit.Updated.Subscribe(delegate
        {
            Update();
        }));
        // Requests that arrive close together are handled as one batch by the IList<bool> overload
        // of updateFactoriesAsync.
        compositeDisposable.Add(_updateRequest.BufferAsync(updateFactoriesAsync, TimeSpan.FromMilliseconds(500.0)).Subscribe());
        compositeDisposable.Add(_updateRequest);
        compositeDisposable.Add(global::System.Reactive.Disposables.Disposable.Create(delegate
        {
            _loadedFactories?.Clear();
        }));
        compositeDisposable.Add(_creationAvailableChanged);
        _cleanup = compositeDisposable;
    }

    public void Update()
    {
        // Clearing the cache first matters: the posted false does not force a reload, but a null
        // cache lets the refresh go ahead anyway.
        _loadedFactories = null;
        _updateRequest.OnNext(false);
    }

    public async Task<ContextMenuStrip> BuildCreationMenuAsync(CancellationToken token)
    {
        // With no cached list the reload is forced and awaited here, so the menu is built from
        // current data.
        if (_loadedFactories == null)
        {
            IRootContainer root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(_parentUnit.Domain);
            await updateFactoriesAsync(forceUpdate: true, token, root);
        }
        return buildCreationMenu(_loadedFactories);
    }

    private ContextMenuStrip buildCreationMenu(IList<FactoryWrapper> loadedFactories)
    {
        List<ToolStripItem> items = new List<ToolStripItem>();
        // Entries are grouped by their visual group, ordered by groupWeight, and groups of equal
        // weight are ordered by display name; a null list gives an empty menu.
        List<IGrouping<DisplayNameValue<string>, FactoryWrapper>> list = loadedFactories?.GroupBy((FactoryWrapper factory) => new DisplayNameValue<string>(factory.GroupDisplayName, factory.GroupValue)).OrderBy((IGrouping<DisplayNameValue<string>, FactoryWrapper> factoryGroup) => groupWeight(factoryGroup.Key.Value)).ThenBy((IGrouping<DisplayNameValue<string>, FactoryWrapper> factoryGroup) => factoryGroup.Key.DisplayName)
            .ToList();
        if (list != null)
        {
            bool isSingleGroup = list.Count == 1;
            list.ForEach(delegate (IGrouping<DisplayNameValue<string>, FactoryWrapper> group)
            {
                ToolStripItem[] array = (from factory in (from factory in (IEnumerable<FactoryWrapper>)@group
                                                          select new ToolStripMenuItemCustomized
                                                          {
                                                              Text = factory.DisplayName,
                                                              Tag = factory
                                                          }).Select(delegate (ToolStripMenuItemCustomized item)
                                                          {
                                                              item.Click += new EventHandler(item_ClickAsync);
                                                              return item;
                                                          })
                                         select (ToolStripItem)factory).ToArray();
                // A group whose key reports IsEmpty, or the only group in the list, is added as
                // flat items; every other group becomes a submenu labelled with the group's
                // display name.
                if (array.Any())
                {
                    if (isSingleGroup || group.Key.IsEmpty)
                    {
                        items.AddRange(array);
                    }
                    else
                    {
                        items.Add(new ToolStripMenuItemCustomized(group.Key.DisplayName, null, array));
                    }
                }
            });
        }
        ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
        contextMenuStrip.Items.AddRange(items.ToArray());
        return contextMenuStrip;
    }

    /// <summary>
    /// Returns a sort key. A known group gets its index, so "FaceDetectors" gives 2. An unknown
    /// group gets int.MaxValue - 1, and "Others" gets int.MaxValue, which keeps it last.
    /// </summary>
    private int groupWeight(string orderingValue)
    {
        if (orderingValue == _othersGroup)
        {
            return int.MaxValue;
        }
        int index = Array.IndexOf(_groupsOrder, orderingValue);
        if (index != -1)
        {
            return index;
        }
        return int.MaxValue - 1;
    }

    private async void item_ClickAsync(object sender, EventArgs e)
    {
        if (!(sender is ToolStripMenuItemCustomized menuItem) || !(menuItem.Tag is FactoryWrapper factoryWrapper))
        {
            return;
        }
        // The item stays disabled until creation finishes, so a second click cannot start another
        // creation from the same entry.
        menuItem.Enabled = false;
        try
        {
            await createDetectorAsync(factoryWrapper);
        }
        catch (Exception exception)
        {
            Log.Error(exception);
        }
        finally
        {
            menuItem.Enabled = true;
        }
    }

    private async Task createDetectorAsync(FactoryWrapper factoryWrapper)
    {
        try
        {
            IRootContainer root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(_parentUnit.Domain);
            // Without edit access, editAllowed also empties the cached list, which reports
            // creation as unavailable.
            if (!await editAllowed(root).ConfigureAwait(continueOnCapturedContext: false))
            {
                Log.Warn($"Detector creation failed. Access to camera forbid. FactoryType={factoryWrapper.FactoryType}, ParentUid={_parentUnit.Uid}");
                return;
            }
            // Reloading right before creation means the check below works on the server's current
            // list and not on the one the menu was built from.
            await updateFactoriesAsync(forceUpdate: true, _cancellation.Token, root).ConfigureAwait(continueOnCapturedContext: false);
            // This aborts only when a list exists and does not contain the chosen factory type and
            // type value; a null list compares as not false, so creation goes on.
            if (_loadedFactories?.Any((FactoryWrapper f) => f.FactoryType == factoryWrapper.FactoryType && f.TypeValue == factoryWrapper.TypeValue) == false)
            {
                Log.Warn($"Detector creation failed. Factory forbid. FactoryType={factoryWrapper.FactoryType}, ParentUid={_parentUnit.Uid}");
                return;
            }
            // Only the first returned factory that implements IDetectorUnitFactory is used; with
            // none, the method returns and logs nothing.
            IDetectorUnitFactory detectorUnitFactory = (await root.ConfigurationService.GetUnitFactoriesAsync(new UnitType[1] { factoryWrapper.FactoryType }, _parentUnit, _cancellation.Token).ConfigureAwait(continueOnCapturedContext: false)).OfType<IDetectorUnitFactory>().FirstOrDefault();
            if (detectorUnitFactory == null)
            {
                return;
            }
            Unit unit = detectorUnitFactory.Create(factoryWrapper.TypeValue);
            IUnitTypeDescriptor unitTypeDescriptor = await root.ConfigurationService.AddUnitAsync(unit, _parentUnit, token: _cancellation.Token).ConfigureAwait(continueOnCapturedContext: false);
            if (unitTypeDescriptor != null)
            {
                Log.Info($"Added detector={unitTypeDescriptor.AccessPoint}, FactoryType={factoryWrapper.FactoryType}, TypeValue={factoryWrapper.TypeValue}, ParentUid={_parentUnit.Uid}");
                // The new unit is selected only if the parent already has a configurable object
                // with its Uid.
                IConfigurableObject itemByUid = _parent.GetItemByUid(unitTypeDescriptor.Uid);
                if (itemByUid != null)
                {
                    itemByUid.IsSelected = true;
                }
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, $"CreateDetectorAsync for FactoryType={factoryWrapper.FactoryType}, ParentUid={_parentUnit.Uid}");
        }
    }

    public void Dispose()
    {
        _cleanup.Dispose();
    }

    /// <summary>
    /// Merges a batch of request flags into one refresh that is forced if any flag is true. For
    /// example, [false, false] runs without forcing and still reloads when Update has cleared the
    /// cache.
    /// </summary>
    private Task updateFactoriesAsync(IList<bool> forceUpdates, CancellationToken token)
    {
        bool forceUpdate = forceUpdates.Any((bool v) => v);
        return updateFactoriesAsync(forceUpdate, token);
    }

    private async Task updateFactoriesAsync(bool forceUpdate, CancellationToken token, IRootContainer root = null)
    {
        // A non-forced call with a list already cached does nothing, and neither does any call
        // after cancellation.
        if (token.IsCancellationRequested || (!forceUpdate && _loadedFactories != null))
        {
            return;
        }
        try
        {
            if (root == null)
            {
                root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(_parentUnit.Domain);
            }
            IList<IConfigUnit> source = await root.ConfigurationService.BatchGetFactoriesAsync(_parentUnit.Uid, _acceptFactories, false, token);
            List<FactoryWrapper> factories = new List<FactoryWrapper>();
            source.ForEach(delegate (IConfigUnit factory)
            {
                // A Detector factory under a VideoChannel parent reads EmbeddedDetectorTypeName;
                // every other case reads DetectorTypeName. A factory without that property adds no
                // entries.
                PropertyName propertyName = ((UnitType)factory.Type == UnitType.Detector && _parentUnit.Type == UnitType.VideoChannel) ? PropertyName.EmbeddedDetectorTypeName : PropertyName.DetectorTypeName;
                PropertyDescriptor propertyDescriptor = factory.Properties.FirstOrDefault((PropertyDescriptor p) => (PropertyName)p.Id == propertyName);
                if (propertyDescriptor != null)
                {
                    // Each allowed value of the type-name property becomes one entry. Its group
                    // comes from the DetectorsVisualGroup trait, and an entry without that trait
                    // gets empty group strings.
                    propertyDescriptor.EnumConstraint.Items.ForEach(delegate (EnumerationConstraintsItem enumItem)
                    {
                        PropertyDescriptor groupTrait = enumItem.Traits.FirstOrDefault((PropertyDescriptor trait) => (PropertyName)trait.Id == PropertyName.DetectorsVisualGroup);
                        factories.Add(new FactoryWrapper
                        {
                            GroupDisplayName = (groupTrait?.DisplayValue ?? ""),
                            GroupValue = (groupTrait?.ValueString ?? ""),
                            DisplayName = enumItem.Name,
                            TypeValue = enumItem.ValueString,
                            FactoryType = (UnitType)factory.Type
                        });
                    });
                }
            });
            updateFactories(factories);
        }
        catch (Exception exception)
        {
            // On failure the error is logged and the cached list stays as it was.
            Log.Error(exception, "UpdateAsync for Uid=" + _parentUnit.Uid);
        }
    }

    private void updateFactories(IList<FactoryWrapper> factories)
    {
        _loadedFactories = factories;
        bool creationAvailable = _loadedFactories.Any();
        // Only a change in availability is pushed, and the public observable also drops repeated
        // values.
        if (_creationAvailableChanged.Value != creationAvailable)
        {
            _creationAvailableChanged.OnNext(creationAvailable);
        }
    }

    /// <summary>
    /// Looks up the camera that is this object or its nearest ancestor and reads its access level.
    /// With no camera, or no adapter found for it, DefaultCameraAccess is used. Only
    /// EditCameraAccess returns true.
    /// </summary>
    private async Task<bool> editAllowed(IRootContainer root)
    {
        ECameraAccess access = DefaultCameraAccess;
        if (_parent.GetItemOrParentOfType(_parent.Guid, DisplayableObjectType.Camera) is CameraConfigurableObject camera)
        {
            string accessPoint = camera.BusinessObject.AccessPoint;
            access = (await root.DomainComponentCollections.GetCameraAdapterAsync(accessPoint, _cancellation.Token))?.Camera.Access ?? DefaultCameraAccess;
        }
        if (access == EditCameraAccess)
        {
            return true;
        }
        // Replacing the list with an empty one switches availability to false, so the creation
        // option can be hidden.
        updateFactories(new List<FactoryWrapper>());
        return false;
    }
}
