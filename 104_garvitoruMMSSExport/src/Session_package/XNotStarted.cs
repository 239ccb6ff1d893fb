/*
 * Declares a user exception with no data members that the Stop operation of Session lists,
 * identified on the wire only by its repository ID. The protected constructor serves .NET
 * serialization.
 */
using System;
using System.Runtime.Serialization;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.MMSS.Export.Session_package{
  [Serializable]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/Session/XNotStarted:1.0")]

  public class XNotStarted : AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
    }

    protected XNotStarted(SerializationInfo info, StreamingContext context) : base(info, context) { }

    public XNotStarted(){
    }
  }
}
