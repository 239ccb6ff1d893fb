using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Reporting.PeopleCounterPlugin.Classes;
using NUnit.Framework;

namespace Reporting.Plugins.Tests
{
    // PeopleCounter (161), gender analytics: the face servers' camera rows become a tree of servers whose cameras
    // carry "server|camera" ids, the form the report splits at '|' to ask each server for its cameras.
    [TestFixture]
    public class PeopleCounterGenderTests
    {
        [Test]
        public void FirserverListGroupsCamerasUnderTheirServerAndTicksTheSelected()
        {
            var rows = new[]
            {
                new Firserver { Id = "1", Name = "fir1", CameraId = "7", Camera = "Gate" },
                new Firserver { Id = "2", Name = "fir2", CameraId = "9", Camera = "Hall" },
                new Firserver { Id = "1", Name = "fir1", CameraId = "8", Camera = "Yard" },
            };

            var tree = new FirserverList("Firservers", rows, new[] { "1|8" }).ToList();

            Assert.AreEqual(new[] { "1", "2" }, tree.Select(n => n.id).ToArray());
            var cameras = (List<DRAREREX.Reporting.Plugin.Templating.SelectTreeItem2>)tree[0].children;
            Assert.AreEqual(new[] { "1|7", "1|8" }, cameras.Select(c => c.id).ToArray());
            Assert.AreEqual(new[] { false, true }, cameras.Select(c => c.state["selected"]).ToArray());
            Assert.IsFalse(tree[0].state["selected"]);
        }
    }
}
