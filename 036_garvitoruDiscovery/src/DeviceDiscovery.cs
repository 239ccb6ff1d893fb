/*
 * Declares the CORBA interface that IIOP clients use for device discovery, where every operation
 * is keyed by a device-type string. Discover takes only that type and returns nothing,
 * GetDiscoveryProgress returns a Progress union for the type, and Probe also takes a criteria
 * string and returns trading-service offers.
 */
using System;

namespace garvito.ru.Discovery {
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Discovery/DeviceDiscovery:1.0")]
[Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
public interface DeviceDiscovery : Ch.Elca.Iiop.Idl.IIdlEntity
{
/// <summary>
/// Every operation may raise XUnknownDeviceType for the deviceType it receives; Discover and Probe
/// can also raise XRequestInterrupted.
/// </summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Discover")]
[Ch.Elca.Iiop.Idl.ThrowsIdlException(typeof(garvito.ru.Discovery.XUnknownDeviceType))]
[Ch.Elca.Iiop.Idl.ThrowsIdlException(typeof(garvito.ru.Discovery.XRequestInterrupted))]
void Discover([Ch.Elca.Iiop.Idl.StringValueAttribute]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
string deviceType);

[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetDiscoveryProgress")]
[Ch.Elca.Iiop.Idl.ThrowsIdlException(typeof(garvito.ru.Discovery.XUnknownDeviceType))]
garvito.ru.Discovery.Progress GetDiscoveryProgress([Ch.Elca.Iiop.Idl.StringValueAttribute]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
string deviceType);

[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Probe")]
[Ch.Elca.Iiop.Idl.ThrowsIdlException(typeof(garvito.ru.Discovery.XUnknownDeviceType))]
[Ch.Elca.Iiop.Idl.ThrowsIdlException(typeof(garvito.ru.Discovery.XRequestInterrupted))]
[Ch.Elca.Iiop.Idl.ThrowsIdlException(typeof(garvito.ru.Discovery.XInvalidCriteria))]
[return : Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
omg.org.CosTrading.Offer[] Probe([Ch.Elca.Iiop.Idl.StringValueAttribute]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
string deviceType, [Ch.Elca.Iiop.Idl.StringValueAttribute]
[Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
string criteria);
}
}
