/*
 * Defines the IDL user exception raised by StartExport, BreakExport and GetResult, carrying one
 * narrow-string ErrorMessage.
 */
using System;
using System.Runtime.Serialization;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.MMSS.ExportService.MMExportAssistant_package {

[Serializable]
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/MMExportAssistant/XWrongOperation:1.0")]
[ExplicitSerializationOrdered()]
public class XWrongOperation : AbstractUserException, IIdlEntity {
  
  [ExplicitSerializationOrderNr(0)]
  [WideChar(false)]
  [StringValue()]
  public System.String ErrorMessage;
  
  /// <summary>
  /// Stores ErrorMessage under the same key that the protected constructor reads back, so .NET
  /// serialization round-trips it. The two key strings must stay identical.
  /// </summary>
  public override void GetObjectData(SerializationInfo info, StreamingContext context) {
    base.GetObjectData(info, context);
    info.AddValue("ErrorMessage", ErrorMessage, typeof(System.String));
  }

  protected XWrongOperation(SerializationInfo info, StreamingContext context):base(info, context) {
    ErrorMessage = (System.String) info.GetValue("ErrorMessage", typeof(System.String));
  }
  
  /// <summary>
  /// The parameterless constructor leaves ErrorMessage null.
  /// </summary>
  public XWrongOperation() {
  }
}
}
