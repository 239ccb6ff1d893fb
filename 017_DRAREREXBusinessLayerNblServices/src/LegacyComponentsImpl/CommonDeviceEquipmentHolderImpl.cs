/*
 * Exposes a CommonDevice's equipment to the BaseEquipmentHolder base by wrapping the device's
 * microphones, speakers, PTZs, rays, relays and hardware-backed archive bindings in domain
 * implementation objects. Every wrapper gets the root container. All but the embedded storage also
 * get the device's AccessPoint, and microphones also get the archive bindings. Each getter returns
 * a deferred Select, so new wrappers are built on every enumeration.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.NblServices.Equipment;
using System.Collections.Generic;
using System.Linq;
namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    internal class CommonDeviceEquipmentHolderImpl : BaseEquipmentHolder
    {
        readonly CommonDevice _device;
        readonly IRootContainer _root;

        public CommonDeviceEquipmentHolderImpl(CommonDevice device, IRootContainer root)
        {
            _device = device;
            _root = root;
        }

        /// <summary>
        /// This device type contributes no grabber channels, so the video source list is always
        /// empty.
        /// </summary>
        protected override IEnumerable<IGrabberChannel> GetVideoSources() => Enumerable.Empty<IGrabberChannel>();

        protected override IEnumerable<IMicrophone> GetMicrophones()
        {
            return _device.Microphones.Select(mic => new MicrophoneImpl(mic, _device.ArchiveBindings, _root, _device.AccessPoint));
        }

        protected override IEnumerable<ISpeaker> GetSpeakers()
        {
            return _device.Speakers.Select(sp => new SpeakerImpl(sp, _root, _device.AccessPoint));
        }

        protected override IEnumerable<ITelemetry> GetPTZs()
        {
            return _device.Ptzs.Select(sp => new TelemetryImpl(sp, _root, _device.AccessPoint));
        }

        protected override IEnumerable<IEmbeddedStorage> GetEmbeddedStorages()
        {
            // Only bindings whose archive has the Hardware storage type count as embedded storage;
            // other bindings are left out.
            return _device.ArchiveBindings.Where(ab => ab.Archive.StorageType == Norvivio.Bl.Domain.EStorageType.Hardware)
                .Select(ab => new Domain.Archive.EmbeddedStorageImpl(ab, _root));
        }

        protected override IEnumerable<IRay> GetRays()
        {
            return _device.Ray.Select(r => new RayImpl(r, _root, _device.AccessPoint));
        }

        protected override IEnumerable<IRelay> GetRelays()
        {
            return _device.Relay.Select(r => new RelayImpl(r, _root, _device.AccessPoint));
        }
    }
}
