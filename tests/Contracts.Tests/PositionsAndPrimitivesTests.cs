using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using Google.Protobuf.WellKnownTypes;
using garvito.ngp.BusinessLayer;
using Norvivio.Bl.Bookmarks;
using NUnit.Framework;
using Geometry = Norvivio.Bl.Primitive.Geometry;

namespace Contracts.Tests
{
    /// <summary>
    /// The seek positions a found fragment is shown at, the comment primitives of a bookmark in
    /// their two stored forms, and when a bookmark's protection runs out.
    /// </summary>
    [TestFixture]
    public class PositionsAndPrimitivesTests
    {
        [Test]
        public void FragmentSeekNamesFallOnTheThreeAnchors()
        {
            // The skipping strategies answer Prev/Next/Mid, the fragment filter knows None/End,
            // and a fragment position takes only the three SEEK_POSITION_FROM_* values.
            Assert.That(SeekPosition.Prev, Is.EqualTo(SeekPosition.SEEK_POSITION_FROM_BEGINNING));
            Assert.That(SeekPosition.None, Is.EqualTo(SeekPosition.SEEK_POSITION_FROM_BEGINNING));
            Assert.That(SeekPosition.Next, Is.EqualTo(SeekPosition.SEEK_POSITION_FROM_END));
            Assert.That(SeekPosition.End, Is.EqualTo(SeekPosition.SEEK_POSITION_FROM_END));
            Assert.That(SeekPosition.Mid, Is.EqualTo(SeekPosition.SEEK_POSITION_FROM_MIDDLE));
            Assert.That(new[] { SeekPosition.SEEK_POSITION_FROM_BEGINNING, SeekPosition.SEEK_POSITION_FROM_MIDDLE, SeekPosition.SEEK_POSITION_FROM_END },
                Is.Unique);
        }

        [Test]
        public void RectanglesOfAServerPrimitiveSurviveTheSerializationString()
        {
            var geometry = new Geometry
            {
                Guid = Guid.NewGuid().ToString(),
                Alpha = 128,
                Type = Geometry.Types.EPrimitiveType.PtRectangle,
                Rectangles = new Geometry.Types.Rectangles()
            };
            geometry.Rectangles.Rectangles_.Add(new Geometry.Types.Rectangle
            {
                Timestamp = "20240301T140509.120000",
                Rectangle_ = new Norvivio.Bl.Primitive.Rectangle { X = 0.25, Y = 0.5, W = 0.125, H = 0.25 }
            });

            var info = new CommentPrimitiveSerializationInfo(geometry);
            var copy = new CommentPrimitiveSerializationInfo(info.GetSerializationString());

            var frameTime = new DateTime(2024, 3, 1, 14, 5, 9, 120, DateTimeKind.Utc).ToLocalTime();
            Assert.That(info.Type, Is.EqualTo(CommentPrimitiveType.Rectangle));
            Assert.That(info.Rectangles[frameTime], Is.EqualTo(new RectangleF(0.25f, 0.5f, 0.125f, 0.25f)));
            Assert.That(copy.Type, Is.EqualTo(CommentPrimitiveType.Rectangle));
            Assert.That(copy.Alpha, Is.EqualTo((byte)128));
            Assert.That(copy.Rectangles[frameTime], Is.EqualTo(info.Rectangles[frameTime]));
        }

        [Test]
        public void ARectangleAtTheOriginSurvivesTheSerializationString()
        {
            var frameTime = new DateTime(2024, 3, 1, 14, 5, 9, DateTimeKind.Utc).ToLocalTime();
            var info = new CommentPrimitiveSerializationInfo
            {
                Guid = Guid.NewGuid(),
                Type = CommentPrimitiveType.Rectangle,
                Rectangles = new Dictionary<DateTime, RectangleF> { [frameTime] = new RectangleF(0, 0, 0.5f, 0.25f) }
            };

            var copy = new CommentPrimitiveSerializationInfo(info.GetSerializationString());

            Assert.That(copy.Type, Is.EqualTo(CommentPrimitiveType.Rectangle));
            Assert.That(copy.Rectangles[frameTime], Is.EqualTo(new RectangleF(0, 0, 0.5f, 0.25f)));
        }

        [Test]
        public void ProtectionRunsOutAfterTheStoragePeriodFromTheWholeSecondOfCreation()
        {
            var created = DateTime.UtcNow.AddDays(-1).AddMilliseconds(750 - DateTime.UtcNow.Millisecond);
            var bookmark = new Bookmark
            {
                Id = "b1",
                Protection = EProtection.Protected,
                CreationTime = Timestamp.FromDateTime(created),
                StoragePeriod = new Duration { Seconds = (long)TimeSpan.FromDays(30).TotalSeconds }
            };
            var proxy = new BookmarkProxy(bookmark, null);

            var local = created.ToLocalTime();
            var expected = local.AddTicks(-(local.Ticks % TimeSpan.TicksPerSecond)).AddDays(30);
            Assert.That(proxy.ExpiresDate, Is.EqualTo(expected));
            Assert.That(proxy.ExpiresDays, Is.EqualTo(28));

            bookmark.StoragePeriod = null;
            Assert.That(new BookmarkProxy(bookmark, null).IsProtectedIndefinitely, Is.True);
            Assert.That(new BookmarkProxy(bookmark, null).ExpiresDays, Is.Null);
        }
    }
}
