using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using NUnit.Framework;

namespace Contracts.Tests
{
    /// <summary>
    /// Map contracts of the client: the immersion links saved through their one Serialize method
    /// (SerializableObject2, StreamingInfo), and the sharing of a map as the map list compares it.
    /// </summary>
    [TestFixture]
    public class MapContractsTests
    {
        [Test]
        public void ImmersionLinkComesBackWhole()
        {
            var link = new ImmersionModePointsLink
            {
                VideoPoint = new PointF(0.25f, 0.5f),
                VideoMonitorViewPoint = new PointF(10, 20),
                MapRelativePosition = new Vector3(1, 2, 3)
            };
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, link);
            stream.Position = 0;

            var copy = (ImmersionModePointsLink)formatter.Deserialize(stream);

            Assert.That(copy.Id, Is.EqualTo(link.Id));
            Assert.That(copy, Is.EqualTo(link));
            Assert.That(copy.VideoMonitorViewPoint, Is.EqualTo(link.VideoMonitorViewPoint));
            Assert.That(copy.MapPoint, Is.Null);
        }

        [Test]
        public void SharingComparesRolesAsASet()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid(), owner = Guid.NewGuid();
            MapSharing Sharing(params Guid[] roles) => new MapSharing { Kind = MapSharingKind.SpecificRoles, SharedRoles = roles, Owner = owner };

            Assert.That(Sharing(a, b) == Sharing(b, a), Is.True);
            Assert.That(new MapListItem(a, "m", Sharing(a, b)), Is.EqualTo(new MapListItem(a, "m", Sharing(b, a))));
            Assert.That(Sharing(a, a, b) == Sharing(a, b, b), Is.False);
            Assert.That(Sharing(a) == Sharing(a, b), Is.False);
            Assert.That(new MapSharing() == new MapSharing(), Is.True);
            Assert.That(new MapSharing() == new MapSharing { SharedRoles = new Guid[0] }, Is.False);
        }
    }
}
