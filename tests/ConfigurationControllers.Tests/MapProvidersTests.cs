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
using DynamicData;
using Moq;
using Norvivio.Bl.Maps;
using NUnit.Framework;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The general tab's map providers page (1.16 general): a provider removed in the list leaves it and is sent to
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
    }
}
