/*
 * Maps an IDL return-code enum to .NET for CORBA calls over IIOP.NET.
 */
namespace garvito.ru.InfraServer.LicenseService_package {
using System;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
using org.omg.boxedRMI;
using org.omg.boxedIIOP;

/// <summary>
/// The repository ID ties this type to its IDL declaration.
/// </summary>
[RepositoryIDAttribute(("IDL:garvito.ru/InfraServer/LicenseService/EDT_Retcode:1.0"))]
[Serializable(), IdlEnumAttribute()]
public enum EDT_Retcode : int {
    DT_OK = 0,
    DT_Again = 1,
}
}
