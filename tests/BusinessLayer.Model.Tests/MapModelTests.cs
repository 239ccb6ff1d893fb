using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Axiom.Math;
using Moq;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.Utility.Map;
using GMap.NET;
using Map = DRAREREX.BusinessLayer.Model.Map.Map;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// The client's map model (038 Map): markers and maps to the server's messages and back, the maps a user may
    /// see, and a geo map's point conversion.
    /// </summary>
    public class MapModelTests
    {
        [Test]
        public void CameraMarkerGoesToTheServersMarkerAndBack()
        {
            var marker = new VideoCameraMarker("1.Camera", new Vector3(1, 2, 0),
                new VideoCameraFieldOfView { Angle = 45, Direction = new PointF(0.5f, -0.5f) });
            marker.Position = new PointF(0.25f, 0.75f);

            var message = (Norvivio.Bl.Maps.Marker)MapBlConverter.Convert(marker);
            Assert.That(message.ComponentName, Is.EqualTo("1.Camera"));
            Assert.That(message.CameraMarker.FieldOfView.Angle, Is.EqualTo(45));

            var back = (VideoCameraMarker)MapBlConverter.Convert(message);
            Assert.That(back.ComponentName, Is.EqualTo("1.Camera"));
            Assert.That(back.Position, Is.EqualTo(new PointF(0.25f, 0.75f)));
            Assert.That(back.RelativePosition, Is.EqualTo(new Vector3(1, 2, 0)));
            Assert.That(back.FieldOfView, Is.EqualTo(marker.FieldOfView));
        }

        // A cluster of markers (042 SuperCluster) read back from its serialized form is the same cluster.
        [Test]
        public void ClusterMarkerReadsBackWithItsMarkers()
        {
            var marker = new ClusterMarker(7, new PointF(0.25f, 0.75f), new[] { "1.Camera", "2.Camera" });

            var back = (ClusterMarker)readBack(marker);
            Assert.That(back.ClusterId, Is.EqualTo(7));
            Assert.That(back.TotalCount, Is.EqualTo(2));
            Assert.That(back.ContainsMarker("1.camera"), Is.True);
            Assert.That(back.Equals(marker), Is.True);
        }

        // A tracked object's marker (042 GlobalTrackingController) read back from its serialized form is the same marker.
        [Test]
        public void TrackingObjectMarkerReadsBackWithItsObject()
        {
            var mapId = Guid.NewGuid();
            var marker = new TrackingObjectMarker("42", Norvivio.Bl.Metadata.ObjectType.Human, 3, mapId, new PointF(0.25f, 0.75f));

            var back = (TrackingObjectMarker)readBack(marker);
            Assert.That(back.ObjectId, Is.EqualTo("42"));
            Assert.That(back.ObjectType, Is.EqualTo(Norvivio.Bl.Metadata.ObjectType.Human));
            Assert.That(back.Num, Is.EqualTo(3));
            Assert.That(back.MapId, Is.EqualTo(mapId));
            Assert.That(back.Equals(marker), Is.True);
        }

        private static object readBack(object marker)
        {
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, marker);
            stream.Position = 0;
            return new BinaryFormatter().Deserialize(stream);
        }

        [Test]
        public void CollectedChangesCarryTheCreatedMapAndTheRemovedOne()
        {
            var kept = new Map(Guid.NewGuid(), "de565032-bc02-4f6c-acd0-fc7beb453e45", "raster") { Name = "Kept" };
            var removed = new Map(Guid.NewGuid(), "de565032-bc02-4f6c-acd0-fc7beb453e45", "raster") { Name = "Removed" };
            var collection = new MapCollection();
            collection.SubstituteBy(new[] { kept, removed });

            var created = new Map(Guid.NewGuid(), "de565032-bc02-4f6c-acd0-fc7beb453e45", "raster")
            {
                Name = "Floor 2", Position = new PointF(0.1f, 0.2f), Zoom = 3, IconScale = 0.7, Size = new Vector3(50, 30, 0),
            };
            collection.Add(created);
            collection.Remove(removed);

            var changes = collection.CollectChanges(new Dictionary<string, Stream>());
            Assert.That(changes.Removed, Is.EqualTo(new[] { removed.Id.ToString() }));
            Assert.That(changes.Created.Select(c => c.Id), Is.EqualTo(new[] { created.Id.ToString() }));
            Assert.That(changes.UpdatedOrders.Select(o => o.MapId), Is.EqualTo(new[] { kept.Id.ToString(), created.Id.ToString() }));

            // the created map, as the server would list it, reads back as the same map
            var create = changes.Created[0];
            var read = new Map(new Norvivio.Bl.Maps.MapFull
            {
                Meta = new Norvivio.Bl.Maps.MapMeta(created) { Sharing = create.Sharing },
                Data = create.Map,
            });
            Assert.That(read.Name, Is.EqualTo("Floor 2"));
            Assert.That(read.Position, Is.EqualTo(new PointF(0.1f, 0.2f)));
            Assert.That(read.Zoom, Is.EqualTo(3));
            Assert.That(read.IconScale, Is.EqualTo(0.7));
            Assert.That(read.Size, Is.EqualTo(new Vector3(50, 30, 0)));
            Assert.That(read.ProviderId, Is.EqualTo("DE565032-BC02-4F6C-ACD0-FC7BEB453E45"));
        }

        // Each Cancel of a layout edit reverts the maps (LayoutSelectorController through MapManager.CancelChanges)
        // from the one snapshot the collection keeps; the second Cancel read it from its end and threw.
        [Test]
        public void EachCancelRevertsTheMapsFromTheKeptSnapshot()
        {
            var collection = new MapCollection();
            collection.SubstituteBy(new[] { new Map(Guid.NewGuid(), "de565032-bc02-4f6c-acd0-fc7beb453e45", "raster") { Name = "Kept" } });
            collection.SetAsBaseState();
            for (var cancel = 0; cancel < 2; cancel++)
            {
                collection.Add(new Map(Guid.NewGuid(), "de565032-bc02-4f6c-acd0-fc7beb453e45", "raster") { Name = "Added" });
                collection.Revert(_ => { });
                Assert.That(collection.Maps.Select(m => m.Name), Is.EqualTo(new[] { "Kept" }));
            }
        }

        // A reorder of the map tabs alone (101 MapSelectorController through SetOrder) is sent at save;
        // the collection was marked modified but collected nothing.
        [Test]
        public void AReorderAloneIsCollected()
        {
            var first = new Map(Guid.NewGuid(), "de565032-bc02-4f6c-acd0-fc7beb453e45", "raster") { Name = "First" };
            var second = new Map(Guid.NewGuid(), "de565032-bc02-4f6c-acd0-fc7beb453e45", "raster") { Name = "Second" };
            var collection = new MapCollection();
            collection.SubstituteBy(new[] { first, second });

            collection.SetOrder(new[] { second.Id, first.Id });

            var changes = collection.CollectChanges(new Dictionary<string, Stream>());
            Assert.That(changes?.UpdatedOrders.Select(o => o.MapId), Is.EqualTo(new[] { second.Id.ToString(), first.Id.ToString() }));
        }

        // A map the user created and has not saved yet is still sent as created after another client's
        // map change reaches this one (MapManager through MapCollection.Update).
        [Test]
        public void AMapCreatedBeforeAServerUpdateIsStillCollectedAsCreated()
        {
            var collection = new MapCollection();
            collection.SubstituteBy(new[] { new Map(Guid.NewGuid(), "de565032-bc02-4f6c-acd0-fc7beb453e45", "raster") { Name = "Kept" } });
            var created = new Map(Guid.NewGuid(), "de565032-bc02-4f6c-acd0-fc7beb453e45", "raster") { Name = "Floor 2" };
            collection.Add(created);

            collection.Update(new IMap[] { new Map(Guid.NewGuid(), "de565032-bc02-4f6c-acd0-fc7beb453e45", "raster") { Name = "Theirs" } }, new Guid[0]);

            var changes = collection.CollectChanges(new Dictionary<string, Stream>());
            Assert.That(changes?.Created.Select(c => c.Id), Is.EqualTo(new[] { created.Id.ToString() }));
        }

        // Removing a map drops the other maps' transition markers to it (MapManager on MapRemoved); the
        // removal changed the marker list it was walking and threw.
        [Test]
        public void RemovingALinkedMapDropsItsTransitionMarker()
        {
            var linked = Guid.NewGuid();
            var map = new Map(Guid.NewGuid(), "de565032-bc02-4f6c-acd0-fc7beb453e45", "raster") { Name = "Floor 1" };
            map.AddMarker(new TransitionToLinkedMapMarker("Stairs", linked, new Vector3(1, 2, 0)));

            map.ProcessMapRemoved(linked);

            Assert.That(map.Markers, Is.Empty);
        }

        [Test]
        public void UserSeesPublicOwnAndRoleSharedMapsOnly()
        {
            var me = Guid.NewGuid();
            var myRole = Guid.NewGuid();
            var role = new Mock<IRole>();
            role.Setup(r => r.Sid).Returns(myRole);
            var user = new Mock<IUser>();
            user.Setup(u => u.Sid).Returns(me);
            user.Setup(u => u.Roles).Returns(new[] { role.Object });
            var root = new Mock<IRootContainer>();
            root.Setup(r => r.SecurityManager.CurrentUser).Returns(user.Object);
            var manager = new MapManager(new Mock<ILayoutManager>().Object, root.Object);

            Map map(string name, MapSharingKind kind, Guid owner, params Guid[] roles) =>
                new Map(Guid.NewGuid(), "p", "t") { Name = name, Sharing = new MapSharing { Kind = kind, Owner = owner, SharedRoles = roles } };
            manager.MapCollection.Add(map("public", MapSharingKind.Public, Guid.NewGuid()));
            manager.MapCollection.Add(map("mine", MapSharingKind.Private, me));
            manager.MapCollection.Add(map("other's", MapSharingKind.Private, Guid.NewGuid()));
            manager.MapCollection.Add(map("my role", MapSharingKind.ByRole, Guid.NewGuid(), Guid.NewGuid(), myRole));
            manager.MapCollection.Add(map("other role", MapSharingKind.ByRole, Guid.NewGuid(), Guid.NewGuid()));

            Assert.That(manager.GetAvailableMaps().Select(m => m.Name), Is.EqualTo(new[] { "public", "mine", "my role" }));
        }

        [Test]
        public void GeoPointsAndControlPixelsConvertBothWays()
        {
            var centre = new PointF(37.62f, 55.75f);
            var converter = new GeoPointConverter(12, centre, new Size(800, 600), MercatorProjection.Instance, Rectangle.Empty);

            Assert.That(converter.FromMapPointToLocal(centre), Is.EqualTo(new Point(400, 300)));
            var east = converter.FromLocalToMapPoint(new Point(656, 300));
            // 256 pixels, a tile, at zoom 12 spans 360/4096 degrees of longitude
            Assert.That(east.X, Is.EqualTo(37.62 + 360.0 / 4096).Within(1e-3));
            Assert.That(east.Y, Is.EqualTo(55.75).Within(1e-3));
            Assert.That(converter.FromMapPointToLocal(east), Is.EqualTo(new Point(656, 300)));
        }
    }
}
