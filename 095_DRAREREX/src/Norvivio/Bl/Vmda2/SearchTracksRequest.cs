/*
 * Holds one track-search query as a protobuf message and converts it to and from the wire format.
 * Callers set the scalar and sub-message properties and pick at most one of three query kinds
 * through the query oneof. They then serialize with WriteTo and CalculateSize, or build an
 * instance with Parser, MergeFrom or the copy constructor. The oneof is stored as one object field
 * plus a case enum, and every getter, setter, Equals, GetHashCode, writer and reader consults
 * both, so the two must change together. Fields at their defaults are skipped on the wire, and
 * tags the reader does not match are kept in an unknown-field set so they survive a read and write
 * round trip.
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
  /// Defines query
  /// </summary>
  public sealed class SearchTracksRequest : pb::IMessage<SearchTracksRequest>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory returns a fresh empty instance for each parse; the bytes are
    /// then read into it by InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<SearchTracksRequest> _parser = new pb::MessageParser<SearchTracksRequest>(() => new SearchTracksRequest());
    /// <summary>
    /// Tags the reader did not match are kept here; it stays null until the first such tag, and
    /// each copy, compare, hash, size and write path below checks for null before use.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<SearchTracksRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position 5 in the message list of the generated reflection
      // class, so the index must follow the order of messages in that descriptor.
      get { return global::Norvivio.Bl.Vmda2.VMDA2Reflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SearchTracksRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SearchTracksRequest(SearchTracksRequest other) : this() {
      // Strings are immutable, so sharing the reference is enough; the sub-messages below are
      // cloned so the copy and the source never share mutable state.
      dbAp_ = other.dbAp_;
      dataSourceAp_ = other.dataSourceAp_;
      timerange_ = other.timerange_ != null ? other.timerange_.Clone() : null;
      pageToken_ = other.pageToken_;
      pageSize_ = other.pageSize_;
      additionalFilters_ = other.additionalFilters_ != null ? other.additionalFilters_.Clone() : null;
      // Only the active oneof member is cloned, and assigning it through its property also sets
      // queryCase_; a source whose case is None leaves the copy at None.
      switch (other.QueryCase) {
        case QueryOneofCase.MotionInArea:
          MotionInArea = other.MotionInArea.Clone();
          break;
        case QueryOneofCase.LineCrossing:
          LineCrossing = other.LineCrossing.Clone();
          break;
        case QueryOneofCase.Loitering:
          Loitering = other.Loitering.Clone();
          break;
      }

      // Unknown fields are copied as well, so a cloned request writes back any tags it could not
      // interpret.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SearchTracksRequest Clone() {
      // Deep copy made through the copy constructor above.
      return new SearchTracksRequest(this);
    }

    /// <summary>Field number for the "DbAp" field.</summary>
    public const int DbApFieldNumber = 1;
    private string dbAp_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string DbAp {
      get { return dbAp_; }
      set {
        // Null is rejected rather than stored; the unset value is the zero-length string, which is
        // also what keeps the field off the wire.
        dbAp_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "DataSourceAp" field.</summary>
    public const int DataSourceApFieldNumber = 2;
    private string dataSourceAp_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string DataSourceAp {
      get { return dataSourceAp_; }
      set {
        dataSourceAp_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "timerange" field.</summary>
    public const int TimerangeFieldNumber = 3;
    private global::Norvivio.Bl.Primitive.TimeRange timerange_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Primitive.TimeRange Timerange {
      get { return timerange_; }
      set {
        // Null is accepted and means the field is absent; the writer, size calculation, hash and
        // merge all test timerange_ for null.
        timerange_ = value;
      }
    }

    /// <summary>Field number for the "PageToken" field.</summary>
    public const int PageTokenFieldNumber = 4;
    private string pageToken_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string PageToken {
      get { return pageToken_; }
      set {
        // Same null rule as DbAp: a zero-length token is the default and is not written.
        pageToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "PageSize" field.</summary>
    public const int PageSizeFieldNumber = 5;
    /// <summary>
    /// Zero is the default and is not serialized, so a reader cannot tell an explicit 0 from an
    /// unset value.
    /// </summary>
    private int pageSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int PageSize {
      get { return pageSize_; }
      set {
        pageSize_ = value;
      }
    }

    /// <summary>Field number for the "AdditionalFilters" field.</summary>
    public const int AdditionalFiltersFieldNumber = 6;
    private global::Norvivio.Bl.Vmda2.Constraints additionalFilters_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Vmda2.Constraints AdditionalFilters {
      get { return additionalFilters_; }
      set {
        // Null is accepted and means no extra constraints; like timerange_, it is tested for null
        // before each write, hash and merge.
        additionalFilters_ = value;
      }
    }

    /// <summary>Field number for the "MotionInArea" field.</summary>
    public const int MotionInAreaFieldNumber = 20;
    /// <summary>
    /// The three query properties share query_; reading one that is not the active case returns
    /// null instead of casting the wrong type.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Vmda2.MotionInArea MotionInArea {
      get { return queryCase_ == QueryOneofCase.MotionInArea ? (global::Norvivio.Bl.Vmda2.MotionInArea) query_ : null; }
      set {
        // Assigning a value replaces whatever member was active: setting MotionInArea while
        // LineCrossing is set makes LineCrossing return null. Assigning null clears the oneof to
        // None.
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.MotionInArea;
      }
    }

    /// <summary>Field number for the "LineCrossing" field.</summary>
    public const int LineCrossingFieldNumber = 21;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Vmda2.LineCrossing LineCrossing {
      get { return queryCase_ == QueryOneofCase.LineCrossing ? (global::Norvivio.Bl.Vmda2.LineCrossing) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.LineCrossing;
      }
    }

    /// <summary>Field number for the "Loitering" field.</summary>
    public const int LoiteringFieldNumber = 22;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Vmda2.Loitering Loitering {
      get { return queryCase_ == QueryOneofCase.Loitering ? (global::Norvivio.Bl.Vmda2.Loitering) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.Loitering;
      }
    }

    /// <summary>
    /// Holds the active oneof member as a plain object; its runtime type is given by queryCase_,
    /// which the getters check before casting.
    /// </summary>
    private object query_;
    /// <summary>Enum of possible cases for the "query" oneof.</summary>
    public enum QueryOneofCase {
      /// <summary>
      /// The case values equal the protobuf field numbers 20 to 22, and None (0) means no query
      /// kind is set.
      /// </summary>
      None = 0,
      MotionInArea = 20,
      LineCrossing = 21,
      Loitering = 22,
    }
    private QueryOneofCase queryCase_ = QueryOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public QueryOneofCase QueryCase {
      get { return queryCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearQuery() {
      // Resets both halves of the oneof together so the case never names a member that query_ no
      // longer holds.
      queryCase_ = QueryOneofCase.None;
      query_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // Any argument that is not a SearchTracksRequest becomes null through the as cast and so
      // compares unequal.
      return Equals(other as SearchTracksRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(SearchTracksRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (DbAp != other.DbAp) return false;
      if (DataSourceAp != other.DataSourceAp) return false;
      // object.Equals treats two nulls as equal and otherwise uses the sub-message's own Equals,
      // so an absent sub-message differs from an empty one.
      if (!object.Equals(Timerange, other.Timerange)) return false;
      if (PageToken != other.PageToken) return false;
      if (PageSize != other.PageSize) return false;
      if (!object.Equals(AdditionalFilters, other.AdditionalFilters)) return false;
      // Each query getter yields null unless its case is active, so only active members are really
      // compared; the QueryCase check after them also requires the same kind on both sides.
      if (!object.Equals(MotionInArea, other.MotionInArea)) return false;
      if (!object.Equals(LineCrossing, other.LineCrossing)) return false;
      if (!object.Equals(Loitering, other.Loitering)) return false;
      if (QueryCase != other.QueryCase) return false;
      // Static object.Equals on the unknown-field sets, so two requests that both have none
      // compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, matching Equals so that equal requests
      // hash alike. For example, a request with only PageSize 10 gives 1 ^ 10 = 11, and (int) None
      // adds 0.
      int hash = 1;
      if (DbAp.Length != 0) hash ^= DbAp.GetHashCode();
      if (DataSourceAp.Length != 0) hash ^= DataSourceAp.GetHashCode();
      if (timerange_ != null) hash ^= Timerange.GetHashCode();
      if (PageToken.Length != 0) hash ^= PageToken.GetHashCode();
      if (PageSize != 0) hash ^= PageSize.GetHashCode();
      if (additionalFilters_ != null) hash ^= AdditionalFilters.GetHashCode();
      if (queryCase_ == QueryOneofCase.MotionInArea) hash ^= MotionInArea.GetHashCode();
      if (queryCase_ == QueryOneofCase.LineCrossing) hash ^= LineCrossing.GetHashCode();
      if (queryCase_ == QueryOneofCase.Loitering) hash ^= Loitering.GetHashCode();
      // The case number, 0 for None or 20 to 22, is mixed in whether or not a query is set.
      hash ^= (int) queryCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Produces JSON text for diagnostics; it is not the wire format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Goes through the buffer-based writer, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order and only when not at their default.
      // Each raw tag is the field number times 8 plus the wire type; field 1 as a length-delimited
      // string gives 1*8+2 = 10.
      if (DbAp.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(DbAp);
      }
      if (DataSourceAp.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(DataSourceAp);
      }
      if (timerange_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Timerange);
      }
      if (PageToken.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(PageToken);
      }
      if (PageSize != 0) {
        // Field 5 is a varint with wire type 0, so its tag is 5*8 = 40.
        output.WriteRawTag(40);
        output.WriteInt32(PageSize);
      }
      if (additionalFilters_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(AdditionalFilters);
      }
      if (queryCase_ == QueryOneofCase.MotionInArea) {
        // Field 20 length-delimited is 20*8+2 = 162, which exceeds 127 and so takes two varint
        // bytes. The first is the low seven bits (34) with the continuation bit set, giving 162;
        // the second is 162 >> 7 = 1.
        output.WriteRawTag(162, 1);
        output.WriteMessage(MotionInArea);
      }
      if (queryCase_ == QueryOneofCase.LineCrossing) {
        output.WriteRawTag(170, 1);
        output.WriteMessage(LineCrossing);
      }
      if (queryCase_ == QueryOneofCase.Loitering) {
        output.WriteRawTag(178, 1);
        output.WriteMessage(Loitering);
      }
      // Unmatched tags from an earlier parse are written back after the known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Must use the same conditions as InternalWriteTo so the computed length matches the bytes
      // written. The leading constant is the tag length: 1 byte for fields 1 to 6 and 2 bytes for
      // fields 20 to 22.
      int size = 0;
      if (DbAp.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DbAp);
      }
      if (DataSourceAp.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DataSourceAp);
      }
      if (timerange_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Timerange);
      }
      if (PageToken.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PageToken);
      }
      if (PageSize != 0) {
        // The int32 is sized as a varint, so a negative PageSize takes ten bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PageSize);
      }
      if (additionalFilters_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AdditionalFilters);
      }
      if (queryCase_ == QueryOneofCase.MotionInArea) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(MotionInArea);
      }
      if (queryCase_ == QueryOneofCase.LineCrossing) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(LineCrossing);
      }
      if (queryCase_ == QueryOneofCase.Loitering) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Loitering);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(SearchTracksRequest other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // Strings and scalars are overwritten only when the source holds a non-default value, so a
      // merge never resets a field to its default.
      if (other.DbAp.Length != 0) {
        DbAp = other.DbAp;
      }
      if (other.DataSourceAp.Length != 0) {
        DataSourceAp = other.DataSourceAp;
      }
      // A sub-message is merged field by field into the existing instance, after creating an empty
      // one if this request has none.
      if (other.timerange_ != null) {
        if (timerange_ == null) {
          Timerange = new global::Norvivio.Bl.Primitive.TimeRange();
        }
        Timerange.MergeFrom(other.Timerange);
      }
      if (other.PageToken.Length != 0) {
        PageToken = other.PageToken;
      }
      if (other.PageSize != 0) {
        PageSize = other.PageSize;
      }
      if (other.additionalFilters_ != null) {
        if (additionalFilters_ == null) {
          AdditionalFilters = new global::Norvivio.Bl.Vmda2.Constraints();
        }
        AdditionalFilters.MergeFrom(other.AdditionalFilters);
      }
      // When the source's active member is the same kind as ours, it is merged into ours.
      // Otherwise our getter returns null, a fresh member is created, and assigning it switches
      // queryCase_ and drops the old member. For example, ours LineCrossing and source Loitering
      // leaves only a merged copy of Loitering. A source at None leaves our query unchanged.
      switch (other.QueryCase) {
        case QueryOneofCase.MotionInArea:
          if (MotionInArea == null) {
            MotionInArea = new global::Norvivio.Bl.Vmda2.MotionInArea();
          }
          MotionInArea.MergeFrom(other.MotionInArea);
          break;
        case QueryOneofCase.LineCrossing:
          if (LineCrossing == null) {
            LineCrossing = new global::Norvivio.Bl.Vmda2.LineCrossing();
          }
          LineCrossing.MergeFrom(other.LineCrossing);
          break;
        case QueryOneofCase.Loitering:
          if (Loitering == null) {
            Loitering = new global::Norvivio.Bl.Vmda2.Loitering();
          }
          Loitering.MergeFrom(other.Loitering);
          break;
      }

      // Unknown fields from both requests are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parses through the buffer-based reader, which ends in InternalMergeFrom; values already
      // present are merged into, not reset.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads tags until ReadTag returns 0, which marks the end of this message's input.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Any tag not matched below, including a known field number with an unexpected wire
          // type, goes into the unknown-field set instead of failing the parse.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If a string or int field occurs more than once, each later value overwrites the
            // earlier one, so the last wins.
            DbAp = input.ReadString();
            break;
          }
          case 18: {
            DataSourceAp = input.ReadString();
            break;
          }
          case 26: {
            // A sub-message that occurs more than once is merged into the instance already read
            // instead of replacing it.
            if (timerange_ == null) {
              Timerange = new global::Norvivio.Bl.Primitive.TimeRange();
            }
            input.ReadMessage(Timerange);
            break;
          }
          case 34: {
            PageToken = input.ReadString();
            break;
          }
          case 40: {
            PageSize = input.ReadInt32();
            break;
          }
          case 50: {
            if (additionalFilters_ == null) {
              AdditionalFilters = new global::Norvivio.Bl.Vmda2.Constraints();
            }
            input.ReadMessage(AdditionalFilters);
            break;
          }
          // The label is the decoded tag value 162, not the two raw bytes the writer emits.
          case 162: {
            // The new builder is seeded from the current member only when the same kind is already
            // active, so repeated occurrences merge. Assigning it afterwards replaces a member of
            // a different kind.
            global::Norvivio.Bl.Vmda2.MotionInArea subBuilder = new global::Norvivio.Bl.Vmda2.MotionInArea();
            if (queryCase_ == QueryOneofCase.MotionInArea) {
              subBuilder.MergeFrom(MotionInArea);
            }
            input.ReadMessage(subBuilder);
            MotionInArea = subBuilder;
            break;
          }
          case 170: {
            global::Norvivio.Bl.Vmda2.LineCrossing subBuilder = new global::Norvivio.Bl.Vmda2.LineCrossing();
            if (queryCase_ == QueryOneofCase.LineCrossing) {
              subBuilder.MergeFrom(LineCrossing);
            }
            input.ReadMessage(subBuilder);
            LineCrossing = subBuilder;
            break;
          }
          case 178: {
            global::Norvivio.Bl.Vmda2.Loitering subBuilder = new global::Norvivio.Bl.Vmda2.Loitering();
            if (queryCase_ == QueryOneofCase.Loitering) {
              subBuilder.MergeFrom(Loitering);
            }
            input.ReadMessage(subBuilder);
            Loitering = subBuilder;
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
