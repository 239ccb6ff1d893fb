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

namespace Reporting.Plugins.Tests
{
    // PeopleCounter (161), recognised faces: an attribute the face server left unset (the older contract's none)
    // shows no label, a set one shows its localized name.
    [TestFixture]
    public class PeopleCounterRecognizedFaceTests
    {
        [Test]
        public void UnsetFaceAttributesShowNoLabel()
        {
            // An empty localization folder leaves the names as keys.
            DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(System.IO.Directory.CreateDirectory(
                System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Reporting.Plugins.Tests.Faces")).FullName);
            var unset = new DRAREREX.Reporting.PeopleCounterPlugin.Classes.Protocol();
            var set = new DRAREREX.Reporting.PeopleCounterPlugin.Classes.Protocol
            {
                Action = DRAREREX.Intellect.PeopleCounter.classes.ActionType.IN,
                glasses = DRAREREX.Intellect.PeopleCounter.classes.Glasses.DarkGlasses
            };

            Assert.AreEqual(new[] { "", "", "" }, new[] { unset.ActionDisplayName, unset.GlassesDisplayName, unset.EvasionDisplayName });
            Assert.AreEqual(new[] { "IN", "DarkGlasses" }, new[] { set.ActionDisplayName, set.GlassesDisplayName });
        }
    }
}
