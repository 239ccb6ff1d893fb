/*
 * Declares the client-side contract of a remote export session, which IIOP.NET turns into CORBA
 * calls through a proxy. The three properties are read-only IDL attributes, fetched with _get_
 * operations. Start hands over MMContext and Setting sequences plus a wait in seconds. Progress,
 * GetResult, GetResultPaged and Destroy then query or end the session. Each FromIdlName value is
 * the operation name used on the wire, so a C# member can be renamed only if that value is kept.
 */
using System;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop.Marshalling;
using System.Runtime.InteropServices;
using garvito.ru.MMSS.Export.Session_package;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.MessageHandling;
using Ch.Elca.Iiop.Services;
using omg.org.CORBA;
using Ch.Elca.Iiop.Util;

namespace garvito.ru.MMSS.Export {
  [Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/Session:1.0")]
  public interface Session : Ch.Elca.Iiop.Idl.IIdlEntity{
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("State")]
    garvito.ru.MMSS.Export.Session_package.EState State {
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_State")]
      get;
    }

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("LastError")]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    System.String LastError {
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_LastError")]
      [return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
      [return: Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
      get;
    }

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("LastFrame")]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    System.String LastFrame {
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_LastFrame")]
      [return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
      [return: Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
      get;
    }

    /// <summary>
    /// Start is declared to raise XAlreadyStarted or XBadSources. Callers see these as typed user
    /// exceptions, distinct from CORBA system exceptions.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Start")]
    [ThrowsIdlException(typeof(garvito.ru.MMSS.Export.Session_package.XAlreadyStarted))]
    [ThrowsIdlException(typeof(garvito.ru.MMSS.Export.Session_package.XBadSources))]
    void Start([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)] garvito.ru.MMSS.Export.MMContext[] contexts, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)] garvito.ru.MMSS.Export.Setting[] tunes, System.Int32 waitSeconds);
    /// <summary>
    /// The C# name has a leading underscore, but FromIdlName records that the IDL operation invoked
    /// is Stop. It is declared to raise XNotStarted.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Stop")]
    [ThrowsIdlException(typeof(garvito.ru.MMSS.Export.Session_package.XNotStarted))]
    void _Stop();

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Progress")]
    System.Single Progress();

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetResult")]
    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    garvito.ru.MMSS.Export.YieldFile[] GetResult();

    /// <summary>
    /// This is the paged form of GetResult, taking a start index and a flag. Both methods return
    /// unbounded YieldFile sequences.
    /// </summary>
    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetResultPaged")]
    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    garvito.ru.MMSS.Export.YieldFile[] GetResultPaged(System.Int32 startIndex, System.Boolean completeOnly);

    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Destroy")]
    void Destroy();
  }
}
