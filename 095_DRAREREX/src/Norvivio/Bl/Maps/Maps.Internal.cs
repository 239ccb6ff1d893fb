/*
 * Defines a protobuf message, Index, which carries an ordered list of map id strings, and
 * registers it, together with MarkersStorage, in a file descriptor that imports the MapService
 * descriptor. Reading goes from Parser or MergeFrom(CodedInputStream) through ReadRawMessage into
 * InternalMergeFrom, which loops over tags. Writing goes from WriteTo through WriteRawMessage into
 * InternalWriteTo, and CalculateSize follows the same field order so the size matches the written
 * bytes. Fields the code does not recognise are kept in _unknownFields, and InternalWriteTo writes
 * them out again.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Maps {

  /// <summary>Holder for reflection information generated from norvivio/bl/maps/Maps.Internal.proto</summary>
  public static class MapsInternalReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/maps/Maps.Internal.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Set by the static constructor before this getter first runs, so Index.Descriptor can index
      // into it directly.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this constructor once, and before it does so, reading
    /// MapServiceReflection.Descriptor builds the imported descriptor.
    /// </summary>
    static MapsInternalReflection() {
      // The Base64 pieces are joined before decoding. Invalid text throws FormatException during
      // type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiVheHhvbnNvZnQvYmwvbWFwcy9NYXBzLkludGVybmFsLnByb3RvEhFheHhv",
            "bnNvZnQuYmwubWFwcxoiYXh4b25zb2Z0L2JsL21hcHMvTWFwU2VydmljZS5w",
            "cm90byIYCgVJbmRleBIPCgdtYXBfaWRzGAEgAygJIpwBCg5NYXJrZXJzU3Rv",
            "cmFnZRI/CgdtYXJrZXJzGAEgAygLMi4uYXh4b25zb2Z0LmJsLm1hcHMuTWFy",
            "a2Vyc1N0b3JhZ2UuTWFya2Vyc0VudHJ5GkkKDE1hcmtlcnNFbnRyeRILCgNr",
            "ZXkYASABKAkSKAoFdmFsdWUYAiABKAsyGS5heHhvbnNvZnQuYmwubWFwcy5N",
            "YXJrZXI6AjgBYgZwcm90bzM="));
      // The first null means no top-level enums and the second means no extensions. Index and
      // MarkersStorage are matched by position to messages 0 and 1. MarkersStorage lists one
      // nested type slot as null, which the protobuf library uses for the entry type of a map
      // field, here Markers.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Maps.MapServiceReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Maps.Index), global::Norvivio.Bl.Maps.Index.Parser, new[]{ "MapIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Maps.MarkersStorage), global::Norvivio.Bl.Maps.MarkersStorage.Parser, new[]{ "Markers" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, })
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  ///----------------------------------------------------------------------------
  ///Hlem request for /map/index
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Index : pb::IMessage<Index>
      , pb::IBufferMessage
      {
    /// <summary>
    /// The factory lambda creates a new, empty Index for each parse, so parsed messages never share
    /// a list.
    /// </summary>
    private static readonly pb::MessageParser<Index> _parser = new pb::MessageParser<Index>(() => new Index());
    /// <summary>
    /// Stays null until an unrecognised field is read or merged, which is why every use below
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Index> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 relies on Index being the first message entry registered in
      // MapsInternalReflection's static constructor.
      get { return global::Norvivio.Bl.Maps.MapsInternalReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Index() {
      // OnConstruction is a partial method. If no other part of the class implements it, the
      // compiler drops this call.
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Index(Index other) : this() {
      // Clone gives the copy its own list, so adding to the clone leaves the source unchanged.
      // Strings are immutable, so sharing the elements is harmless.
      mapIds_ = other.mapIds_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Index Clone() {
      return new Index(this);
    }

    /// <summary>Field number for the "map_ids" field.</summary>
    public const int MapIdsFieldNumber = 1;
    /// <summary>
    /// The codec writes each id under tag 10, which is field number 1 shifted left by three bits
    /// with wire type 2 (length-delimited): (1 &lt;&lt; 3) | 2 = 10.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_mapIds_codec
        = pb::FieldCodec.ForString(10);
    /// <summary>
    /// Readonly and created with the object, so MapIds never returns null. Callers change the
    /// list's contents and never replace the list itself.
    /// </summary>
    private readonly pbc::RepeatedField<string> mapIds_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> MapIds {
      get { return mapIds_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Index);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Index other) {
      // Checking for null first lets the field comparisons below dereference other without a null
      // check.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The repeated field compares element by element in order, so ["a","b"] and ["b","a"] are
      // not equal.
      if(!mapIds_.Equals(other.mapIds_)) return false;
      // Uses the static object.Equals, so two null unknown-field sets count as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // XOR with the content-based list hash gives equal messages equal hashes, which keeps this
      // consistent with Equals.
      hash ^= mapIds_.GetHashCode();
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
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Ids are written in list order, and unknown fields follow them, which keeps unrecognised
      // data intact across a read and write.
      mapIds_.WriteTo(ref output, _repeated_mapIds_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Adds the size of the same items that InternalWriteTo writes, so the two must change
      // together.
      size += mapIds_.CalculateSize(_repeated_mapIds_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Index other) {
      if (other == null) {
        return;
      }
      // Appends and does not replace: merging ["a"] into an Index that holds ["a"] gives
      // ["a","a"], because duplicates are kept.
      mapIds_.Add(other.mapIds_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage hands control to InternalMergeFrom, which appends to any ids already
      // present.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so this returns to the enclosing reader without
      // consuming further input.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags, such as a future field number, are stored so they survive
            // re-serialization.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Tag 10 decodes as field 1 (10 >> 3) with wire type 2 (10 & 7). Each occurrence adds
            // one string, so repeated entries in the input keep their order.
            mapIds_.AddEntriesFrom(ref input, _repeated_mapIds_codec);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
