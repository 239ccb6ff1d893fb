/*
 * Carries the results of a track search as a protobuf message: a list of Interval entries, a token
 * for the next page and a completion code. Results has no setter and is a mutable list, so callers
 * add to it in place; the other two fields are plain properties. Serialization, size calculation,
 * equality, hashing and merging all handle the list and the two scalars in the same order. Default
 * values are skipped on the wire, and unmatched tags are kept in an unknown-field set.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Vmda2 {

  #region Messages
  /// <summary>
  /// Returns search results
  /// </summary>
  public sealed class SearchTracksResponse : pb::IMessage<SearchTracksResponse>, pb::IBufferMessage {
    private static readonly pb::MessageParser<SearchTracksResponse> _parser = new pb::MessageParser<SearchTracksResponse>(() => new SearchTracksResponse());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<SearchTracksResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 6 in the message list of the generated reflection class; it must follow the order of
      // messages in that descriptor.
      get { return global::Norvivio.Bl.Vmda2.VMDA2Reflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SearchTracksResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SearchTracksResponse(SearchTracksResponse other) : this() {
      // The list is cloned, not shared, so adding to the copy's Results leaves the source
      // unchanged.
      results_ = other.results_.Clone();
      nextPageToken_ = other.nextPageToken_;
      completionCode_ = other.completionCode_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SearchTracksResponse Clone() {
      return new SearchTracksResponse(this);
    }

    /// <summary>Field number for the "Results" field.</summary>
    public const int ResultsFieldNumber = 1;
    /// <summary>
    /// Codec for the repeated field. Tag 10 is field 1 with the length-delimited wire type (1*8+2),
    /// and the Interval parser builds each element.
    /// </summary>
    private static readonly pb::FieldCodec<global::Norvivio.Bl.Vmda2.Interval> _repeated_results_codec
        = pb::FieldCodec.ForMessage(10, global::Norvivio.Bl.Vmda2.Interval.Parser);
    /// <summary>
    /// Readonly and initialised here, so it is never null and no path checks it; an empty list
    /// writes nothing.
    /// </summary>
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Vmda2.Interval> results_ = new pbc::RepeatedField<global::Norvivio.Bl.Vmda2.Interval>();
    /// <summary>
    /// List of results for query
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Vmda2.Interval> Results {
      get { return results_; }
    }

    /// <summary>Field number for the "NextPageToken" field.</summary>
    public const int NextPageTokenFieldNumber = 2;
    private string nextPageToken_ = "";
    /// <summary>
    /// Page Token
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string NextPageToken {
      get { return nextPageToken_; }
      set {
        // Null is rejected; a zero-length token is the default and is left off the wire.
        nextPageToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "CompletionCode" field.</summary>
    public const int CompletionCodeFieldNumber = 4;
    /// <summary>
    /// Field number 4 with no field 3 in this message; a field 3 on the wire goes into the
    /// unknown-field set. Value 0 is the default and is not serialized.
    /// </summary>
    private global::Norvivio.Bl.Vmda2.ESearchCompletionCode completionCode_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Vmda2.ESearchCompletionCode CompletionCode {
      get { return completionCode_; }
      set {
        completionCode_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SearchTracksResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(SearchTracksResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The lists are compared element by element in order, so the same intervals in a different
      // order make two responses unequal.
      if(!results_.Equals(other.results_)) return false;
      if (NextPageToken != other.NextPageToken) return false;
      if (CompletionCode != other.CompletionCode) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // The list hash is mixed in even when the list is empty, since the list is never null.
      hash ^= results_.GetHashCode();
      if (NextPageToken.Length != 0) hash ^= NextPageToken.GetHashCode();
      if (CompletionCode != 0) hash ^= CompletionCode.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // The codec writes one tag-10 record per element, so an empty list emits nothing.
      results_.WriteTo(ref output, _repeated_results_codec);
      if (NextPageToken.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(NextPageToken);
      }
      if (CompletionCode != 0) {
        // Field 4 as a varint gives tag 4*8 = 32, and the enum is written as its integer value.
        output.WriteRawTag(32);
        output.WriteEnum((int) CompletionCode);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Uses the same conditions as InternalWriteTo. For each element the list size counts its tag
      // byte, its length prefix and its body.
      size += results_.CalculateSize(_repeated_results_codec);
      if (NextPageToken.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(NextPageToken);
      }
      if (CompletionCode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) CompletionCode);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(SearchTracksResponse other) {
      if (other == null) {
        return;
      }
      // Results are appended, not replaced, so merging concatenates pages; 3 intervals merged with
      // 2 gives 5.
      results_.Add(other.results_);
      if (other.NextPageToken.Length != 0) {
        NextPageToken = other.NextPageToken;
      }
      // A source completion code of 0 never overwrites ours.
      if (other.CompletionCode != 0) {
        CompletionCode = other.CompletionCode;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Loops until ReadTag returns 0 at the end of the input.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each tag-10 record adds one Interval, so elements accumulate in wire order after any
            // already present.
            results_.AddEntriesFrom(ref input, _repeated_results_codec);
            break;
          }
          case 18: {
            NextPageToken = input.ReadString();
            break;
          }
          case 32: {
            // The integer is cast without a check, so a number the enum does not define is kept as
            // that number rather than rejected.
            CompletionCode = (global::Norvivio.Bl.Vmda2.ESearchCompletionCode) input.ReadEnum();
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
