using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using NUnit.Framework;

namespace BusinessLayer.Utility.Tests
{
    /// <summary>
    /// A detector line's front side (the polyline's normal) and the direction its crossings count in: the two
    /// translate into each other, an unset normal counts both ways.
    /// </summary>
    public class DetectorLineDirectionTests
    {
        [Test]
        public void LineNormalsAndDirectionsTranslateBothWays()
        {
            Assert.That(DetectorUnitExtensions.GetLineDirectionBy(null, NormalDirection.Left), Is.EqualTo(LineDirection.OneWay));
            Assert.That(DetectorUnitExtensions.GetLineDirectionBy(null, NormalDirection.Right), Is.EqualTo(LineDirection.ReverseWay));
            Assert.That(DetectorUnitExtensions.GetLineDirectionBy(null, NormalDirection.Bidirectional), Is.EqualTo(LineDirection.Both));
            Assert.That(DetectorUnitExtensions.GetLineDirectionBy(null, NormalDirection.None), Is.EqualTo(LineDirection.Both));

            Assert.That(DetectorUnitExtensions.GetNormalDirectionBy(null, LineDirection.OneWay), Is.EqualTo(NormalDirection.Left));
            Assert.That(DetectorUnitExtensions.GetNormalDirectionBy(null, LineDirection.ReverseWay), Is.EqualTo(NormalDirection.Right));
            Assert.That(DetectorUnitExtensions.GetNormalDirectionBy(null, LineDirection.Both), Is.EqualTo(NormalDirection.Bidirectional));
            Assert.That(() => DetectorUnitExtensions.GetNormalDirectionBy(null, LineDirection.Vertical), Throws.Exception);
        }
    }
}
