/*
 * Defines three protobuf messages for the configuration service. Two requests each carry a list of
 * strings (unit uids or access points) plus two int32 fields. The response carries UnitDescriptor
 * messages, two string lists, a bool and a string-keyed map of EnumerationConstraints. Each type
 * serializes through the IBufferMessage path: WriteTo and MergeFrom(CodedInputStream) hand the
 * message to the stream, which calls back into InternalWriteTo or InternalMergeFrom. CalculateSize
 * has to agree byte for byte with InternalWriteTo, and the tags read in InternalMergeFrom have to
 * match the codecs and raw tags used when writing. Zero and false scalars are never written, so a
 * default value and an absent field read back the same.
 */
using System;
using System.Diagnostics;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Config {
  /// <summary>
  /// Mutable message whose field 1 is a list of unit uid strings and whose fields 2 and 3 are int32
  /// values; wire fields it does not recognise are carried along in _unknownFields.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class ListUnitsStreamRequest : pb::IMessage<ListUnitsStreamRequest>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser; the factory lambda gives each parse a fresh empty instance, which
    /// InternalMergeFrom then fills.
    /// </summary>
    private static readonly pb::MessageParser<ListUnitsStreamRequest> _parser = new pb::MessageParser<ListUnitsStreamRequest>(() => new ListUnitsStreamRequest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<ListUnitsStreamRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 5 is this message's position among the message types of the descriptor built by
      // ConfigurationServiceReflection. The index has to match that position, or reflection and
      // JSON formatting will see another message's fields.
      get { return global::Norvivio.Bl.Config.ConfigurationServiceReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Holds fields read from the wire whose tags this type does not handle. It stays null until
    /// one is met; it is written back out, compared in Equals and hashed, so unrecognised data
    /// survives a read-then-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ListUnitsStreamRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ListUnitsStreamRequest(ListUnitsStreamRequest other) : this() {
      // The list is cloned rather than shared, so adding to the copy's UnitUids leaves the
      // source's list unchanged.
      unitUids_ = other.unitUids_.Clone();
      portionSize_ = other.portionSize_;
      displayMode_ = other.displayMode_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ListUnitsStreamRequest Clone() {
      return new ListUnitsStreamRequest(this);
    }

    /// <summary>Field number for the "unit_uids" field.</summary>
    public const int UnitUidsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with wire type 2 (length-delimited): (1 &lt;&lt; 3) | 2. Each string is
    /// written as its own tagged entry, so three uids cost three tag bytes plus their length
    /// prefixes and text.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_unitUids_codec
        = pb::FieldCodec.ForString(10);
    /// <summary>
    /// Readonly and exposed without a setter: callers add to or clear this list in place, and it is
    /// never null.
    /// </summary>
    private readonly pbc::RepeatedField<string> unitUids_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<string> UnitUids {
      get { return unitUids_; }
    }

    /// <summary>Field number for the "portion_size" field.</summary>
    public const int PortionSizeFieldNumber = 2;
    /// <summary>
    /// Zero is the proto3 default. A zero value is neither written, sized nor hashed, so it cannot
    /// be told apart from an unset field.
    /// </summary>
    private int portionSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int PortionSize {
      get { return portionSize_; }
      set {
        portionSize_ = value;
      }
    }

    /// <summary>Field number for the "display_mode" field.</summary>
    public const int DisplayModeFieldNumber = 3;
    /// <summary>
    /// Same zero-default rule as portionSize_; the value is stored as a plain int with no range
    /// check on set.
    /// </summary>
    private int displayMode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int DisplayMode {
      get { return displayMode_; }
      set {
        displayMode_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // An object of another type becomes null through as, and the typed overload returns false
      // for null.
      return Equals(other as ListUnitsStreamRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(ListUnitsStreamRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Lists compare element by element in order, so the same uids in a different order make the
      // messages unequal.
      if(!unitUids_.Equals(other.unitUids_)) return false;
      if (PortionSize != other.PortionSize) return false;
      if (DisplayMode != other.DisplayMode) return false;
      // Unknown fields count too: two messages with the same known values but different
      // unrecognised data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each part. Zero scalars are skipped, so an unset field and an
      // explicit zero hash alike, matching Equals.
      int hash = 1;
      hash ^= unitUids_.GetHashCode();
      if (PortionSize != 0) hash ^= PortionSize.GetHashCode();
      if (DisplayMode != 0) hash ^= DisplayMode.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Returns the JSON diagnostic form, which the DebuggerDisplay attribute on the class shows
      // in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the message to the stream, which calls back into InternalWriteTo below with a
      // WriteContext.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in field-number order, with unknown fields last.
      unitUids_.WriteTo(ref output, _repeated_unitUids_codec);
      if (PortionSize != 0) {
        // Raw tag 16 is field 2 as a varint: (2 << 3) | 0.
        output.WriteRawTag(16);
        output.WriteInt32(PortionSize);
      }
      if (DisplayMode != 0) {
        // Raw tag 24 is field 3 as a varint: (3 << 3) | 0.
        output.WriteRawTag(24);
        output.WriteInt32(DisplayMode);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Sums exactly the bytes InternalWriteTo emits. If one changes without the other, length
      // prefixes go wrong wherever this message is nested or framed.
      int size = 0;
      size += unitUids_.CalculateSize(_repeated_unitUids_codec);
      if (PortionSize != 0) {
        // One byte for tag 16 plus the varint of the value. A PortionSize of 100 gives 1 + 1 = 2
        // and 300 gives 1 + 2 = 3; a negative int32 is sign-extended to a 10-byte varint, giving
        // 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PortionSize);
      }
      if (DisplayMode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(DisplayMode);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(ListUnitsStreamRequest other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Merging appends: existing uids are kept and duplicates from other are added again. For
      // example, [a, b] merged with [b, c] gives [a, b, b, c].
      unitUids_.Add(other.unitUids_);
      // Only nonzero values overwrite, so a merge can never reset a field to zero: a PortionSize
      // of 50 stays 50 when other has 0, and becomes 80 when other has 80.
      if (other.PortionSize != 0) {
        PortionSize = other.PortionSize;
      }
      if (other.DisplayMode != 0) {
        DisplayMode = other.DisplayMode;
      }
      // Unknown fields from both sides are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Stream entry point that ends in InternalMergeFrom, so values already set are merged with,
      // not cleared first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag are the wire type. Type 4 marks an end-group, which closes a
        // group this message was read inside, so reading stops there.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Unrecognised tags are kept in _unknownFields rather than dropped. This includes a
            // known field number arriving with another wire type, for example field 2 as tag 18.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each tag-10 entry adds one string. Entries for field 1 may be scattered through the
            // input, and all of them are appended.
            unitUids_.AddEntriesFrom(ref input, _repeated_unitUids_codec);
            break;
          }
          case 16: {
            // If field 2 appears more than once in the input, the last value read wins.
            PortionSize = input.ReadInt32();
            break;
          }
          case 24: {
            DisplayMode = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Message with UnitDescriptor entries in field 1, string lists in fields 2 and 3, a bool in
  /// field 4 and a string-keyed map of EnumerationConstraints in field 5.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class ListUnitsResponse : pb::IMessage<ListUnitsResponse>, pb::IBufferMessage {
    private static readonly pb::MessageParser<ListUnitsResponse> _parser = new pb::MessageParser<ListUnitsResponse>(() => new ListUnitsResponse());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<ListUnitsResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 6 is this message's position among the message types of
      // ConfigurationServiceReflection's descriptor and has to match it.
      get { return global::Norvivio.Bl.Config.ConfigurationServiceReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ListUnitsResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ListUnitsResponse(ListUnitsResponse other) : this() {
      // Each list and the map are cloned, so the copy's collections are separate objects from the
      // source's.
      units_ = other.units_.Clone();
      unreachableObjects_ = other.unreachableObjects_.Clone();
      notFoundObjects_ = other.notFoundObjects_.Clone();
      moreData_ = other.moreData_;
      externEnumConstraints_ = other.externEnumConstraints_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ListUnitsResponse Clone() {
      return new ListUnitsResponse(this);
    }

    /// <summary>Field number for the "units" field.</summary>
    public const int UnitsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1, length-delimited. Each UnitDescriptor is written as a length-prefixed
    /// nested message and read back through UnitDescriptor.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Norvivio.Bl.Config.UnitDescriptor> _repeated_units_codec
        = pb::FieldCodec.ForMessage(10, global::Norvivio.Bl.Config.UnitDescriptor.Parser);
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Config.UnitDescriptor> units_ = new pbc::RepeatedField<global::Norvivio.Bl.Config.UnitDescriptor>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Config.UnitDescriptor> Units {
      get { return units_; }
    }

    /// <summary>Field number for the "unreachable_objects" field.</summary>
    public const int UnreachableObjectsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is (2 &lt;&lt; 3) | 2: field 2, length-delimited, one entry per string.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_unreachableObjects_codec
        = pb::FieldCodec.ForString(18);
    private readonly pbc::RepeatedField<string> unreachableObjects_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<string> UnreachableObjects {
      get { return unreachableObjects_; }
    }

    /// <summary>Field number for the "not_found_objects" field.</summary>
    public const int NotFoundObjectsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is (3 &lt;&lt; 3) | 2: field 3, length-delimited, one entry per string.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_notFoundObjects_codec
        = pb::FieldCodec.ForString(26);
    private readonly pbc::RepeatedField<string> notFoundObjects_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<string> NotFoundObjects {
      get { return notFoundObjects_; }
    }

    /// <summary>Field number for the "more_data" field.</summary>
    public const int MoreDataFieldNumber = 4;
    /// <summary>
    /// Written only when true; false is the default and is omitted from the wire.
    /// </summary>
    private bool moreData_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool MoreData {
      get { return moreData_; }
      set {
        moreData_ = value;
      }
    }

    /// <summary>Field number for the "extern_enum_constraints" field.</summary>
    public const int ExternEnumConstraintsFieldNumber = 5;
    /// <summary>
    /// Each map entry is written as a nested message under tag 42, which is (5 &lt;&lt; 3) | 2.
    /// Inside it the key goes under tag 10 and the EnumerationConstraints value under tag 18.
    /// </summary>
    private static readonly pbc::MapField<string, global::Norvivio.Bl.Config.EnumerationConstraints>.Codec _map_externEnumConstraints_codec
        = new pbc::MapField<string, global::Norvivio.Bl.Config.EnumerationConstraints>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForMessage(18, global::Norvivio.Bl.Config.EnumerationConstraints.Parser), 42);
    /// <summary>
    /// Exposed only through a getter, so callers edit entries in place; the map object itself is
    /// never replaced.
    /// </summary>
    private readonly pbc::MapField<string, global::Norvivio.Bl.Config.EnumerationConstraints> externEnumConstraints_ = new pbc::MapField<string, global::Norvivio.Bl.Config.EnumerationConstraints>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::MapField<string, global::Norvivio.Bl.Config.EnumerationConstraints> ExternEnumConstraints {
      get { return externEnumConstraints_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ListUnitsResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(ListUnitsResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The three lists compare in order, element by element.
      if(!units_.Equals(other.units_)) return false;
      if(!unreachableObjects_.Equals(other.unreachableObjects_)) return false;
      if(!notFoundObjects_.Equals(other.notFoundObjects_)) return false;
      if (MoreData != other.MoreData) return false;
      // Map equality compares entries by key, so insertion order does not matter, unlike the three
      // lists above.
      if (!ExternEnumConstraints.Equals(other.ExternEnumConstraints)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= units_.GetHashCode();
      hash ^= unreachableObjects_.GetHashCode();
      hash ^= notFoundObjects_.GetHashCode();
      // False contributes nothing, matching its omission on the wire.
      if (MoreData != false) hash ^= MoreData.GetHashCode();
      hash ^= ExternEnumConstraints.GetHashCode();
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
      // Written in field order 1 to 5, then unknown fields. The map goes out as one tag-42 entry
      // per key.
      units_.WriteTo(ref output, _repeated_units_codec);
      unreachableObjects_.WriteTo(ref output, _repeated_unreachableObjects_codec);
      notFoundObjects_.WriteTo(ref output, _repeated_notFoundObjects_codec);
      if (MoreData != false) {
        // Tag 32 is (4 << 3) | 0, followed by a one-byte varint holding 1.
        output.WriteRawTag(32);
        output.WriteBool(MoreData);
      }
      externEnumConstraints_.WriteTo(ref output, _map_externEnumConstraints_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += units_.CalculateSize(_repeated_units_codec);
      size += unreachableObjects_.CalculateSize(_repeated_unreachableObjects_codec);
      size += notFoundObjects_.CalculateSize(_repeated_notFoundObjects_codec);
      if (MoreData != false) {
        // A true bool always costs two bytes: the one-byte tag 32 and the one-byte value.
        size += 1 + 1;
      }
      // Counts each entry's tag, its length prefix, and the key and value inside it.
      size += externEnumConstraints_.CalculateSize(_map_externEnumConstraints_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(ListUnitsResponse other) {
      if (other == null) {
        return;
      }
      // Lists append, so units and names from other follow the existing ones with no
      // deduplication.
      units_.Add(other.units_);
      unreachableObjects_.Add(other.unreachableObjects_);
      notFoundObjects_.Add(other.notFoundObjects_);
      // A merge can only turn MoreData on; a false in other never clears a true here.
      if (other.MoreData != false) {
        MoreData = other.MoreData;
      }
      // Entries from other are added to the map, and a key already present takes other's value.
      externEnumConstraints_.MergeFrom(other.externEnumConstraints_);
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
      // The loop runs until ReadTag returns 0 at the end of the input or of the enclosing length
      // limit.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 is an end-group tag, so parsing of this message stops.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any other tag, including a known field number with an unexpected wire type, is
            // stored in _unknownFields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each tag-10 occurrence is one UnitDescriptor, parsed as a nested message within its
            // own length limit.
            units_.AddEntriesFrom(ref input, _repeated_units_codec);
            break;
          }
          case 18: {
            unreachableObjects_.AddEntriesFrom(ref input, _repeated_unreachableObjects_codec);
            break;
          }
          case 26: {
            notFoundObjects_.AddEntriesFrom(ref input, _repeated_notFoundObjects_codec);
            break;
          }
          case 32: {
            // If the bool appears more than once, the last occurrence wins.
            MoreData = input.ReadBool();
            break;
          }
          case 42: {
            // Each tag-42 occurrence is one key/value entry; a key seen again replaces the earlier
            // value.
            externEnumConstraints_.AddEntriesFrom(ref input, _map_externEnumConstraints_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Same fields, tags and merge rules as ListUnitsStreamRequest, except that field 1 holds access
  /// point strings. Because tags 10, 16 and 24 match, bytes written by one of the two types parse
  /// into the other without error.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class ListUnitsByAccessPointsStreamRequest : pb::IMessage<ListUnitsByAccessPointsStreamRequest>, pb::IBufferMessage {
    private static readonly pb::MessageParser<ListUnitsByAccessPointsStreamRequest> _parser = new pb::MessageParser<ListUnitsByAccessPointsStreamRequest>(() => new ListUnitsByAccessPointsStreamRequest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<ListUnitsByAccessPointsStreamRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 7 is this message's position among the message types of
      // ConfigurationServiceReflection's descriptor and has to match it.
      get { return global::Norvivio.Bl.Config.ConfigurationServiceReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ListUnitsByAccessPointsStreamRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ListUnitsByAccessPointsStreamRequest(ListUnitsByAccessPointsStreamRequest other) : this() {
      // The list is cloned, so later changes to either instance's AccessPoints do not reach the
      // other.
      accessPoints_ = other.accessPoints_.Clone();
      portionSize_ = other.portionSize_;
      displayMode_ = other.displayMode_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ListUnitsByAccessPointsStreamRequest Clone() {
      return new ListUnitsByAccessPointsStreamRequest(this);
    }

    /// <summary>Field number for the "access_points" field.</summary>
    public const int AccessPointsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1, length-delimited, one entry per access point string.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_accessPoints_codec
        = pb::FieldCodec.ForString(10);
    /// <summary>
    /// Readonly and never null; callers fill it in place through AccessPoints.
    /// </summary>
    private readonly pbc::RepeatedField<string> accessPoints_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<string> AccessPoints {
      get { return accessPoints_; }
    }

    /// <summary>Field number for the "portion_size" field.</summary>
    public const int PortionSizeFieldNumber = 2;
    private int portionSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int PortionSize {
      get { return portionSize_; }
      set {
        portionSize_ = value;
      }
    }

    /// <summary>Field number for the "display_mode" field.</summary>
    public const int DisplayModeFieldNumber = 3;
    private int displayMode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int DisplayMode {
      get { return displayMode_; }
      set {
        displayMode_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ListUnitsByAccessPointsStreamRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(ListUnitsByAccessPointsStreamRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Order matters: the same access points in another order make the messages unequal.
      if(!accessPoints_.Equals(other.accessPoints_)) return false;
      if (PortionSize != other.PortionSize) return false;
      if (DisplayMode != other.DisplayMode) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // XOR of the parts, starting at 1; zero scalars are skipped to stay consistent with Equals.
      int hash = 1;
      hash ^= accessPoints_.GetHashCode();
      if (PortionSize != 0) hash ^= PortionSize.GetHashCode();
      if (DisplayMode != 0) hash ^= DisplayMode.GetHashCode();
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
      // Access points first, then the nonzero int32 fields under tags 16 and 24, then unknown
      // fields.
      accessPoints_.WriteTo(ref output, _repeated_accessPoints_codec);
      if (PortionSize != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(PortionSize);
      }
      if (DisplayMode != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(DisplayMode);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Kept in step with InternalWriteTo: each access point adds its tag, length prefix and text.
      size += accessPoints_.CalculateSize(_repeated_accessPoints_codec);
      if (PortionSize != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PortionSize);
      }
      if (DisplayMode != 0) {
        // For example, a DisplayMode of 2 adds 1 + 1 = 2 bytes; 0 adds nothing because it is never
        // written.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(DisplayMode);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(ListUnitsByAccessPointsStreamRequest other) {
      if (other == null) {
        return;
      }
      // Appends other's access points after the existing ones, keeping duplicates.
      accessPoints_.Add(other.accessPoints_);
      // Zero in other means unset, so only nonzero values overwrite.
      if (other.PortionSize != 0) {
        PortionSize = other.PortionSize;
      }
      if (other.DisplayMode != 0) {
        DisplayMode = other.DisplayMode;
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
      // Reads tags until ReadTag returns 0 at the end of the input or the current limit.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 ends an enclosing group, so parsing of this message stops.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Unknown tags are preserved so they are written back out by InternalWriteTo.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Appends one string for each tag-10 entry wherever it appears in the input.
            accessPoints_.AddEntriesFrom(ref input, _repeated_accessPoints_codec);
            break;
          }
          case 16: {
            // A repeated field 2 in the input leaves the last value read.
            PortionSize = input.ReadInt32();
            break;
          }
          case 24: {
            DisplayMode = input.ReadInt32();
            break;
          }
        }
      }
    }

  }
}
