/*
 * Declares IIOP.NET mappings of CORBA IDL types: two timezone-manager user exceptions, each
 * carrying one narrow string, and four enums of the global module. Each type's repository ID
 * identifies it on the wire, so it must match the IDL the peer uses. The exceptions also support
 * .NET serialization by writing their string in GetObjectData and reading it back in the protected
 * constructor.
 */
namespace garvito.ru.InfraServer.Global.TimezonesManager_package
{

  using System;
  using Ch.Elca.Iiop.Idl;

  [Serializable()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/TimezonesManager/XTooManyOperands:1.0")]
  public class XTooManyOperands : Ch.Elca.Iiop.AbstractUserException, IIdlEntity { 
    /// <summary>
    /// Order number 0 makes this the first and only member marshalled after the inherited exception
    /// data, sent as a narrow string.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    [WideCharAttribute(false)]
    [StringValueAttribute()]
    public string SetOperation;
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      // This key must match the one read in the serialization constructor; otherwise GetValue
      // throws when the exception is deserialized.
      info.AddValue("SetOperation", SetOperation, typeof(string));
    }
    protected XTooManyOperands(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
      this.SetOperation = (System.String) info.GetValue("SetOperation", typeof(System.String));
    }
    public XTooManyOperands() {
      }
    }  // XTooManyOperands

  [Serializable()]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/TimezonesManager/XOutOfRange:1.0")]
  [ExplicitSerializationOrdered()]
  public class XOutOfRange : Ch.Elca.Iiop.AbstractUserException, IIdlEntity { 
    [ExplicitSerializationOrderNr(0)]
    [WideCharAttribute(false)]
    [StringValueAttribute()]
    public string Field;
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      // Same key contract as the constructor below: both sides use "Field".
      info.AddValue("Field", Field, typeof(string));
    }
    protected XOutOfRange(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
      this.Field = (System.String) info.GetValue("Field", typeof(System.String));
    }
    public XOutOfRange() {
      }
    }  // XOutOfRange

}

namespace garvito.ru.InfraServer.Global
{

  using System;
  using Ch.Elca.Iiop.Idl;

  [Serializable()]
  [IdlEnumAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/EGeneration:1.0")]
  public enum EGeneration : int {
    GEN_ROOTS = 0,
    GEN_ALL = 1,
    GEN_LEAVES = 2
  }

  [Serializable()]
  [IdlEnumAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/EGroupMemberState:1.0")]
  public enum EGroupMemberState : int {
    MS_INCLUDED = 0,
    MS_EXCLUDED = 1
  }

  [Serializable()]
  [IdlEnumAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/EPackContent:1.0")]
  public enum EPackContent : int {
    CONT_GROUP = 0,
    CONT_GROUPS_CREATION = 1,
    CONT_GROUPS_REMOVAL = 2,
    CONT_RELATION = 3,
    CONT_RELATIONS_REMOVAL = 4,
    CONT_TZ = 5,
    CONT_TZ_CREATION = 6,
    CONT_TZ_REMOVAL = 7
  }

  [Serializable()]
  [IdlEnumAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/ERelation:1.0")]
  public enum ERelation : int {
    REL_ALL = 0,
    REL_ANCESTORS = 1,
    REL_DESCENDANTS = 2
    }

  }
