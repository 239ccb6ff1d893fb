namespace garvito.ru.ORM {
using System;
using Ch.Elca.Iiop.Idl;

#region Types
/// <summary>
/// The second field is named _End because End is a reserved word in IDL; the leading underscore is
/// the IDL escape. Only the field order 0 and 1 matters on the wire.
/// </summary>
[System.Serializable]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/TimeRange:1.0")][Ch.Elca.Iiop.Idl.IdlStruct]
public struct TimeRange : Ch.Elca.Iiop.Idl.IIdlEntity { 
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
      public garvito.ru.Notification.DateTime  Begin;
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
      public garvito.ru.Notification.DateTime  _End;
      /// <summary>
      /// Begin and _End are stored as given; nothing checks that Begin is not later than _End.
      /// </summary>
      public TimeRange(garvito.ru.Notification.DateTime Begin, garvito.ru.Notification.DateTime _End) {
               this.Begin = Begin; 
               this._End = _End; }
} // end of type TimeRange
#endregion

#region Error types
/// <summary>
/// CORBA user exception. Members are marshalled in ExplicitSerializationOrderNr order, and
/// GetObjectData together with the protected constructor keep ErrorMessage across .NET binary
/// serialization as well.
/// </summary>
[System.Serializable][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/DBError:1.0")]
public class DBError : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity { 
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.WideChar(false)]
    [Ch.Elca.Iiop.Idl.StringValue]
    public string  ErrorMessage;
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) { 
        base.GetObjectData(info, context); 
        // The key "ErrorMessage" must match the one read in the deserialization constructor, or
        // the message comes back null.
        info.AddValue("ErrorMessage", this.ErrorMessage, typeof(string));
    }
    protected DBError(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
        : base(info, context) { 
        this.ErrorMessage = (string)info.GetValue("ErrorMessage", typeof(string));
    }
    /// <summary>
    /// A parameterless constructor is required so the IIOP layer can create the exception before
    /// filling in its fields.
    /// </summary>
    public DBError() { 
    }
} // end of exception DBError
#endregion

#region Error types
/// <summary>
/// Carries no data; receiving this exception type is itself the signal.
/// </summary>
[System.Serializable][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/EmptyResult:1.0")]
public class EmptyResult : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity { 
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) { 
        base.GetObjectData(info, context); 
    }
    protected EmptyResult(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
        : base(info, context) { 
    }
    public EmptyResult() { 
    }
} // end of exception EmptyResult
#endregion
} // end of module garvito.ru.ORM
