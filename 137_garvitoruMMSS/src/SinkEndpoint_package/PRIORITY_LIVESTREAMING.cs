/*
 * Holds the IDL constant 2 as ConstVal, an int like SinkEndpoint's priority arguments. The private
 * constructor blocks instances.
 */
namespace garvito.ru.MMSS.SinkEndpoint_package { 


  using Ch.Elca.Iiop.Idl;
  using omg.org.CosNaming;
  using omg.org.PortableServer;

[RepositoryIDAttribute("IDL:garvito.ru/MMSS/SinkEndpoint/PRIORITY_LIVESTREAMING:1.0")]
public sealed class PRIORITY_LIVESTREAMING : Ch.Elca.Iiop.Idl.IIdlEntity {
    public const int ConstVal = 2;
    private PRIORITY_LIVESTREAMING() {
    }
}
}
