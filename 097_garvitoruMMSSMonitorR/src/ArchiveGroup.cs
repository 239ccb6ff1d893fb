/*
 * Declares, through IIOP.NET, the CORBA interface for an archive group that extends
 * TransientGroup. It adds connecting ports by storage endpoint, a playback-direction query, speed
 * control, timestamped breakpoints with callback handlers, Advance and a playback reset. Each
 * method carries the IDL operation name it maps to, and the user exceptions it may raise as CORBA
 * exceptions.
 */
namespace garvito.ru.MMSS.MonitorR {
     using Ch.Elca.Iiop.Idl;
     
     
     /// <summary>
     /// The repository ID must match the IDL declaration so that the ORB can bind object references
     /// of this type, and ConcreteInterface makes instances travel as object references.
     /// </summary>
     [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/ArchiveGroup:1.0")]
     [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
     public interface ArchiveGroup : garvito.ru.MMSS.MonitorR.TransientGroup, Ch.Elca.Iiop.Idl.IIdlEntity {
          
          [FromIdlNameAttribute("AddByStorageEP")]
          [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.MonitorR.XOutOfRange))]
          [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.MonitorR.XConnectFailed))]
          void AddByStorageEP([IdlSequenceAttribute(((long)(0)))] garvito.ru.MMSS.MonitorR.ConnectByStorageEP[] cs);
          
          [FromIdlNameAttribute("IsReverse")]
          bool IsReverse();
          
          [FromIdlNameAttribute("SetPlaybackSpeed")]
          [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.MonitorR.XStorageEndpointNotExist))]
          void SetPlaybackSpeed(short speedMul, short speedDiv);
          
          [FromIdlNameAttribute("AddBreakpoint")]
          [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.MonitorR.XInvalidTimestamp))]
          int AddBreakpoint([StringValueAttribute()] [WideCharAttribute(false)] string timestamp, GroupEventHandler handlerBreakpoint);
          
          [FromIdlNameAttribute("RemoveBreakpoint")]
          void RemoveBreakpoint(int nBPid);
          
          [FromIdlNameAttribute("Advance")]
          void Advance();
          
          [FromIdlNameAttribute("ResetPlayback")]
          [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.MonitorR.XOutOfRange))]
          [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.MonitorR.XStorageEndpointNotExist))]
          void ResetPlayback(int mode, [IdlSequenceAttribute(((long)(0)))] garvito.ru.MMSS.MonitorR.PortEndpointSetting[] settings);
     }
}
