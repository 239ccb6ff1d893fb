/*
 * Defines AcfaComponent as a Protocol Buffers message with twelve fields (addresses, display text,
 * two type sub-messages, two flags, group ids, HasChildren, Access and the obsolete Type), plus
 * copying, equality, hashing, binary writing and merging. Writing runs WriteTo then
 * InternalWriteTo, and CalculateSize must count exactly the bytes InternalWriteTo emits. Reading
 * runs MergeFrom(CodedInputStream) then InternalMergeFrom, which dispatches on wire tags. Fields
 * at their default (empty string, false, null, AcfaAccessUnspecified, Acfa) are skipped on write
 * and ignored on merge. Tags the class does not handle are kept in _unknownFields, so they survive
 * a read-then-write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Domain {

  #region Messages

  /// <summary>
  /// Базовый aссeссподсистемы (класс)
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed partial class AcfaComponent : pb::IMessage<AcfaComponent>
      , pb::IBufferMessage
          {
    /// <summary>
    /// Shared parser. Each parse starts from a new empty AcfaComponent and fills it through the
    /// merge path.
    /// </summary>
    private static readonly pb::MessageParser<AcfaComponent> _parser = new pb::MessageParser<AcfaComponent>(() => new AcfaComponent());
    /// <summary>
    /// Holds fields read from input whose tags InternalMergeFrom has no case for. It stays null
    /// until the first such field arrives and is written back after the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<AcfaComponent> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looked up by position in the file descriptor's message list, so the index depends on the
      // order of messages in the schema.
      get { return global::Norvivio.Bl.Domain.DomainReflection.Descriptor.MessageTypes[67]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AcfaComponent() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AcfaComponent(AcfaComponent other) : this() {
      // Deep copy. Strings and enums are immutable values, while ObjectType, InternalType and the
      // group-id list are cloned, so editing the copy's children leaves the source untouched.
      accessPoint_ = other.accessPoint_;
      parentAccessPoint_ = other.parentAccessPoint_;
      displayName_ = other.displayName_;
      displayId_ = other.displayId_;
      objectType_ = other.objectType_ != null ? other.objectType_.Clone() : null;
      internalType_ = other.internalType_ != null ? other.internalType_.Clone() : null;
      isActivated_ = other.isActivated_;
      enabled_ = other.enabled_;
      groupIds_ = other.groupIds_.Clone();
      HasChildren = other.HasChildren;
      access_ = other.access_;
      type_ = other.type_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AcfaComponent Clone() {
      return new AcfaComponent(this);
    }

    /// <summary>Field number for the "access_point" field.</summary>
    public const int AccessPointFieldNumber = 1;
    /// <summary>
    /// Strings default to "" rather than null, and the setter throws on null through CheckNotNull,
    /// so the Length checks further down can rely on a non-null value.
    /// </summary>
    private string accessPoint_ = "";
    /// <summary>
    /// * Уникальный адрес объекта в системе
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AccessPoint {
      get { return accessPoint_; }
      set {
        accessPoint_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "parent_access_point" field.</summary>
    public const int ParentAccessPointFieldNumber = 2;
    private string parentAccessPoint_ = "";
    /// <summary>
    /// * Адрес родителя
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ParentAccessPoint {
      get { return parentAccessPoint_; }
      set {
        parentAccessPoint_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "display_name" field.</summary>
    public const int DisplayNameFieldNumber = 3;
    private string displayName_ = "";
    /// <summary>
    /// * Отображаемое в системе имя
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DisplayName {
      get { return displayName_; }
      set {
        displayName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "display_id" field.</summary>
    public const int DisplayIdFieldNumber = 4;
    private string displayId_ = "";
    /// <summary>
    /// * Отображаемый в системе id
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DisplayId {
      get { return displayId_; }
      set {
        displayId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ObjectType" field.</summary>
    public const int ObjectTypeFieldNumber = 10;
    /// <summary>
    /// Null means the field is absent. ComponentType reads this to choose between the name lookup
    /// and the Type fallback.
    /// </summary>
    private AcfaObjectType objectType_;
    /// <summary>
    /// * Тип системного объекта
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AcfaObjectType ObjectType {
      get { return objectType_; }
      set {
        objectType_ = value;
      }
    }

    /// <summary>Field number for the "InternalType" field.</summary>
    public const int InternalTypeFieldNumber = 8;
    private InternalType internalType_;
    /// <summary>
    /// * Тип конечного внутреннего устройства
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public InternalType InternalType {
      get { return internalType_; }
      set {
        internalType_ = value;
      }
    }

    /// <summary>Field number for the "IsActivated" field.</summary>
    public const int IsActivatedFieldNumber = 6;
    private bool isActivated_;
    /// <summary>
    /// * Объекта активирован (на сервере)
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsActivated {
      get { return isActivated_; }
      set {
        isActivated_ = value;
      }
    }

    /// <summary>Field number for the "Enabled" field.</summary>
    public const int EnabledFieldNumber = 7;
    private bool enabled_;
    /// <summary>
    /// * Объекта включен
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Enabled {
      get { return enabled_; }
      set {
        enabled_ = value;
      }
    }

    /// <summary>Field number for the "GroupIds" field.</summary>
    public const int GroupIdsFieldNumber = 11;
    /// <summary>
    /// Codec for the repeated string field with tag 90: field 11 shifted left three bits plus wire
    /// type 2 (length-delimited), 11 × 8 + 2 = 90.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_groupIds_codec
        = pb::FieldCodec.ForString(90);
    /// <summary>
    /// Readonly with no setter, so callers add or clear entries on the existing list rather than
    /// replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<string> groupIds_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> GroupIds {
      get { return groupIds_; }
    }

    /// <summary>Field number for the "HasChildren" field.</summary>
    public const int HasChildrenFieldNumber = 12;
    /// <summary>
    /// Wrapper codec with tag 98 (12 × 8 + 2). The value travels as a nested wrapper message, which
    /// lets null (absent) be told apart from an explicit false.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_hasChildren_codec = pb::FieldCodec.ForStructWrapper<bool>(98);
    private bool? hasChildren_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? HasChildren {
      get { return hasChildren_; }
      set {
        hasChildren_ = value;
      }
    }

    /// <summary>Field number for the "acfa_access" field.</summary>
    public const int AccessFieldNumber = 9;
    /// <summary>
    /// AcfaAccessUnspecified is the default. It is skipped on write and ignored by MergeFrom, so
    /// merging can never reset Access to it.
    /// </summary>
    private global::Norvivio.Bl.Security.EAcfaAccess access_ = global::Norvivio.Bl.Security.EAcfaAccess.AcfaAccessUnspecified;
    /// <summary>
    /// * Доступ к объектам прав в подсистеме
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Security.EAcfaAccess Access {
      get { return access_; }
      set {
        access_ = value;
      }
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 5;
    /// <summary>
    /// Acfa is treated as the default: InternalWriteTo, CalculateSize, GetHashCode and MergeFrom
    /// all skip Type when it equals Acfa.
    /// </summary>
    private EAcfaComponentType type_ = EAcfaComponentType.Acfa;
    /// <summary>
    /// * Тип объекта (deprecated, используйте ObjectType)
    /// </summary>
    [global::System.ObsoleteAttribute]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EAcfaComponentType Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as AcfaComponent);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(AcfaComponent other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares field by field. Strings compare by value, and sub-messages go through
      // object.Equals, so two nulls count as equal. Group ids compare element by element in order,
      // and the unknown fields are compared last.
      if (AccessPoint != other.AccessPoint) return false;
      if (ParentAccessPoint != other.ParentAccessPoint) return false;
      if (DisplayName != other.DisplayName) return false;
      if (DisplayId != other.DisplayId) return false;
      if (!object.Equals(ObjectType, other.ObjectType)) return false;
      if (!object.Equals(InternalType, other.InternalType)) return false;
      if (IsActivated != other.IsActivated) return false;
      if (Enabled != other.Enabled) return false;
      if(!groupIds_.Equals(other.groupIds_)) return false;
      if (HasChildren != other.HasChildren) return false;
      if (Access != other.Access) return false;
      if (Type != other.Type) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs in the hashes of non-default fields only, matching what Equals and serialization
      // treat as set. A new instance therefore hashes to 1 XOR the empty group-id list's hash.
      int hash = 1;
      if (AccessPoint.Length != 0) hash ^= AccessPoint.GetHashCode();
      if (ParentAccessPoint.Length != 0) hash ^= ParentAccessPoint.GetHashCode();
      if (DisplayName.Length != 0) hash ^= DisplayName.GetHashCode();
      if (DisplayId.Length != 0) hash ^= DisplayId.GetHashCode();
      if (objectType_ != null) hash ^= ObjectType.GetHashCode();
      if (internalType_ != null) hash ^= InternalType.GetHashCode();
      if (IsActivated != false) hash ^= IsActivated.GetHashCode();
      if (Enabled != false) hash ^= Enabled.GetHashCode();
      hash ^= groupIds_.GetHashCode();
      if (hasChildren_ != null) hash ^= HasChildren.GetHashCode();
      if (Access != global::Norvivio.Bl.Security.EAcfaAccess.AcfaAccessUnspecified) hash ^= Access.GetHashCode();
      if (Type != EAcfaComponentType.Acfa) hash ^= Type.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based writer, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are emitted in ascending field number, 1 through 12. Each is a one-byte tag (field
      // × 8 + wire type) followed by the value; for example, AccessPoint is 1 × 8 + 2 = 10.
      if (AccessPoint.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(AccessPoint);
      }
      if (ParentAccessPoint.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(ParentAccessPoint);
      }
      if (DisplayName.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(DisplayName);
      }
      if (DisplayId.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(DisplayId);
      }
      if (Type != EAcfaComponentType.Acfa) {
        // Type is field 5 with varint wire type 0, so 5 × 8 + 0 = 40. The enum is written as its
        // integer value.
        output.WriteRawTag(40);
        output.WriteEnum((int) Type);
      }
      if (IsActivated != false) {
        output.WriteRawTag(48);
        output.WriteBool(IsActivated);
      }
      if (Enabled != false) {
        output.WriteRawTag(56);
        output.WriteBool(Enabled);
      }
      if (internalType_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(InternalType);
      }
      if (Access != global::Norvivio.Bl.Security.EAcfaAccess.AcfaAccessUnspecified) {
        output.WriteRawTag(72);
        output.WriteEnum((int) Access);
      }
      if (objectType_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(ObjectType);
      }
      // An empty list writes nothing; otherwise each entry gets its own tag 90.
      groupIds_.WriteTo(ref output, _repeated_groupIds_codec);
      // Written only when set, so null stays absent on the wire while an explicit false is still
      // sent.
      if (hasChildren_ != null) {
        _single_hasChildren_codec.WriteTagAndValue(ref output, HasChildren);
      }
      // Unknown fields go last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must agree byte for byte with InternalWriteTo, because callers rely on it to size buffers
      // and length prefixes. Each tag here costs 1 byte, since every tag is below 128.
      int size = 0;
      if (AccessPoint.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AccessPoint);
      }
      if (ParentAccessPoint.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ParentAccessPoint);
      }
      if (DisplayName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DisplayName);
      }
      if (DisplayId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DisplayId);
      }
      if (objectType_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ObjectType);
      }
      if (internalType_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(InternalType);
      }
      if (IsActivated != false) {
        // One tag byte plus one byte for the bool varint.
        size += 1 + 1;
      }
      if (Enabled != false) {
        size += 1 + 1;
      }
      size += groupIds_.CalculateSize(_repeated_groupIds_codec);
      if (hasChildren_ != null) {
        size += _single_hasChildren_codec.CalculateSizeWithTag(HasChildren);
      }
      if (Access != global::Norvivio.Bl.Security.EAcfaAccess.AcfaAccessUnspecified) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Access);
      }
      if (Type != EAcfaComponentType.Acfa) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(AcfaComponent other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Scalar fields are copied only when the source value is non-default. Merging can fill or
      // overwrite a value but cannot clear it back to "", false, AcfaAccessUnspecified or Acfa.
      if (other.AccessPoint.Length != 0) {
        AccessPoint = other.AccessPoint;
      }
      if (other.ParentAccessPoint.Length != 0) {
        ParentAccessPoint = other.ParentAccessPoint;
      }
      if (other.DisplayName.Length != 0) {
        DisplayName = other.DisplayName;
      }
      if (other.DisplayId.Length != 0) {
        DisplayId = other.DisplayId;
      }
      // Sub-messages merge recursively. An absent target is first created empty, then the source's
      // set fields are merged into it instead of the whole object being replaced.
      if (other.objectType_ != null) {
        if (objectType_ == null) {
          ObjectType = new global::Norvivio.Bl.Domain.AcfaObjectType();
        }
        ObjectType.MergeFrom(other.ObjectType);
      }
      if (other.internalType_ != null) {
        if (internalType_ == null) {
          InternalType = new global::Norvivio.Bl.Domain.InternalType();
        }
        InternalType.MergeFrom(other.InternalType);
      }
      if (other.IsActivated != false) {
        IsActivated = other.IsActivated;
      }
      if (other.Enabled != false) {
        Enabled = other.Enabled;
      }
      // Group ids are appended, not replaced, and duplicates are kept: merging {"a"} into {"a"}
      // gives {"a","a"}.
      groupIds_.Add(other.groupIds_);
      if (other.hasChildren_ != null) {
        // HasChildren takes the source value when the target is null or the source is true, so
        // true wins. A target of true plus a source of false stays true; a target of null plus a
        // source of false becomes false.
        if (hasChildren_ == null || other.HasChildren != false) {
          HasChildren = other.HasChildren;
        }
      }
      if (other.Access != global::Norvivio.Bl.Security.EAcfaAccess.AcfaAccessUnspecified) {
        Access = other.Access;
      }
      if (other.Type != EAcfaComponentType.Acfa) {
        Type = other.Type;
      }
      // Unknown fields from both sides are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to the buffer-based reader, which calls InternalMergeFrom. Reading merges into
      // the current contents rather than clearing them first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; every other tag goes to
      // exactly one case.
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag hold the wire type, and type 4 marks the end of a group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Tags with no case are stored in _unknownFields instead of failing. This includes
            // known fields sent with an unexpected wire type, such as field 1 as varint, tag 8.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If a scalar tag appears more than once, each read overwrites the earlier one, so the
            // last occurrence wins.
            AccessPoint = input.ReadString();
            break;
          }
          case 18: {
            ParentAccessPoint = input.ReadString();
            break;
          }
          case 26: {
            DisplayName = input.ReadString();
            break;
          }
          case 34: {
            DisplayId = input.ReadString();
            break;
          }
          case 40: {
            // The value is cast without a range check, so a number the enum does not name is kept
            // as that integer.
            Type = (global::Norvivio.Bl.Domain.EAcfaComponentType) input.ReadEnum();
            break;
          }
          case 48: {
            IsActivated = input.ReadBool();
            break;
          }
          case 56: {
            Enabled = input.ReadBool();
            break;
          }
          case 66: {
            // If the sub-message is already present, a second occurrence merges into it rather
            // than replacing it.
            if (internalType_ == null) {
              InternalType = new global::Norvivio.Bl.Domain.InternalType();
            }
            input.ReadMessage(InternalType);
            break;
          }
          case 72: {
            Access = (global::Norvivio.Bl.Security.EAcfaAccess) input.ReadEnum();
            break;
          }
          case 82: {
            if (objectType_ == null) {
              ObjectType = new global::Norvivio.Bl.Domain.AcfaObjectType();
            }
            input.ReadMessage(ObjectType);
            break;
          }
          case 90: {
            // Each occurrence of tag 90 appends its entries to the existing list.
            groupIds_.AddEntriesFrom(ref input, _repeated_groupIds_codec);
            break;
          }
          case 98: {
            bool? value = _single_hasChildren_codec.Read(ref input);
            // Same true-wins rule as MergeFrom: a later false does not overwrite an earlier value,
            // but a later true does.
            if (hasChildren_ == null || value != false) {
              HasChildren = value;
            }
            break;
          }
        }
      }
    }
  }

  #endregion

}
#endregion Designer generated code
