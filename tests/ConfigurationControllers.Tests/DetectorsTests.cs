using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers;
using DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules;
using DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules.ConcreteRules;
using DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;
using garvito.ngp.BusinessLayer;
using Moq;
using Norvivio.Bl.Config;
using Norvivio.Bl.Security;
using NUnit.Framework;
using ICamera = garvito.ngp.BusinessLayer.ICamera;
using ICameraTypeDescriptor = DRAREREX.System.Configuration.Contracts.Detectors.ICameraTypeDescriptor;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The detectors tab (add a detector): a detector type chosen from a camera's add menu is created under the
    /// camera's video channel on the server, only for a user with full access to the camera; a new record-to-archive
    /// rule of a lost-objects detector records on after the event for the detector's default time.
    /// </summary>
    [TestFixture]
    public class DetectorsTests
    {
        private const string Channel = "hosts/Server1/DeviceIpint.1/SourceEndpoint.video:0:0";

        private Mock<IBusinessLayerProvider> _provider;

        [SetUp]
        public void SetUp()
        {
            _provider = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            ServiceLocator.RegisterInstance(_provider.Object);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance(_provider.Object);
        }

        [TestCase(ECameraAccess.CameraAccessFull, true)]
        [TestCase(ECameraAccess.CameraAccessMonitoring, false, Description = "without full access the detector is refused")]
        public async Task DetectorChosenFromCameraMenuIsAddedUnderItsChannel(ECameraAccess access, bool added)
        {
            var channel = new Mock<IVideoSourceUnitTypeDescriptor> { DefaultValue = DefaultValue.Mock };
            channel.SetupGet(c => c.Domain).Returns("domain");
            channel.SetupGet(c => c.Uid).Returns(Channel);
            channel.SetupGet(c => c.Type).Returns(UnitType.VideoChannel);
            channel.SetupGet(c => c.FactoryTypes).Returns(new List<UnitType> { UnitType.AvDetector });
            channel.SetupGet(c => c.Updated).Returns(Observable.Never<System.Reactive.Unit>());
            var cameraUnit = new Mock<ICameraTypeDescriptor> { DefaultValue = DefaultValue.Mock };
            cameraUnit.SetupGet(c => c.VideoSourceUnit).Returns(channel.Object);
            cameraUnit.SetupGet(c => c.Domain).Returns("domain");
            cameraUnit.SetupGet(c => c.AccessPoint).Returns(Channel);

            var root = new Mock<IRootContainer> { DefaultValue = DefaultValue.Mock };
            _provider.Setup(p => p.RootCollection.GetRoot("domain")).Returns(root.Object);
            root.Setup(r => r.DomainComponentCollections.WatchCamera(Channel)).Returns(Observable.Never<ICameraAdapter>());
            var adapter = new Mock<ICameraAdapter>();
            adapter.Setup(a => a.Camera.Access).Returns(access);
            root.Setup(r => r.DomainComponentCollections.GetCameraAdapterAsync(Channel, It.IsAny<CancellationToken>()))
                .ReturnsAsync(adapter.Object);
            var factoryUnit = new Mock<IConfigUnit>();
            factoryUnit.SetupGet(f => f.Type).Returns("AvDetector");
            factoryUnit.SetupGet(f => f.Properties).Returns(new List<PropertyDescriptor>
            {
                new PropertyDescriptor
                {
                    Id = "detector",
                    EnumConstraint = new EnumerationConstraints { Items = { new EnumerationConstraintsItem { Name = "Motion", ValueString = "MotionDetection" } } }
                }
            });
            var configuration = new Mock<IConfigurationServiceProxy>();
            root.SetupGet(r => r.ConfigurationService).Returns(configuration.Object);
            configuration.Setup(c => c.BatchGetFactoriesAsync(Channel, It.IsAny<UnitType[]>(), false, It.IsAny<CancellationToken>()))
                         .ReturnsAsync(new List<IConfigUnit> { factoryUnit.Object });
            var detector = new Unit();
            var factory = new Mock<IDetectorUnitFactory>();
            factory.Setup(f => f.Create("MotionDetection")).Returns(detector);
            configuration.Setup(c => c.GetUnitFactoriesAsync(It.IsAny<UnitType[]>(), channel.Object, It.IsAny<CancellationToken>()))
                         .ReturnsAsync(new List<IUnitFactory> { factory.Object });
            configuration.Setup(c => c.AddUnitAsync(detector, channel.Object, It.IsAny<bool>(), It.IsAny<CancellationToken>()))
                         .ReturnsAsync(Mock.Of<IUnitTypeDescriptor>(u => u.Uid == Channel + "/AvDetector.1"));
            var tree = new RootConfigurableObject(null, "", "", DisplayableObjectType.Root);
            var camera = new CameraConfigurableObject(cameraUnit.Object);
            tree.AddChild(camera);

            var menu = await camera.BuildCreationMenuAsync(CancellationToken.None);
            menu.Items[0].PerformClick();

            configuration.Verify(c => c.AddUnitAsync(detector, channel.Object, It.IsAny<bool>(), It.IsAny<CancellationToken>()),
                                 added ? Times.Once() : Times.Never());
        }

        [Test]
        public void NewRecordRuleOfLostObjectsDetectorTakesItsPostRecordDefault()
        {
            var detector = new Mock<IAutomaticRulesTrigger>();
            detector.As<IDetector2>().Setup(d => d.Unit.GetTypeName()).Returns("LostObject");
            var detectors = new Mock<ITypedServiceProvider<IDetector2>>();
            detectors.Setup(d => d.GetEnumerator()).Returns(() => new List<IDetector2> { (IDetector2)detector.Object }.GetEnumerator());
            var engine = Mock.Of<IDetectorEngine>(e => e.TypeName == "Iit2Engine" && e.Detectors == detectors.Object);
            var archive = Mock.Of<IArchive>(a => a.DisplayName == "Archive");
            var camera = Mock.Of<ICamera>(c => c.DisplayName == "Camera" && c.DefaultArchive == archive && c.DetectorEngines == new[] { engine });
            var restrictions = new Mock<IRulesRestrictionController>();
            // The list preselects its first camera; the detector's own camera comes second.
            restrictions.Setup(r => r.GetAvailableCamerasWithArchives(It.IsAny<IHost>(), It.IsAny<IRecordToArchiveRule>()))
                        .Returns(new[] { Mock.Of<ICamera>(c => c.DisplayName == "Other camera"), camera });
            restrictions.Setup(r => r.GetAvailableArchiveForCamera(camera, It.IsAny<IRecordToArchiveRule>())).Returns(new[] { archive });
            var collector = new Mock<IAutomaticRulesCollector>();
            var themeManager = Mock.Of<IThemeManager>();
            ServiceLocator.RegisterInstance(themeManager);
            try
            {
                var rule = new RecordToArchiveRule(_provider.Object, restrictions.Object, null, null,
                                                   new CameraRulesContainerOwner(camera, new RulesContainer(detector.Object)));
                rule.UpdateEditingStatus(true);
                rule.ApplyRule(collector.Object);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themeManager);
            }

            collector.Verify(c => c.CollectWriteArchiveRule(archive, camera, TimeSpan.FromSeconds(15)));
        }
    }
}
