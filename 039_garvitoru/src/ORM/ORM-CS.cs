/*
 * Defines the .NET side of IDL types for the ORM module so that the IIOP.NET runtime
 * (Ch.Elca.Iiop) can marshal them. There are plain structs, classes that each hold one integer
 * constant, and two discriminated unions. Struct fields go on the wire in the order set by their
 * ExplicitSerializationOrderNr numbers. RemoteInitiator and DataValue keep a discriminator plus
 * one private field per branch. A setter writes a branch and marks the union initialised, and the
 * matching getter throws BAD_OPERATION unless that branch is the active one. Both unions implement
 * ISerializable and write or read only the active branch; Data embeds a DataValue, and AlertFull
 * is the payload of RemoteInitiator's alert branch.
 */
namespace garvito.ru.ORM
{
  using System;
  /// <summary>
  /// ExplicitSerializationOrdered makes the marshaller use the per-field order numbers below rather
  /// than declaration order, and the RepositoryID string must match the peer's IDL name for the
  /// struct to be recognised.
  /// </summary>
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderedAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/ServiceLifeEvent:1.0")]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  public struct ServiceLifeEvent : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    /// <summary>
    /// Order number 0, so Id is sent first, then Timestamp, ObjectId, Camera and State; renumbering
    /// changes the wire format even if the declarations stay where they are.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(0)]
    public garvito.ru.Notification.Guid Id;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(1)]
    public garvito.ru.Notification.DateTime Timestamp;
    /// <summary>
    /// WideChar(false) maps ObjectId to a narrow IDL string, unlike the wide string used for
    /// SimilarObject._event.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(2)]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    public string ObjectId;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(3)]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    public string Camera;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(4)]
    public bool State;
    /// <summary>
    /// Sets every field; a default(ServiceLifeEvent) instead leaves both strings null and State
    /// false.
    /// </summary>
    public ServiceLifeEvent(garvito.ru.Notification.Guid Id, garvito.ru.Notification.DateTime Timestamp, string ObjectId, string Camera, bool State)
    {
      this.Id = Id;
      this.Timestamp = Timestamp;
      this.ObjectId = ObjectId;
      this.Camera = Camera;
      this.State = State;
    }
  }

  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderedAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/JE_QuerySession:1.0")]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  public struct JE_QuerySession : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    /// <summary>
    /// Wire order is Id, More, ResultIsReady, PortionSize, Position, SizeEstimate; the three ints
    /// travel as 32-bit IDL longs in that order.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(0)]
    public garvito.ru.Notification.Guid Id;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(1)]
    public bool More;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(2)]
    public bool ResultIsReady;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(3)]
    public int PortionSize;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(4)]
    public int Position;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(5)]
    public int SizeEstimate;
    /// <summary>
    /// Copies all six values as given; no range checks are made on PortionSize, Position or
    /// SizeEstimate.
    /// </summary>
    public JE_QuerySession(garvito.ru.Notification.Guid Id, bool More, bool ResultIsReady, int PortionSize, int Position, int SizeEstimate)
    {
      this.Id = Id;
      this.More = More;
      this.ResultIsReady = ResultIsReady;
      this.PortionSize = PortionSize;
      this.Position = Position;
      this.SizeEstimate = SizeEstimate;
    }
  }

  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderedAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/ObjectVector:1.0")]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  public struct ObjectVector : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    /// <summary>
    /// A sequence bound of 0 maps VectorData to an unbounded IDL sequence of bytes; it is sent
    /// before Type, Subtype and Version.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(0)]
    [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(((long)(0)))]
    public byte[] VectorData;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(1)]
    public int Type;
    /// <summary>
    /// Subtype is a narrow IDL string, marshalled after the Type integer and before Version.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(2)]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    public string Subtype;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(3)]
    public int Version;
    /// <summary>
    /// Stores the array reference itself, so later changes to the caller's array are visible
    /// through VectorData.
    /// </summary>
    public ObjectVector(byte[] VectorData, int Type, string Subtype, int Version)
    {
      this.VectorData = VectorData;
      this.Type = Type;
      this.Subtype = Subtype;
      this.Version = Version;
    }
  }

  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderedAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/SimilarObject:1.0")]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  public struct SimilarObject : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    /// <summary>
    /// WideChar(true) maps this field to an IDL wstring; it is sent before Score.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(0)]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    public string _event;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(1)]
    public float Score;
    public SimilarObject(string _event, float Score)
    {
      this._event = _event;
      this.Score = Score;
    }
  }

  /// <summary>
  /// Attribute order does not matter here; the wire order still comes from the numbers 0 to 5, with
  /// Initial first and the five JsonEvent parts after it.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/AlertFull:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderedAttribute()]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  public struct AlertFull : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(0)]
    public bool Initial;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(1)]
    public JsonEvent Alert;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(2)]
    public JsonEvent State;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(3)]
    public JsonEvent UserComment;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(4)]
    public JsonEvent Macro;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(5)]
    public JsonEvent Detector;
    /// <summary>
    /// AlertFull is the value stored by RemoteInitiator.SetAlertEvent and returned by
    /// GetAlertEvent.
    /// </summary>
    public AlertFull(bool Initial, JsonEvent Alert, JsonEvent State, JsonEvent UserComment, JsonEvent Macro, JsonEvent Detector)
    {
      this.Initial = Initial;
      this.Alert = Alert;
      this.State = State;
      this.UserComment = UserComment;
      this.Macro = Macro;
      this.Detector = Detector;
    }
  }

  /// <summary>
  /// Each AR_ class only carries ConstVal, and the private constructor stops it from being
  /// instantiated. The AR_ values 1, 2, 4, 8, 16 and 32 each use a distinct bit, so they can be
  /// OR-ed into one mask. For example, AR_UserAlert | AR_MacroAlert = 4 | 16 = 20, and each flag is
  /// tested with (mask &amp; ConstVal) != 0.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/AR_ZoneArmed:1.0")]
  public sealed class AR_ZoneArmed : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public const int ConstVal = 1;
    private AR_ZoneArmed()
    {
    }
  }

  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/AR_ZoneDisarmed:1.0")]
  public sealed class AR_ZoneDisarmed : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public const int ConstVal = 2;
    private AR_ZoneDisarmed()
    {
    }
  }

  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/AR_UserAlert:1.0")]
  public sealed class AR_UserAlert : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public const int ConstVal = 4;
    private AR_UserAlert()
    {
    }
  }

  /// <summary>
  /// 8 is the fourth bit of the AR_ set, between AR_UserAlert (4) and AR_MacroAlert (16).
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/AR_RuleAlert:1.0")]
  public sealed class AR_RuleAlert : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public const int ConstVal = 8;
    private AR_RuleAlert()
    {
    }
  }

  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/AR_MacroAlert:1.0")]
  public sealed class AR_MacroAlert : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public const int ConstVal = 16;
    private AR_MacroAlert()
    {
    }
  }

  /// <summary>
  /// 32 is the highest AR_ bit, so a mask made of every AR_ flag is 1+2+4+8+16+32 = 63.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/AR_AlertLockState:1.0")]
  public sealed class AR_AlertLockState : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public const int ConstVal = 32;
    private AR_AlertLockState()
    {
    }
  }

  /// <summary>
  /// The ARC_ values 1, 2, 4 and 8 reuse the same bits as the first four AR_ constants.
  /// ARC_ConfirmedAlarm and AR_ZoneArmed are both 1, for example, so a mask can only be read
  /// against one of the two groups.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/ARC_ConfirmedAlarm:1.0")]
  public sealed class ARC_ConfirmedAlarm : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public const int ConstVal = 1;
    private ARC_ConfirmedAlarm()
    {
    }
  }

  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/ARC_SuspiciousSituation:1.0")]
  public sealed class ARC_SuspiciousSituation : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public const int ConstVal = 2;
    private ARC_SuspiciousSituation()
    {
    }
  }

  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/ARC_FalseAlarm:1.0")]
  public sealed class ARC_FalseAlarm : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public const int ConstVal = 4;
    private ARC_FalseAlarm()
    {
    }
  }

  /// <summary>
  /// Together with the other three ARC_ values it completes a four-bit set, 1+2+4+8 = 15.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/ARC_CommonConfig:1.0")]
  public sealed class ARC_CommonConfig : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public const int ConstVal = 8;
    private ARC_CommonConfig()
    {
    }
  }

  /// <summary>
  /// A discriminated union over InitiatorType with four branches: user name, macro event, alert
  /// event and counter event. Only the field named by m_discriminator is meaningful. Setters do not
  /// clear the other branch fields, so an earlier value stays in memory but cannot be reached
  /// through the getters.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/RemoteInitiator:1.0")]
  [Ch.Elca.Iiop.Idl.IdlUnionAttribute()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  public struct RemoteInitiator : Ch.Elca.Iiop.Idl.IIdlEntity, System.Runtime.Serialization.ISerializable
  {
    /// <summary>
    /// False in default(RemoteInitiator); every getter throws BAD_OPERATION until a setter or
    /// SetDefault has run.
    /// </summary>
    private bool m_initalized;
    /// <summary>
    /// Selects the active branch. Before initialisation it holds the enum's zero value, which the
    /// getters never read because they test m_initalized first.
    /// </summary>
    private garvito.ru.ORM.InitiatorType m_discriminator;
    [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    private string m_UserName;
    /// <summary>
    /// The two JsonEvent branches use separate fields, so RI_Macro and RI_CounterReaction never
    /// share storage.
    /// </summary>
    private garvito.ru.ORM.JsonEvent m_MacroEvent;
    private garvito.ru.ORM.AlertFull m_AlertEvent;
    private garvito.ru.ORM.JsonEvent m_CounterEvent;
    public bool IsInitalized
    {
      get
      {
        return m_initalized;
      }
    }
    /// <summary>
    /// Holds the Type that GetFieldForDiscriminator uses for its by-name reflection lookups.
    /// </summary>
    public static System.Type s_type = typeof(RemoteInitiator);
    public garvito.ru.ORM.InitiatorType Discriminator
    {
      get
      {
        return m_discriminator;
      }
    }
    /// <summary>
    /// These are the discriminators that own a branch; any other InitiatorType value counts as the
    /// default case, which has no field.
    /// </summary>
    private static object[] GetCoveredDiscrValues()
    {
      return new object[] {InitiatorType.RI_User, InitiatorType.RI_Macro, InitiatorType.RI_AlertReaction, InitiatorType.RI_CounterReaction};
    }
    [return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
    [return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
    public string GetUserName()
    {
      // The initialised check comes before the discriminator check, so an untouched union fails
      // here whatever its zero discriminator equals.
      bool inited = m_initalized == true;
      if (inited == false)
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      // Any discriminator other than RI_User, including a value set through SetDefault, throws
      // BAD_OPERATION with minor code 34.
      if ((this.m_discriminator != garvito.ru.ORM.InitiatorType.RI_User))
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      else
      {
        return m_UserName;
      }
      ;
    }
    /// <summary>
    /// The value is stored before the discriminator is switched, and the union is marked
    /// initialised even if val is null.
    /// </summary>
    public void SetUserName([Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [Ch.Elca.Iiop.Idl.StringValueAttribute()] string val)
    {
      m_initalized = true;
      this.m_UserName = val;
      this.m_discriminator = garvito.ru.ORM.InitiatorType.RI_User;
    }
    /// <summary>
    /// Returns the macro event only while RI_Macro is active; otherwise it throws like GetUserName.
    /// </summary>
    public garvito.ru.ORM.JsonEvent GetMacroEvent()
    {
      bool inited = m_initalized == true;
      if (inited == false)
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      if ((this.m_discriminator != garvito.ru.ORM.InitiatorType.RI_Macro))
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      else
      {
        return m_MacroEvent;
      }
      ;
    }
    /// <summary>
    /// Setting RI_Macro leaves any earlier m_UserName in place but unreachable, because GetUserName
    /// now fails its discriminator check.
    /// </summary>
    public void SetMacroEvent(garvito.ru.ORM.JsonEvent val)
    {
      m_initalized = true;
      this.m_MacroEvent = val;
      this.m_discriminator = garvito.ru.ORM.InitiatorType.RI_Macro;
    }
    /// <summary>
    /// Returns the AlertFull struct by value, so changing the result does not change the union.
    /// </summary>
    public garvito.ru.ORM.AlertFull GetAlertEvent()
    {
      bool inited = m_initalized == true;
      if (inited == false)
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      if ((this.m_discriminator != garvito.ru.ORM.InitiatorType.RI_AlertReaction))
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      else
      {
        return m_AlertEvent;
      }
      ;
    }
    /// <summary>
    /// Selects RI_AlertReaction; GetObjectData will then serialise only m_AlertEvent.
    /// </summary>
    public void SetAlertEvent(garvito.ru.ORM.AlertFull val)
    {
      m_initalized = true;
      this.m_AlertEvent = val;
      this.m_discriminator = garvito.ru.ORM.InitiatorType.RI_AlertReaction;
    }
    /// <summary>
    /// Shares the JsonEvent type with GetMacroEvent but reads its own field and needs
    /// RI_CounterReaction.
    /// </summary>
    public garvito.ru.ORM.JsonEvent GetCounterEvent()
    {
      bool inited = m_initalized == true;
      if (inited == false)
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      if ((this.m_discriminator != garvito.ru.ORM.InitiatorType.RI_CounterReaction))
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      else
      {
        return m_CounterEvent;
      }
      ;
    }
    public void SetCounterEvent(garvito.ru.ORM.JsonEvent val)
    {
      m_initalized = true;
      this.m_CounterEvent = val;
      this.m_discriminator = garvito.ru.ORM.InitiatorType.RI_CounterReaction;
    }
    /// <summary>
    /// Selects a discriminator that has no branch field, leaving the union initialised with no
    /// payload.
    /// </summary>
    public void SetDefault(garvito.ru.ORM.InitiatorType discrVal)
    {
      m_initalized = true;
      this.m_discriminator = discrVal;
      // The inner conjunction is true only when discrVal matches none of the four branches.
      // Comparing it with false therefore throws for any covered value. For example,
      // SetDefault(RI_Macro) makes the conjunction false, the test true, and raises BAD_PARAM. The
      // discriminator has already been written at that point, so the throwing call still leaves
      // the union initialised with RI_Macro.
      if ((((((this.m_discriminator != garvito.ru.ORM.InitiatorType.RI_User) 
                  && (this.m_discriminator != garvito.ru.ORM.InitiatorType.RI_Macro)) 
                  && (this.m_discriminator != garvito.ru.ORM.InitiatorType.RI_AlertReaction)) 
                  && (this.m_discriminator != garvito.ru.ORM.InitiatorType.RI_CounterReaction)) 
                  == false))
      {
        throw new omg.org.CORBA.BAD_PARAM(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      else
      {
      }
    }
    /// <summary>
    /// Maps a discriminator to its private backing field by name, so the string literals must match
    /// the field declarations; after a rename GetField returns null. Discriminators without a
    /// branch also yield null.
    /// </summary>
    private static System.Reflection.FieldInfo GetFieldForDiscriminator(garvito.ru.ORM.InitiatorType discrVal)
    {
      switch (discrVal)
      {
        case garvito.ru.ORM.InitiatorType.RI_User:
          return s_type.GetField("m_UserName", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        case garvito.ru.ORM.InitiatorType.RI_Macro:
          return s_type.GetField("m_MacroEvent", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        case garvito.ru.ORM.InitiatorType.RI_AlertReaction:
          return s_type.GetField("m_AlertEvent", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        case garvito.ru.ORM.InitiatorType.RI_CounterReaction:
          return s_type.GetField("m_CounterEvent", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        default:
          return null;
      }
    }
    /// <summary>
    /// Returns null because this union declares no default branch field.
    /// </summary>
    private static System.Reflection.FieldInfo GetDefaultField()
    {
      return null;
    }
    /// <summary>
    /// Writes m_initalized first and adds the discriminator and a single branch value only when it
    /// is true. The key names and types must match the ones the private constructor reads.
    /// </summary>
    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      info.AddValue("m_initalized", m_initalized, typeof(bool));
      if (m_initalized)
      {
        info.AddValue("m_discriminator", m_discriminator, typeof(garvito.ru.ORM.InitiatorType));
        // A discriminator outside the four covered values, as set by SetDefault, writes no branch
        // entry, so only two entries are stored.
        switch (m_discriminator)
        {
          case InitiatorType.RI_User:
            info.AddValue("m_UserName", m_UserName, typeof(string));
            break;
          case InitiatorType.RI_Macro:
            info.AddValue("m_MacroEvent", m_MacroEvent, typeof(garvito.ru.ORM.JsonEvent));
            break;
          case InitiatorType.RI_AlertReaction:
            info.AddValue("m_AlertEvent", m_AlertEvent, typeof(garvito.ru.ORM.AlertFull));
            break;
          case InitiatorType.RI_CounterReaction:
            info.AddValue("m_CounterEvent", m_CounterEvent, typeof(garvito.ru.ORM.JsonEvent));
            break;
          default:
            break;
        }
      }
    }
    /// <summary>
    /// Mirrors GetObjectData step by step. An uninitialised record restores only the flag, and for
    /// an uncovered discriminator only the flag and discriminator are set, leaving every branch
    /// field at its default.
    /// </summary>
    private RemoteInitiator(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      m_initalized = ((bool)(info.GetValue("m_initalized", typeof(bool))));
      if (m_initalized)
      {
        m_discriminator = ((garvito.ru.ORM.InitiatorType)(info.GetValue("m_discriminator", typeof(garvito.ru.ORM.InitiatorType))));
        switch (m_discriminator)
        {
          case InitiatorType.RI_User:
            m_UserName = ((string)(info.GetValue("m_UserName", typeof(string))));
            break;
          case InitiatorType.RI_Macro:
            m_MacroEvent = ((garvito.ru.ORM.JsonEvent)(info.GetValue("m_MacroEvent", typeof(garvito.ru.ORM.JsonEvent))));
            break;
          case InitiatorType.RI_AlertReaction:
            m_AlertEvent = ((garvito.ru.ORM.AlertFull)(info.GetValue("m_AlertEvent", typeof(garvito.ru.ORM.AlertFull))));
            break;
          case InitiatorType.RI_CounterReaction:
            m_CounterEvent = ((garvito.ru.ORM.JsonEvent)(info.GetValue("m_CounterEvent", typeof(garvito.ru.ORM.JsonEvent))));
            break;
          default:
            break;
        }
      }
    }
  }

  /// <summary>
  /// A discriminated union over DataType. DT_ImageFace and DT_ImageFood share the single
  /// m_ImageValue field, and DT_Plate uses the wide string field. The active branch is set through
  /// SetImageValue, SetWStringValue or SetDefault.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/DataValue:1.0")]
  [Ch.Elca.Iiop.Idl.IdlUnionAttribute()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  public struct DataValue : Ch.Elca.Iiop.Idl.IIdlEntity, System.Runtime.Serialization.ISerializable
  {
    private bool m_initalized;
    private garvito.ru.ORM.DataType m_discriminator;
    /// <summary>
    /// One field serves both image discriminators; the discriminator alone records whether the
    /// image is a face or a food image.
    /// </summary>
    private garvito.ru.RealtimeRecognition.Image m_ImageValue;
    [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    private string m_WStringValue;
    public bool IsInitalized
    {
      get
      {
        return m_initalized;
      }
    }
    public static System.Type s_type = typeof(DataValue);
    public garvito.ru.ORM.DataType Discriminator
    {
      get
      {
        return m_discriminator;
      }
    }
    /// <summary>
    /// Three covered values; any other DataType value falls into the default case, which has no
    /// field.
    /// </summary>
    private static object[] GetCoveredDiscrValues()
    {
      return new object[] {DataType.DT_ImageFace, DataType.DT_ImageFood, DataType.DT_Plate};
    }
    public garvito.ru.RealtimeRecognition.Image GetImageValue()
    {
      bool inited = m_initalized == true;
      if (inited == false)
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      // Either image discriminator passes, so the caller must read Discriminator to tell the two
      // image kinds apart.
      if (((this.m_discriminator != garvito.ru.ORM.DataType.DT_ImageFace) 
                  && (this.m_discriminator != garvito.ru.ORM.DataType.DT_ImageFood)))
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      else
      {
        return m_ImageValue;
      }
      ;
    }
    /// <summary>
    /// Unlike the other setters, this one takes the discriminator as an argument because two
    /// branches share m_ImageValue.
    /// </summary>
    public void SetImageValue(garvito.ru.RealtimeRecognition.Image val, garvito.ru.ORM.DataType discrVal)
    {
      m_initalized = true;
      this.m_ImageValue = val;
      this.m_discriminator = discrVal;
      // The check runs after the field and discriminator are written. SetImageValue(img, DT_Plate)
      // therefore throws BAD_PARAM but leaves m_ImageValue = img and the discriminator set to
      // DT_Plate.
      if (((this.m_discriminator != garvito.ru.ORM.DataType.DT_ImageFace) 
                  && (this.m_discriminator != garvito.ru.ORM.DataType.DT_ImageFood)))
      {
        throw new omg.org.CORBA.BAD_PARAM(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      else
      {
      }
    }
    /// <summary>
    /// Readable only while DT_Plate is active; the two image discriminators throw BAD_OPERATION
    /// here.
    /// </summary>
    [return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
    [return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
    public string GetWStringValue()
    {
      bool inited = m_initalized == true;
      if (inited == false)
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      if ((this.m_discriminator != garvito.ru.ORM.DataType.DT_Plate))
      {
        throw new omg.org.CORBA.BAD_OPERATION(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      else
      {
        return m_WStringValue;
      }
      ;
    }
    /// <summary>
    /// Always selects DT_Plate; the string is stored before the discriminator is set.
    /// </summary>
    public void SetWStringValue([Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [Ch.Elca.Iiop.Idl.StringValueAttribute()] string val)
    {
      m_initalized = true;
      this.m_WStringValue = val;
      this.m_discriminator = garvito.ru.ORM.DataType.DT_Plate;
    }
    /// <summary>
    /// Like RemoteInitiator.SetDefault, this accepts only a DataType value outside the covered set.
    /// </summary>
    public void SetDefault(garvito.ru.ORM.DataType discrVal)
    {
      m_initalized = true;
      this.m_discriminator = discrVal;
      // Throws BAD_PARAM whenever the discriminator equals DT_ImageFace, DT_ImageFood or DT_Plate.
      // Any other value leaves the union initialised with no payload.
      if (((((((this.m_discriminator != garvito.ru.ORM.DataType.DT_ImageFace) 
                  && (this.m_discriminator != garvito.ru.ORM.DataType.DT_ImageFood)) 
                  && (this.m_discriminator != garvito.ru.ORM.DataType.DT_Plate)) 
                  && (this.m_discriminator != garvito.ru.ORM.DataType.DT_Plate)) 
                  && (this.m_discriminator != garvito.ru.ORM.DataType.DT_Plate)) 
                  == false))
      {
        throw new omg.org.CORBA.BAD_PARAM(34, ((omg.org.CORBA.CompletionStatus)(omg.org.CORBA.CompletionStatus.Completed_MayBe)));
      }
      else
      {
      }
    }
    /// <summary>
    /// Returns the same m_ImageValue field for both image discriminators and m_WStringValue for
    /// DT_Plate. Uncovered values yield null.
    /// </summary>
    private static System.Reflection.FieldInfo GetFieldForDiscriminator(garvito.ru.ORM.DataType discrVal)
    {
      switch (discrVal)
      {
        case garvito.ru.ORM.DataType.DT_ImageFace:
          return s_type.GetField("m_ImageValue", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        case garvito.ru.ORM.DataType.DT_ImageFood:
          return s_type.GetField("m_ImageValue", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        case garvito.ru.ORM.DataType.DT_Plate:
          return s_type.GetField("m_WStringValue", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        default:
          return null;
      }
    }
    private static System.Reflection.FieldInfo GetDefaultField()
    {
      return null;
    }
    /// <summary>
    /// Serialises the flag, then the discriminator and the active branch when initialised. Both
    /// image cases write the same m_ImageValue key.
    /// </summary>
    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      info.AddValue("m_initalized", m_initalized, typeof(bool));
      if (m_initalized)
      {
        info.AddValue("m_discriminator", m_discriminator, typeof(garvito.ru.ORM.DataType));
        switch (m_discriminator)
        {
          case DataType.DT_ImageFace:
            info.AddValue("m_ImageValue", m_ImageValue, typeof(garvito.ru.RealtimeRecognition.Image));
            break;
          case DataType.DT_ImageFood:
            info.AddValue("m_ImageValue", m_ImageValue, typeof(garvito.ru.RealtimeRecognition.Image));
            break;
          case DataType.DT_Plate:
            info.AddValue("m_WStringValue", m_WStringValue, typeof(string));
            break;
          default:
            break;
        }
      }
    }
    /// <summary>
    /// Restores the flag and, if it is set, the discriminator and the branch that GetObjectData
    /// wrote. Other fields keep their default values.
    /// </summary>
    private DataValue(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      m_initalized = ((bool)(info.GetValue("m_initalized", typeof(bool))));
      if (m_initalized)
      {
        m_discriminator = ((garvito.ru.ORM.DataType)(info.GetValue("m_discriminator", typeof(garvito.ru.ORM.DataType))));
        switch (m_discriminator)
        {
          case DataType.DT_ImageFace:
            m_ImageValue = ((garvito.ru.RealtimeRecognition.Image)(info.GetValue("m_ImageValue", typeof(garvito.ru.RealtimeRecognition.Image))));
            break;
          case DataType.DT_ImageFood:
            m_ImageValue = ((garvito.ru.RealtimeRecognition.Image)(info.GetValue("m_ImageValue", typeof(garvito.ru.RealtimeRecognition.Image))));
            break;
          case DataType.DT_Plate:
            m_WStringValue = ((string)(info.GetValue("m_WStringValue", typeof(string))));
            break;
          default:
            break;
        }
      }
    }
  }

  /// <summary>
  /// A record whose Id and ItemId are sent first, followed by its DataValue union.
  /// </summary>
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderedAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/Data:1.0")]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  public struct Data : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(0)]
    public garvito.ru.Notification.Guid Id;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(1)]
    public garvito.ru.Notification.Guid ItemId;
    /// <summary>
    /// DataValue is a struct, so assigning it copies the discriminator and the field values; an
    /// Image held by reference is still shared.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(2)]
    public garvito.ru.ORM.DataValue DataValue;
    /// <summary>
    /// No check is made that DataValue is initialised, so a default union can be stored and sent as
    /// given.
    /// </summary>
    public Data(garvito.ru.Notification.Guid Id, garvito.ru.Notification.Guid ItemId, garvito.ru.ORM.DataValue DataValue)
    {
      this.Id = Id;
      this.ItemId = ItemId;
      this.DataValue = DataValue;
    }
  }

  /// <summary>
  /// A pair of Guids sent in the order ParentId, then DependantId; swapping the order numbers would
  /// reverse the relation as the peer reads it.
  /// </summary>
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderedAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/Link:1.0")]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  public struct Link : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(0)]
    public garvito.ru.Notification.Guid ParentId;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(1)]
    public garvito.ru.Notification.Guid DependantId;
    public Link(garvito.ru.Notification.Guid ParentId, garvito.ru.Notification.Guid DependantId)
    {
      this.ParentId = ParentId;
      this.DependantId = DependantId;
    }
  }

  /// <summary>
  /// Four doubles sent in the order Left, Top, Width, Height; the constructor stores them without
  /// checking for negative sizes.
  /// </summary>
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderedAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/Rectangle:1.0")]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  public struct Rectangle : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(0)]
    public double Left;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(1)]
    public double Top;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(2)]
    public double Width;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(3)]
    public double Height;
    public Rectangle(double Left, double Top, double Width, double Height)
    {
      this.Left = Left;
      this.Top = Top;
      this.Width = Width;
      this.Height = Height;
    }
  }
}
