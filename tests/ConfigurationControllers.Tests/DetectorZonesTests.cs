using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Configuration.Controllers.Detectors.Adapters;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Contracts;
using Moq;
using SectoredRectangle = Norvivio.Bl.Primitive.SectoredRectangle;
using ICameraTypeDescriptor = DRAREREX.System.Configuration.Contracts.Detectors.ICameraTypeDescriptor;
using RelatedZones = Norvivio.Bl.Primitive.RelatedZones;
using NUnit.Framework;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The detectors tab (a detector's zones): the direction drawn between a pair of related zones is saved on
    /// the detector and drawn again from what was saved; a people counter's empty counting zone stays empty.
    /// </summary>
    [TestFixture]
    public class DetectorZonesTests
    {
        [TestCase(true)]
        [TestCase(false)]
        [TestCase(null, Description = "no direction")]
        public void RelatedZonesDirectionIsDrawnAgainAsSaved(bool? isDirectionFromFirstZone)
        {
            var unit = new Mock<IVisualElementUnitTypeDescriptor> { DefaultValue = DefaultValue.Mock };
            object saved = null;
            unit.Setup(u => u.SetPropertyValue(PropertyName.RelatedZones, It.IsAny<object>()))
                .Callback<PropertyName, object>((name, value) => saved = value);
            var drawn = new Mock<IRelatedZonesPrimitive>();
            drawn.SetupGet(p => p.FirstZone).Returns(new[] { new PointF(0.1f, 0.1f), new PointF(0.2f, 0.1f), new PointF(0.2f, 0.2f) });
            drawn.SetupGet(p => p.SecondZone).Returns(new[] { new PointF(0.6f, 0.6f), new PointF(0.7f, 0.6f), new PointF(0.7f, 0.7f) });
            drawn.SetupGet(p => p.IsDirectionFromFirstZone).Returns(isDirectionFromFirstZone);
            var drawnBuilder = new Mock<IGraphicPrimitiveBuilder<IRelatedZonesPrimitive>>();
            drawnBuilder.Setup(b => b.Build()).Returns(drawn.Object);

            new DetectorRelatedZonesPrimitiveController(unit.Object, drawnBuilder.Object, Mock.Of<IPrimitiveView>()).Save();

            unit.Setup(u => u.GetPropertyValue<RelatedZones>(PropertyName.RelatedZones)).Returns((RelatedZones)saved);
            var factory = new Mock<IGraphicControlsFactory> { DefaultValue = DefaultValue.Mock };
            bool? redrawn = !isDirectionFromFirstZone;
            Mock.Get(factory.Object.PrimitiveFactory)
                .Setup(f => f.CreateRelatedZonesPrimitive(It.IsAny<IEnumerable<PointF>>(), It.IsAny<IEnumerable<PointF>>(), It.IsAny<bool?>(),
                                                          It.IsAny<IVideoFrameDrawingArea>(), It.IsAny<string>(), It.IsAny<IPrimitiveViewStyle>(), It.IsAny<Color>()))
                .Callback<IEnumerable<PointF>, IEnumerable<PointF>, bool?, IVideoFrameDrawingArea, string, IPrimitiveViewStyle, Color>(
                    (first, second, direction, area, name, style, color) => redrawn = direction);

            new DetectorRelatedZonesPrimitiveBuilder(unit.Object, factory.Object, Mock.Of<IVideoFrameDrawingArea>(),
                                                     new Mock<IPrimitiveViewStyle> { DefaultValue = DefaultValue.Mock }.Object, false, Color.Empty).Build();

            Assert.That(redrawn, Is.EqualTo(isDirectionFromFirstZone));
        }

        [Test]
        public void EmptyCountingZoneOnFisheyeCameraIsNeitherDrawnNorFilled()
        {
            var sectored = new SectoredRectangle { Rectangle = new Norvivio.Bl.Primitive.Rectangle() };
            var zone = new Mock<IVisualElementUnitTypeDescriptor> { DefaultValue = DefaultValue.Mock };
            zone.SetupGet(z => z[PropertyName.SectoredRectangle])
                .Returns(DynamicData.Kernel.Optional.Some(new PropertyDescriptorWrapper(TypeDescriptor.GetProperties(sectored)[0])));
            zone.Setup(z => z.GetPropertyValue<SectoredRectangle>(PropertyName.SectoredRectangle)).Returns(sectored);
            var detector = new Mock<IDetectorUnitTypeDescriptor>();
            detector.SetupGet(d => d.TypeName).Returns("PeopleCounter");
            detector.Setup(d => d.GetUnitsOfType(UnitType.VisualElement)).Returns(new IUnitTypeDescriptor[] { zone.Object });
            var camera = Mock.Of<ICameraTypeDescriptor>(c => c.AccessPoint == "hosts/Server1/DeviceIpint.1/SourceEndpoint.video:0:0");
            var node = new Mock<IConfigurableObject>();
            node.Setup(n => n.GetParentOfType(DisplayableObjectType.Camera, false).BusinessObject).Returns(camera);
            var settings = Mock.Of<IImmervisionPanomorphSettings>(s => s.IsPanomorphOn && s.ViewType == PanomorphViewType.FullFrame
                && s.FisheyeCircleCalibration == new List<FisheyeCircle> { new FisheyeCircle(new PointF(0.5f, 0.5f), 0.4) });
            var provider = Mock.Of<IBusinessLayerProvider>(p => p.GetCameraAdapter(camera.AccessPoint) == Mock.Of<ICameraAdapter>(a => a.PanomorphSettings == settings));
            ServiceLocator.RegisterInstance(provider);
            var primitives = new List<IPrimitiveController>();
            try
            {
                new RectangleCreator(new PrimitiveControllersBuilder(detector.Object, false, new Mock<IUIControlsFactory> { DefaultValue = DefaultValue.Mock }.Object,
                                                                 new Mock<IPrimitiveView> { DefaultValue = DefaultValue.Mock }.Object, null, node.Object)).Create(primitives);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(provider);
            }

            Assert.That(primitives, Is.Empty);
            Assert.That(sectored.Rectangle.IsEmpty, Is.True);
        }
    }
}
