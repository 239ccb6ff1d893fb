/*
 * Declares the states returned by MMExportAssistant.State, marshalled as an IDL enum with ordinals
 * 0 to 3.
 */
using System;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.MMSS.ExportService.MMExportAssistant_package {

[Serializable]
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/MMExportAssistant/EAssistantState:1.0")]
[IdlEnum()]
public enum EAssistantState : int  {
   AS_FRESH = 0,
   AS_RUNNING = 1,
   AS_YIELDED = 2,
   AS_DISPOSED = 3,
}
}
