/*
 * Maps an IDL struct that pairs a feature type name with an integer count, marshaled field by
 * field in a fixed order.
 */
namespace garvito.ru.InfraServer.LicenseService_package {
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
using org.omg.boxedRMI;
using org.omg.boxedIIOP;

[RepositoryIDAttribute(("IDL:garvito.ru/InfraServer/LicenseService/Restriction:1.0"))]
[Serializable, StructLayout(LayoutKind.Auto), IdlStructAttribute(), ExplicitSerializationOrdered()]
public struct Restriction : IIdlEntity {
    
    
    /// <summary>
    /// Marshaled first as a narrow, non-wide string; the order numbers set the wire sequence.
    /// </summary>
    [StringValueAttribute(), WideCharAttribute(false), ExplicitSerializationOrderNr(0)]
    public string FeatureType;
    
    [ExplicitSerializationOrderNr(1)]
    public int Count;

    public Restriction(string FeatureType, int Count) {
        this.FeatureType = FeatureType;
        this.Count = Count;
    }
}
}
