using System;
using System.IO;
using System.Reflection;
using NUnit.Framework;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace NblServices.Tests
{
    /// <summary>
    /// The configuration layer's unit types (047, reached through 007), read from .rep packs and merged per property.
    /// </summary>
    public class IpintImplTests
    {
        private static readonly Assembly Ipint = typeof(RepositoryManager).Assembly;

        private static object make(string type, params object[] args)
        {
            return Activator.CreateInstance(Ipint.GetType(type, true), BindingFlags.Instance | BindingFlags.Public, null, args, null);
        }

        [Test]
        public void PropertyMerger_FlagsADefaultBranchDeclarationThatDiffersFromAnEarlierOne()
        {
            var merger = make("Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel.UnitPropertyMerger",
                new UnitProperty("fps", typeof(int), "fps", null, false), false);
            merger.GetType().GetMethod("Add").Invoke(merger, new object[] { new UnitProperty("fps", typeof(int), "fps", null, true), true });

            Assert.That(merger.GetType().GetProperty("NeedVariableReadOnly").GetValue(merger), Is.True);
        }

        [Test]
        public void RelatedZones_KeepTheSavedZonesTheyAreMadeWith()
        {
            const string saved = "L 0.1,0.2 0.3,0.4-R 0.5,0.6 0.7,0.8";
            var unitType = new VisualElementType(new Driver("drv", "1.0"), "group", "relatedZones", "relatedZones", false, "relatedzones", 1, 1);
            var zones = make("Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Domain.RelatedZonesElementUnit", null, unitType, saved);

            Assert.That(zones.GetType().GetProperty("State").GetValue(zones), Is.EqualTo(saved));
        }

        [Test]
        public void RepositoryManager_SkipsAPackFileThatCannotBeOpened()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string locked = Path.Combine(dir, "locked.rep");
            File.WriteAllText(locked, "<x/>");
            var load = typeof(RepositoryManager).GetMethod("loadPackMetadata", BindingFlags.Static | BindingFlags.NonPublic);

            using (new FileStream(locked, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.DoesNotThrow(() => load.Invoke(null, new object[] { new DeviceInfoRepository(), dir }));
            Directory.Delete(dir, true);
        }
    }
}
