/*
 * A protobuf message that carries one repeated enum field, field 1, listing archive traits.
 * WriteTo and MergeFrom(CodedInputStream) pass through the library's raw-message helpers, which
 * call the IBufferMessage methods InternalWriteTo and InternalMergeFrom. Fields with unrecognised
 * tags are kept in an unknown-field set. They are written back out after the traits, so data
 * survives a read-write round trip. Equality, hashing, cloning and merging all cover both the
 * trait list and that unknown-field set.
 */
#pragma warning disable 0414, 1591, 8981
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Archive {
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class GetArchiveTraitsResponse : pb::IMessage<GetArchiveTraitsResponse>, pb::IBufferMessage {
    /// <summary>
    /// One shared parser, whose factory creates an empty instance for each message it parses.
    /// </summary>
    private static readonly pb::MessageParser<GetArchiveTraitsResponse> _parser = new pb::MessageParser<GetArchiveTraitsResponse>(() => new GetArchiveTraitsResponse());
    /// <summary>
    /// Stays null until an unrecognised field is read or merged in, so each use below checks for
    /// null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<GetArchiveTraitsResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index must match this message's position in the file descriptor's list of message
      // types, or reflection will describe the wrong message.
      get { return global::Norvivio.Bl.Archive.ArchiveSupportReflection.Descriptor.MessageTypes[32]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GetArchiveTraitsResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GetArchiveTraitsResponse(GetArchiveTraitsResponse other) : this() {
      // Cloning the list gives the copy its own list of enum values, so adding to or removing from
      // one instance never changes the other.
      traits_ = other.traits_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GetArchiveTraitsResponse Clone() {
      return new GetArchiveTraitsResponse(this);
    }

    public const int TraitsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with wire type 2 ((1 &lt;&lt; 3) | 2), so the traits are written as one
    /// packed, length-delimited block. The casts convert between the enum and its integer on the
    /// wire.
    /// </summary>
    static readonly pb::FieldCodec<global::Norvivio.Bl.Archive.EArchiveTrait> _repeated_traits_codec
        = pb::FieldCodec.ForEnum(10, x => (int) x, x => (global::Norvivio.Bl.Archive.EArchiveTrait) x);

    /// <summary>
    /// Readonly and never null. Traits returns this same list, so callers change the contents in
    /// place and cannot replace the list.
    /// </summary>
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Archive.EArchiveTrait> traits_ = new pbc::RepeatedField<global::Norvivio.Bl.Archive.EArchiveTrait>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Archive.EArchiveTrait> Traits {
      get { return traits_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as GetArchiveTraitsResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(GetArchiveTraitsResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Lists compare element by element in order, so [A, B] does not equal [B, A].
      if(!traits_.Equals(other.traits_)) return false;
      // The static Equals treats two null unknown-field sets as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= traits_.GetHashCode();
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
      // An empty list writes nothing at all. Unknown fields go last, after the known field.
      traits_.WriteTo(ref output, _repeated_traits_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // This sum must match the bytes InternalWriteTo writes, because callers size their buffers
      // from it.
      size += traits_.CalculateSize(_repeated_traits_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(GetArchiveTraitsResponse other) {
      if (other == null) {
        return;
      }
      // Merging appends to the list rather than replacing it. This list holding [B] merged with
      // one holding [A] becomes [B, A].
      traits_.Add(other.traits_);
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
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. Returning here hands control back to the caller that
      // is parsing the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below is stored rather than dropped, so it can be written out
            // again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // repeated .norvivio.bl.archive.EArchiveTrait traits = 1;
          case 8:
          case 10: {
            traits_.AddEntriesFrom(ref input, _repeated_traits_codec);
            break;
          }
        }
      }
    }
  }

}
