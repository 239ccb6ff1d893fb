//  DeviceInformation_cs
using System;using System.Diagnostics;using System.Runtime.CompilerServices;using Ch.Elca.Iiop.Idl;using Ch.Elca.Iiop;using System.Runtime.InteropServices;using InterfaceTypeAttribute = Ch.Elca.Iiop.Idl.InterfaceTypeAttribute;namespace garvito.ru.Equipment{[Serializable][StructLayout(LayoutKind.Auto)][RepositoryID("IDL:garvito.ru/Equipment/NTPServerInfo:1.0")][ExplicitSerializationOrdered][IdlStruct]public struct NTPServerInfo :IIdlEntity{[WideChar(false)][StringValue][ExplicitSerializationOrderNr(0)]public string NTPAddress;[ExplicitSerializationOrderNr(1)]public ENetworkParamsType networkParamsType;public NTPServerInfo(string NTPAddress, ENetworkParamsType networkParamsType){this.NTPAddress = NTPAddress;this.networkParamsType = networkParamsType;}}[RepositoryID("IDL:garvito.ru/Equipment/DeviceControl:1.0")][InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface DeviceControl:IIdlEntity
{
/// <summary>
/// The argument is sent as an IDL struct whose fields go on the wire in their explicit order
/// numbers, the narrow-string address first and then the network-params type.
/// </summary>
[FromIdlName("SetNTPServer")]ESetNTPServerResult SetNTPServer(NTPServerInfo ntpServerInfo);}[RepositoryID("IDL:garvito.ru/Equipment/DeviceInformation:1.0")][InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface DeviceInformation:IIdlEntity
{
/// <summary>
/// Both strings are narrow IDL strings: accessPoint is sent in, and parameters comes back as an out
/// value next to the result code.
/// </summary>
[FromIdlName("AcquireDynamicParameters")]EAcquiringDynamicParametersResult AcquireDynamicParameters([WideChar(false)][StringValue] string accessPoint, [StringValue][WideChar(false)] out string parameters);
/// <summary>
/// Returns a status code and hands the firmware text back through the out parameter.
/// </summary>
[FromIdlName("AcquireActualFirmware")]EAcquiringFirmwareResult AcquireActualFirmware([StringValue][WideChar(false)] out string deviceFirmware);}[Serializable][RepositoryID("IDL:garvito.ru/Equipment/EAcquiringDynamicParametersResult:1.0")][IdlEnum]public enum EAcquiringDynamicParametersResult {adpFailed=0, 
adpProviderDoesNotExist=1, 
adpNotSupported=2, 
adpSucceeded=3}
// These enum values are the ordinals used on the wire, so reordering or renumbering members breaks
// agreement with the remote side.
;[Serializable][RepositoryID("IDL:garvito.ru/Equipment/EAcquiringFirmwareResult:1.0")][IdlEnum]public enum EAcquiringFirmwareResult {afFailed=0, 
afBusy=1, 
afSucceeded=2}
;[Serializable][RepositoryID("IDL:garvito.ru/Equipment/ENetworkParamsType:1.0")][IdlEnum]public enum ENetworkParamsType {ESetNetworkParamsTypeManual=0, 
ESetNetworkParamsTypeDHCP=1}
// Uses the same four outcomes and numbering as EAcquiringDynamicParametersResult, without the
// prefix.
;[Serializable][RepositoryID("IDL:garvito.ru/Equipment/ESetNTPServerResult:1.0")][IdlEnum]public enum ESetNTPServerResult {Failed=0, 
ProviderDoesNotExist=1, 
NotSupported=2, 
Succeeded=3}
;}
