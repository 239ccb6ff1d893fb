using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.System.Configuration.Controllers.Archives;
using DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Archives.Descriptors;
using garvito.ngp.BusinessLayer;
using Moq;
using Norvivio.Bl.Config;
using NUnit.Framework;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The archives tab (create an archive): a new archive with a new volume in a free root folder of its node is
    /// added first, then the volume is made under it from the node's volume factory properties, formatted.
    /// </summary>
    [TestFixture]
    public class ArchivesTests
    {
        private IBusinessLayerProvider _provider;
        private Mock<IConfigurationServiceProxy> _configuration;

        [SetUp]
        public void SetUp()
        {
            _configuration = new Mock<IConfigurationServiceProxy> { DefaultValue = DefaultValue.Mock };
            var root = new Mock<IRootContainer> { DefaultValue = DefaultValue.Mock };
            root.SetupGet(r => r.ConfigurationService).Returns(_configuration.Object);
            var provider = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            provider.Setup(p => p.RootCollection.GetRoot("domain")).Returns(root.Object);
            _provider = provider.Object;
            ServiceLocator.RegisterInstance(_provider);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance(_provider);
        }

        [Test]
        public async Task NewArchiveIsAddedThenItsNewVolumeFormatted()
        {
            var node = new Mock<IUnitTypeDescriptor> { DefaultValue = DefaultValue.Mock };
            node.SetupGet(n => n.Domain).Returns("domain");
            node.SetupGet(n => n.DisplayId).Returns((DRAREREX.Framework.Utility.DisplayId)"Server1");
            var archiveUnit = Mock.Of<IArchiveUnitTypeDescriptor>();
            var volumeUnit = new Unit();
            var calls = new List<string>();
            _configuration.Setup(c => c.AddUnitAsync(It.IsAny<Unit>(), node.Object, It.IsAny<bool>(), It.IsAny<CancellationToken>()))
                          .Callback(() => calls.Add("archive"))
                          .ReturnsAsync(archiveUnit);
            _configuration.Setup(c => c.AddUnitAsync(volumeUnit, archiveUnit, It.IsAny<bool>(), It.IsAny<CancellationToken>()))
                          .Callback(() => calls.Add("volume"))
                          .ReturnsAsync(Mock.Of<IUnitTypeDescriptor>());
            var archiveFactory = new Mock<IArchiveUnitFactory> { DefaultValue = DefaultValue.Mock };
            archiveFactory.SetupGet(f => f.Properties).Returns(new PropertyDescriptor[0]);
            var volumeFactory = new Mock<IArchiveVolumeUnitFactory>();
            volumeFactory.Setup(f => f.GetUnitProperties(EArchiveFileSystemType.Block, It.IsAny<string>()))
                         .Returns(() => new[] { new PropertyDescriptor { Id = PropertyName.Format, ValueBool = false } });
            IReadOnlyCollection<PropertyDescriptorWrapper> sent = null;
            volumeFactory.Setup(f => f.Create(EArchiveFileSystemType.Block, It.IsAny<IReadOnlyCollection<PropertyDescriptorWrapper>>()))
                         .Callback<EArchiveFileSystemType, IReadOnlyCollection<PropertyDescriptorWrapper>>((type, properties) => sent = properties)
                         .Returns(volumeUnit);
            var archive = new NewArchiveTypeDescriptor(archiveFactory.Object, volumeFactory.Object, node.Object,
                                                       EArchiveFileSystemType.Block, false, ArchiveVolumeSchema.Local);

            archive.CreateNewDomesticVolume(new FileInfo { Path = "/var/archives", Type = EFileType.Directory });
            await archive.Save(CancellationToken.None);

            Assert.That(calls, Is.EqualTo(new[] { "archive", "volume" }));
            Assert.That(sent.Single(p => p.Name == PropertyName.Format).Value, Is.EqualTo(true));
            Assert.That(archive.VolumeCollection, Is.Empty);
        }

        [Test]
        public void FirstColorPickedKeepsTheZerosOfTheArchiveName()
        {
            var node = new Mock<IUnitTypeDescriptor> { DefaultValue = DefaultValue.Mock };
            node.SetupGet(n => n.Domain).Returns("domain");
            node.SetupGet(n => n.DisplayId).Returns((DRAREREX.Framework.Utility.DisplayId)"Server1");
            var archiveFactory = new Mock<IArchiveUnitFactory> { DefaultValue = DefaultValue.Mock };
            archiveFactory.SetupGet(f => f.Properties).Returns(new[]
            {
                new PropertyDescriptor { Id = PropertyName.Color }, new PropertyDescriptor { Id = PropertyName.DisplayName, ValueString = "Archive 10" }
            });
            var archive = new NewArchiveTypeDescriptor(archiveFactory.Object, Mock.Of<IArchiveVolumeUnitFactory>(), node.Object,
                                                       EArchiveFileSystemType.Block, false, ArchiveVolumeSchema.Local);
            archive.AcquireProperties();

            archive.ArchiveColor = System.Drawing.Color.Red;

            Assert.That(archive.DisplayName, Is.EqualTo("Archive 10"));
        }

        [TestCase(1)]
        [TestCase(2, Description = "a camera with no binding to the first archive keeps the second's column")]
        public void GridShowsEachBindingUnderItsArchive(int archiveCount)
        {
            ServiceLocator.RegisterInstance(Mock.Of<System.ComponentModel.ISynchronizeInvoke>());
            ServiceLocator.RegisterInstance(Mock.Of<IObjectNamingService>());
            var archives = Enumerable.Range(0, archiveCount).Select(i => Mock.Of<IArchive>()).ToList();
            var camera = new Mock<ICamera> { DefaultValue = DefaultValue.Mock };
            camera.SetupGet(c => c.IsActivated).Returns(true);
            camera.Setup(c => c.GetArchiveBinding(It.IsAny<IArchive>()).PermanentWrite).Returns(true);
            var binding = new CameraToArchiveBindingConfigurableObject(new(
                Mock.Of<ICameraAdapter>(a => a.Camera == camera.Object), archives.Last()), "1", "Camera 1");
            var host = new Mock<IHost> { DefaultValue = DefaultValue.Mock };
            host.SetupGet(h => h.Archives.Count).Returns(archiveCount);
            host.Setup(h => h.Archives.GetEnumerator()).Returns(() => archives.GetEnumerator());
            host.Setup(h => h.Cameras.GetEnumerator()).Returns(() => new List<ICamera> { camera.Object }.GetEnumerator());
            var node = Mock.Of<IConfigurableObject>(o => o.BusinessObject == host.Object && o.Children == new[] { binding });
            var style = Mock.Of<IArchiveConfigurationDialogStyle>(s => s.CameraIcon == new System.Drawing.Bitmap(1, 1) &&
                s.ArchiveMappingHeaderMaskIcon == new System.Drawing.Bitmap(1, 1) && s.ArchiveToCameraMappingTitleFont == System.Drawing.SystemFonts.DefaultFont);
            var controller = new CameraToArchiveBindingController(_provider, Mock.Of<IArchiveConfigurationDialog>());

            controller.Reinitialize(node, style, false);

            Assert.That(controller.GetSelectedConfigurableObject(CrossMappingCellLocation.CreateSpecifiedCellIndex(1, archiveCount)), Is.SameAs(binding));
        }
    }
}
