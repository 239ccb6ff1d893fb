#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Security {

#region Messages
/// <summary>
/// Sealed message type. Unset scalars keep their defaults ("" and false), and such defaults are
/// skipped when writing, hashing and merging, so a default value and an absent field cannot be told
/// apart.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class ObjectPermissionsInfo : pb::IMessage<ObjectPermissionsInfo>
    , pb::IBufferMessage
    {
  /// <summary>
  /// One shared parser for the type. Its factory gives each parse a fresh empty instance to merge
  /// bytes into.
  /// </summary>
  private static readonly pb::MessageParser<ObjectPermissionsInfo> _parser = new pb::MessageParser<ObjectPermissionsInfo>(() => new ObjectPermissionsInfo());
  /// <summary>
  /// Fields read from the wire whose tags this type does not handle. They stay null until the first
  /// unknown tag is met, and they are written back out, so such data survives a parse-and-write
  /// round trip.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<ObjectPermissionsInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Picks this type's descriptor by its position in the reflection class's message list, so the
    // index must keep matching that list's order.
    get { return global::Norvivio.Bl.Security.ObjectPermissionsInfoReflection.Descriptor.MessageTypes[7]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ObjectPermissionsInfo() {
  }

  /// <summary>
  /// Copy constructor behind Clone. Strings are immutable, so sharing them is enough, but the
  /// active oneof message is cloned so the copy and the original never share a mutable sub-message.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ObjectPermissionsInfo(ObjectPermissionsInfo other) : this() {
    accessPoint_ = other.accessPoint_;
    displayName_ = other.displayName_;
    displayId_ = other.displayId_;
    hasChildren_ = other.hasChildren_;
    inherited_ = other.inherited_;
    // Only the active case is copied. With PermissionCase None, no branch runs and the copy's
    // oneof stays empty.
    switch (other.PermissionCase) {
      case PermissionOneofCase.CameraPermissions:
        CameraPermissions = other.CameraPermissions.Clone();
        break;
      case PermissionOneofCase.MicrophonePermissions:
        MicrophonePermissions = other.MicrophonePermissions.Clone();
        break;
      case PermissionOneofCase.TelemetryPermissions:
        TelemetryPermissions = other.TelemetryPermissions.Clone();
        break;
      case PermissionOneofCase.ArchivePermissions:
        ArchivePermissions = other.ArchivePermissions.Clone();
        break;
      case PermissionOneofCase.AcfaPermissions:
        AcfaPermissions = other.AcfaPermissions.Clone();
        break;
      case PermissionOneofCase.VideowallPermissions:
        VideowallPermissions = other.VideowallPermissions.Clone();
        break;
      case PermissionOneofCase.PluginPermissions:
        PluginPermissions = other.PluginPermissions.Clone();
        break;
    }

    // Unknown fields are cloned as well, so later merges into the copy leave the original's set
    // unchanged.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ObjectPermissionsInfo Clone() {
    return new ObjectPermissionsInfo(this);
  }

  /// <summary>
  /// Strings start as "" rather than null. Length checks elsewhere therefore never meet a null, and
  /// the setters below keep that rule.
  /// </summary>
  private string accessPoint_ = "";
  /// <summary>Field number for the "accessPoint" field.</summary>
  public const int AccessPointFieldNumber = 1;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string AccessPoint {
    get { return accessPoint_; }
    set {
      // A null assignment throws here, so AccessPoint is never null. The same applies to
      // DisplayName and DisplayId.
      accessPoint_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  private string displayName_ = "";
  /// <summary>Field number for the "displayName" field.</summary>
  public const int DisplayNameFieldNumber = 2;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DisplayName {
    get { return displayName_; }
    set {
      displayName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  private string displayId_ = "";
  /// <summary>Field number for the "displayId" field.</summary>
  public const int DisplayIdFieldNumber = 3;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DisplayId {
    get { return displayId_; }
    set {
      displayId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "hasChildren" field.</summary>
  public const int HasChildrenFieldNumber = 4;
  private bool hasChildren_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasChildren {
    get { return hasChildren_; }
    set {
      hasChildren_ = value;
    }
  }

  /// <summary>Field number for the "inherited" field.</summary>
  public const int InheritedFieldNumber = 5;
  private bool inherited_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Inherited {
    get { return inherited_; }
    set {
      inherited_ = value;
    }
  }

  /// <summary>Field number for the "cameraPermissions" field.</summary>
  public const int CameraPermissionsFieldNumber = 10;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Norvivio.Bl.Security.CameraPermissions CameraPermissions {
    // Reading a case that is not active returns null instead of throwing. For example, after
    // PluginPermissions is set, CameraPermissions reads as null.
    get { return permissionCase_ == PermissionOneofCase.CameraPermissions ? (global::Norvivio.Bl.Security.CameraPermissions) permission_ : null; }
    set {
      // Setting any oneof member replaces whatever case was stored before. Assigning null sets the
      // case to None, which is equivalent to ClearPermission.
      permission_ = value;
      permissionCase_ = value == null ? PermissionOneofCase.None : PermissionOneofCase.CameraPermissions;
    }
  }

  /// <summary>Field number for the "microphonePermissions" field.</summary>
  public const int MicrophonePermissionsFieldNumber = 11;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Norvivio.Bl.Security.MicrophonePermissions MicrophonePermissions {
    get { return permissionCase_ == PermissionOneofCase.MicrophonePermissions ? (global::Norvivio.Bl.Security.MicrophonePermissions) permission_ : null; }
    set {
      permission_ = value;
      permissionCase_ = value == null ? PermissionOneofCase.None : PermissionOneofCase.MicrophonePermissions;
    }
  }

  /// <summary>Field number for the "telemetryPermissions" field.</summary>
  public const int TelemetryPermissionsFieldNumber = 12;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Norvivio.Bl.Security.TelemetryPermissions TelemetryPermissions {
    get { return permissionCase_ == PermissionOneofCase.TelemetryPermissions ? (global::Norvivio.Bl.Security.TelemetryPermissions) permission_ : null; }
    set {
      permission_ = value;
      permissionCase_ = value == null ? PermissionOneofCase.None : PermissionOneofCase.TelemetryPermissions;
    }
  }

  /// <summary>Field number for the "archivePermissions" field.</summary>
  public const int ArchivePermissionsFieldNumber = 13;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Norvivio.Bl.Security.ArchivePermissions ArchivePermissions {
    get { return permissionCase_ == PermissionOneofCase.ArchivePermissions ? (global::Norvivio.Bl.Security.ArchivePermissions) permission_ : null; }
    set {
      permission_ = value;
      permissionCase_ = value == null ? PermissionOneofCase.None : PermissionOneofCase.ArchivePermissions;
    }
  }

  /// <summary>Field number for the "acfaPermissions" field.</summary>
  public const int AcfaPermissionsFieldNumber = 15;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Norvivio.Bl.Security.AcfaPermissions AcfaPermissions {
    get { return permissionCase_ == PermissionOneofCase.AcfaPermissions ? (global::Norvivio.Bl.Security.AcfaPermissions) permission_ : null; }
    set {
      permission_ = value;
      permissionCase_ = value == null ? PermissionOneofCase.None : PermissionOneofCase.AcfaPermissions;
    }
  }

  /// <summary>Field number for the "videowallPermissions" field.</summary>
  public const int VideowallPermissionsFieldNumber = 14;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Norvivio.Bl.Security.VideoWallPermissions VideowallPermissions {
    get { return permissionCase_ == PermissionOneofCase.VideowallPermissions ? (global::Norvivio.Bl.Security.VideoWallPermissions) permission_ : null; }
    set {
      permission_ = value;
      permissionCase_ = value == null ? PermissionOneofCase.None : PermissionOneofCase.VideowallPermissions;
    }
  }

  /// <summary>Field number for the "pluginPermissions" field.</summary>
  public const int PluginPermissionsFieldNumber = 16;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Norvivio.Bl.Security.PluginPermissions PluginPermissions {
    get { return permissionCase_ == PermissionOneofCase.PluginPermissions ? (global::Norvivio.Bl.Security.PluginPermissions) permission_ : null; }
    set {
      permission_ = value;
      permissionCase_ = value == null ? PermissionOneofCase.None : PermissionOneofCase.PluginPermissions;
    }
  }

  /// <summary>
  /// Backing store shared by all seven oneof accessors. It holds one object of whichever type
  /// permissionCase_ names, so the two fields must always be updated together.
  /// </summary>
  private object permission_;
  /// <summary>Enum of possible cases for the "permission" oneof.</summary>
  public enum PermissionOneofCase {
    /// <summary>
    /// Each member's value equals its field number, so None (0) matches no field. Acfa is 15 and
    /// Videowall is 14, following their field numbers rather than their listing order.
    /// </summary>
    None = 0,
    CameraPermissions = 10,
    MicrophonePermissions = 11,
    TelemetryPermissions = 12,
    ArchivePermissions = 13,
    AcfaPermissions = 15,
    VideowallPermissions = 14,
    PluginPermissions = 16,
  }
  /// <summary>
  /// Starts as None, which every switch and if-chain here treats as "nothing to write, copy or
  /// merge".
  /// </summary>
  private PermissionOneofCase permissionCase_ = PermissionOneofCase.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public PermissionOneofCase PermissionCase {
    get { return permissionCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearPermission() {
    // Resets both halves of the oneof, so no accessor can return a stale object after clearing.
    permissionCase_ = PermissionOneofCase.None;
    permission_ = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // A non-ObjectPermissionsInfo argument becomes null through the "as" cast and then compares
    // unequal in the typed overload.
    return Equals(other as ObjectPermissionsInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(ObjectPermissionsInfo other) {
    // Null is never equal. The same reference short-circuits to true before any field is compared.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // String comparison here is by value, using the C# string == operator.
    if (AccessPoint != other.AccessPoint) return false;
    if (DisplayName != other.DisplayName) return false;
    if (DisplayId != other.DisplayId) return false;
    if (HasChildren != other.HasChildren) return false;
    if (Inherited != other.Inherited) return false;
    // Each accessor returns null unless its case is active. Two messages with no permission
    // therefore pass all seven checks as null-equals-null, and differing cases fail on the first
    // mismatched accessor.
    if (!object.Equals(CameraPermissions, other.CameraPermissions)) return false;
    if (!object.Equals(MicrophonePermissions, other.MicrophonePermissions)) return false;
    if (!object.Equals(TelemetryPermissions, other.TelemetryPermissions)) return false;
    if (!object.Equals(ArchivePermissions, other.ArchivePermissions)) return false;
    if (!object.Equals(AcfaPermissions, other.AcfaPermissions)) return false;
    if (!object.Equals(VideowallPermissions, other.VideowallPermissions)) return false;
    if (!object.Equals(PluginPermissions, other.PluginPermissions)) return false;
    // Case equality is checked after the values; at that point differing cases have already failed
    // on an accessor.
    if (PermissionCase != other.PermissionCase) return false;
    // Unknown fields also count. Two messages with identical known fields but different
    // unrecognised wire data are unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // The hash is built by XOR from a seed of 1. Default-valued fields are skipped, which keeps it
    // consistent with Equals treating unset and default alike.
    int hash = 1;
    // Example: with only AccessPoint set, the hash is 1 XOR AccessPoint's hash code. An empty
    // string contributes nothing.
    if (AccessPoint.Length != 0) hash ^= AccessPoint.GetHashCode();
    if (DisplayName.Length != 0) hash ^= DisplayName.GetHashCode();
    if (DisplayId.Length != 0) hash ^= DisplayId.GetHashCode();
    if (HasChildren != false) hash ^= HasChildren.GetHashCode();
    if (Inherited != false) hash ^= Inherited.GetHashCode();
    if (permissionCase_ == PermissionOneofCase.CameraPermissions) hash ^= CameraPermissions.GetHashCode();
    if (permissionCase_ == PermissionOneofCase.MicrophonePermissions) hash ^= MicrophonePermissions.GetHashCode();
    if (permissionCase_ == PermissionOneofCase.TelemetryPermissions) hash ^= TelemetryPermissions.GetHashCode();
    if (permissionCase_ == PermissionOneofCase.ArchivePermissions) hash ^= ArchivePermissions.GetHashCode();
    if (permissionCase_ == PermissionOneofCase.AcfaPermissions) hash ^= AcfaPermissions.GetHashCode();
    if (permissionCase_ == PermissionOneofCase.VideowallPermissions) hash ^= VideowallPermissions.GetHashCode();
    if (permissionCase_ == PermissionOneofCase.PluginPermissions) hash ^= PluginPermissions.GetHashCode();
    // The case number is mixed in as well. Two messages holding equal-hashing sub-messages under
    // different cases therefore usually hash differently.
    hash ^= (int) permissionCase_;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Produces JSON-style text for debugging. It is also what the DebuggerDisplay attribute shows.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands off to the library, which calls InternalWriteTo below with a write context for the
    // stream.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag byte is field number times 8 plus wire type. AccessPoint is field 1 with
    // length-delimited type 2, giving 10. Likewise 18 and 26 are fields 2 and 3, while 32 and 40
    // are fields 4 and 5 as varints.
    if (AccessPoint.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(AccessPoint);
    }
    if (DisplayName.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(DisplayName);
    }
    if (DisplayId.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(DisplayId);
    }
    if (HasChildren != false) {
      output.WriteRawTag(32);
      output.WriteBool(HasChildren);
    }
    if (Inherited != false) {
      output.WriteRawTag(40);
      output.WriteBool(Inherited);
    }
    // The oneof cases are written in field-number order: 82 is field 10 (10*8+2), then 90, 98 and
    // 106 for fields 11 to 13.
    if (permissionCase_ == PermissionOneofCase.CameraPermissions) {
      output.WriteRawTag(82);
      output.WriteMessage(CameraPermissions);
    }
    if (permissionCase_ == PermissionOneofCase.MicrophonePermissions) {
      output.WriteRawTag(90);
      output.WriteMessage(MicrophonePermissions);
    }
    if (permissionCase_ == PermissionOneofCase.TelemetryPermissions) {
      output.WriteRawTag(98);
      output.WriteMessage(TelemetryPermissions);
    }
    if (permissionCase_ == PermissionOneofCase.ArchivePermissions) {
      output.WriteRawTag(106);
      output.WriteMessage(ArchivePermissions);
    }
    // Videowall (field 14, tag 114) is written before Acfa (field 15, tag 122), following field
    // numbers, not the property order.
    if (permissionCase_ == PermissionOneofCase.VideowallPermissions) {
      output.WriteRawTag(114);
      output.WriteMessage(VideowallPermissions);
    }
    if (permissionCase_ == PermissionOneofCase.AcfaPermissions) {
      output.WriteRawTag(122);
      output.WriteMessage(AcfaPermissions);
    }
    if (permissionCase_ == PermissionOneofCase.PluginPermissions) {
      // Field 16 gives tag 16*8+2 = 130, which is 128 or more and so takes two varint bytes: 130
      // (low seven bits 2 plus the continuation bit) and then 1.
      output.WriteRawTag(130, 1);
      output.WriteMessage(PluginPermissions);
    }
    // Unrecognised fields read earlier are written last, after all known fields.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must agree byte for byte with InternalWriteTo. Any field added to one method has to be added
    // to the other.
    int size = 0;
    if (AccessPoint.Length != 0) {
      // One byte for the tag plus the length prefix and the UTF-8 bytes. For example, "ab" costs 1
      // + (1 + 2) = 4 bytes.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(AccessPoint);
    }
    if (DisplayName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DisplayName);
    }
    if (DisplayId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DisplayId);
    }
    if (HasChildren != false) {
      // One tag byte plus one varint byte for true. False is not written, so it costs nothing.
      size += 1 + 1;
    }
    if (Inherited != false) {
      size += 1 + 1;
    }
    if (permissionCase_ == PermissionOneofCase.CameraPermissions) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(CameraPermissions);
    }
    if (permissionCase_ == PermissionOneofCase.MicrophonePermissions) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(MicrophonePermissions);
    }
    if (permissionCase_ == PermissionOneofCase.TelemetryPermissions) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(TelemetryPermissions);
    }
    if (permissionCase_ == PermissionOneofCase.ArchivePermissions) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(ArchivePermissions);
    }
    if (permissionCase_ == PermissionOneofCase.AcfaPermissions) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(AcfaPermissions);
    }
    if (permissionCase_ == PermissionOneofCase.VideowallPermissions) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(VideowallPermissions);
    }
    if (permissionCase_ == PermissionOneofCase.PluginPermissions) {
      // Two bytes here because tag 130 takes two varint bytes, as shown in InternalWriteTo.
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(PluginPermissions);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(ObjectPermissionsInfo other) {
    // Merging from null does nothing.
    if (other == null) {
      return;
    }
    // Only non-default scalars overwrite. A merge can never set a string back to "" or a flag back
    // to false, so use the setters for that.
    if (other.AccessPoint.Length != 0) {
      AccessPoint = other.AccessPoint;
    }
    if (other.DisplayName.Length != 0) {
      DisplayName = other.DisplayName;
    }
    if (other.DisplayId.Length != 0) {
      DisplayId = other.DisplayId;
    }
    if (other.HasChildren != false) {
      HasChildren = other.HasChildren;
    }
    if (other.Inherited != false) {
      Inherited = other.Inherited;
    }
    // If the other message holds the same case, the sub-messages are merged field by field. If it
    // holds a different case, the getter below returns null, so a new instance is created and set,
    // and the current case is replaced.
    switch (other.PermissionCase) {
      case PermissionOneofCase.CameraPermissions:
        // Example: this holds ArchivePermissions and other holds CameraPermissions.
        // CameraPermissions reads null here, a fresh one is assigned, and ArchivePermissions is
        // dropped.
        if (CameraPermissions == null) {
          CameraPermissions = new global::Norvivio.Bl.Security.CameraPermissions();
        }
        CameraPermissions.MergeFrom(other.CameraPermissions);
        break;
      case PermissionOneofCase.MicrophonePermissions:
        if (MicrophonePermissions == null) {
          MicrophonePermissions = new global::Norvivio.Bl.Security.MicrophonePermissions();
        }
        MicrophonePermissions.MergeFrom(other.MicrophonePermissions);
        break;
      case PermissionOneofCase.TelemetryPermissions:
        if (TelemetryPermissions == null) {
          TelemetryPermissions = new global::Norvivio.Bl.Security.TelemetryPermissions();
        }
        TelemetryPermissions.MergeFrom(other.TelemetryPermissions);
        break;
      case PermissionOneofCase.ArchivePermissions:
        if (ArchivePermissions == null) {
          ArchivePermissions = new global::Norvivio.Bl.Security.ArchivePermissions();
        }
        ArchivePermissions.MergeFrom(other.ArchivePermissions);
        break;
      case PermissionOneofCase.AcfaPermissions:
        if (AcfaPermissions == null) {
          AcfaPermissions = new global::Norvivio.Bl.Security.AcfaPermissions();
        }
        AcfaPermissions.MergeFrom(other.AcfaPermissions);
        break;
      case PermissionOneofCase.VideowallPermissions:
        if (VideowallPermissions == null) {
          VideowallPermissions = new global::Norvivio.Bl.Security.VideoWallPermissions();
        }
        VideowallPermissions.MergeFrom(other.VideowallPermissions);
        break;
      case PermissionOneofCase.PluginPermissions:
        if (PluginPermissions == null) {
          PluginPermissions = new global::Norvivio.Bl.Security.PluginPermissions();
        }
        PluginPermissions.MergeFrom(other.PluginPermissions);
        break;
    }

    // Combines the two unknown-field sets. The result can stay null when neither side has any.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Parses from the stream into this existing instance through InternalMergeFrom, so fields
    // already set are merged with, not cleared.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // A tag of 0 means the input is exhausted, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. Returning here stops this message at the boundary of
      // an enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
        default:
          // Any tag without a case, including a known field number sent with an unexpected wire
          // type, is kept in the unknown-field set instead of being dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // The case labels are the same tag values InternalWriteTo writes. A scalar that appears
        // more than once is simply overwritten, so the last value wins.
        case 10: {
          AccessPoint = input.ReadString();
          break;
        }
        case 18: {
          DisplayName = input.ReadString();
          break;
        }
        case 26: {
          DisplayId = input.ReadString();
          break;
        }
        case 32: {
          HasChildren = input.ReadBool();
          break;
        }
        case 40: {
          Inherited = input.ReadBool();
          break;
        }
        case 82: {
          // A fresh sub-message is built and assigned at the end, so reading this tag always makes
          // CameraPermissions the active case.
          global::Norvivio.Bl.Security.CameraPermissions subBuilder = new global::Norvivio.Bl.Security.CameraPermissions();
          // When the same case is already active, its current contents seed the new instance. A
          // field repeated in the input, or a parse into a populated message, then merges instead
          // of replacing.
          if (permissionCase_ == PermissionOneofCase.CameraPermissions) {
            subBuilder.MergeFrom(CameraPermissions);
          }
          // Reads the length-prefixed body into the builder. Assigning it afterwards swaps in the
          // complete sub-message in one step.
          input.ReadMessage(subBuilder);
          CameraPermissions = subBuilder;
          break;
        }
        case 90: {
          global::Norvivio.Bl.Security.MicrophonePermissions subBuilder = new global::Norvivio.Bl.Security.MicrophonePermissions();
          if (permissionCase_ == PermissionOneofCase.MicrophonePermissions) {
            subBuilder.MergeFrom(MicrophonePermissions);
          }
          input.ReadMessage(subBuilder);
          MicrophonePermissions = subBuilder;
          break;
        }
        case 98: {
          global::Norvivio.Bl.Security.TelemetryPermissions subBuilder = new global::Norvivio.Bl.Security.TelemetryPermissions();
          if (permissionCase_ == PermissionOneofCase.TelemetryPermissions) {
            subBuilder.MergeFrom(TelemetryPermissions);
          }
          input.ReadMessage(subBuilder);
          TelemetryPermissions = subBuilder;
          break;
        }
        case 106: {
          global::Norvivio.Bl.Security.ArchivePermissions subBuilder = new global::Norvivio.Bl.Security.ArchivePermissions();
          if (permissionCase_ == PermissionOneofCase.ArchivePermissions) {
            subBuilder.MergeFrom(ArchivePermissions);
          }
          input.ReadMessage(subBuilder);
          ArchivePermissions = subBuilder;
          break;
        }
        case 114: {
          global::Norvivio.Bl.Security.VideoWallPermissions subBuilder = new global::Norvivio.Bl.Security.VideoWallPermissions();
          if (permissionCase_ == PermissionOneofCase.VideowallPermissions) {
            subBuilder.MergeFrom(VideowallPermissions);
          }
          input.ReadMessage(subBuilder);
          VideowallPermissions = subBuilder;
          break;
        }
        case 122: {
          global::Norvivio.Bl.Security.AcfaPermissions subBuilder = new global::Norvivio.Bl.Security.AcfaPermissions();
          if (permissionCase_ == PermissionOneofCase.AcfaPermissions) {
            subBuilder.MergeFrom(AcfaPermissions);
          }
          input.ReadMessage(subBuilder);
          AcfaPermissions = subBuilder;
          break;
        }
        // ReadTag returns the decoded tag value, so the two wire bytes 130, 1 arrive here as the
        // single value 130 for field 16.
        case 130: {
          global::Norvivio.Bl.Security.PluginPermissions subBuilder = new global::Norvivio.Bl.Security.PluginPermissions();
          if (permissionCase_ == PermissionOneofCase.PluginPermissions) {
            subBuilder.MergeFrom(PluginPermissions);
          }
          input.ReadMessage(subBuilder);
          PluginPermissions = subBuilder;
          break;
        }
      }
    }
  }

}
#endregion

}

#endregion Designer generated code
