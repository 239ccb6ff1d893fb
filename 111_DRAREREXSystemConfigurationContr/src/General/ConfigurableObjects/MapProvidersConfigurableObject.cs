using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Binding;
using Norvivio.Bl.Maps;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers.General.Descriptors;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    /// <summary>
    /// The domain's map providers page (DomainGeneralSettingsTreeBuilder): a descriptor for each provider the server
    /// has and for each one added from the providers this client supports. Apply sends every edit in one
    /// ConfigureMapProvidersRequest; cancel, and a change of the server's list while nothing is edited, reload it.
    /// </summary>
    public class MapProvidersConfigurableObject : BaseConfigurableObject<IRootContainer>, IGeneralSettingsConfigurableObject
    {
        private readonly SourceCache<MapProviderTypeDescriptor, string> _providers = new SourceCache<MapProviderTypeDescriptor, string>(provider => provider.Id);
        private MapProviderSettingsEditor _editor;

        private MapProvidersConfigurableObject(IRootContainer root)
            : base(root, string.Empty, StringResources.MapProviderSettings_ObjectName, DisplayableObjectType.MapProviders)
        {
            Cleanup.Add(_providers);
            Cleanup.Add(_providers.Connect()
                .MergeMany(provider => Observable.FromEventPattern(h => provider.EditingStatusChanged += h, h => provider.EditingStatusChanged -= h)
                    .Merge(provider.WhenPropertyChanged(p => p.IsRemoving, false).Select(_ => (object)null)))
                .Subscribe(_ => UpdateEditingStatus()));
            Cleanup.Add(root.DomainComponentCollections.MapProviders.Connect()
                .Subscribe(_ => CallHelper.AsyncMarshalToUiIfRequired(() =>
                {
                    if (!IsModified())
                        load();
                })));
        }

        public static MapProvidersConfigurableObject Create(IRootContainer root)
        {
            return new MapProvidersConfigurableObject(root);
        }

        public Control GetEditor()
        {
            if (_editor == null)
            {
                _editor = new MapProviderSettingsEditor(ServiceLocator.GetInstance<IMapManager>().SupportedMapProviders);
                _editor.Bind(_providers.Connect()
                    .AutoRefresh(provider => provider.IsRemoving)
                    .Filter(provider => !provider.IsRemoving)
                    .Transform(provider => (IMapProviderTypeDescriptor)provider)
                    .Sort(SortExpressionComparer<IMapProviderTypeDescriptor>.Ascending(provider => provider.Name)));
                Cleanup.Add(_editor.AddMapProviderRequested.Subscribe(provider => _providers.AddOrUpdate(createDescriptor(true, provider.Clone()))));
                Cleanup.Add(_editor);
            }
            return _editor;
        }

        public void ReleaseEditor()
        {
        }

        public override void CancelChanges()
        {
            base.CancelChanges();
            load();
        }

        protected override EditingStatus HasChanges()
        {
            return _providers.Items.Any(provider => provider.IsCreating || provider.IsRemoving || provider.EditingStatus != EditingStatus.Unchanged)
                ? EditingStatus.Changed
                : EditingStatus.Unchanged;
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            var request = new ConfigureMapProvidersRequest();
            foreach (var provider in _providers.Items)
            {
                // CaptureChanges reads the properties of each map type, which exist once the descriptor has made them.
                provider.AcquireProperties();
                provider.CaptureChanges(request);
            }

            await BusinessObject.DomainComponentCollections.ConfigureMapProvidersAsync(request).ConfigureAwait(false);
            CallHelper.SyncMarshalToUiIfRequired(load);
        }

        private void load()
        {
            _providers.Edit(updater =>
            {
                updater.Items.ForEach(provider => provider.Dispose());
                updater.Clear();
                updater.AddOrUpdate(BusinessObject.DomainComponentCollections.MapProviders.Items.Select(provider => createDescriptor(false, provider)));
            });
            UpdateEditingStatus();
        }

        /// <summary>
        /// The descriptor whose own settings the provider's map types carry: a Yandex or 2GIS geocoder, or a tile URL.
        /// </summary>
        private static MapProviderTypeDescriptor createDescriptor(bool isCreating, MapProvider provider)
        {
            var customData = provider.MapTypes.Values.Select(mapType => mapType.CustomData).FirstOrDefault(data => data != null);
            var geocoder = customData != null && customData.Fields.TryGetValue(PropertyName.Geocoding, out var geocoding) && geocoding.StructValue != null
                && geocoding.StructValue.Fields.TryGetValue(PropertyName.Name, out var name)
                ? name.StringValue
                : null;

            if (geocoder == "Yandex")
                return new YandexMapProviderTypeDescriptor(isCreating, provider);
            if (geocoder == StringResources.MapProviderDescriptor_2Gis)
                return new DoubleGisMapProviderTypeDescriptor(isCreating, provider);
            if (customData != null)
                return new OpenStreetMapProviderTypeDescriptor(isCreating, provider);
            return new MapProviderTypeDescriptor(isCreating, provider);
        }
    }
}
