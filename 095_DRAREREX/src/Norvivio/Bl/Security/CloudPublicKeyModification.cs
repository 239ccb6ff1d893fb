/*
 * Holds a protobuf message with two fields, a modification method and a cloud public key string,
 * and converts it to and from the protobuf wire format. Parsing runs from Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom, and writing runs from WriteTo into
 * InternalWriteTo. CalculateSize skips exactly the default values that InternalWriteTo skips,
 * MmKeepUnchanged and the empty string, so the computed length matches the bytes written. A field
 * left at its default is never written and so reads back as that default. Fields the reader does
 * not recognize are kept in _unknownFields and written back out.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security {
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class CloudPublicKeyModification : pb::IMessage<CloudPublicKeyModification>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser is shared by all callers, and its factory creates a fresh empty message for each
    /// parse, so parsed messages do not share field state.
    /// </summary>
    private static readonly pb::MessageParser<CloudPublicKeyModification> _parser = new pb::MessageParser<CloudPublicKeyModification>(() => new CloudPublicKeyModification());
    /// <summary>
    /// Stays null until parsing meets a tag this class does not handle; Equals, GetHashCode,
    /// CalculateSize and InternalWriteTo each allow for null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<CloudPublicKeyModification> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Returns the descriptor at index 22 of the SecurityServiceReflection message list;
      // JsonFormatter, and so ToString, reads the field layout through it.
      get { return global::Norvivio.Bl.Security.SecurityServiceReflection.Descriptor.MessageTypes[22]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public CloudPublicKeyModification() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public CloudPublicKeyModification(CloudPublicKeyModification other) : this() {
      // The enum is a value type and the string is immutable, so plain assignment is enough here;
      // only the unknown-field set needs cloning.
      method_ = other.method_;
      cloudPublicKey_ = other.cloudPublicKey_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public CloudPublicKeyModification Clone() {
      return new CloudPublicKeyModification(this);
    }

    /// <summary>Field number for the "method" field.</summary>
    public const int MethodFieldNumber = 1;
    private global::Norvivio.Bl.Security.EModificationMethod method_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Security.EModificationMethod Method {
      get { return method_; }
      set {
        method_ = value;
      }
    }

    /// <summary>Field number for the "cloud_public_key" field.</summary>
    public const int CloudPublicKeyFieldNumber = 2;
    private string cloudPublicKey_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string CloudPublicKey {
      get { return cloudPublicKey_; }
      set {
        // A null key throws ArgumentNullException, so "no key" must be given as the empty string,
        // which is also the default.
        cloudPublicKey_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as CloudPublicKeyModification);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(CloudPublicKeyModification other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Method != other.Method) return false;
      // String != compares the two keys ordinally, character by character, and is case sensitive.
      if (CloudPublicKey != other.CloudPublicKey) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Each field adds to the hash only when it differs from its default, starting from a seed of
      // 1, so two messages that Equals accepts hash alike.
      if (Method != global::Norvivio.Bl.Security.EModificationMethod.MmKeepUnchanged) hash ^= Method.GetHashCode();
      if (CloudPublicKey.Length != 0) hash ^= CloudPublicKey.GetHashCode();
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
      // WriteRawMessage calls back into InternalWriteTo below, which does the actual field
      // encoding.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Method != global::Norvivio.Bl.Security.EModificationMethod.MmKeepUnchanged) {
        // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0 = 8.
        output.WriteRawTag(8);
        output.WriteEnum((int) Method);
      }
      if (CloudPublicKey.Length != 0) {
        // Tag 18 is field 2 with wire type 2 (length-delimited): (2 << 3) | 2 = 18. WriteString
        // then writes the UTF-8 byte length followed by the bytes.
        output.WriteRawTag(18);
        output.WriteString(CloudPublicKey);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Method != global::Norvivio.Bl.Security.EModificationMethod.MmKeepUnchanged) {
        // One tag byte plus the varint size of the value: a Method of 1 gives 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Method);
      }
      if (CloudPublicKey.Length != 0) {
        // One tag byte plus the length prefix and the UTF-8 bytes: a key of "abc" gives 1 + (1 +
        // 3) = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CloudPublicKey);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(CloudPublicKeyModification other) {
      if (other == null) {
        return;
      }
      // Neither MmKeepUnchanged nor an empty key in the source overwrites the current value. Merging cannot
      // clear the key or reset Method to MmKeepUnchanged.
      if (other.Method != global::Norvivio.Bl.Security.EModificationMethod.MmKeepUnchanged) {
        Method = other.Method;
      }
      if (other.CloudPublicKey.Length != 0) {
        CloudPublicKey = other.CloudPublicKey;
      }
      // Unknown fields from other are added to this message's own, and neither set is dropped.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parsing into a message that already has values overwrites only the fields present in the
      // input and leaves the rest as they were.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag hold the wire type, and 4 marks the end of a group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Tags for field 1 or 2 with an unexpected wire type also land here, for example 10
            // for field 1, and are kept as unknown fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The cast accepts any int, so a number that EModificationMethod does not declare is
            // kept as that number. If the tag repeats, the last value wins.
            Method = (global::Norvivio.Bl.Security.EModificationMethod) input.ReadEnum();
            break;
          }
          case 18: {
            // If field 2 appears more than once, the last string replaces the earlier ones.
            CloudPublicKey = input.ReadString();
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
