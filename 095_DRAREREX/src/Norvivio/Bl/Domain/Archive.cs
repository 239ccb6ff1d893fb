/*
 * Holds one archive record as a protobuf message: access point, display name and id, flags, access
 * level, storage type and a list of ArchiveBinding entries. Bytes come in through
 * InternalMergeFrom into the private fields, and go out through InternalWriteTo, whose byte count
 * must match what CalculateSize reports. A field at its default (empty string, false,
 * ArchiveAccessUnspecified or StBlock) is skipped when writing, sizing, hashing and merging, so a
 * default field and an absent field look the same. Tags the parser does not know are kept in
 * _unknownFields, so a parse-then-write round trip does not lose them. Adding a field means
 * touching the copy constructor, Equals, GetHashCode, MergeFrom, the write, size and parse paths.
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
  /// The debugger shows each instance through ToString, so the watch window displays the JSON
  /// diagnostic form.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class Archive : pb::IMessage<Archive>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by all callers; its factory makes an empty Archive, and the parser then fills it
    /// through MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<Archive> _parser = new pb::MessageParser<Archive>(() => new Archive());
    /// <summary>
    /// Stays null until a field with an unrecognised tag is read or merged in, which is why every
    /// use below checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Archive> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks entry ten of the message list in DomainReflection, so this index must stay in step
      // with the order of messages there.
      get { return global::Norvivio.Bl.Domain.DomainReflection.Descriptor.MessageTypes[10]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Archive() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Archive(Archive other) : this() {
      // Strings are immutable and enums and bools are values, so plain assignment is enough for
      // them; only the list and the unknown-field set need their own copies.
      accessPoint_ = other.accessPoint_;
      incomplete_ = other.incomplete_;
      displayName_ = other.displayName_;
      displayId_ = other.displayId_;
      isEmbedded_ = other.isEmbedded_;
      archiveAccess_ = other.archiveAccess_;
      // The list is cloned so that adding to or removing from the copy's Bindings does not change
      // the source's list.
      bindings_ = other.bindings_.Clone();
      isActivated_ = other.isActivated_;
      enabled_ = other.enabled_;
      storageType_ = other.storageType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Archive Clone() {
      // Same result as the copy constructor; the new message can be changed without touching this
      // one.
      return new Archive(this);
    }

    /// <summary>Field number for the "access_point" field.</summary>
    public const int AccessPointFieldNumber = 1;
    /// <summary>
    /// Starts as an empty string rather than null, so Length checks elsewhere in the class never
    /// meet a null.
    /// </summary>
    private string accessPoint_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AccessPoint {
      get { return accessPoint_; }
      set {
        // Assigning null throws ArgumentNullException; pass an empty string to clear the field.
        accessPoint_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "incomplete" field.</summary>
    public const int IncompleteFieldNumber = 15;
    /// <summary>
    /// Declared second but has field number 15, so on the wire it is written after archive_access,
    /// not after access_point.
    /// </summary>
    private bool incomplete_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Incomplete {
      get { return incomplete_; }
      set {
        incomplete_ = value;
      }
    }

    /// <summary>Field number for the "display_name" field.</summary>
    public const int DisplayNameFieldNumber = 2;
    private string displayName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DisplayName {
      get { return displayName_; }
      set {
        displayName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "display_id" field.</summary>
    public const int DisplayIdFieldNumber = 3;
    private string displayId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DisplayId {
      get { return displayId_; }
      set {
        displayId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "is_embedded" field.</summary>
    public const int IsEmbeddedFieldNumber = 4;
    /// <summary>
    /// Marked obsolete, yet it is still compared, hashed, written and read like every other field.
    /// </summary>
    private bool isEmbedded_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.ObsoleteAttribute]
    public bool IsEmbedded {
      get { return isEmbedded_; }
      set {
        isEmbedded_ = value;
      }
    }

    /// <summary>Field number for the "archive_access" field.</summary>
    public const int ArchiveAccessFieldNumber = 5;
    /// <summary>
    /// ArchiveAccessUnspecified is the value treated as unset; it is never written.
    /// </summary>
    private global::Norvivio.Bl.Security.EArchiveAccess archiveAccess_ = global::Norvivio.Bl.Security.EArchiveAccess.ArchiveAccessUnspecified;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Security.EArchiveAccess ArchiveAccess {
      get { return archiveAccess_; }
      set {
        archiveAccess_ = value;
      }
    }

    /// <summary>Field number for the "bindings" field.</summary>
    public const int BindingsFieldNumber = 16;
    /// <summary>
    /// 130 is the wire tag for field 16 with wire type 2: (16 &lt;&lt; 3) | 2 = 128 + 2, so each
    /// binding goes out as a length-prefixed message.
    /// </summary>
    private static readonly pb::FieldCodec<global::Norvivio.Bl.Domain.ArchiveBinding> _repeated_bindings_codec
        = pb::FieldCodec.ForMessage(130, global::Norvivio.Bl.Domain.ArchiveBinding.Parser);
    /// <summary>
    /// Read-only reference with no setter: callers change the contents through Bindings instead of
    /// replacing the list.
    /// </summary>
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Domain.ArchiveBinding> bindings_ = new pbc::RepeatedField<global::Norvivio.Bl.Domain.ArchiveBinding>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Domain.ArchiveBinding> Bindings {
      get { return bindings_; }
    }

    /// <summary>Field number for the "is_activated" field.</summary>
    public const int IsActivatedFieldNumber = 17;
    private bool isActivated_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsActivated {
      get { return isActivated_; }
      set {
        isActivated_ = value;
      }
    }

    /// <summary>Field number for the "enabled" field.</summary>
    public const int EnabledFieldNumber = 18;
    private bool enabled_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Enabled {
      get { return enabled_; }
      set {
        enabled_ = value;
      }
    }

    /// <summary>Field number for the "storage_type" field.</summary>
    public const int StorageTypeFieldNumber = 19;
    /// <summary>
    /// StBlock counts as unset here, so a message without field 19 reads back as StBlock, and
    /// StBlock is never written.
    /// </summary>
    private global::Norvivio.Bl.Domain.EStorageType storageType_ = global::Norvivio.Bl.Domain.EStorageType.StBlock;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Domain.EStorageType StorageType {
      get { return storageType_; }
      set {
        storageType_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-Archive argument becomes null through the as cast, and the typed overload then
      // returns false.
      return Equals(other as Archive);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Archive other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in declaration order; the first difference ends the check.
      if (AccessPoint != other.AccessPoint) return false;
      if (Incomplete != other.Incomplete) return false;
      if (DisplayName != other.DisplayName) return false;
      if (DisplayId != other.DisplayId) return false;
      if (IsEmbedded != other.IsEmbedded) return false;
      if (ArchiveAccess != other.ArchiveAccess) return false;
      // Element by element, so the same bindings in a different order count as unequal.
      if(!bindings_.Equals(other.bindings_)) return false;
      if (IsActivated != other.IsActivated) return false;
      if (Enabled != other.Enabled) return false;
      if (StorageType != other.StorageType) return false;
      // Unknown fields take part too, so two messages that differ only in tags this class does not
      // know are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Skips default values so that two equal messages, whichever way they got their defaults,
      // give the same hash.
      int hash = 1;
      if (AccessPoint.Length != 0) hash ^= AccessPoint.GetHashCode();
      if (Incomplete != false) hash ^= Incomplete.GetHashCode();
      if (DisplayName.Length != 0) hash ^= DisplayName.GetHashCode();
      if (DisplayId.Length != 0) hash ^= DisplayId.GetHashCode();
      if (IsEmbedded != false) hash ^= IsEmbedded.GetHashCode();
      if (ArchiveAccess != global::Norvivio.Bl.Security.EArchiveAccess.ArchiveAccessUnspecified) hash ^= ArchiveAccess.GetHashCode();
      // The list's hash is mixed in even when it is empty.
      hash ^= bindings_.GetHashCode();
      if (IsActivated != false) hash ^= IsActivated.GetHashCode();
      if (Enabled != false) hash ^= Enabled.GetHashCode();
      if (StorageType != global::Norvivio.Bl.Domain.EStorageType.StBlock) hash ^= StorageType.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer path, which ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order (1, 2, 3, 4, 5, 15, 16, 17, 18, 19), not in the
      // order the properties are declared.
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
      if (IsEmbedded != false) {
        output.WriteRawTag(32);
        output.WriteBool(IsEmbedded);
      }
      if (ArchiveAccess != global::Norvivio.Bl.Security.EArchiveAccess.ArchiveAccessUnspecified) {
        output.WriteRawTag(40);
        output.WriteEnum((int) ArchiveAccess);
      }
      if (Incomplete != false) {
        // 120 is (15 << 3) | 0 for a varint; field 15 is still small enough for a one-byte tag.
        output.WriteRawTag(120);
        output.WriteBool(Incomplete);
      }
      // Writes nothing when the list is empty; otherwise each element gets tag 130, a length and
      // its bytes.
      bindings_.WriteTo(ref output, _repeated_bindings_codec);
      if (IsActivated != false) {
        // Tag 136 for field 17 needs two varint bytes: 136 is 0x88, so the low seven bits 0x08
        // plus the continuation bit make 136, then 136 >> 7 = 1.
        output.WriteRawTag(136, 1);
        output.WriteBool(IsActivated);
      }
      if (Enabled != false) {
        output.WriteRawTag(144, 1);
        output.WriteBool(Enabled);
      }
      if (StorageType != global::Norvivio.Bl.Domain.EStorageType.StBlock) {
        output.WriteRawTag(152, 1);
        output.WriteEnum((int) StorageType);
      }
      // Unknown fields go last, after all known fields, in the form they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Has to agree byte for byte with InternalWriteTo, since the output buffer is sized from
      // this figure.
      int size = 0;
      if (AccessPoint.Length != 0) {
        // One tag byte plus the length prefix and the UTF-8 bytes; for "abc" that is 1 + 1 + 3 =
        // 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AccessPoint);
      }
      if (Incomplete != false) {
        // One tag byte and one byte for the bool.
        size += 1 + 1;
      }
      if (DisplayName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DisplayName);
      }
      if (DisplayId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DisplayId);
      }
      if (IsEmbedded != false) {
        size += 1 + 1;
      }
      if (ArchiveAccess != global::Norvivio.Bl.Security.EArchiveAccess.ArchiveAccessUnspecified) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ArchiveAccess);
      }
      // Already counts each element's tag and length prefix.
      size += bindings_.CalculateSize(_repeated_bindings_codec);
      if (IsActivated != false) {
        // Field numbers 16 and up need a two-byte tag, so these add 2 rather than 1.
        size += 2 + 1;
      }
      if (Enabled != false) {
        size += 2 + 1;
      }
      if (StorageType != global::Norvivio.Bl.Domain.EStorageType.StBlock) {
        size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) StorageType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Archive other) {
      // Merging from null changes nothing and does not throw.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite. A source holding an empty string, false,
      // ArchiveAccessUnspecified or StBlock can never reset a field here.
      if (other.AccessPoint.Length != 0) {
        AccessPoint = other.AccessPoint;
      }
      if (other.Incomplete != false) {
        Incomplete = other.Incomplete;
      }
      if (other.DisplayName.Length != 0) {
        DisplayName = other.DisplayName;
      }
      if (other.DisplayId.Length != 0) {
        DisplayId = other.DisplayId;
      }
      if (other.IsEmbedded != false) {
        IsEmbedded = other.IsEmbedded;
      }
      if (other.ArchiveAccess != global::Norvivio.Bl.Security.EArchiveAccess.ArchiveAccessUnspecified) {
        ArchiveAccess = other.ArchiveAccess;
      }
      // Appends the source's bindings to the current ones; it never replaces them, so merging the
      // same source twice doubles them.
      bindings_.Add(other.bindings_);
      if (other.IsActivated != false) {
        IsActivated = other.IsActivated;
      }
      if (other.Enabled != false) {
        Enabled = other.Enabled;
      }
      if (other.StorageType != global::Norvivio.Bl.Domain.EStorageType.StBlock) {
        StorageType = other.StorageType;
      }
      // Combines both unknown-field sets, keeping null only when both sides are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads through the buffer path, which calls InternalMergeFrom below; values already set
      // stay unless the input overwrites them.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 means the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 is the end-group marker, which hands control back to whoever is reading the
        // enclosing group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any other tag, including a known field number with an unexpected wire type, is kept
            // here instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A field that occurs more than once keeps the last value read.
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
            IsEmbedded = input.ReadBool();
            break;
          }
          case 40: {
            // The cast keeps numbers that have no named member in the enum, so later code may see
            // values outside the declared list.
            ArchiveAccess = (global::Norvivio.Bl.Security.EArchiveAccess) input.ReadEnum();
            break;
          }
          case 120: {
            Incomplete = input.ReadBool();
            break;
          }
          case 130: {
            // Adds each binding read to the list, so repeated occurrences of field 16 accumulate.
            bindings_.AddEntriesFrom(ref input, _repeated_bindings_codec);
            break;
          }
          case 136: {
            // 136, 144 and 152 fit in a uint as two-byte tags and are matched here by their
            // decoded value.
            IsActivated = input.ReadBool();
            break;
          }
          case 144: {
            Enabled = input.ReadBool();
            break;
          }
          case 152: {
            StorageType = (global::Norvivio.Bl.Domain.EStorageType) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
