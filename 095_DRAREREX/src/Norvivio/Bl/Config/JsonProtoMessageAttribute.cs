/*
 * A protobuf message with one string field, number 1, holding a message name, plus a set of wire
 * fields that parsing did not recognize. Parser builds instances through a MessageParser, and
 * Descriptor is looked up from PropertyAttributeReflection. Writing, size calculation and merging
 * all treat an empty name as absent, so an empty name costs zero bytes on the wire. Parsing fills
 * the name from tag 10 and keeps every other field in _unknownFields, which Equals, GetHashCode,
 * writing and merging all carry along.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Config {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class JsonProtoMessageAttribute : pb::IMessage<JsonProtoMessageAttribute>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<JsonProtoMessageAttribute> _parser = new pb::MessageParser<JsonProtoMessageAttribute>(() => new JsonProtoMessageAttribute());
    /// <summary>
    /// Stays null until parsing or merging meets an unrecognized field, so each user here checks
    /// for null or passes it to a library helper that accepts it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<JsonProtoMessageAttribute> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 8 is a zero-based position in the reflection file's list of message types, so it
      // must match the order of the messages declared there.
      get { return PropertyAttributeReflection.Descriptor.MessageTypes[8]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public JsonProtoMessageAttribute() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public JsonProtoMessageAttribute(JsonProtoMessageAttribute other) : this() {
      messageName_ = other.messageName_;
      // Strings are immutable, so the name is assigned directly, while the unknown fields go
      // through UnknownFieldSet.Clone rather than being assigned by reference.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public JsonProtoMessageAttribute Clone() {
      return new JsonProtoMessageAttribute(this);
    }

    /// <summary>Field number for the "message_name" field.</summary>
    public const int MessageNameFieldNumber = 1;

    private string messageName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Generated code.")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MessageName {
      get { return messageName_; }
      set {
        // Null is rejected with an exception; an empty string is the value that means unset.
        messageName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as JsonProtoMessageAttribute);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(JsonProtoMessageAttribute other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The string != operator compares ordinally, so names differing only in case are unequal.
      if (MessageName != other.MessageName) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // The hash starts at 1 and an empty name adds nothing, so a default message with no unknown
      // fields hashes to 1.
      if (MessageName.Length != 0) hash ^= MessageName.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Gives the message as JSON text, which the DebuggerDisplay attribute on the class also
      // shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Generated code.")]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below, so the encoding logic lives in one
      // place.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Generated code.")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (MessageName.Length != 0) {
        // Tag 10 is field number 1 shifted left by three, ORed with wire type 2
        // (length-delimited): (1 << 3) | 2 = 10.
        output.WriteRawTag(10);
        output.WriteString(MessageName);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Generated code.")]
    public int CalculateSize() {
      int size = 0;
      if (MessageName.Length != 0) {
        // One byte for tag 10, plus the length prefix and UTF-8 bytes that ComputeStringSize
        // counts; for "abc" that gives 1 + (1 + 3) = 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MessageName);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Generated code.")]
    public void MergeFrom(JsonProtoMessageAttribute other) {
      if (other == null) {
        return;
      }
      if (other.MessageName.Length != 0) {
        // Only a non-empty name overwrites, so merging in a default message leaves the current
        // name unchanged.
        MessageName = other.MessageName;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Generated code.")]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Generated code.")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint firstType;
      while ((firstType = input.ReadTag()) != 0) {
        // Wire type 4 marks an end-group tag; returning here hands it back to the caller when this
        // message is read inside a group.
        if ((firstType & 7) == 4) {
          return;
        }
        // If tag 10 occurs more than once, each read overwrites the name, so the last value wins.
        if (firstType == 10) {
          MessageName = input.ReadString();
          continue;
        }
        // Any other tag is stored, not dropped, so InternalWriteTo writes it back out after the
        // name on the next serialization.
        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        continue;
      }
    }
  }
}
