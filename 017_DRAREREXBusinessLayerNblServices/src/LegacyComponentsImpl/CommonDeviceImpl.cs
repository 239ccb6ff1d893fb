/*
 * Wraps a CommonDevice domain object as an archive-bindable component. The base class receives the
 * device's access point, its activation flag and an identity built from it. Enabled state and
 * archive bindings are read straight from the wrapped device. An equipment holder built from the
 * same device and root is passed to AddDisposable. GetComponentType classifies a child access
 * point by searching the device's collections in a fixed order.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    /// <summary>
    /// Представляет видео-устройство.
    /// </summary>
    internal class CommonDeviceImpl : BaseArchiveBindableComponent, ICommonDevice
    {
        public event global::System.EventHandler DisplayNameChanged;

        private readonly CommonDeviceEquipmentHolderImpl _equipments;

        public CommonDeviceImpl(CommonDevice device, IRootContainer root)
            : base(device.AccessPoint, root, device.IsActivated, new CommonDeviceIdentity(device))
        {
            Component = device;
            _equipments = new CommonDeviceEquipmentHolderImpl(Component, root);
            AddDisposable(_equipments);
        }

        public override ComponentType Type => ComponentType.CommonDevice;

        public CommonDevice Component { get; }

        public IEquipmentHolder Equipment => _equipments;

        public override bool Enabled
            => Component.Enabled;

        protected override IList<ArchiveBinding> Bindings => Component.ArchiveBindings;

        public ComponentType GetComponentType(string accessPoint)
        {
            // The first match wins, so an access point listed in several collections is resolved
            // as relay, then ray, speaker, PTZ, text source, microphone.
            if (Component.Relay.Any(r => r.AccessPoint == accessPoint))
            {
                return ComponentType.Relay;
            }

            if (Component.Ray.Any(r => r.AccessPoint == accessPoint))
            {
                return ComponentType.Ray;
            }

            if (Component.Speakers.Any(r => r.AccessPoint == accessPoint))
            {
                return ComponentType.Speaker;
            }

            // PTZ entries are reported as Telemetry.
            if (Component.Ptzs.Any(r => r.AccessPoint == accessPoint))
            {
                return ComponentType.Telemetry;
            }

            if (Component.TextSources.Any(r => r.AccessPoint == accessPoint))
            {
                return ComponentType.TextCommandSource;
            }

            if (Component.Microphones.Any(r => r.AccessPoint == accessPoint))
            {
                return ComponentType.Microphone;
            }

            // Reached when no collection has an entry whose AccessPoint equals the argument.
            return ComponentType.NotSpecified;
        }
    }
}
