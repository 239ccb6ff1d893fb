/*
 * Declares the remote export assistant interface. StartExport accepts an ExportDescriptor,
 * GetResult returns one, and State reports progress as an EAssistantState. StartExport,
 * BreakExport and GetResult may raise XWrongOperation.
 */
using Ch.Elca.Iiop.Idl;
using garvito.ru.MMSS.ExportService.MMExportAssistant_package;

namespace garvito.ru.MMSS.ExportService {
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/MMExportAssistant:1.0")]
[InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface MMExportAssistant : IIdlEntity {

  [FromIdlName("StartExport")]
  [ThrowsIdlException(typeof(XWrongOperation))]
  void StartExport(ExportDescriptor origins);

  [FromIdlName("BreakExport")]
  [ThrowsIdlException(typeof(XWrongOperation))]
  void BreakExport();

  [FromIdlName("State")]
  EAssistantState State();

  [FromIdlName("GetResult")]
  [ThrowsIdlException(typeof(XWrongOperation))]
  ExportDescriptor GetResult();

  [FromIdlName("Free")]
  void Free();

  [StringValue()]
  [WideChar(false)]
  [FromIdlName("LastError")]
  string LastError {
    // This is a readonly IDL attribute, so its getter travels as the CORBA operation
    // _get_LastError.
    [FromIdlName("_get_LastError")]
    [return : WideChar(false)]
    [return : StringValue()]
    get;
  }
  
  [StringValue()]
  [WideChar(false)]
  [FromIdlName("LastFrameTimestamp")]
  string LastFrameTimestamp {
    // Like LastError, this is a readonly narrow-string attribute, fetched through the
    // _get_LastFrameTimestamp operation.
    [FromIdlName("_get_LastFrameTimestamp")]
    [return : WideChar(false)]
    [return : StringValue()]
    get;
  }
}
}
