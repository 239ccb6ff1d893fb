/*
 * Checks how device factory parameters derive a vendor list, a driver, a driver version and a
 * firmware from three repository files, one Green and two Red by file name. SetUp connects to the
 * local host, and through onConnected that registers the three files before the test body builds
 * its parameters. The test sets Vendor and then Model, and after each it reads back the values
 * that follow from the choice. TearDown disconnects and clears the log.
 */
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Impl;
using garvito.ngp.Common;
using NUnit.Framework;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;
using System.IO;
using System;
namespace Drarerex.Ngp.BusinessLayer.Test
{
    [TestFixture]
    public class DeviceFactoryParamsTest : NgpTestBase
    {
        [Test]
        public void TestFreeDriverSelection()
        {
            DiscoveredDeviceFactoryParams dfp = new DeviceFactoryParams();
            // Three vendor names are expected: the green vendor under two spellings and the red
            // vendor once. Before any vendor is chosen, the status reports a recognized but
            // non-unique driver match.
            Assert.AreEqual(3, getCount(dfp.VendorEnum));
            Assert.IsTrue(contains(dfp.VendorEnum, "GreenVendor"));
            Assert.IsTrue(contains(dfp.VendorEnum, "Green Vendor"));
            Assert.IsTrue(contains(dfp.VendorEnum, "RedVendor"));

            Assert.AreEqual(UnitCreationFlags.FreeDriverPackageFound |
                UnitCreationFlags.Recognized, dfp.Status,
                "Driver found and not unique.");

            // Choosing the vendor fixes the driver and its version, and choosing a model then
            // fixes the firmware.
            dfp.Vendor = "GreenVendor";
            Assert.AreEqual("GreenDriver", dfp.CurrentDriverName);
            Assert.AreEqual("3.0.0", dfp.DriverVersion);

            dfp.Model = "Watermelon";
            Assert.AreEqual("G.300", dfp.Firmware);
            Assert.AreEqual("G.300", dfp.Firmware);
        }

        protected override void onConnected(IRoot root)
        {
            base.onConnected(root);
            string[] repFilePaths = new string[]
                { 
                    Path.Combine(LocalDirectory, "rep/DeviceFactoryParamsTest/Green.3.0.rep"), 
				    Path.Combine(LocalDirectory, "rep/DeviceFactoryParamsTest/Red.1.0.rep"),
				    Path.Combine(LocalDirectory, "rep/DeviceFactoryParamsTest/Red.2.0.rep")
				};             
            initializeRepository(repFilePaths);
        }

        [SetUp]
        public virtual void SetUp()
        {
            // On failure both the setup error and any TearDown error are registered. The original
            // exception is then rethrown, so a TearDown error cannot replace it.
            try
            {
                dumpNow("connect...");
                connect("LOCALHOST");
                dumpNow("connect...done.");
            }
            catch (System.Exception e)
            {
                GuardBl.RegisterException(e, "SetUp()");
                try
                {
                    TearDown();
                }
                catch (System.Exception e2)
                {
                    GuardBl.RegisterException(e2, "TearDown()");
                }
                throw;
            }
        }

        [TearDown]
        public void TearDown()
        {
            if (_root != null)
            {
                dumpNow("disconnect...");
                disconnect();
                dumpNow("disconnect...done.");
                _results = new System.Text.StringBuilder();
            }
        }

        private static bool hasFlag(UnitCreationFlags item, UnitCreationFlags query)
        {
            // True only when every bit of query is also set in item; with
            // Recognized|FreeDriverPackageFound as item and Recognized as query it returns true.
            return ((item & query) == query);
        }
    }
}
