/*
 * Holds the IDL constant 1 as ConstVal, an int like SinkEndpoint's priority arguments. The private
 * constructor blocks instances.
 */
namespace garvito.ru.MMSS.SinkEndpoint_package { 


  using Ch.Elca.Iiop.Idl;
  using omg.org.CosNaming;
  using omg.org.PortableServer;

[RepositoryIDAttribute("IDL:garvito.ru/MMSS/SinkEndpoint/PRIORITY_AUDIONOTIFICATION:1.0")]
public sealed class PRIORITY_AUDIONOTIFICATION : Ch.Elca.Iiop.Idl.IIdlEntity {
    public const int ConstVal = 1;
    private PRIORITY_AUDIONOTIFICATION() {
    }
}
}
