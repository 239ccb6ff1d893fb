/*
 * Declares a CORBA remote interface, tied by IIOP.NET attributes to its IDL repository ID, that
 * adds one Show operation to ServiceControl's members.
 */
namespace garvito.ru.Lifecycle
{

    [Ch.Elca.Iiop.Idl.RepositoryID("IDL:garvito.ru/Lifecycle/GUIApplicationControl:1.0"), Ch.Elca.Iiop.Idl.InterfaceType(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
    public interface GUIApplicationControl
      : global::garvito.ru.Lifecycle.ServiceControl
      , global::Ch.Elca.Iiop.Idl.IIdlEntity
    {
        /// <summary>
        /// FromIdlName binds this method to the IDL operation name Show, which remote calls use.
        /// </summary>
        [Ch.Elca.Iiop.Idl.FromIdlName("Show")]
        void Show ( bool bVisibility );
    }

}
