/*
 * Defines the IDL struct that MMExportAssistant takes in StartExport and returns from GetResult.
 * It carries a client, flag bits, context and setting sequences, yielded files and a result code.
 * The fields are marshalled in the fixed order 0 to 5 given by ExplicitSerializationOrderNr.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters;
using Ch.Elca.Iiop.Idl;
using garvito.ru.ORM;
using garvito.ru.MMSS.Export;

namespace garvito.ru.MMSS.ExportService {
[Serializable]
[StructLayout(LayoutKind.Auto)]
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/ExportDescriptor:1.0")]
[IdlStruct()]
[ExplicitSerializationOrdered()]
public struct ExportDescriptor : IIdlEntity {

  public ExportDescriptor(garvito.ru.ORM.RemoteInitiator Client,System.Int32 ExportFlags,garvito.ru.MMSS.Export.MMContext[] Contexts,garvito.ru.MMSS.Export.Setting[] SessionSetting,YieldFile[] YieldFiles,System.Int32 ResultState) {
    this.Client = Client;
    this.ExportFlags = ExportFlags;
    this.Contexts = Contexts;
    this.SessionSetting = SessionSetting;
    this.YieldFiles = YieldFiles;
    this.ResultState = ResultState;
  }

  [ExplicitSerializationOrderNr(0)]
  public garvito.ru.ORM.RemoteInitiator Client;
  /// <summary>
  /// The non-zero EF_ constants are distinct powers of two (1, 2, 4), so they can be OR-ed into
  /// this Int32: EF_LOCAL_EXPORT | EF_CLOUD_EXPORT gives 3.
  /// </summary>
  [ExplicitSerializationOrderNr(1)]
  public System.Int32 ExportFlags;
  [ExplicitSerializationOrderNr(2)]
  [IdlSequence(0)]
  public garvito.ru.MMSS.Export.MMContext[] Contexts;
  [ExplicitSerializationOrderNr(3)]
  [IdlSequence(0)]
  public garvito.ru.MMSS.Export.Setting[] SessionSetting;
  [ExplicitSerializationOrderNr(4)]
  [IdlSequence(0)]
  public YieldFile[] YieldFiles;
  /// <summary>
  /// The ER_ constants follow the same bit pattern: ER_FULL_SUCCESS is 0 with no bit set, and
  /// ER_LOCAL_FAILURE | ER_LIMIT_FAILURE gives 1 | 4 = 5.
  /// </summary>
  [ExplicitSerializationOrderNr(5)]
  public System.Int32 ResultState;
  
}
}
