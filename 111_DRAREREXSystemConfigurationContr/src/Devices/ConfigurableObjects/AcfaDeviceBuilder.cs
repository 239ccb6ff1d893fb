/*
 * Builds and serves the context menu used to add ACFA device units under a parent unit, and
 * reports whether that menu has anything to offer. The constructor wires the parent's update
 * stream, a debounced refresh pipeline and all teardown into one CompositeDisposable. The list of
 * offered factories is cached in _loadedFactories: Update clears it, and BuildCreationMenuAsync
 * reloads it when it is empty before turning each entry into a menu item. A click runs
 * createAcfaDeviceAsync, which checks access, refreshes the factories and confirms the choice is
 * still offered, then creates and adds the unit and selects its new tree node.
 */
using Norvivio.Bl.Config;
using Norvivio.Bl.Layout;
using Norvivio.Bl.Security;
using Google.Protobuf.Collections;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Unit = Norvivio.Bl.Config.Unit;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class AcfaDeviceBuilder : IDisposable
    {
        /// <summary>
        /// Buffer window for the debounced refresh pipeline set up in the constructor.
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;
        /// <summary>
        /// ACFA device unit types, copied once into an array, sent as the filter to every factory
        /// query and intersected with the parent's factory types.
        /// </summary>
        private static readonly UnitType[] _acceptFactories = UnitType.AcfaDevices.ToArray();

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AcfaDeviceBuilder>();

        private readonly CompositeDisposable _cleanup;
        private readonly IConfigurableObject _parent;
        private readonly IUnitTypeDescriptor _parentUnit;
        private readonly CancellationDisposable _cancellation;

        /// <summary>
        /// Holds the latest "creation available" flag, so new subscribers receive the current value
        /// straight away.
        /// </summary>
        private readonly BehaviorSubject<bool> _creationAvailableChanged;
        /// <summary>
        /// Cached menu entries, where null means not loaded yet; Update and the constructor's
        /// cleanup reset or clear it.
        /// </summary>
        private IList<FactoryWrapper> _loadedFactories = null;

        public AcfaDeviceBuilder(IConfigurableObject parent, IUnitTypeDescriptor parentUnit)
        {
            _parent = parent.ArgumentNotNull(nameof(parent));
            _parentUnit = parentUnit.ArgumentNotNull(nameof(parentUnit));

            var changedSubject = new Subject<bool>();
            _cancellation = new CancellationDisposable();

            // The initial flag is a cheap estimate: true when the parent accepts at least one ACFA
            // factory type, before any server query.
            _creationAvailableChanged = new BehaviorSubject<bool>(_acceptFactories.IsIntersectWith(_parentUnit.FactoryTypes));

            var cleanup = new CompositeDisposable();
            cleanup.Add(_cancellation);
            cleanup.Add(_parentUnit.Updated.Subscribe(_ =>
            {
                Update();
            }));
            // Buffers bool requests over the wait window and hands each batch to the list overload
            // of updateFactoriesAsync.
            cleanup.Add(changedSubject.BufferAsync(updateFactoriesAsync, TimeSpan.FromMilliseconds(WAIT_MILLISECONDS)).Subscribe());
            cleanup.Add(changedSubject);
            // On disposal the cached list is emptied, so a menu built afterwards from it has no
            // items.
            cleanup.Add(Disposable.Create(() => 
            {
                _loadedFactories?.Clear();
            }));
            cleanup.Add(_creationAvailableChanged);

            _cleanup = cleanup;
        }

        /// <summary>
        /// Drops the cache so the next menu build reloads it, and republishes the estimate from the
        /// parent's current factory types.
        /// </summary>
        public void Update()
        {
            _loadedFactories = null;
            _creationAvailableChanged.OnNext(_acceptFactories.IsIntersectWith(_parentUnit.FactoryTypes));
        }

        /// <summary>
        /// DistinctUntilChanged keeps repeated equal flags, such as true from Update followed by
        /// true from a reload, from reaching subscribers twice.
        /// </summary>
        public IObservable<bool> CreationAvailableChanged => _creationAvailableChanged.DistinctUntilChanged();

        public async Task<ContextMenuStrip> BuildCreationMenuAsync(CancellationToken token)
        {
            // Only an empty cache triggers a forced reload; otherwise the menu is built from the
            // list already held.
            if (_loadedFactories == null)
            {
                var root = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(_parentUnit.Domain);
                await updateFactoriesAsync(forceUpdate: true, token, root);
            }

            return buildCreationMenu(_loadedFactories);
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        /// <summary>
        /// Each item carries its FactoryWrapper in Tag, which is how the click handler recovers the
        /// chosen factory.
        /// </summary>
        private ContextMenuStrip buildCreationMenu(IList<FactoryWrapper> loadedFactories)
        {
            var menu = new ContextMenuStrip();

            loadedFactories?.ForEach(factory => 
            {
                var item = new ToolStripMenuItemCustomized
                {
                    Text = factory.DisplayName,
                    Tag = factory
                };
                item.Click += item_ClickAsync;
                menu.Items.Add(item);
            });

            return menu;
        }

        /// <summary>
        /// Declared async void because it is a WinForms event handler, so it catches and logs every
        /// exception itself.
        /// </summary>
        private async void item_ClickAsync(object sender, EventArgs e)
        {
            if (sender is not ToolStripMenuItemCustomized menuItem
                || menuItem.Tag is not FactoryWrapper factoryWrapper)
            {
                return;
            }

            // The item stays disabled while its creation runs, so extra clicks cannot start a
            // second creation of the same entry.
            menuItem.Enabled = false;

            try
            {
                await createAcfaDeviceAsync(factoryWrapper);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                menuItem.Enabled = true;
            }
        }

        private async Task createAcfaDeviceAsync(FactoryWrapper factoryWrapper)
        {
            try
            {
                Log.Info($"Creating ACFA device: FactoryType={factoryWrapper.FactoryType}, ParentUid={_parentUnit.Uid}");

                var root = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(_parentUnit.Domain);

                // The permission check comes first; if it is denied, editAllowed has already
                // emptied the cache and reported no availability.
                if (!await editAllowed(root).ConfigureAwait(false))
                {
                    Log.Warn($"ACFA device creation failed. Access to ACFA forbid. FactoryType={factoryWrapper.FactoryType}, ParentUid={_parentUnit.Uid}");
                    return;
                }

                // A forced refresh means the choice is checked against what the server offers now,
                // not against the list the menu was built from.
                await updateFactoriesAsync(true, _cancellation.Token, root).ConfigureAwait(false);
                // The lifted comparison is false only when a list exists and no entry has the same
                // FactoryType and InternalType pair; only that case stops here.
                if (_loadedFactories?.Any(f =>
                    f.FactoryType == factoryWrapper.FactoryType
                    && f.InternalType == factoryWrapper.InternalType) == false)
                {
                    Log.Warn($"ACFA device creation failed. FactoryType={factoryWrapper.FactoryType} for ParentUid={_parentUnit.Uid} is forbided.");
                    return;
                }

                var factories = await root.ConfigurationService.GetUnitFactoriesAsync(
                    new[] { factoryWrapper.FactoryType }, _parentUnit, _cancellation.Token)
                    .ConfigureAwait(false);

                // The server may return several factories for one type, so the InternalType picks
                // the one matching the clicked entry.
                var factory = factories.OfType<IAcfaDeviceUnitFactory>()
                    .FirstOrDefault(f => f.InternalType == factoryWrapper.InternalType);

                if (factory == null)
                {
                    Log.Warn($"ACFA device creation failed. Not found FactoryType={factoryWrapper.FactoryType} for ParentUid={_parentUnit.Uid}");
                    return;
                }

                var unit = factory.Create();

                // The created unit is looked up, so its descriptor comes back for the new tree node.
                var added = await root.ConfigurationService.AddUnitAsync(unit, _parentUnit, true, _cancellation.Token).ConfigureAwait(false);
                if (added != null)
                {
                    Log.Info($"Added ACFA device={added.AccessPoint}, FactoryType={factoryWrapper.FactoryType}, ParentUid={_parentUnit.Uid}");
                    // The new item is looked up by Uid under the parent object and selected only
                    // if it is found.
                    var newItem = _parent.GetItemByUid(added.Uid);
                    if (newItem != null)
                    {
                        newItem.IsSelected = true;
                    }
                }
                else
                {
                    Log.Warn($"AddUnitAsync returned null for FactoryType={factoryWrapper.FactoryType}, ParentUid={_parentUnit.Uid}");
                }
            }
            catch (UnitsFailedException ex)
            {
                // Flattens each failed unit into text; for example, two failures give "Type=A,
                // Props=[p1=x]; Type=B, Props=[]", and a null property list gives empty brackets.
                string failedInfo = string.Join("; ", ex.Failed?.Select(f =>
                    $"Type={f.Type}, Props=[" +
                    string.Join(", ", f.Properties?.Select(p => $"{p.Id}={p.ValueString ?? p.Value?.ToString()}") ?? Array.Empty<string>())
                    + "]")
                    ?? Array.Empty<string>());
                // The inner exception is logged when present, since it carries the underlying
                // cause.
                Log.Error(ex.InnerException ?? ex,
                    $"CreateAcfaDeviceAsync failed. FactoryType={factoryWrapper.FactoryType}, ParentUid={_parentUnit.Uid}, FailedUnits=[{failedInfo}]");
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"CreateAcfaDeviceAsync for FactoryType={factoryWrapper.FactoryType}, ParentUid={_parentUnit.Uid}");
            }
        }

        /// <summary>
        /// Merges one buffered batch: [false, true] forces a reload, while [false, false] reloads
        /// only when no list is cached.
        /// </summary>
        private Task updateFactoriesAsync(IList<bool> forceUpdates, CancellationToken token)
        {
            bool forceUpdate = forceUpdates.Any(v => v);
            return updateFactoriesAsync(forceUpdate, token);
        }

        private async Task updateFactoriesAsync(bool forceUpdate, CancellationToken token, IRootContainer root = null)
        {
            // Skips the query once the token is cancelled, or when the call is not forced and a
            // list is already cached.
            if (token.IsCancellationRequested || !forceUpdate && _loadedFactories != null)
            {
                return;
            }

            try
            {
                // Callers that already have the domain root pass it in; the buffered path resolves
                // it here.
                root ??= Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(_parentUnit.Domain);
                var descriptors = await root.ConfigurationService.BatchGetFactoriesAsync(
                    _parentUnit.Uid, _acceptFactories, false, token);

                var factories = new List<FactoryWrapper>();
                descriptors.ForEach(factory =>
                {
                    factories.Add(new FactoryWrapper
                    {
                        DisplayName = factory.DisplayName ?? factory.Type.ToString(),
                        FactoryType = (UnitType)factory.Type,
                        InternalType = factory.GetPropertyValue<string>(PropertyName.InternalType)
                    });
                });

                updateFactories(factories);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "UpdateAsync for Uid=" + _parentUnit.Uid);
            }
        }

        private void updateFactories(IList<FactoryWrapper> factories)
        {
            _loadedFactories = factories;
            // After a load the flag reflects real results: an empty list publishes false, even if
            // the type estimate was true.
            _creationAvailableChanged.OnNext(_loadedFactories.Any());
        }

        private async Task<bool> editAllowed(IRootContainer root)
        {
            // Only ACFA and ACFA-device parents supply an access point; any other parent yields
            // null and is refused.
            string acfa = _parent switch
            {
                AcfaConfigurableObject acfaObject => acfaObject.BusinessObject.AccessPoint,
                AcfaDeviceConfigurableObject acfaDeviceObject => acfaDeviceObject.BusinessObject.AccessPoint,
                _ => null
            };

            if (!string.IsNullOrEmpty(acfa))
            {
                var comp = await root.DomainComponentCollections.GetAcfaComponentAsync(acfa, false, _cancellation.Token).ConfigureAwait(false);
                // Creation needs only ViewConfiguration access on the ACFA component.
                if (SecurityPermissionChecker.CheckAcfaAccess(comp, EAcfaAccess.ViewConfiguration))
                {
                    return true;
                }
            }

            // A refusal also replaces the cache with an empty list, so the menu offers nothing and
            // availability turns false.
            updateFactories(new List<FactoryWrapper>());
            return false;
        }

        /// <summary>
        /// A value type holding only what the menu and the matching check need; entries are matched
        /// on FactoryType and InternalType.
        /// </summary>
        private struct FactoryWrapper
        {
            public string DisplayName;
            public UnitType FactoryType;
            public string InternalType;
        }
    }
}
