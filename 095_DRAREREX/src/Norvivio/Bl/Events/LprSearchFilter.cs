/*
 * Holds three ordered lists of strings (subjects, values and texts) as a Protocol Buffers message
 * and converts them to and from the binary wire format. Parsing enters through
 * MergeFrom(CodedInputStream), which hands off to InternalMergeFrom, where each tag routes to one
 * list or, if unmatched, into _unknownFields. Writing enters through WriteTo, which reaches
 * InternalWriteTo; that method emits the lists in field order and then any kept unknown fields.
 * CalculateSize walks the same pieces, so its byte count matches what is written. Equality,
 * hashing, cloning and merging all treat the three lists plus the unknown fields as the whole
 * message state.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Events {

#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class LprSearchFilter : pb::IMessage<LprSearchFilter>
    , pb::IBufferMessage
    {
    /// <summary>
    /// The factory builds a fresh empty instance for every parse, so parsed messages never share
    /// lists.
    /// </summary>
    private static readonly pb::MessageParser<LprSearchFilter> _parser = new pb::MessageParser<LprSearchFilter>(() => new LprSearchFilter());
    /// <summary>
    /// Stays null until an unmatched field is read or merged in; the null checks in writing, sizing
    /// and hashing depend on this.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<LprSearchFilter> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 3 must match this type's position among the message types in
      // EventHistoryReflection's descriptor.
      get { return EventHistoryReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LprSearchFilter() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LprSearchFilter(LprSearchFilter other) : this() {
      // Clone gives the copy its own lists, so adding to or removing from the copy does not touch
      // the original; the strings themselves are immutable and can be shared.
      subjects_ = other.subjects_.Clone();
      values_ = other.values_.Clone();
      texts_ = other.texts_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LprSearchFilter Clone() {
      return new LprSearchFilter(this);
    }

    /// <summary>Field number for the "subjects" field.</summary>
    public const int SubjectsFieldNumber = 2;
    /// <summary>
    /// 18 is the full tag, not the field number: field 2 shifted left three bits gives 16, plus
    /// wire type 2 (length-delimited) gives 18.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_subjects_codec
        = pb::FieldCodec.ForString(18);
    /// <summary>
    /// Readonly and never null; callers change contents through Subjects rather than replacing the
    /// list, and an empty list writes no bytes.
    /// </summary>
    private readonly pbc::RepeatedField<string> subjects_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Subjects {
      get { return subjects_; }
    }

    /// <summary>Field number for the "values" field.</summary>
    public const int ValuesFieldNumber = 3;
    /// <summary>
    /// Tag 26 comes from field 3 shifted left three bits (24) plus wire type 2.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_values_codec
        = pb::FieldCodec.ForString(26);
    private readonly pbc::RepeatedField<string> values_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Values {
      get { return values_; }
    }

    /// <summary>Field number for the "texts" field.</summary>
    public const int TextsFieldNumber = 4;
    /// <summary>
    /// Tag 34 comes from field 4 shifted left three bits (32) plus wire type 2.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_texts_codec
        = pb::FieldCodec.ForString(34);
    private readonly pbc::RepeatedField<string> texts_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Texts {
      get { return texts_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as LprSearchFilter);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(LprSearchFilter other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // List equality compares count and each element in order, so {"a","b"} and {"b","a"} are
      // unequal.
      if(!subjects_.Equals(other.subjects_)) return false;
      if(!values_.Equals(other.values_)) return false;
      if(!texts_.Equals(other.texts_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XOR-combines the same parts that Equals compares, so equal messages get equal hashes.
      int hash = 1;
      hash ^= subjects_.GetHashCode();
      hash ^= values_.GetHashCode();
      hash ^= texts_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text, which the DebuggerDisplay attribute on the class shows in the
      // debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each string is written with its own tag and length prefix, in the order subjects, values,
      // texts; unknown fields go last so they round-trip.
      subjects_.WriteTo(ref output, _repeated_subjects_codec);
      values_.WriteTo(ref output, _repeated_values_codec);
      texts_.WriteTo(ref output, _repeated_texts_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must add up the same pieces that InternalWriteTo writes, or length prefixes computed from
      // it would not match the bytes.
      int size = 0;
      size += subjects_.CalculateSize(_repeated_subjects_codec);
      size += values_.CalculateSize(_repeated_values_codec);
      size += texts_.CalculateSize(_repeated_texts_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(LprSearchFilter other) {
      // Merging null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Appends rather than replaces: merging {"a"} into {"a"} yields {"a","a"}, and duplicates
      // are kept.
      subjects_.Add(other.subjects_);
      values_.Add(other.values_);
      texts_.Add(other.texts_);
      // Combines both unknown sets, keeping the result null when neither side has any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag are the wire type, and 4 marks an end-group; returning
        // leaves that tag for an enclosing group reader.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Unmatched tags are stored and later written back out unchanged. This includes a
            // known field number that arrives with a different wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 18: {
            // Each occurrence of tag 18 adds one string, so a stream holding two subjects entries
            // produces a list of two.
            subjects_.AddEntriesFrom(ref input, _repeated_subjects_codec);
            break;
          }
          case 26: {
            values_.AddEntriesFrom(ref input, _repeated_values_codec);
            break;
          }
          case 34: {
            texts_.AddEntriesFrom(ref input, _repeated_texts_codec);
            break;
          }
        }
      }
    }
  }

#endregion

}

#endregion Designer generated code
