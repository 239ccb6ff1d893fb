/*
 * Defines the remote interface of a camera mount with pan, tilt, zoom, focus, iris, preset and
 * tour control, mapped by IIOP.NET as a concrete CORBA interface whose methods bind to the IDL
 * operations of the same name. A client checks or acquires a session at a priority, keeps it alive
 * and passes its Int32 id to motion, preset and tour commands, then releases it. Capability and
 * range queries take no session id. Commands return an Int32, and three listing calls may raise
 * XDeviceBusyError instead.
 */
namespace garvito.ru.Equipment
{
  using System;


  [Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Equipment/Telemetry:1.0")]
  public interface Telemetry : Ch.Elca.Iiop.Idl.IIdlEntity
  {

    /// <summary>
    /// Takes no session. blockingUser is an IDL out parameter, so it comes back on every call and
    /// should be read together with the bool.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("IsSessionAvailable")]
    bool IsSessionAvailable(System.Int32 priority, out garvito.ru.Equipment.Telemetry_package.UserSessionInformation blockingUser);

    /// <summary>
    /// Gives back two Int32 values, the return value and result, and blockingUser shaped as in
    /// IsSessionAvailable.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AcquireSessionId")]
    System.Int32 AcquireSessionId(garvito.ru.Equipment.Telemetry_package.UserSessionInformation userSession, System.Int32 priority, out System.Int32 result, out garvito.ru.Equipment.Telemetry_package.UserSessionInformation blockingUser);

    /// <summary>
    /// Same as AcquireSessionId plus the Int64 expirationTime, the same out value KeepAlive2
    /// yields.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AcquireSessionId2")]
    System.Int32 AcquireSessionId2(garvito.ru.Equipment.Telemetry_package.UserSessionInformation userSession, System.Int32 priority, out System.Int32 result, out garvito.ru.Equipment.Telemetry_package.UserSessionInformation blockingUser, out System.Int64 expirationTime);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReleaseSessionId")]
    System.Int32 ReleaseSessionId(System.Int32 sessionId);

    /// <summary>
    /// Only a bool comes back. Use KeepAlive2 when the new expiration is needed.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("KeepAlive")]
    bool KeepAlive(System.Int32 sessionId);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("KeepAlive2")]
    bool KeepAlive2(System.Int32 sessionId, out System.Int64 expirationTime);

    /// <summary>
    /// A single EValueFlag governs both panValue and tiltValue, so pan and tilt cannot be given in
    /// different modes in one call.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Move")]
    System.Int32 Move(System.Int32 sessionId, garvito.ru.Equipment.Telemetry_package.EValueFlag flag, System.Int32 panValue, System.Int32 tiltValue);

    /// <summary>
    /// Zoom, Focus and Iris share one shape: a flag plus one value. FocusAuto and IrisAuto take
    /// only the session.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Zoom")]
    System.Int32 Zoom(System.Int32 sessionId, garvito.ru.Equipment.Telemetry_package.EValueFlag flag, System.Int32 value);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Focus")]
    System.Int32 Focus(System.Int32 sessionId, garvito.ru.Equipment.Telemetry_package.EValueFlag flag, System.Int32 value);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("FocusAuto")]
    System.Int32 FocusAuto(System.Int32 sessionId);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Iris")]
    System.Int32 Iris(System.Int32 sessionId, garvito.ru.Equipment.Telemetry_package.EValueFlag flag, System.Int32 value);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("IrisAuto")]
    System.Int32 IrisAuto(System.Int32 sessionId);

    /// <summary>
    /// label is the only string here marked WideChar(true), so it travels as an IDL wstring while
    /// all other names use narrow string. StringValueAttribute maps it as a plain IDL string rather
    /// than a boxed value type. The created SPreset comes back as an out value.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("SetPreset")]
    System.Int32 SetPreset(System.Int32 sessionId, System.Int32 pos, [Ch.Elca.Iiop.Idl.WideCharAttribute(true),
      Ch.Elca.Iiop.Idl.StringValueAttribute] System.String label, out garvito.ru.Equipment.Telemetry_package.SPreset newPreset);

    /// <summary>
    /// Unlike SetPreset, GoPreset and RemovePreset, this takes no session id, only the slot pos and
    /// an SPreset.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ConfigurePreset")]
    System.Int32 ConfigurePreset(System.Int32 pos, garvito.ru.Equipment.Telemetry_package.SPreset newPreset);

    /// <summary>
    /// speed is a Double here, while SetTourPoint takes its moveSpeed as Int32.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GoPreset")]
    System.Int32 GoPreset(System.Int32 sessionId, System.Int32 pos, System.Double speed);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("RemovePreset")]
    System.Int32 RemovePreset(System.Int32 sessionId, System.Int32 pos);

    /// <summary>
    /// The count arrives in presetCount, not in the return value.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetMaxPresetsCount")]
    System.Int32 GetMaxPresetsCount(out System.Int32 presetCount);

    /// <summary>
    /// IdlSequence(0L) marks an unbounded IDL sequence. The throws attribute lets XDeviceBusyError
    /// reach the caller as a CORBA user exception.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetPresetsInfo")]
    [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.Equipment.Telemetry_package.XDeviceBusyError))]
    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    garvito.ru.Equipment.Telemetry_package.PresetInfo[] GetPresetsInfo();

    /// <summary>
    /// Pan, tilt, zoom, focus and iris ranges all come as unbounded sequences of
    /// FlaggedRangedValue.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetPanInfo")]
    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    garvito.ru.Equipment.Telemetry_package.FlaggedRangedValue[] GetPanInfo();

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetTiltInfo")]
    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    garvito.ru.Equipment.Telemetry_package.FlaggedRangedValue[] GetTiltInfo();

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetZoomInfo")]
    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    garvito.ru.Equipment.Telemetry_package.FlaggedRangedValue[] GetZoomInfo();

    /// <summary>
    /// _auto reports the auto state that FocusAuto and IrisAuto act on.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetFocusInfo")]
    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    garvito.ru.Equipment.Telemetry_package.FlaggedRangedValue[] GetFocusInfo(out System.Boolean _auto);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetIrisInfo")]
    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    garvito.ru.Equipment.Telemetry_package.FlaggedRangedValue[] GetIrisInfo(out System.Boolean _auto);

    /// <summary>
    /// AreaZoom and PointMove have matching support checks here that a client can call first.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("IsAreaZoomSupported")]
    System.Boolean IsAreaZoomSupported();

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("IsPointMoveSupported")]
    System.Boolean IsPointMoveSupported();

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AreaZoom")]
    System.Int32 AreaZoom(System.Int32 sessionId, garvito.ru.Equipment.Telemetry_package.RectangleF area);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("PointMove")]
    System.Int32 PointMove(System.Int32 sessionId, garvito.ru.Equipment.Telemetry_package.PointF center);

    /// <summary>
    /// AbsoluteMove and GetPositionInformation share AbsolutePosition, so a read position can be
    /// sent back to return to it.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AbsoluteMove")]
    System.Int32 AbsoluteMove(System.Int32 sessionId, garvito.ru.Equipment.Telemetry_package.AbsolutePosition position);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetPositionInformation")]
    System.Int32 GetPositionInformation(out garvito.ru.Equipment.Telemetry_package.AbsolutePosition position);

    /// <summary>
    /// Names come back as narrow IDL strings. PerformAuxiliaryOperation takes one of them in the
    /// same narrow form.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetAuxiliaryOperations")]
    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L),
      Ch.Elca.Iiop.Idl.StringValueAttribute,
      Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    System.String[] GetAuxiliaryOperations();

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("PerformAuxiliaryOperation")]
    System.Int32 PerformAuxiliaryOperation(System.Int32 sessionId, [Ch.Elca.Iiop.Idl.WideCharAttribute(false),
      Ch.Elca.Iiop.Idl.StringValueAttribute] System.String operation);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetTours")]
    [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.Equipment.Telemetry_package.XDeviceBusyError))]
    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    garvito.ru.Equipment.Telemetry_package.TourData[] GetTours();

    /// <summary>
    /// Needs no session and can raise XDeviceBusyError like GetTours.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetTourPoints")]
    [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.Equipment.Telemetry_package.XDeviceBusyError))]
    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    garvito.ru.Equipment.Telemetry_package.PresetInfo[] GetTourPoints([Ch.Elca.Iiop.Idl.WideCharAttribute(false),
      Ch.Elca.Iiop.Idl.StringValueAttribute] System.String tourName);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("PlayTour")]
    System.Int32 PlayTour(System.Int32 sessionId, [Ch.Elca.Iiop.Idl.WideCharAttribute(false),
      Ch.Elca.Iiop.Idl.StringValueAttribute] System.String tourName);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("PauseTour")]
    System.Int32 PauseTour(System.Int32 sessionId, [Ch.Elca.Iiop.Idl.WideCharAttribute(false),
      Ch.Elca.Iiop.Idl.StringValueAttribute] System.String tourName);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("StopTour")]
    System.Int32 StopTour(System.Int32 sessionId, [Ch.Elca.Iiop.Idl.WideCharAttribute(false),
      Ch.Elca.Iiop.Idl.StringValueAttribute] System.String tourName);

    /// <summary>
    /// SetTourPoint takes no tour name, so the tour it adds to is not named by that call.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("StartFillTour")]
    System.Int32 StartFillTour(System.Int32 sessionId, [Ch.Elca.Iiop.Idl.WideCharAttribute(false),
      Ch.Elca.Iiop.Idl.StringValueAttribute] System.String tourName);

    /// <summary>
    /// dwellTime and moveSpeed are both Int32, and the point is named by presetName.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("SetTourPoint")]
    System.Int32 SetTourPoint(System.Int32 sessionId, [Ch.Elca.Iiop.Idl.WideCharAttribute(false),
      Ch.Elca.Iiop.Idl.StringValueAttribute] System.String presetName, System.Int32 dwellTime, System.Int32 moveSpeed);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("StopFillTour")]
    System.Int32 StopFillTour(System.Int32 sessionId, [Ch.Elca.Iiop.Idl.WideCharAttribute(false),
      Ch.Elca.Iiop.Idl.StringValueAttribute] System.String tourName);

    /// <summary>
    /// Tour control, fill and removal all name the tour by a narrow string plus the session id.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("RemoveTour")]
    System.Int32 RemoveTour(System.Int32 sessionId, [Ch.Elca.Iiop.Idl.WideCharAttribute(false),
      Ch.Elca.Iiop.Idl.StringValueAttribute] System.String tourName);
  }
}
