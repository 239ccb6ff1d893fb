using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.General.Descriptors;
using DynamicData;
using Google.Protobuf.WellKnownTypes;
using Moq;
using Norvivio.Bl.Maps;
using NUnit.Framework;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The general tab's map providers page: a provider removed in the list leaves it and is sent to
    /// the server as removed on apply; the default provider stays and nothing else is sent.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class MapProvidersTests
    {
        private ThemeManager _themeManager;
        private IWinFormControlAppearanceSetter _appearanceSetter;
        private IMapManager _mapManager;

        [SetUp]
        public void SetUp()
        {
            var fontName = new ThemeFontName("Tahoma", "DejaVu Sans");
            _themeManager = new ThemeManager();
            _themeManager.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            _appearanceSetter = new DRAREREX.Framework.UI.Component.WinFormControlAppearanceSetter(_themeManager, "{00000000-0000-0000-0000-000000000001}");
            var mapManager = new Mock<IMapManager>();
            mapManager.SetupGet(m => m.SupportedMapProviders).Returns(new MapProvider[0]);
            _mapManager = mapManager.Object;
            ServiceLocator.RegisterInstance<IThemeManager>(_themeManager);
            ServiceLocator.RegisterInstance<IWinFormControlAppearanceSetter>(_appearanceSetter);
            ServiceLocator.RegisterInstance<IMapManager>(_mapManager);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance(_themeManager);
            ServiceLocator.UnregisterInstance(_appearanceSetter);
            ServiceLocator.UnregisterInstance(_mapManager);
        }

        [Test]
        public void RemovedProviderIsSentAsRemovedOnApply()
        {
            var google = new MapProvider { Id = "D7287DA0-A7FF-405F-8166-B6BAF26D066C", Name = "Google", Etag = "1" };
            google.MapTypes.Add("ROADMAP", new MapType { Name = "Roads", Enabled = true, DefaultCenter = new Norvivio.Bl.Primitive.Point() });
            var serverProviders = new SourceCache<MapProvider, string>(p => p.Id);
            serverProviders.AddOrUpdate(new[] { MapProvider.Default, google });
            ConfigureMapProvidersRequest sent = null;
            var collections = new Mock<IDomainComponentCollections>();
            collections.SetupGet(c => c.MapProviders).Returns(serverProviders.AsObservableCache());
            collections.Setup(c => c.ConfigureMapProvidersAsync(It.IsAny<ConfigureMapProvidersRequest>()))
                       .Callback<ConfigureMapProvidersRequest>(r => sent = r)
                       .Returns(Task.CompletedTask);
            var root = new Mock<IRootContainer>();
            root.SetupGet(r => r.DomainComponentCollections).Returns(collections.Object);

            var page = MapProvidersConfigurableObject.Create(root.Object);
            var grid = (DataGridView)page.GetEditor().Controls.Find("_providerListDataGrid", true).Single();
            Assert.That(grid.Rows.Count, Is.EqualTo(2));

            // The operator presses the remove button of Google's row.
            var row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog.IMapProviderTypeDescriptor)r.Tag).Id == google.Id);
            ((IBaseObjectDescriptor)row.Tag).IsRemoving = true;
            Assert.That(grid.Rows.Count, Is.EqualTo(1));
            Assert.That(page.EditingStatus, Is.EqualTo(EditingStatus.Changed));

            page.ApplyChanges(null).GetAwaiter().GetResult();

            Assert.That(sent.Removed, Is.EqualTo(new[] { google.Id }));
            Assert.That(sent.Changed, Is.Empty);
        }

        [Test]
        public void SavedProviderKeepsCustomDataOfAMapTypeWithoutItsGeocoder()
        {
            var geocoding = new Struct { Fields = { { "name", Value.ForString("Yandex") }, { "geocoding_key", Value.ForString("k1") } } };
            var yandex = new MapProvider { Id = "3C3F1B4E-4B55-4C4A-9C55-8F1D2A6B7E01", Name = "Yandex", Etag = "1" };
            yandex.MapTypes.Add("map", new MapType { Name = "Map", Enabled = true, DefaultCenter = new Norvivio.Bl.Primitive.Point(), CustomData = new Struct { Fields = { { "geocoding", Value.ForStruct(geocoding) } } } });
            yandex.MapTypes.Add("tiles", new MapType { Name = "Tiles", Enabled = true, DefaultCenter = new Norvivio.Bl.Primitive.Point(), CustomData = new Struct { Fields = { { "tile_url", Value.ForString("http://tiles/{z}/{x}/{y}") } } } });
            var serverProviders = new SourceCache<MapProvider, string>(p => p.Id);
            serverProviders.AddOrUpdate(new[] { MapProvider.Default, yandex });
            ConfigureMapProvidersRequest sent = null;
            var collections = new Mock<IDomainComponentCollections>();
            collections.SetupGet(c => c.MapProviders).Returns(serverProviders.AsObservableCache());
            collections.Setup(c => c.ConfigureMapProvidersAsync(It.IsAny<ConfigureMapProvidersRequest>()))
                       .Callback<ConfigureMapProvidersRequest>(r => sent = r)
                       .Returns(Task.CompletedTask);
            var root = new Mock<IRootContainer>();
            root.SetupGet(r => r.DomainComponentCollections).Returns(collections.Object);

            var page = MapProvidersConfigurableObject.Create(root.Object);
            var grid = (DataGridView)page.GetEditor().Controls.Find("_providerListDataGrid", true).Single();

            // The operator renames the provider and applies.
            var descriptor = grid.Rows.Cast<DataGridViewRow>().Select(r => (MapProviderTypeDescriptor)r.Tag).Single(d => d.Id == yandex.Id);
            descriptor.AcquireProperties();
            descriptor.Name = "Yandex maps";
            page.ApplyChanges(null).GetAwaiter().GetResult();

            var saved = sent.Changed.Single(p => p.Id == yandex.Id);
            Assert.That(saved.MapTypes["tiles"].CustomData.Fields["tile_url"].StringValue, Is.EqualTo("http://tiles/{z}/{x}/{y}"));
            Assert.That(saved.MapTypes["tiles"].CustomData.Fields.ContainsKey("geocoding"), Is.False);
            Assert.That(saved.MapTypes["map"].CustomData.Fields["geocoding"].StructValue.Fields["geocoding_key"].StringValue, Is.EqualTo("k1"));
        }
    }
}
