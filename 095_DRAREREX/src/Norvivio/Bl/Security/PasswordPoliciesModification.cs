#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security {
  /// <summary>
  /// Message for a change to the password policies: a Method (add, change or delete) plus a list of
  /// PasswordPolicy entries. It is mutable and not synchronized, so do not share one instance
  /// across threads while changing it.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class PasswordPoliciesModification : pb::IMessage<PasswordPoliciesModification>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser is shared by the whole type. Its factory gives each parse a fresh empty instance,
    /// so parsing never changes an existing message.
    /// </summary>
    private static readonly pb::MessageParser<PasswordPoliciesModification> _parser = new pb::MessageParser<PasswordPoliciesModification>(() => new PasswordPoliciesModification());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<PasswordPoliciesModification> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index must match this message's position in the SecurityService descriptor. If
      // messages are reordered in the schema and this file is not regenerated, reflection and JSON
      // output will use the wrong descriptor.
      get { return global::Norvivio.Bl.Security.SecurityServiceReflection.Descriptor.MessageTypes[20]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public PasswordPoliciesModification() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public PasswordPoliciesModification(PasswordPoliciesModification other) : this() {
      method_ = other.method_;
      // The list is cloned, not shared, so changing the copy's Data never changes the original.
      // Unknown fields are copied for the same reason.
      data_ = other.data_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public PasswordPoliciesModification Clone() {
      return new PasswordPoliciesModification(this);
    }

    /// <summary>Field number for the "method" field.</summary>
    public const int MethodFieldNumber = 1;
    /// <summary>
    /// Starts as MmKeepUnchanged, the enum's default value. A new message therefore means MmKeepUnchanged until
    /// Method is set.
    /// </summary>
    private global::Norvivio.Bl.Security.EModificationMethod method_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Security.EModificationMethod Method {
      get { return method_; }
      set {
        method_ = value;
      }
    }

    /// <summary>Field number for the "data" field.</summary>
    public const int DataFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2, length-delimited: (2 &lt;&lt; 3) | 2. Each policy is
    /// written as its own length-prefixed record with this tag.
    /// </summary>
    private static readonly pb::FieldCodec<global::Norvivio.Bl.Security.PasswordPolicy> _repeated_data_codec
        = pb::FieldCodec.ForMessage(18, global::Norvivio.Bl.Security.PasswordPolicy.Parser);
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Security.PasswordPolicy> data_ = new pbc::RepeatedField<global::Norvivio.Bl.Security.PasswordPolicy>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Security.PasswordPolicy> Data {
      get { return data_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as PasswordPoliciesModification);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(PasswordPoliciesModification other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Method != other.Method) return false;
      // The lists are compared element by element and in order. The same policies in a different
      // order make the messages unequal.
      if(!data_.Equals(other.data_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // MmKeepUnchanged is the default value, so it adds nothing to the hash. This keeps the hash in step
      // with the wire form, where MmKeepUnchanged is not written.
      if (Method != global::Norvivio.Bl.Security.EModificationMethod.MmKeepUnchanged) hash ^= Method.GetHashCode();
      hash ^= data_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // In proto3 a default value is not written. A MmKeepUnchanged method leaves no bytes on the wire, and
      // the reader sees MmKeepUnchanged because that is the default. If the enum's zero value changed, old
      // payloads would be read as a different method.
      if (Method != global::Norvivio.Bl.Security.EModificationMethod.MmKeepUnchanged) {
        // Tag 8 is field 1 with wire type 0, a varint: (1 << 3) | 0.
        output.WriteRawTag(8);
        output.WriteEnum((int) Method);
      }
      data_.WriteTo(ref output, _repeated_data_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Method != global::Norvivio.Bl.Security.EModificationMethod.MmKeepUnchanged) {
        // One byte for tag 8, plus the varint length of the enum value. For example, a value of 1
        // gives 1 + 1 = 2 bytes. This must skip MmKeepUnchanged exactly as InternalWriteTo does, or the
        // computed size will not match the bytes written.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Method);
      }
      size += data_.CalculateSize(_repeated_data_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(PasswordPoliciesModification other) {
      if (other == null) {
        return;
      }
      // A MmKeepUnchanged in the source cannot be told apart from "not set", so merging never resets Method
      // to MmKeepUnchanged. To apply MmKeepUnchanged, set Method directly.
      if (other.Method != global::Norvivio.Bl.Security.EModificationMethod.MmKeepUnchanged) {
        Method = other.Method;
      }
      // Policies are added after the existing ones; nothing is replaced or de-duplicated. Merging
      // the same message twice doubles the list.
      data_.Add(other.data_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. These messages use no groups, so reading stops here
      // and leaves the rest of the stream to the caller.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Tags not handled below are kept in the unknown fields, not dropped. They are written
            // back out, so data from a newer schema survives a round trip.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The value is cast without checking. A number outside the enum's defined members is
            // kept as is and written back unchanged.
            Method = (global::Norvivio.Bl.Security.EModificationMethod) input.ReadEnum();
            break;
          }
          case 18: {
            // Each tag 18 record adds one policy. Records may appear several times and be mixed
            // with other fields.
            data_.AddEntriesFrom(ref input, _repeated_data_codec);
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
