using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Configuration.Controllers.Detectors.Adapters;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Contracts;
using Moq;
using RelatedZones = Norvivio.Bl.Primitive.RelatedZones;
using NUnit.Framework;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The detectors tab (a detector's zones): the direction drawn between a pair of related zones is saved on
    /// the detector and drawn again from what was saved.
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
    }
}
