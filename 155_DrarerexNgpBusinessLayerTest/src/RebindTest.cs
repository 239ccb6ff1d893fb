/*
 * Tests moving IMicrophone, ITelemetry, IRay, IRelay and ISpeaker elements of one IP device from
 * one of its cameras to another. SetUp connects, which loads one repository file through
 * onConnected, and then creates the device; TearDown deletes the device and disconnects. For each
 * type, Run finds a source camera holding an element and a target camera, then rebinds through a
 * command. It checks both cameras' element counts and that the display name is kept. The failure
 * tests pass a null argument to the host's link methods and expect ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Drarerex.Ngp.BusinessLayer.Test
{
    using Configuration;
    using NUnit.Framework;
    using System.IO;
    using garvito.ngp.BusinessLayer;
    using DRAREREX.BusinessLayer.Contracts.Domain;
    using DRAREREX.BusinessLayer.Contracts.Domain.Component;
    using System.Threading;
    using garvito.ngp.Common;

    [TestFixture]
    public class RebindTest : NgpTestBase
    {
        /// <summary>
        /// Sent to the create command in SetUp and checked against the device settings in Run.
        /// </summary>
        private const string VENDOR = "UnknownVendor";
        private const string MODEL = "unknown device 2";

        protected override void onConnected(IRoot root)
        {
            base.onConnected(root);
            string[] repFilePaths = new string[]
                { 
                    Path.Combine(LocalDirectory, "rep/Ipint.UnknownVendor.rep") 
                }; 
            initializeRepository(repFilePaths);
        }

        private static IEnumerable<ICamera> getIpDeviceCameras(IHost host, IIpDevice ipDevice)
        {
            // Keeps the host cameras whose IpDevice is this device, compared by reference. It
            // asserts there are at least two, so that a source and a different target can exist.
            List<ICamera> ip_devCamers = new List<ICamera>();
            foreach (var c in host.Cameras)
            {
                if (c.IpDevice == ipDevice)
                {
                    ip_devCamers.Add(c);
                }
            }
            Assert.Greater(ip_devCamers.Count, 1);
            return ip_devCamers;
        }

        private void getRebindingItems<T>(IEnumerable<ICamera> cameras, ref T component, ref ICamera camFrom, ref ICamera camTo)
            where T : INamedComponent
        {
            // camFrom becomes the first camera whose provider for T yields an element, and
            // component becomes that element; camTo is the next camera after it, whatever it
            // holds. With cameras A (no T), B (microphone m1) and C, this gives camFrom B,
            // component m1 and camTo C. If no camera follows the source, camTo stays null.
            // component is never reset, so callers start it at null or default.
            camFrom = null;
            camTo = null;
            foreach (ICamera cam in cameras)
            {
                if (camFrom == null)
                {
                    var ser = cam.Equipment.GetProvider<T>();
                    if (ser != null)
                    {
                        foreach (T el in ser)
                        {
                            component = el;
                            camFrom = cam;
                            break;
                        }
                    }
                }
                else
                    camTo = cam;

                if (camFrom != null && camTo != null && component != null)
                    break;
            }
        }

        internal void rebindIpDeviceEquipment<T>(IEnumerable<ICamera> cameras)
            where T : class, INamedComponent
        {
            Assert.IsNotNull(_host, "_host not null");
            Assert.IsNotNull(_device, "_device not null");
            ICamera camFrom = null;
            ICamera camTo = null;
            T component = default(T);
            getRebindingItems<T>(cameras, ref component, ref camFrom, ref camTo);

            // A type the cameras do not offer, or one with no camera after the source, is skipped
            // without any assertion.
            if (camFrom != null && camTo != null && component != default(T))
                rebindEquipmentElement<T>(camFrom, camTo, component);
        }

        private void rebindEquipmentElement<T>(ICamera camFrom, ICamera camTo, T component)
            where T : class, INamedComponent
        {
            dumpNow("{0} -> {1} ({2})...", camFrom.Name, camTo.Name, component.Name);
            string displayName = null;
            // The display name is captured before rebinding so it can be compared afterwards.
            if (component is IFriendlyNamedComponent)
            {
                displayName = (component as IFriendlyNamedComponent).DisplayName;
            }

            ITypedServiceProvider<T> serviceFrom = camFrom.Equipment.GetProvider<T>();
            Assert.IsNotNull(serviceFrom, "camFrom.Equipment.GetProvider<T>() not null.", typeof(T).Name);
            ITypedServiceProvider<T> serviceTo = camTo.Equipment.GetProvider<T>();
            Assert.IsNotNull(serviceTo, "camTo.Equipment.GetProvider<T>() not null.", typeof(T).Name);

            // Counts are taken before the command so the checks below can express the move: with 2
            // on the source and 0 on the target, 1 and 1 are expected afterwards.
            int cntFrom = serviceFrom.Count;
            int cntTo = serviceTo.Count;
            AutoResetEvent evt = new AutoResetEvent(false);

            // LARGE_TIMEOUT, 30 seconds, is passed to the command and also bounds the wait below.
            var cmdRebind = new Commands.RebindCameraEquipment<T>(_host, camFrom, camTo, component, LARGE_TIMEOUT);
            cmdRebind.Invoke();
            evt.WaitOne(LARGE_TIMEOUT, false);

            Assert.AreEqual(cntFrom - 1, serviceFrom.Count);
            Assert.AreEqual(cntTo + 1, serviceTo.Count);
            if (component is IFriendlyNamedComponent)
            {
                Assert.AreEqual(displayName,
                    (component as IFriendlyNamedComponent).DisplayName, "DisplayName of \"{0}\" had not to be changed.", component.Name);
            }
            dumpNow("{0} -> {1} ({2})...done.", camFrom.Name, camTo.Name, component.Name);
        }

        private IIpDevice _device;

        [SetUp]
        public virtual void SetUp()
        {
            // Both the setup error and any TearDown error are registered. The original exception
            // is rethrown, so a TearDown failure cannot hide it.
            try
            {
                dumpNow("connect...");
                connect("LOCALHOST");
                dumpNow("connect...done.");

                dumpNow("createIpDevice...");
                var cmdCreate = new Commands.CreateIpDeviceCommand(_host, VENDOR, MODEL, null, 0, null, null, null, 0);
                cmdCreate.Invoke();
                _device = cmdCreate.NewDevice;
                dumpNow("createIpDevice...done.");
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
            // Skipped when not connected. The device is deleted while _host still exists, and the
            // log buffer is reset after disconnect.
            if (_root != null)
            {
                dumpNow("deleteIpDevice...");
                var cmdDelete = new Commands.DeleteIpDeviceCommand(_host, _device.Name, 0);
                cmdDelete.Invoke();
                dumpNow("deleteIpDevice...done.");

                dumpNow("disconnect...");
                disconnect();
                dumpNow("disconnect...done.");
                _results = new System.Text.StringBuilder();
            }
        }


        [Test]
        public void Run()
        {
            dumpNow("rebindIpDeviceEquipment...");
            Assert.IsNotNull(_device, "_device {0}.{1} created", VENDOR, MODEL);
            // Vendor and Model read from the device settings confirm that the device was created
            // with the requested values.
            ISettings settings = _device.GetSettings();
            IEnumerable<ICamera> ipDevCams = getIpDeviceCameras(_host, _device);
            Assert.IsNotNull(settings, "_device {0} has ISettings", _device.Name);
            Assert.AreEqual(VENDOR, Command.GetValue<string>(settings, "Vendor"), "Device vendor right.");
            Assert.AreEqual(MODEL, Command.GetValue<string>(settings, "Model"), "Device model right.");

            // The five types are exercised one after another on the same camera list, and each
            // call moves at most one element.
            rebindIpDeviceEquipment<IMicrophone>(ipDevCams);
            rebindIpDeviceEquipment<ITelemetry>(ipDevCams);
            rebindIpDeviceEquipment<IRay>(ipDevCams);
            rebindIpDeviceEquipment<IRelay>(ipDevCams);
            rebindIpDeviceEquipment<ISpeaker>(ipDevCams);

            dumpNow("rebindIpDeviceEquipment...done.");
        }

        // Check argument exception interceptions

        [Test]
        [ExpectedException(typeof(System.ArgumentNullException))]
        public void RunFailure1DeleteLink()
        {
            // getRebindingItems supplies real cameras and a real microphone, so only the argument
            // passed as null should raise the expected ArgumentNullException.
            IEnumerable<ICamera> ipDevCams = getIpDeviceCameras(_host, _device);
            ICamera camFrom = null;
            ICamera camTo = null;
            IMicrophone component = null;

            getRebindingItems<IMicrophone>(ipDevCams, ref component, ref camFrom, ref camTo);
            camFrom.Host.DeleteLink(null, component);
        }

        [Test]
        [ExpectedException(typeof(System.ArgumentNullException))]
        public void RunFailure2AddLink()
        {
            IEnumerable<ICamera> ipDevCams = getIpDeviceCameras(_host, _device);
            ICamera camFrom = null;
            ICamera camTo = null;
            IMicrophone component = null;

            getRebindingItems<IMicrophone>(ipDevCams, ref component, ref camFrom, ref camTo);
            // The same check for AddLink with a null first argument.
            camTo.Host.AddLink(null, component);
        }

        [Test]
        [ExpectedException(typeof(System.ArgumentNullException))]
        public void RunFailure3DeleteLink()
        {
            IEnumerable<ICamera> ipDevCams = getIpDeviceCameras(_host, _device);
            ICamera camFrom = null;
            ICamera camTo = null;
            IMicrophone component = null;

            getRebindingItems<IMicrophone>(ipDevCams, ref component, ref camFrom, ref camTo);
            // Here the camera is real and the component is null.
            camFrom.Host.DeleteLink(camFrom, null);
        }

        private AutoResetEvent _completeEvent = new AutoResetEvent(false);
    }
}
