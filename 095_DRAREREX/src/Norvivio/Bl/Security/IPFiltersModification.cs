/*
 * Holds a protobuf message that pairs a modification method with a list of IPFilter messages, and
 * converts it to and from the protobuf wire format. Parser and MergeFrom(CodedInputStream) lead
 * into InternalMergeFrom, and WriteTo leads into InternalWriteTo. CalculateSize counts exactly
 * what InternalWriteTo writes. The list is reached through a getter only, so callers change its
 * contents in place, and both merge paths append to it rather than replace it. Unrecognized fields
 * are kept in _unknownFields and written back out.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security {
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class IPFiltersModification : pb::IMessage<IPFiltersModification>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser whose factory makes a new empty message, with its own empty list, for each
    /// parse.
    /// </summary>
    private static readonly pb::MessageParser<IPFiltersModification> _parser = new pb::MessageParser<IPFiltersModification>(() => new IPFiltersModification());
    /// <summary>
    /// Stays null until parsing meets an unhandled tag; the hash, size and write code each check
    /// for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<IPFiltersModification> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Returns the descriptor at index 21 of the SecurityServiceReflection message list;
      // JsonFormatter, and so ToString, reads the fields through it.
      get { return global::Norvivio.Bl.Security.SecurityServiceReflection.Descriptor.MessageTypes[21]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public IPFiltersModification() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public IPFiltersModification(IPFiltersModification other) : this() {
      method_ = other.method_;
      // RepeatedField.Clone also clones each IPFilter message, so editing a filter in the copy
      // leaves the original untouched.
      data_ = other.data_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public IPFiltersModification Clone() {
      return new IPFiltersModification(this);
    }

    /// <summary>Field number for the "method" field.</summary>
    public const int MethodFieldNumber = 1;
    /// <summary>
    /// Defaults to MmKeepUnchanged, which is also the value that is never serialized.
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
    /// The same codec is used for writing, sizing and reading. It frames each filter as tag 18,
    /// which is field 2 with wire type 2: (2 &lt;&lt; 3) | 2. It parses each filter with
    /// IPFilter.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Norvivio.Bl.Security.IPFilter> _repeated_data_codec
        = pb::FieldCodec.ForMessage(18, global::Norvivio.Bl.Security.IPFilter.Parser);
    /// <summary>
    /// Readonly and without a setter, this list object is never replaced; clearing or editing it is
    /// the only way to change the filters.
    /// </summary>
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Security.IPFilter> data_ = new pbc::RepeatedField<global::Norvivio.Bl.Security.IPFilter>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Security.IPFilter> Data {
      get { return data_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as IPFiltersModification);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(IPFiltersModification other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Method != other.Method) return false;
      // RepeatedField equality compares the count and then each element in order, so the same
      // filters in a different order are not equal.
      if(!data_.Equals(other.data_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // MmKeepUnchanged is skipped here, as it is on the wire, so the hash follows the serialized state.
      if (Method != global::Norvivio.Bl.Security.EModificationMethod.MmKeepUnchanged) hash ^= Method.GetHashCode();
      // The list's hash is always mixed in, even when the list is empty, which matches Equals
      // comparing the list in every case.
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
      // WriteRawMessage calls back into InternalWriteTo, which holds the field encoding.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // MmKeepUnchanged is the default and is not written. An empty payload is read back as MmKeepUnchanged with no
      // filters.
      if (Method != global::Norvivio.Bl.Security.EModificationMethod.MmKeepUnchanged) {
        // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0 = 8.
        output.WriteRawTag(8);
        output.WriteEnum((int) Method);
      }
      // Each filter is written as its own tag-18 record with a length prefix, so two filters give
      // two records, and an empty list writes no bytes.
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
        // One tag byte plus the varint size of the value: a Method of 1 gives 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Method);
      }
      // Adds, for each filter, one tag byte, the length prefix and the filter's own size: a filter
      // whose body is 10 bytes adds 1 + 1 + 10 = 12.
      size += data_.CalculateSize(_repeated_data_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(IPFiltersModification other) {
      if (other == null) {
        return;
      }
      // A MmKeepUnchanged in the source is treated as unset, so it never overwrites the current Method.
      if (other.Method != global::Norvivio.Bl.Security.EModificationMethod.MmKeepUnchanged) {
        Method = other.Method;
      }
      // Filters from other are appended after the current ones, with no check for duplicates.
      // Merging a message with two filters into one with one filter leaves three.
      data_.Add(other.data_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parsing into a message that already holds filters adds the parsed ones to the end instead
      // of replacing the list.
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
            // Tags for field 1 or 2 with an unexpected wire type also arrive here and are kept as
            // unknown fields rather than read as Method or filters.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The cast keeps any int, including numbers EModificationMethod does not declare, and
            // a repeated tag 8 leaves the last value.
            Method = (global::Norvivio.Bl.Security.EModificationMethod) input.ReadEnum();
            break;
          }
          case 18: {
            // Each tag-18 record in the input adds one filter, so filters split across several
            // records are all collected, in input order.
            data_.AddEntriesFrom(ref input, _repeated_data_codec);
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
