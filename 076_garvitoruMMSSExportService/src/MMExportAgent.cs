/*
 * Declares the remote interface through which a client obtains an MMExportAssistant object
 * reference.
 */
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.MMSS.ExportService {
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/MMExportAgent:1.0")]
[InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface MMExportAgent : IIdlEntity {

  [FromIdlName("ProvideExportAssistant")]
  MMExportAssistant ProvideExportAssistant();
  
}
}
