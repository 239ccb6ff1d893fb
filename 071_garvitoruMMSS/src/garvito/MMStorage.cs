/*
 * Declares the .NET side of two CORBA IDL interfaces for IIOP.NET remoting: StorageSource, a
 * recording source with frame-rate settings, reader endpoints and history queries, and Volume, a
 * storage volume that can be mounted, formatted, resized and dumped, with its state enum. The
 * attributes tie each member to its IDL name and wire type, so they must stay in step with the IDL
 * the server uses.
 */
using System;
using System.Runtime.InteropServices;
using InterfaceTypeAttribute = Ch.Elca.Iiop.Idl.InterfaceTypeAttribute;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Services;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop.CorbaObjects;
using Ch.Elca.Iiop.Marshalling;
using omg.org;

namespace garvito {
namespace ru {
namespace MMSS {
/// <summary>
/// RepositoryID is the IDL type id sent on the wire. The interface also inherits the operations of
/// StateControl from the Notification module.
/// </summary>
[RepositoryID("IDL:garvito.ru/MMSS/StorageSource:1.0")]
[InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface StorageSource : garvito.ru.Notification.StateControl, IIdlEntity {
  /// <summary>
  /// WideChar(false) marshals this as an IDL string, not a wstring. StringValue marks it as a plain
  /// string rather than a boxed value type.
  /// </summary>
  [WideChar(false), StringValue]
  [FromIdlName("Name")]
  String Name {
    // IDL attribute reads travel as an operation named _get_ plus the attribute name. With no
    // setter, the attribute is read-only.
    [FromIdlName("_get_Name")]
    [return: WideChar(false), StringValue]
    get;
  }

  /// <summary>
  /// IdlArray(0L, 16) maps ID to a fixed-length IDL array of 16 octets rather than a sequence.
  /// </summary>
  [IdlArray(0L, 16)]
  [FromIdlName("ID")]
  byte[] ID {
    [FromIdlName("_get_ID")]
    [return: IdlArray(0L, 16)]
    get;
  }

  [WideChar(false), StringValue]
  [FromIdlName("AccessPoint")]
  String AccessPoint {
    [FromIdlName("_get_AccessPoint")]
    [return: WideChar(false), StringValue]
    get;
  }

  /// <summary>
  /// Prerecording is the only read-write attribute in this file. Its setter travels as
  /// _set_Prerecording.
  /// </summary>
  [FromIdlName("Prerecording")]
  int Prerecording {
    [FromIdlName("_get_Prerecording")]
    get;
    [FromIdlName("_set_Prerecording")]
    set;
  }

  /// <summary>
  /// Fps has no setter. The operations here that take an fps value are SetFps, which is keyed by a
  /// client string, and UpdateSettings.
  /// </summary>
  [FromIdlName("Fps")]
  float Fps {
    [FromIdlName("_get_Fps")]
    get;
  }

  [FromIdlName("SetFps")]
  void SetFps([WideChar(false), StringValue] String client, float fps);

  [FromIdlName("DropFps")]
  void DropFps([WideChar(false), StringValue] String client);

  [FromIdlName("UpdateSettings")]
  void UpdateSettings(int ms, float fps);

  [FromIdlName("GetSourceReaderEndpoint")]
  StorageEndpoint GetSourceReaderEndpoint([WideChar(false), StringValue] String ptBeginTime, EStartPosition startPos, bool bIsRealtime, int mode, EEndpointReaderPriority priority);

  /// <summary>
  /// Takes an unbounded sequence of intervals in place of the begin-time string used by
  /// GetSourceReaderEndpoint.
  /// </summary>
  [FromIdlName("GetSourceReaderEndpoint2")]
  StorageEndpoint GetSourceReaderEndpoint2(EStartPosition startPos, bool bIsRealtime, int mode, EEndpointReaderPriority priority, [IdlSequence(0L)] StorageSource_package.Interval[] intervals);

  [FromIdlName("GetBlockReaderEndpoint")]
  Endpoint GetBlockReaderEndpoint([WideChar(false), StringValue] String ptBeginTime);

  /// <summary>
  /// The history comes back through an out sequence, not a return value.
  /// </summary>
  [FromIdlName("GetHistory")]
  void GetHistory([WideChar(false), StringValue] String beginTime, [WideChar(false), StringValue] String endTime, int maxCount, int minGap, [IdlSequence(0L)] out StorageSource_package.Interval[] intervals);

  /// <summary>
  /// Unlike GetHistory, times are longs. ThrowsIdlException declares the RuntimeError user
  /// exception from Volume_package, so callers can receive it as an exception.
  /// </summary>
  [FromIdlName("GetHistory2")]
  [ThrowsIdlException(typeof(garvito.ru.MMSS.Volume_package.RuntimeError))]
  HistoryResult GetHistory2(HistoryScanMode mode, long timeFrom, long timeTo, int maxCount, long minGapMs, [IdlSequence(0L)] out StorageSource_package.Interval[] intervals);

  [FromIdlName("GetSize")]
  void GetSize([WideChar(false), StringValue] String beginTime, [WideChar(false), StringValue] String endTime, out long size, out long duration);

  [FromIdlName("GetRelevantHistoryRange")]
  bool GetRelevantHistoryRange(Days relevanceThreshold, out StorageSource_package.Interval range);

  [FromIdlName("GetLocationInfo")]
  StorageLocation GetLocationInfo();

  [FromIdlName("ClearInterval")]
  void ClearInterval([WideChar(false), StringValue] String beginTime, [WideChar(false), StringValue] String endTime);

  [FromIdlName("GetRewriteBoundary")]
  long GetRewriteBoundary();

  [FromIdlName("GetCalendar")]
  [ThrowsIdlException(typeof(garvito.ru.MMSS.Volume_package.RuntimeError))]
  void GetCalendar(long timeFrom, long timeTo, [IdlSequence(0L)] out long[] dates);

}

namespace Volume_package {

/// <summary>
/// IDL enums marshal as their ordinal position. The values must keep this order and stay
/// consecutive from 0 to match the IDL.
/// </summary>
[RepositoryID("IDL:garvito.ru/MMSS/Volume/EVolumeState:1.0")]
[IdlEnum]
[Serializable]
public enum EVolumeState {
  EVolOpening = 0,
  EVolFormatting = 1,
  EVolUnmounted = 2,
  EVolMounted = 3,
  EVolError = 4,
  EVolFileError = 5,
  EVolInMaintenance = 6
}

}

[RepositoryID("IDL:garvito.ru/MMSS/Volume:1.0")]
[InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface Volume : IIdlEntity {
  /// <summary>
  /// WideChar(true) makes Volume's strings IDL wstrings, unlike StorageSource's narrow strings.
  /// </summary>
  [WideChar(true), StringValue]
  [FromIdlName("FileName")]
  String FileName {
    [FromIdlName("_get_FileName")]
    [return: WideChar(true), StringValue]
    get;
  }

  [FromIdlName("Handle")]
  int Handle {
    [FromIdlName("_get_Handle")]
    get;
  }

  [FromIdlName("Reopen")]
  void Reopen();

  [FromIdlName("Mount")]
  void Mount();

  [FromIdlName("Unmount")]
  void Unmount();

  [FromIdlName("Format")]
  void Format(short nBlockSize, bool bWipe);

  /// <summary>
  /// Resize declares five user exceptions. A caller must be ready for any of them.
  /// </summary>
  [FromIdlName("Resize")]
  [ThrowsIdlException(typeof(garvito.ru.MMSS.Volume_package.NoSpace))]
  [ThrowsIdlException(typeof(garvito.ru.MMSS.Volume_package.NotSupported))]
  [ThrowsIdlException(typeof(garvito.ru.MMSS.Volume_package.RuntimeError))]
  [ThrowsIdlException(typeof(garvito.ru.MMSS.Volume_package.OperationInProgress))]
  [ThrowsIdlException(typeof(garvito.ru.MMSS.Volume_package.TryLater))]
  void Resize(long newSize);

  /// <summary>
  /// Returns the state and fills the statistics through the out parameter in the same call.
  /// </summary>
  [FromIdlName("GetState")]
  Volume_package.EVolumeState GetState(out Volume_package.VolumeStatistics stats);

  /// <summary>
  /// The dump operations take the target file name as a wide string.
  /// </summary>
  [FromIdlName("Dump")]
  void Dump([WideChar(true), StringValue] String sDumpFile);

  [FromIdlName("DumpMeta")]
  void DumpMeta([WideChar(true), StringValue] String sDumpFile);

  [FromIdlName("DumpFullness")]
  void DumpFullness([WideChar(true), StringValue] String sDumpFile);

}

}}}
