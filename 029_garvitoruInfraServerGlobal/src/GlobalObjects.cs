/*
 * Defines the data types and user exceptions that a CORBA interface exchanges over IIOP through
 * the Ch.Elca.Iiop library. The plain structs are marshalled field by field in the order their
 * ExplicitSerializationOrderNr values give. SObject and STimezoneBasic embed SNames, and
 * STimezoneBasic also embeds SStart. STimezone holds either an STimezoneBasic or an SObject, and
 * SPacket holds an SObject, an SRelation or an STimezone, so a packet can carry one union inside
 * another. Each union stores its discriminator beside its branch fields, and its getters refuse
 * any branch the discriminator does not select. Unions and exceptions also support .NET
 * serialization through a GetObjectData method and a private or protected constructor that read
 * back the same keys.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Services;
using System.Runtime.Remoting.Channels;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Holds one constant, ConstVal, equal to -1, under its own repository ID. The class is sealed
  /// and its constructor is private, so no instance can be created and the value is reached only as
  /// _NOTHING.ConstVal.
  /// </summary>
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/NOTHING:1.0")]
  public sealed class _NOTHING : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    
    public const short ConstVal = -1;
    
    private _NOTHING() { }
  }
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Three text fields marshalled in the order Brief, Lengthy, Description. WideCharAttribute(true)
  /// marks each field as a wide string, unlike the exception fields below, which use
  /// WideCharAttribute(false).
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/SNames:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  public struct SNames : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    /// <summary>
    /// The order numbers fix where each field sits in the marshalled struct. Renumbering them
    /// changes the byte layout that peers sharing this repository ID expect.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
    public string Brief;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
    public string Lengthy;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
    public string Description;
    
    public SNames(string Brief, string Lengthy, string Description)
    {
      this.Brief = Brief;
      this.Lengthy = Lengthy;
      this.Description = Description;
    }
  } // struct
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Pairs a Guid from the Notification namespace with its SNames. The Guid is marshalled first,
  /// followed by the three name strings inside Names. The same pair also serves as a group in
  /// SPacket and as the Composite branch of STimezone.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/SObject:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  public struct SObject : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    public garvito.ru.Notification.Guid Id;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public garvito.ru.InfraServer.Global.SNames Names;
    
    public SObject(garvito.ru.Notification.Guid Id, garvito.ru.InfraServer.Global.SNames Names)
    {
      this.Id = Id;
      this.Names = Names;
    }
  } // struct
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Links two Guids of the same type. Only the order numbers tell Parent from Child on the wire,
  /// so swapping them silently reverses every relation.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/SRelation:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  public struct SRelation : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    public garvito.ru.Notification.Guid Parent;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public garvito.ru.Notification.Guid Child;
    
    public SRelation(garvito.ru.Notification.Guid Parent, garvito.ru.Notification.Guid Child)
    {
      this.Parent = Parent;
      this.Child = Child;
    }
  } // struct
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Eight 16-bit fields marshalled from Year down to Millisecond. The constructor copies its
  /// arguments without checking any range or checking that DayOfWeek agrees with the date, so
  /// callers must supply consistent values.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/SStart:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  public struct SStart : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    public short Year;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public short Month;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
    public short DayOfMonth;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
    public short DayOfWeek;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
    public short Hour;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
    public short Minute;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6)]
    public short Second;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(7)]
    public short Millisecond;
    
    /// <summary>
    /// Parameters are assigned in the same order as their serialization numbers. A call therefore
    /// reads like the wire layout, for example (2024, 3, 1, 5, 0, 0, 0, 0).
    /// </summary>
    public SStart(short Year, short Month, short DayOfMonth, short DayOfWeek, short Hour, short Minute, short Second, short Millisecond)
    {
      this.Year = Year;
      this.Month = Month;
      this.DayOfMonth = DayOfMonth;
      this.DayOfWeek = DayOfWeek;
      this.Hour = Hour;
      this.Minute = Minute;
      this.Second = Second;
      this.Millisecond = Millisecond;
    }
  } // struct
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Combines an identity, names, a starting point as SStart and two 64-bit values, Length and
  /// Period, marshalled in that order. Nothing in this struct fixes the units of Length and Period
  /// or relates them to each other.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/STimezoneBasic:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  public struct STimezoneBasic : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    public garvito.ru.Notification.Guid Id;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public garvito.ru.InfraServer.Global.SNames Names;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
    public garvito.ru.InfraServer.Global.SStart Start;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
    public long Length;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
    public long Period;
    
    public STimezoneBasic(garvito.ru.Notification.Guid Id, garvito.ru.InfraServer.Global.SNames Names, garvito.ru.InfraServer.Global.SStart Start, long Length, long Period)
    {
      this.Id = Id;
      this.Names = Names;
      this.Start = Start;
      this.Length = Length;
      this.Period = Period;
    }
  } // struct
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Union over ESetOperation. OP_NONE selects the Basic branch, and every other discriminator
  /// value selects the Composite branch, which acts as the default case. A setter does not clear
  /// the other branch field, so only the discriminator tells which branch is meaningful. A
  /// default-constructed value has m_initalized false, and both getters throw BAD_OPERATION until a
  /// setter has run.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/STimezone:1.0")]
  [Ch.Elca.Iiop.Idl.IdlUnionAttribute()]
  public struct STimezone : ISerializable, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    /// <summary>
    /// Set to true by every setter. When it is false, GetObjectData writes only this flag and skips
    /// the discriminator and both branches.
    /// </summary>
    private bool m_initalized;
    
    /// <summary>
    /// Decides which branch the getters allow and which single branch field GetObjectData writes
    /// and the serialization constructor reads.
    /// </summary>
    private garvito.ru.InfraServer.Global.ESetOperation m_discriminator;
    
    private garvito.ru.InfraServer.Global.STimezoneBasic m_Basic;
    
    private garvito.ru.InfraServer.Global.SObject m_Composite;
    
    public bool IsInitalized
    {
      get
      {
        return m_initalized;
      }
    }
    
    /// <summary>
    /// Type used by the reflection helpers to find the private branch fields by name. Renaming
    /// m_Basic or m_Composite requires changing the string literals in those helpers as well.
    /// </summary>
    public static Type s_type = typeof(garvito.ru.InfraServer.Global.STimezone);
    
    public garvito.ru.InfraServer.Global.ESetOperation Discriminator
    {
      get
      {
        return m_discriminator;
      }
    }
    
    /// <summary>
    /// Lists only OP_NONE. The Composite branch is the default case for all remaining values, so it
    /// has no entry of its own.
    /// </summary>
    private static object[] GetCoveredDiscrValues()
    {
      return new object[] {garvito.ru.InfraServer.Global.ESetOperation.OP_NONE};
    }
    /// <summary>
    /// Throws BAD_OPERATION when no setter has run, or when the Composite branch is active. For
    /// example, after SetComposite(x, v) with any v other than OP_NONE, this getter throws.
    /// </summary>
    public garvito.ru.InfraServer.Global.STimezoneBasic GetBasic() {
      if(m_initalized != true) {
        throw new omg.org.CORBA.BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
      }
      if(m_discriminator != garvito.ru.InfraServer.Global.ESetOperation.OP_NONE) {
        throw new omg.org.CORBA.BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
      }
      return m_Basic;
    }
    /// <summary>
    /// Forces the discriminator to OP_NONE. This setter therefore needs no discriminator argument
    /// and has no check that can fail.
    /// </summary>
    public void SetBasic(garvito.ru.InfraServer.Global.STimezoneBasic val)
    {
      m_initalized = true;
      m_Basic = val;
      m_discriminator = garvito.ru.InfraServer.Global.ESetOperation.OP_NONE;
    }
    /// <summary>
    /// Accepts any initialized discriminator except OP_NONE. The empty if-branch is the passing
    /// case, and the else-branch throws.
    /// </summary>
    public garvito.ru.InfraServer.Global.SObject GetComposite() {
      if(m_initalized != true) {
        throw new omg.org.CORBA.BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
      }
      if((m_discriminator != garvito.ru.InfraServer.Global.ESetOperation.OP_NONE)) {
      } else {
        throw new omg.org.CORBA.BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
      }
      return m_Composite;
    }
    /// <summary>
    /// The caller chooses which non-OP_NONE value to record, and the Discriminator property later
    /// returns that value. Passing OP_NONE raises BAD_PARAM, because that value belongs to the
    /// Basic branch.
    /// </summary>
    public void SetComposite(garvito.ru.InfraServer.Global.SObject val, garvito.ru.InfraServer.Global.ESetOperation discrVal)
    {
      m_initalized = true;
      m_Composite = val;
      m_discriminator = discrVal;
      if((m_discriminator != garvito.ru.InfraServer.Global.ESetOperation.OP_NONE)) {
      } else {
        throw new omg.org.CORBA.BAD_PARAM(34, CompletionStatus.Completed_MayBe);
      }
    }
    
    /// <summary>
    /// Maps a discriminator to the private field that holds its branch, using the same split as the
    /// getters: OP_NONE goes to m_Basic and any other value goes to m_Composite.
    /// </summary>
    private static System.Reflection.FieldInfo GetFieldForDiscriminator(garvito.ru.InfraServer.Global.ESetOperation discrVal)
    {
      if((discrVal == garvito.ru.InfraServer.Global.ESetOperation.OP_NONE)) {
        return s_type.GetField("m_Basic", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
      } else {
        return s_type.GetField("m_Composite", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
      }
    }
    /// <summary>
    /// Returns m_Composite, the field that stands for every discriminator value not listed by
    /// GetCoveredDiscrValues.
    /// </summary>
    private static System.Reflection.FieldInfo GetDefaultField()
    {
      return s_type.GetField("m_Composite", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
    }
    /// <summary>
    /// Always writes the flag. When the union is initialized, it also writes the discriminator and
    /// only the active branch. Each key is the field name and must match the key the private
    /// constructor reads.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("m_initalized", m_initalized, typeof(bool));
      if((m_initalized == true)) {
        info.AddValue("m_discriminator", m_discriminator, typeof(garvito.ru.InfraServer.Global.ESetOperation));
        if((m_discriminator == garvito.ru.InfraServer.Global.ESetOperation.OP_NONE)) {
          info.AddValue("m_Basic", m_Basic, typeof(garvito.ru.InfraServer.Global.STimezoneBasic));
        } else {
          info.AddValue("m_Composite", m_Composite, typeof(garvito.ru.InfraServer.Global.SObject));
        }
      }
    }
    /// <summary>
    /// Mirrors GetObjectData: it reads the flag, then the discriminator, then the one branch that
    /// discriminator names. An uninitialized value round-trips with both branches at their
    /// defaults.
    /// </summary>
    private STimezone(SerializationInfo info, StreamingContext context)
    {
      m_initalized = (bool)info.GetValue("m_initalized", typeof(bool));
      // Every field is assigned up front, because a struct constructor must assign all fields
      // before it returns. This also gives the unread branch a defined value.
      m_discriminator = default(garvito.ru.InfraServer.Global.ESetOperation);
      m_Basic = default(garvito.ru.InfraServer.Global.STimezoneBasic);
      m_Composite = default(garvito.ru.InfraServer.Global.SObject);
      if((m_initalized == true)) {
        m_discriminator = (garvito.ru.InfraServer.Global.ESetOperation)info.GetValue("m_discriminator", typeof(garvito.ru.InfraServer.Global.ESetOperation));
        if((m_discriminator == garvito.ru.InfraServer.Global.ESetOperation.OP_NONE)) {
          m_Basic = (garvito.ru.InfraServer.Global.STimezoneBasic)info.GetValue("m_Basic", typeof(garvito.ru.InfraServer.Global.STimezoneBasic));
        } else {
          m_Composite = (garvito.ru.InfraServer.Global.SObject)info.GetValue("m_Composite", typeof(garvito.ru.InfraServer.Global.SObject));
        }
      }
    }
  } // struct
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Union over EPackContent with three branches. CONT_GROUP, CONT_GROUPS_CREATION and
  /// CONT_GROUPS_REMOVAL select the SObject group. CONT_RELATION and CONT_RELATIONS_REMOVAL select
  /// the SRelation. CONT_TZ, CONT_TZ_CREATION and CONT_TZ_REMOVAL select the STimezone. Any other
  /// discriminator carries no data and can be set only through SetDefault. The same groupings are
  /// repeated in GetCoveredDiscrValues, the getters, the setters, SetDefault,
  /// GetFieldForDiscriminator and both serialization methods, so a new enum value must be added to
  /// all of them.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/SPacket:1.0")]
  [Ch.Elca.Iiop.Idl.IdlUnionAttribute()]
  public struct SPacket : ISerializable, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    /// <summary>
    /// False on a default value, which makes every getter throw BAD_OPERATION. When it is false,
    /// serialization writes only this flag.
    /// </summary>
    private bool m_initalized;
    
    /// <summary>
    /// Several values share one branch. The value itself, for example creation or removal, is what
    /// tells readers what the branch content means.
    /// </summary>
    private garvito.ru.InfraServer.Global.EPackContent m_discriminator;
    
    private garvito.ru.InfraServer.Global.SObject m_Group;
    
    private garvito.ru.InfraServer.Global.SRelation m_Relation;
    
    private garvito.ru.InfraServer.Global.STimezone m_Timezone;
    
    public bool IsInitalized
    {
      get
      {
        return m_initalized;
      }
    }
    
    /// <summary>
    /// Used by GetFieldForDiscriminator to look up the three private branch fields by their string
    /// names.
    /// </summary>
    public static Type s_type = typeof(garvito.ru.InfraServer.Global.SPacket);
    
    public garvito.ru.InfraServer.Global.EPackContent Discriminator
    {
      get
      {
        return m_discriminator;
      }
    }
    
    /// <summary>
    /// Lists the eight values that are bound to a branch. SetDefault rejects exactly these eight.
    /// </summary>
    private static object[] GetCoveredDiscrValues()
    {
      return new object[] {garvito.ru.InfraServer.Global.EPackContent.CONT_GROUP, garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_CREATION, garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_REMOVAL, garvito.ru.InfraServer.Global.EPackContent.CONT_RELATION, garvito.ru.InfraServer.Global.EPackContent.CONT_RELATIONS_REMOVAL, garvito.ru.InfraServer.Global.EPackContent.CONT_TZ, garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_CREATION, garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_REMOVAL};
    }
    /// <summary>
    /// Passes for any of the three group values. For example, a packet filled with SetRelation(r,
    /// CONT_RELATION) makes this getter throw BAD_OPERATION.
    /// </summary>
    public garvito.ru.InfraServer.Global.SObject GetGroup() {
      if(m_initalized != true) {
        throw new omg.org.CORBA.BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
      }
      if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUP) 
                  || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_CREATION) 
                  || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_REMOVAL))) {
      } else {
        throw new omg.org.CORBA.BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
      }
      return m_Group;
    }
    /// <summary>
    /// discrVal must be one of the three group values, or BAD_PARAM is thrown. The value given here
    /// is what later readers see through Discriminator.
    /// </summary>
    public void SetGroup(garvito.ru.InfraServer.Global.SObject val, garvito.ru.InfraServer.Global.EPackContent discrVal)
    {
      m_initalized = true;
      m_Group = val;
      m_discriminator = discrVal;
      if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUP) 
                  || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_CREATION) 
                  || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_REMOVAL))) {
      } else {
        throw new omg.org.CORBA.BAD_PARAM(34, CompletionStatus.Completed_MayBe);
      }
    }
    /// <summary>
    /// Passes only for CONT_RELATION and CONT_RELATIONS_REMOVAL. Timezone and group values make it
    /// throw BAD_OPERATION.
    /// </summary>
    public garvito.ru.InfraServer.Global.SRelation GetRelation() {
      if(m_initalized != true) {
        throw new omg.org.CORBA.BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
      }
      if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_RELATION) 
                  || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_RELATIONS_REMOVAL)) {
      } else {
        throw new omg.org.CORBA.BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
      }
      return m_Relation;
    }
    /// <summary>
    /// Accepts only the two relation values for discrVal. Any other value raises BAD_PARAM.
    /// </summary>
    public void SetRelation(garvito.ru.InfraServer.Global.SRelation val, garvito.ru.InfraServer.Global.EPackContent discrVal)
    {
      m_initalized = true;
      m_Relation = val;
      m_discriminator = discrVal;
      if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_RELATION) 
                  || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_RELATIONS_REMOVAL)) {
      } else {
        throw new omg.org.CORBA.BAD_PARAM(34, CompletionStatus.Completed_MayBe);
      }
    }
    /// <summary>
    /// Passes for the three timezone values. Because STimezone is a struct, the caller receives a
    /// copy of the nested union and reads it through its own Discriminator and getters.
    /// </summary>
    public garvito.ru.InfraServer.Global.STimezone GetTimezone() {
      if(m_initalized != true) {
        throw new omg.org.CORBA.BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
      }
      if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ) 
                  || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_CREATION) 
                  || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_REMOVAL))) {
      } else {
        throw new omg.org.CORBA.BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
      }
      return m_Timezone;
    }
    /// <summary>
    /// Accepts only CONT_TZ, CONT_TZ_CREATION or CONT_TZ_REMOVAL for discrVal. The nested union is
    /// stored as given, including an uninitialized one.
    /// </summary>
    public void SetTimezone(garvito.ru.InfraServer.Global.STimezone val, garvito.ru.InfraServer.Global.EPackContent discrVal)
    {
      m_initalized = true;
      m_Timezone = val;
      m_discriminator = discrVal;
      if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ) 
                  || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_CREATION) 
                  || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_REMOVAL))) {
      } else {
        throw new omg.org.CORBA.BAD_PARAM(34, CompletionStatus.Completed_MayBe);
      }
    }
    /// <summary>
    /// Sets a discriminator that carries no branch data and stores no value. It throws BAD_PARAM
    /// for each of the eight covered values, so SetDefault(CONT_TZ) fails while any other value is
    /// accepted.
    /// </summary>
    public void SetDefault(garvito.ru.InfraServer.Global.EPackContent discrVal)
    {
      m_initalized = true;
      m_discriminator = discrVal;
      if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUP) 
                  || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_CREATION) 
                  || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_REMOVAL) 
                  || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_RELATION) 
                  || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_RELATIONS_REMOVAL) 
                  || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ) 
                  || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_CREATION) 
                  || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_REMOVAL)))))))) {
        throw new omg.org.CORBA.BAD_PARAM(34, CompletionStatus.Completed_MayBe);
      }
    }
    
    /// <summary>
    /// Uses the same three groupings as the getters. It returns null for a discriminator outside
    /// the eight covered values, which matches a case that has no data.
    /// </summary>
    private static System.Reflection.FieldInfo GetFieldForDiscriminator(garvito.ru.InfraServer.Global.EPackContent discrVal)
    {
      switch (discrVal)
      {
        case (garvito.ru.InfraServer.Global.EPackContent.CONT_GROUP):
        case (garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_CREATION):
        case (garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_REMOVAL): {
          return s_type.GetField("m_Group", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        }
        case (garvito.ru.InfraServer.Global.EPackContent.CONT_RELATION):
        case (garvito.ru.InfraServer.Global.EPackContent.CONT_RELATIONS_REMOVAL): {
          return s_type.GetField("m_Relation", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        }
        case (garvito.ru.InfraServer.Global.EPackContent.CONT_TZ):
        case (garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_CREATION):
        case (garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_REMOVAL): {
          return s_type.GetField("m_Timezone", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        }
      }
      return null;
    }
    /// <summary>
    /// Returns null because SPacket has no default branch: uncovered discriminators hold no field
    /// at all.
    /// </summary>
    private static System.Reflection.FieldInfo GetDefaultField()
    {
      return null;
    }
    /// <summary>
    /// For an uncovered discriminator none of the nested tests match. Only the flag and the
    /// discriminator are written in that case.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("m_initalized", m_initalized, typeof(bool));
      if((m_initalized == true)) {
        info.AddValue("m_discriminator", m_discriminator, typeof(garvito.ru.InfraServer.Global.EPackContent));
        if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUP) 
                    || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_CREATION) 
                    || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_REMOVAL))) {
          info.AddValue("m_Group", m_Group, typeof(garvito.ru.InfraServer.Global.SObject));
        } else {
          if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_RELATION) 
                      || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_RELATIONS_REMOVAL)) {
            info.AddValue("m_Relation", m_Relation, typeof(garvito.ru.InfraServer.Global.SRelation));
          } else {
            if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ) 
                        || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_CREATION) 
                        || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_REMOVAL))) {
              // STimezone implements ISerializable, so the nested union is stored through its own
              // GetObjectData. That method writes only its active branch.
              info.AddValue("m_Timezone", m_Timezone, typeof(garvito.ru.InfraServer.Global.STimezone));
            }
          }
        }
      }
    }
    /// <summary>
    /// Reads the keys in the same branches in which GetObjectData wrote them. An uncovered
    /// discriminator leaves all three branch fields at their defaults.
    /// </summary>
    private SPacket(SerializationInfo info, StreamingContext context)
    {
      m_initalized = (bool)info.GetValue("m_initalized", typeof(bool));
      // All four fields are assigned before any branch is read, because a struct constructor must
      // assign every field.
      m_discriminator = default(garvito.ru.InfraServer.Global.EPackContent);
      m_Group = default(garvito.ru.InfraServer.Global.SObject);
      m_Relation = default(garvito.ru.InfraServer.Global.SRelation);
      m_Timezone = default(garvito.ru.InfraServer.Global.STimezone);
      if((m_initalized == true)) {
        m_discriminator = (garvito.ru.InfraServer.Global.EPackContent)info.GetValue("m_discriminator", typeof(garvito.ru.InfraServer.Global.EPackContent));
        if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUP) 
                    || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_CREATION) 
                    || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_GROUPS_REMOVAL))) {
          m_Group = (garvito.ru.InfraServer.Global.SObject)info.GetValue("m_Group", typeof(garvito.ru.InfraServer.Global.SObject));
        } else {
          if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_RELATION) 
                      || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_RELATIONS_REMOVAL)) {
            m_Relation = (garvito.ru.InfraServer.Global.SRelation)info.GetValue("m_Relation", typeof(garvito.ru.InfraServer.Global.SRelation));
          } else {
            if((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ) 
                        || ((m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_CREATION) 
                        || (m_discriminator == garvito.ru.InfraServer.Global.EPackContent.CONT_TZ_REMOVAL))) {
              m_Timezone = (garvito.ru.InfraServer.Global.STimezone)info.GetValue("m_Timezone", typeof(garvito.ru.InfraServer.Global.STimezone));
            }
          }
        }
      }
    }
  } // struct
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// User exception with no fields of its own. GetObjectData and the protected constructor only
  /// pass through to the base class, so the type can be serialized and rebuilt.
  /// </summary>
  [Serializable()]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/XTheIdIsNotUnique:1.0")]
  public class XTheIdIsNotUnique : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
    protected XTheIdIsNotUnique(SerializationInfo info, StreamingContext context) : base(info, context)
    {}
    public XTheIdIsNotUnique() : base()
    {}
  }
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Carries one string, Id, stored under the key "Id" by GetObjectData and read back by the
  /// protected constructor. Both methods must use that same key.
  /// </summary>
  [Serializable()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/XDoesNotExist:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  public class XDoesNotExist : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    /// <summary>
    /// WideCharAttribute(false) marks Id as a narrow string, unlike the wide strings in SNames.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string Id;
    
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("Id", Id, typeof(string));
    }
    protected XDoesNotExist(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // SerializationInfo.GetValue throws SerializationException when the key is missing, so data
      // written without Id cannot be rebuilt.
      Id = ((string)info.GetValue("Id", typeof(string)));
    }
    public XDoesNotExist() : base()
    {}
  }
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// User exception with no fields; its serialization methods defer entirely to the base class.
  /// </summary>
  [Serializable()]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/XInsufficientId:1.0")]
  public class XInsufficientId : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
    protected XInsufficientId(SerializationInfo info, StreamingContext context) : base(info, context)
    {}
    public XInsufficientId() : base()
    {}
  }
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// User exception with no fields; serialization is handled entirely by the base class.
  /// </summary>
  [Serializable()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/XRecursion:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  public class XRecursion : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
    protected XRecursion(SerializationInfo info, StreamingContext context) : base(info, context)
    {}
    public XRecursion() : base()
    {}
  }
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// User exception with no fields; GetObjectData and the serialization constructor only call the
  /// base class.
  /// </summary>
  [Serializable()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/XNothingToCommit:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  public class XNothingToCommit : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
    protected XNothingToCommit(SerializationInfo info, StreamingContext context) : base(info, context)
    {}
    public XNothingToCommit() : base()
    {}
  }
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Carries a narrow string, Reason, written and read under the key "Reason" after the base class
  /// data.
  /// </summary>
  [Serializable()]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/XRepoError:1.0")]
  public class XRepoError : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string Reason;
    
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("Reason", Reason, typeof(string));
    }
    protected XRepoError(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      Reason = ((string)info.GetValue("Reason", typeof(string)));
    }
    public XRepoError() : base()
    {}
  }
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Same shape as XRepoError: one narrow string, Reason, under the same key, but with its own
  /// repository ID. Catch handlers therefore tell the two apart by type, not by content.
  /// </summary>
  [Serializable()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/XTraderError:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  public class XTraderError : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string Reason;
    
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("Reason", Reason, typeof(string));
    }
    protected XTraderError(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      Reason = ((string)info.GetValue("Reason", typeof(string)));
    }
    public XTraderError() : base()
    {}
  }
}

namespace garvito.ru.InfraServer.Global.Slice_package {
  /// <summary>
  /// User exception with no fields, declared in the Slice_package namespace and under a Slice
  /// repository path rather than directly under Global.
  /// </summary>
  [Serializable()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/Slice/XStale:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  public class XStale : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
    protected XStale(SerializationInfo info, StreamingContext context) : base(info, context)
    {}
    public XStale() : base()
    {}
  }
}

namespace garvito.ru.InfraServer.Global {
  /// <summary>
  /// Marshalled in the order GroupId, ObjectId, State. The group is identified by a Guid, while the
  /// member object is identified by a narrow string.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/SGroupMemberEvent:1.0")]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  public struct SGroupMemberEvent : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    public garvito.ru.Notification.Guid GroupId;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string ObjectId;
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
    public garvito.ru.InfraServer.Global.EGroupMemberState State;
    
    public SGroupMemberEvent(garvito.ru.Notification.Guid GroupId, string ObjectId, garvito.ru.InfraServer.Global.EGroupMemberState State)
    {
      this.GroupId = GroupId;
      this.ObjectId = ObjectId;
      this.State = State;
    }
  } // struct
}

namespace garvito.ru.InfraServer.Global.NativeBL {
  /// <summary>
  /// Event struct with a single marshalled field, the Guid of the group whose membership changed.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/NativeBL/SGroupMembershipChangedEvent:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  public struct SGroupMembershipChangedEvent : Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    public garvito.ru.Notification.Guid GroupId;
    
    public SGroupMembershipChangedEvent(garvito.ru.Notification.Guid GroupId)
    {
      this.GroupId = GroupId;
    }
  } // struct
}

namespace garvito.ru.InfraServer.Global.TimezonesManager_package {
  /// <summary>
  /// Carries one narrow string, Zone, saved under the key "Zone". The protected constructor reads
  /// that key back, after the base class data, to rebuild the exception.
  /// </summary>
  [Serializable()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/TimezonesManager/XContainsNestedZones:1.0")]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
  public class XContainsNestedZones : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string Zone;
    
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("Zone", Zone, typeof(string));
    }
    protected XContainsNestedZones(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      Zone = ((string)info.GetValue("Zone", typeof(string)));
    }
    public XContainsNestedZones() : base()
    {}
  }
}
