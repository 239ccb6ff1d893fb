/*
 * Defines the user exceptions of the CosTrading Register interface as classes that the
 * Ch.Elca.Iiop library can marshal, each holding the fields that describe one failure. The
 * repository ID attribute names the IDL identifier each class maps to, and
 * ExplicitSerializationOrderNr fixes the order in which fields go onto the wire. For .NET runtime
 * serialization, GetObjectData stores the base exception state and then each field under its own
 * name, and the protected constructor reads them back under the same keys and types. The public
 * parameterless constructor leaves every field null, so a thrower sets the fields after
 * construction.
 */
using omg.org.CORBA;
using omg.org.CosTrading;

namespace omg.org.CosTrading.Register_package
{

  #region Types
  /// <summary>
  /// Raised with a type name and the object reference that did not match it; the fields are
  /// marshalled in that order.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Register/InterfaceTypeMismatch:1.0")]
  [System.Serializable]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class InterfaceTypeMismatch : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    /// <summary>
    /// Order 0 puts type first on the wire; StringValue with WideChar(false) maps it to a narrow
    /// IDL string, not a wide one.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string type;
    /// <summary>
    /// Marshalled second, after type, as an object reference.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public System.MarshalByRefObject reference;

    #region Constructors

    /// <summary>
    /// The base call runs first so the exception's own state is stored before the added fields. The
    /// keys written here are the ones the protected constructor reads, so renaming one means
    /// changing both.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("type", type, typeof(string));
      info.AddValue("reference", reference, typeof(System.MarshalByRefObject));
    }

    /// <summary>
    /// GetValue throws a SerializationException when a key is absent, so a stream written without
    /// these keys cannot be read back into this type.
    /// </summary>
    protected InterfaceTypeMismatch(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context) {
      type = (string)info.GetValue("type", typeof(string));
      reference = (System.MarshalByRefObject)info.GetValue("reference", typeof(System.MarshalByRefObject));
    }

    /// <summary>
    /// Fields stay null here; the serializer needs this constructor, and callers assign the fields
    /// afterwards.
    /// </summary>
    public InterfaceTypeMismatch() {
    }
    #endregion
  }

  /// <summary>
  /// Carries a single offer id string and nothing else.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Register/ProxyOfferId:1.0")]
  [System.Serializable]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class ProxyOfferId : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string id;

    #region Constructors

    /// <summary>
    /// Writes only the id key after the base state; the constructor below must read the same key.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("id", id, typeof(string));
    }

    /// <summary>
    /// Restores id under the key and type GetObjectData wrote.
    /// </summary>
    protected ProxyOfferId(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context) {
      id = (string)info.GetValue("id", typeof(string));
    }

    public ProxyOfferId() {
    }
    #endregion
  }

  /// <summary>
  /// Carries a type name and a property name, marshalled with type first and name second.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Register/MandatoryProperty:1.0")]
  [System.Serializable]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class MandatoryProperty : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string type;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string name;

    #region Constructors

    /// <summary>
    /// Keys type and name must stay in step with the deserialization constructor below.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("type", type, typeof(string));
      info.AddValue("name", name, typeof(string));
    }

    /// <summary>
    /// Reads both strings back in the same order and under the same keys and types as
    /// GetObjectData.
    /// </summary>
    protected MandatoryProperty(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context) {
      type = (string)info.GetValue("type", typeof(string));
      name = (string)info.GetValue("name", typeof(string));
    }

    public MandatoryProperty() {
    }
    #endregion
  }

  /// <summary>
  /// Same shape as MandatoryProperty: a type string at order 0 and a name string at order 1.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Register/ReadonlyProperty:1.0")]
  [System.Serializable]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class ReadonlyProperty : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string type;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string name;

    #region Constructors

    /// <summary>
    /// Stores type and name after the base state, under the keys the constructor reads.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("type", type, typeof(string));
      info.AddValue("name", name, typeof(string));
    }

    /// <summary>
    /// Restores type and name; both are null again if they were null when serialized.
    /// </summary>
    protected ReadonlyProperty(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context) {
      type = (string)info.GetValue("type", typeof(string));
      name = (string)info.GetValue("name", typeof(string));
    }

    public ReadonlyProperty() {
    }
    #endregion
  }

  /// <summary>
  /// Carries one string, constr, held in a field of that name and marshalled at order 0.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Register/NoMatchingOffers:1.0")]
  [System.Serializable]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class NoMatchingOffers : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string constr;

    #region Constructors

    /// <summary>
    /// Only constr is added beyond the base state.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("constr", constr, typeof(string));
    }

    protected NoMatchingOffers(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context) {
      constr = (string)info.GetValue("constr", typeof(string));
    }

    public NoMatchingOffers() {
    }
    #endregion
  }

  /// <summary>
  /// Unlike the single-string exceptions above, name is an array of strings, marshalled as an IDL
  /// sequence.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Register/IllegalTraderName:1.0")]
  [System.Serializable]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class IllegalTraderName : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    /// <summary>
    /// A bound of 0 in IdlSequenceAttribute marks the sequence as unbounded, so any array length is
    /// marshalled.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string[] name;

    #region Constructors

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      // The array goes in as one value typed string[], not element by element.
      info.AddValue("name", name, typeof(string[]));
    }

    /// <summary>
    /// Casts the stored value back to string[]; the key and type must match GetObjectData.
    /// </summary>
    protected IllegalTraderName(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context) {
      name = (string[])info.GetValue("name", typeof(string[]));
    }

    public IllegalTraderName() {
    }
    #endregion
  }

  /// <summary>
  /// Same layout as IllegalTraderName: one unbounded sequence of narrow strings under the field
  /// name.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Register/UnknownTraderName:1.0")]
  [System.Serializable]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class UnknownTraderName : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string[] name;

    #region Constructors

    /// <summary>
    /// Stores the whole name array under one key after the base state.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("name", name, typeof(string[]));
    }

    /// <summary>
    /// Restores name as a string[] from the key GetObjectData wrote.
    /// </summary>
    protected UnknownTraderName(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context) {
      name = (string[])info.GetValue("name", typeof(string[]));
    }

    public UnknownTraderName() {
    }
    #endregion
  }

  /// <summary>
  /// Same layout as the two trader-name exceptions above, with name as an unbounded string
  /// sequence.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Register/RegisterNotSupported:1.0")]
  [System.Serializable]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class RegisterNotSupported : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string[] name;

    #region Constructors

    /// <summary>
    /// Writes name as a single string[] entry after the base exception data.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("name", name, typeof(string[]));
    }

    /// <summary>
    /// Reads name back with the matching key and type; keep it in step with GetObjectData.
    /// </summary>
    protected RegisterNotSupported(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context) {
      name = (string[])info.GetValue("name", typeof(string[]));
    }

    public RegisterNotSupported() {
    }
    #endregion
  }
  #endregion
}
