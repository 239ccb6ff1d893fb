/*
 * Declares the .NET side of a CORBA interface that IIOP.NET calls over IIOP. Callers can ask
 * whether the sink is busy at a priority, or connect by object reference or by a string reference
 * to get an int back. They then pass an int handle to KeepAlive and Disconnect.
 */
namespace garvito.ru.MMSS { 


  using Ch.Elca.Iiop.Idl;

[RepositoryIDAttribute("IDL:garvito.ru/MMSS/SinkEndpoint:1.0")]
[InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
public interface SinkEndpoint : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// This is a read-only IDL attribute, so the remote side answers the _get_KeepAliveMilliseconds
    /// accessor.
    /// </summary>
    [FromIdlNameAttribute("KeepAliveMilliseconds")] int KeepAliveMilliseconds {
        [FromIdlNameAttribute("_get_KeepAliveMilliseconds")] get;
    }
    [FromIdlNameAttribute("isBusy")]
    bool isBusy(
       int priority);
    /// <summary>
    /// Failures arrive as the listed IDL user exceptions. The int returned has the same type as the
    /// handle taken by KeepAlive and Disconnect.
    /// </summary>
    [FromIdlNameAttribute("ConnectByObjectRef")]
    [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.SinkEndpoint_package.XConnectFailed))]
    [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.SinkEndpoint_package.XSinkIsBusy))]
    int ConnectByObjectRef(
       Endpoint objref, 
       int priority);
    /// <summary>
    /// StringValue together with WideChar(false) marshals nsref as a narrow IDL string, not a
    /// wstring.
    /// </summary>
    [FromIdlNameAttribute("ConnectByNameRef")]
    [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.SinkEndpoint_package.XConnectFailed))]
    [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.SinkEndpoint_package.XSinkIsBusy))]
    int ConnectByNameRef([StringValueAttribute()] [WideCharAttribute(false)] 
       string nsref, 
       int priority);
    [FromIdlNameAttribute("KeepAlive")]
    [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.SinkEndpoint_package.XBadConnecton))]
    void KeepAlive(
       int connectionHandle);
    [FromIdlNameAttribute("Disconnect")]
    [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.SinkEndpoint_package.XBadConnecton))]
    void Disconnect(
       int connectionHandle);
}
}
