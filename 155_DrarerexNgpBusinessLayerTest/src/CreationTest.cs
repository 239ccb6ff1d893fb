/*
 * Integration tests that create an IP device of the UnknownVendor model on the local host and
 * check the cameras, microphones and detectors built for it. connect calls onConnected, which
 * loads three repository files before a host is chosen, and SetUp then creates the device and
 * stores it in _device. Tests map video channels to cameras by name and act through command
 * objects on _host. TearDown deletes the device and disconnects.
 */
using System;
using System.Linq;
using System.Text;
using NUnit.Framework;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using System.IO;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace Drarerex.Ngp.BusinessLayer.Test
{
    [TestFixture]
    public class CreationTest : NgpTestBase
    {
        /// <summary>
        /// Created in SetUp and deleted in TearDown, so every test starts with a fresh device.
        /// </summary>
        private IIpDevice _device;

        private const string VENDOR = "UnknownVendor";
        private const string MODEL = "CreationDetectorTest";

        [SetUp]
        public virtual void SetUp()
        {
            // Calling TearDown releases a connection opened before the failure, and throw;
            // rethrows the original exception with its stack trace.
            try
            {
                dumpNow("connect...");
                connect("LOCALHOST");
                var cmd = new Commands.CreateIpDeviceCommand(_host, VENDOR, MODEL, null, 0);
                cmd.Invoke();
                _device = cmd.NewDevice;
                dumpNow("connect...done.");
            }
            catch (System.Exception )
            {
                TearDown();
                throw;
            }
        }

        protected override void onConnected(IRoot root)
        {
            // Runs inside connect after the root exists and before a host is picked; that order
            // matters because initializeRepository throws when there is no root.
            base.onConnected(root);
            string[] repFilePaths = new string[]
				{ 
                    Path.Combine(LocalDirectory, "rep/Ipint.UnknownVendor.rep"), 
                    Path.Combine(LocalDirectory, "rep/CoreDetector.rep"),
				    Path.Combine(LocalDirectory, "rep/SituationDetector.rep")
                }; 
            initializeRepository(repFilePaths);
        }

        [Test]
        public void IpDeviceCreationTest()
        {
            Assert.IsNotNull(_device, "Device {0}\\{1} created and not null.", VENDOR, MODEL);
            Assert.AreEqual(2, _device.Equipment.VideoChannels.Count, "{0}\\{1} video channels count.", VENDOR, MODEL);
            Assert.AreEqual(3, _device.Equipment.Microphones.Count, "{0}\\{1} microphones count.", VENDOR, MODEL);
            // Each video channel must yield a host camera of the same name, and every test here
            // maps channels to cameras this way.
            foreach (IGrabberChannel channel in _device.Equipment.VideoChannels)
            {
                ICamera cam = _host.Cameras.Lookup(channel.Name);
                Assert.IsNotNull(cam, "Camera {0} created.", channel.Name);
            }
        }

        private int getDetectorCount(ICamera camera, DetectorMediaType type)
        {
            // Counts the non-embedded detectors of one media type; a camera with two video
            // detectors plus one embedded video detector gives 2.
            return camera.Detectors.Where(d => (d.MediaType == type) && !d.IsEmbedded).Count();
        }

        [Test]
        public void DetectorJumpAfterMicrophoneRebinding()
        {
            ICamera camFrom = null;
            ICamera camTo = null;
            IMicrophone mic = null;
            // The source is the first camera with microphones, together with its first microphone,
            // and the target is the first camera with none, in either order. The else-if keeps a
            // camera with microphones from ever becoming the target.
            foreach (IGrabberChannel gc in _device.Equipment.VideoChannels)
            {
                ICamera c = _host.Cameras.Lookup(gc.Name);
                if (camFrom == null && c.Equipment.Microphones.Count > 0)
                {
                    camFrom = c;
                    mic = getFirst(c.Equipment.Microphones);
                }
                else if (camTo == null && c.Equipment.Microphones.Count == 0)
                {
                    camTo = c;
                }
                if (camFrom != null && camTo != null) break;
            }
            // Without such a pair the test ends without any assertion.
            if (camFrom != null && camTo != null)
            {
                int cntVideoBefore = getDetectorCount(camFrom, DetectorMediaType.Video);
                Commands.RebindCameraEquipment<IMicrophone> cmdRebind = new Commands.RebindCameraEquipment<IMicrophone>(_host, camFrom, camTo, mic, 0);
                cmdRebind.Invoke();
                // The move is expected to carry one non-embedded video detector along with it, so
                // the source loses one and the target holds exactly one.
                Assert.AreEqual(cntVideoBefore - 1, getDetectorCount(camFrom, DetectorMediaType.Video));
                Assert.AreEqual(1, getDetectorCount(camTo, DetectorMediaType.Video));
            }
        }

        [Test]
        public void DetectorCreationTest()
        {
            bool isDeleted = false;
            Assert.IsNotNull(_device, "Device {0}\\{1} created and not null.", VENDOR, MODEL);
            foreach (IGrabberChannel channel in _device.Equipment.VideoChannels)
            {
                ICamera cam = _host.Cameras.Lookup(channel.Name);
                // Each repository detector type is tried on each camera, once unnamed and once
                // with a display name and id. Each detector is deleted at once, so the next type
                // starts from the same set.
                foreach (DeviceInfo.DetectorType dtype in _repository.DetectorTypes)
                {
                    if (cam.Detectors.CreateFactoryMethod() != null)
                    {
                        var cmdCreate = new Commands.CreateDetectorCommand(_host, cam.Detectors, dtype.Id);
                        cmdCreate.Invoke();
                        Assert.IsNotNull(cmdCreate.Detector, "Detector {0} created.", dtype.Id);
                        string detName = cmdCreate.Detector.Name;
                        isDeleted = new Commands.DeleteDetectorCommand(_host, cam.Detectors, detName).Invoke();
                        Assert.IsTrue(isDeleted, "Detector {0} deleted.", detName);

                        var createNamedDetCmd = new Commands.CreateDetectorCommand(_host, cam.Detectors, dtype.Id, true);
                        string dispName = Guid.NewGuid().ToString();
                        // Current millisecond of the clock, 0 to 999; at 10:15:30.457 it is 457.
                        uint ordinal = Convert.ToUInt32(DateTime.Now.Millisecond);
                        createNamedDetCmd.SetDisplayName(dispName).SetDisplayId(ordinal).Invoke();
                        Assert.IsNotNull(createNamedDetCmd.Detector, "Named detector {0} created.", dtype.Id);
                        Assert.AreEqual(createNamedDetCmd.Detector.DisplayName, dispName, "Detector {0} get right name.", dtype.Id);
                        Assert.AreEqual(createNamedDetCmd.Detector.DisplayId, ordinal, "Detector {0} get right id.", dtype.Id);
                        string detNamedName = createNamedDetCmd.Detector.Name;
                        isDeleted = new Commands.DeleteDetectorCommand(_host, cam.Detectors, detNamedName).Invoke();
                        Assert.IsTrue(isDeleted, "Named detector {0} deleted.", detNamedName);
                    }
                }
            }
        }

        [TearDown]
        public void TearDown()
        {
            // Runs only while connected. The device is deleted before disconnect, because
            // disconnect disposes the root and clears _host, which the delete command uses; the
            // log buffer is then reset.
            if (_root != null)
            {
                dumpNow("disconnect...");
                var cmdDelete = new Commands.DeleteIpDeviceCommand(_host, _device.Name, 0);
                cmdDelete.Invoke();
                disconnect();
                dumpNow("disconnect...done.");
                _results = new StringBuilder();
            }
        }
    }
}
