/*
 * Declares four field-less user exceptions whose repository IDs nest under Zone, so remote peers
 * can tell them apart only by that ID. Every class has the same shape: an empty InitFields hook
 * called from both constructors, a GetObjectData override that defers entirely to the base
 * exception, a protected constructor for .NET serialization and a public parameterless
 * constructor.
 */
using System;using System.Runtime.CompilerServices;using Ch.Elca.Iiop.Idl;using garvito.ru.Notification;using scg = System.Collections.Generic;namespace garvito.ru.NVRBL { namespace Zone_package {
  [Serializable()]
  [ExplicitSerializationOrdered()]
  [RepositoryID("IDL:garvito.ru/NVRBL/Zone/InvalidAlertId:1.0")]
  public partial class InvalidAlertId : Ch.Elca.Iiop.AbstractUserException, IIdlEntity {
    /// <summary>
    /// InitFields has no fields to set; both constructors call it so each construction path runs
    /// the same initialization.
    /// </summary>
    private void InitFields() {
    }
    /// <summary>
    /// Nothing is added to the SerializationInfo because the exception carries no state of its own
    /// beyond what the base records.
    /// </summary>
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info,context);
    }
  
    /// <summary>
    /// Deserialization constructor used by .NET serialization, which rebuilds the base state from
    /// info and then runs InitFields.
    /// </summary>
    protected InvalidAlertId(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
      InitFields();
    }
    public InvalidAlertId() : base() {
      InitFields();
    }
  }
  
  [Serializable()]
  [ExplicitSerializationOrdered()]
  [RepositoryID("IDL:garvito.ru/NVRBL/Zone/AlertLocked:1.0")]
  public partial class AlertLocked : Ch.Elca.Iiop.AbstractUserException, IIdlEntity {
    /// <summary>
    /// Like InvalidAlertId, AlertLocked has no fields, so a catcher can tell it apart only by its
    /// type or its repository ID.
    /// </summary>
    private void InitFields() {
    }
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info,context);
    }
  
    protected AlertLocked(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
      InitFields();
    }
    public AlertLocked() : base() {
      InitFields();
    }
  }
  
  [Serializable()]
  [ExplicitSerializationOrdered()]
  [RepositoryID("IDL:garvito.ru/NVRBL/Zone/TooManyAlertsPending:1.0")]
  public partial class TooManyAlertsPending : Ch.Elca.Iiop.AbstractUserException, IIdlEntity {
    private void InitFields() {
    }
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info,context);
    }
  
    protected TooManyAlertsPending(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
      InitFields();
    }
    public TooManyAlertsPending() : base() {
      InitFields();
    }
  }
  
  [Serializable()]
  [ExplicitSerializationOrdered()]
  [RepositoryID("IDL:garvito.ru/NVRBL/Zone/InvalidOperation:1.0")]
  public partial class InvalidOperation : Ch.Elca.Iiop.AbstractUserException, IIdlEntity {
    private void InitFields() {
    }
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info,context);
    }
  
    protected InvalidOperation(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
      InitFields();
    }
    /// <summary>
    /// The parameterless constructor takes no arguments, so no message or detail is passed to the
    /// base exception.
    /// </summary>
    public InvalidOperation() : base() {
      InitFields();
    }
  }
} }
