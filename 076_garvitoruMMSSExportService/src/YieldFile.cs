/*
 * Defines the IDL struct for one entry of ExportDescriptor.YieldFiles. It holds a local path, a
 * cloud id, a min/max timestamp pair and a MIME type, marshalled in order 0 to 4.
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
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/YieldFile:1.0")]
[IdlStruct()]
[ExplicitSerializationOrdered()]
public struct YieldFile : IIdlEntity {

  public YieldFile(System.String LocalPath,System.String CloudId,System.String MinTimestamp,System.String MaxTimestamp,System.String MimeType) {
    this.LocalPath = LocalPath;
    this.CloudId = CloudId;
    this.MinTimestamp = MinTimestamp;
    this.MaxTimestamp = MaxTimestamp;
    this.MimeType = MimeType;
  }

  /// <summary>
  /// LocalPath is the only field marked WideChar(true), so it goes out as an IDL wstring, while the
  /// other four are narrow strings.
  /// </summary>
  [ExplicitSerializationOrderNr(0)]
  [WideChar(true)]
  [StringValue()]
  public System.String LocalPath;
  [ExplicitSerializationOrderNr(1)]
  [WideChar(false)]
  [StringValue()]
  public System.String CloudId;
  /// <summary>
  /// Both timestamps are plain strings, so this struct imposes no format or ordering check between
  /// MinTimestamp and MaxTimestamp.
  /// </summary>
  [ExplicitSerializationOrderNr(2)]
  [WideChar(false)]
  [StringValue()]
  public System.String MinTimestamp;
  [ExplicitSerializationOrderNr(3)]
  [WideChar(false)]
  [StringValue()]
  public System.String MaxTimestamp;
  [ExplicitSerializationOrderNr(4)]
  [WideChar(false)]
  [StringValue()]
  public System.String MimeType;
  
}

}
