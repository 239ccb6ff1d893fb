/*
 * Protocol Buffers message classes nested under DetectorEvent.Types: the parser for ByteVector,
 * and the LotsObjectsInfo, VLPpeDetectorInfo, GlobalTrackProfile and BarcodeHypotheses messages.
 * Every class here starts its fields at zero, an empty string or null. Where a writer is present,
 * it skips fields still at those defaults, and CalculateSize mirrors that writer. Parsing switches
 * on the raw wire tag, and any tag with no matching case is kept in _unknownFields so it can be
 * written back out unchanged. The public WriteTo and MergeFrom(CodedInputStream) hand off to the
 * buffer-based InternalWriteTo and InternalMergeFrom, and each Descriptor is found by position in
 * the parent DetectorEvent descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using st = global::System;
using sc = global::System.Collections;
using scg = global::System.Collections.Generic;
using sr = global::System.Reflection;
using sch = global::System.CodeDom.Compiler;
using sd = global::System.Diagnostics;
using scl = global::System.ComponentModel;
using sp = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Events {
  public sealed partial class DetectorEvent : pb::IMessage<DetectorEvent>
      , pb::IBufferMessage
  {
    #region Nested types
    /// <summary>Container for nested types declared in the DetectorEvent message type.</summary>
    public static partial class Types {
      public sealed partial class ByteVector : pb::IMessage<ByteVector>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Reads ByteVector fields from the wire into this instance, overwriting scalars as they
        /// arrive, so a field repeated in the input ends with its last value.
        /// </summary>
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // ReadTag returns 0 at the end of the input or of the current length limit, which ends
          // the loop; the end-group check below also stops parsing when this message is the body
          // of a group.
          while ((tag = input.ReadTag()) != 0)
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          } else {
            // Each case value is the whole tag, (field number << 3) | wire type, so a known field
            // number sent with an unexpected wire type does not match a case and falls to default.
            switch(tag) {
              default:
                // Unrecognized tags are copied into the unknown-field set rather than dropped,
                // which creates the set on first use.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // 10 is field 1 with wire type 2 (length-delimited), read as raw bytes.
              case 10: {
                Data = input.ReadBytes();
                break;
              }
              // 16 is field 2 with wire type 0 (varint).
              case 16: {
                Type = input.ReadInt32();
                break;
              }
              // 26 is field 3, length-delimited, decoded as a UTF-8 string.
              case 26: {
                Subtype = input.ReadString();
                break;
              }
              // 32 is field 4, varint.
              case 32: {
                Version = input.ReadInt32();
                break;
              }
              // 42 is field 5, length-delimited bytes.
              case 42: {
                ImageData = input.ReadBytes();
                break;
              }
              // 50 is field 6, length-delimited string.
              case 50: {
                Guid = input.ReadString();
                break;
              }
            }
          }
        }

        /// <summary>
        /// The parser builds each result by calling this factory for a fresh instance and merging
        /// the input into it.
        /// </summary>
        private static readonly pb::MessageParser<ByteVector> _parser = new pb::MessageParser<ByteVector>(() => new ByteVector());
      }

      /// <summary>
      /// info from message LotsObjectsInfo
      /// </summary>
      [sd::DebuggerDisplay("{ToString(),nq}")]
      public sealed class LotsObjectsInfo : pb::IMessage<LotsObjectsInfo>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Stays null until a tag with no matching case is parsed or a merge brings unknown fields
        /// in; every user below checks for null first.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public static pb::MessageParser<LotsObjectsInfo> Parser { get { return _parser; } }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public static sp::MessageDescriptor Descriptor {
          // Index 14 is this message's position among DetectorEvent's nested types in the
          // descriptor, so it has to match the declaration order in the schema.
          get { return global::Norvivio.Bl.Events.DetectorEvent.Descriptor.NestedTypes[14]; }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        sp::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public LotsObjectsInfo() {
        }

        /// <summary>
        /// Copies the single scalar, then clones the unknown-field set so the copy does not hold
        /// the same set reference as the original.
        /// </summary>
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public LotsObjectsInfo(LotsObjectsInfo other) : this() {
          objectCount_ = other.objectCount_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public LotsObjectsInfo Clone() {
          return new LotsObjectsInfo(this);
        }

        /// <summary>Field number for the "object_count" field.</summary>
        public const int ObjectCountFieldNumber = 1;
        /// <summary>
        /// Unsigned, so counts are encoded as plain varints with no sign handling.
        /// </summary>
        private uint objectCount_;
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public uint ObjectCount {
          get { return objectCount_; }
          set {
            objectCount_ = value;
          }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as LotsObjectsInfo);
        }
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public bool Equals(LotsObjectsInfo other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Compares the known field first, then the unknown fields; two null sets compare equal
          // through the static object Equals.
          if (ObjectCount != other.ObjectCount) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // A zero count is skipped, matching the writer, and equal messages still produce equal
          // hashes because the same fields contribute on both sides.
          if (ObjectCount != 0) hash ^= ObjectCount.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // WriteRawMessage calls back into InternalWriteTo below, so the serialization logic
          // lives in one place.
          output.WriteRawMessage(this);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // A count of 0 is never written, so on the wire an explicit 0 and an absent field look
          // the same, and both read back as 0.
          if (ObjectCount != 0) {
            // 8 is field 1 with wire type 0 (varint).
            output.WriteRawTag(8);
            output.WriteUInt32(ObjectCount);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (ObjectCount != 0) {
            // One byte for the tag plus the varint length; for example ObjectCount 300 needs nine
            // bits, so two varint bytes, giving 3.
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjectCount);
          }
          // Unknown fields count toward the size because InternalWriteTo emits them too; leaving
          // them out would make the precomputed size disagree with the bytes written.
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public void MergeFrom(LotsObjectsInfo other) {
          if (other == null) {
            return;
          }
          // Only a non-zero count overrides this one, so merging can never reset a count back to
          // 0.
          if (other.ObjectCount != 0) {
            ObjectCount = other.ObjectCount;
          }
          // Combines both unknown-field sets; the result is null only when both inputs are null.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Merges into the current values instead of clearing them first, so fields absent from
          // the input keep what this instance already held.
          input.ReadRawMessage(this);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0)
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          } else {
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              // Only tag 8 is known; field 1 arriving with any other wire type is stored as an
              // unknown field.
              case 8: {
                ObjectCount = input.ReadUInt32();
                break;
              }
            }
          }
        }

        private static readonly pb::MessageParser<LotsObjectsInfo> _parser = new pb::MessageParser<LotsObjectsInfo>(() => new LotsObjectsInfo());
      }

      [sd::DebuggerDisplay("{ToString(),nq}")]
      public sealed class VLPpeDetectorInfo : pb::IMessage<VLPpeDetectorInfo>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Holds fields with no matching case, kept so they are written back out by
        /// InternalWriteTo.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        #region Nested types
        /// <summary>Container for nested types declared in the VLPpeDetectorInfo message type.</summary>
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public static class Types {
          /// <summary>
          /// Value 0, Egloves, is the default, so a message whose PpeTypeEnum is Egloves never
          /// writes that field.
          /// </summary>
          public enum EAbsentPpeType {
            [sp::OriginalName("EGloves")] Egloves = 0,
            [sp::OriginalName("EVest")] Evest = 1,
            [sp::OriginalName("EHelmet")] Ehelmet = 2,
            [sp::OriginalName("EHood")] Ehood = 3,
          }
        }

        #endregion
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public static pb::MessageParser<VLPpeDetectorInfo> Parser { get { return _parser; } }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public static sp::MessageDescriptor Descriptor {
          // Position 15 among DetectorEvent's nested types in the descriptor.
          get { return global::Norvivio.Bl.Events.DetectorEvent.Descriptor.NestedTypes[15]; }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        sp::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public VLPpeDetectorInfo() {
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public VLPpeDetectorInfo(VLPpeDetectorInfo other) : this() {
          // Both fields are copied directly: a string and an enum value.
          ppeType_ = other.ppeType_;
          ppeTypeEnum_ = other.ppeTypeEnum_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public VLPpeDetectorInfo Clone() {
          return new VLPpeDetectorInfo(this);
        }

        /// <summary>Field number for the "ppe_type" field.</summary>
        public const int PpeTypeFieldNumber = 1;
        /// <summary>
        /// Starts as an empty string, never null, since the setter rejects null.
        /// </summary>
        private string ppeType_ = "";
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        [global::System.ObsoleteAttribute]
        public string PpeType {
          get { return ppeType_; }
          set {
            // CheckNotNull throws on null, which keeps every Length check in this class from
            // failing on a null string.
            ppeType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "ppe_type_enum" field.</summary>
        public const int PpeTypeEnumFieldNumber = 2;
        /// <summary>
        /// Starts at Egloves, the zero value, matching what a parse of an empty message leaves.
        /// </summary>
        private global::Norvivio.Bl.Events.DetectorEvent.Types.VLPpeDetectorInfo.Types.EAbsentPpeType ppeTypeEnum_ = global::Norvivio.Bl.Events.DetectorEvent.Types.VLPpeDetectorInfo.Types.EAbsentPpeType.Egloves;
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public global::Norvivio.Bl.Events.DetectorEvent.Types.VLPpeDetectorInfo.Types.EAbsentPpeType PpeTypeEnum {
          get { return ppeTypeEnum_; }
          set {
            ppeTypeEnum_ = value;
          }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as VLPpeDetectorInfo);
        }
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public bool Equals(VLPpeDetectorInfo other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The string comparison is ordinal and case-sensitive, as with the string != operator.
          if (PpeType != other.PpeType) return false;
          if (PpeTypeEnum != other.PpeTypeEnum) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (PpeType.Length != 0) hash ^= PpeType.GetHashCode();
          // A zero enum value is skipped here, in the writer and in MergeFrom alike.
          if (PpeTypeEnum != 0) hash ^= PpeTypeEnum.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // An empty string is not written; together with the enum skip, a message holding only
          // defaults serializes to just its unknown fields, or to no bytes at all.
          if (PpeType.Length != 0) {
            // 10 is field 1, length-delimited.
            output.WriteRawTag(10);
            output.WriteString(PpeType);
          }
          if (PpeTypeEnum != 0) {
            // 16 is field 2, varint, carrying the enum's integer value.
            output.WriteRawTag(16);
            output.WriteEnum((int) PpeTypeEnum);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (PpeType.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(PpeType);
          }
          if (PpeTypeEnum != 0) {
            // The enum is sized as the varint of its integer value; for 1 to 3 that is one byte,
            // so the field adds 2.
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) PpeTypeEnum);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public void MergeFrom(VLPpeDetectorInfo other) {
          if (other == null) {
            return;
          }
          // Non-default values from other override this instance; empty strings and Egloves leave
          // the current values in place.
          if (other.PpeType.Length != 0) {
            PpeType = other.PpeType;
          }
          if (other.PpeTypeEnum != 0) {
            PpeTypeEnum = other.PpeTypeEnum;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0)
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          } else {
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                PpeType = input.ReadString();
                break;
              }
              case 16: {
                // The integer read is cast straight to the enum, so a number outside 0 to 3 is
                // kept as that raw value rather than rejected.
                PpeTypeEnum = (global::Norvivio.Bl.Events.DetectorEvent.Types.VLPpeDetectorInfo.Types.EAbsentPpeType) input.ReadEnum();
                break;
              }
            }
          }
        }

        private static readonly pb::MessageParser<VLPpeDetectorInfo> _parser = new pb::MessageParser<VLPpeDetectorInfo>(() => new VLPpeDetectorInfo());
      }

      /// <summary>
      /// Профиль, слепленный по агрегатору
      /// </summary>
      [sd::DebuggerDisplay("{ToString(),nq}")]
      public sealed class GlobalTrackProfile : pb::IMessage<GlobalTrackProfile>
          , pb::IBufferMessage
      {
        private pb::UnknownFieldSet _unknownFields;

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public static pb::MessageParser<GlobalTrackProfile> Parser { get { return _parser; } }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public static sp::MessageDescriptor Descriptor {
          // Position 16 among DetectorEvent's nested types in the descriptor.
          get { return global::Norvivio.Bl.Events.DetectorEvent.Descriptor.NestedTypes[16]; }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        sp::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public GlobalTrackProfile() {
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public GlobalTrackProfile(GlobalTrackProfile other) : this() {
          // All three fields are strings, so the copy assigns them directly.
          globalTrackId_ = other.globalTrackId_;
          profileId_ = other.profileId_;
          profileOrigin_ = other.profileOrigin_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public GlobalTrackProfile Clone() {
          return new GlobalTrackProfile(this);
        }

        /// <summary>Field number for the "global_track_id" field.</summary>
        public const int GlobalTrackIdFieldNumber = 1;
        /// <summary>
        /// Every string field here starts empty and rejects null in its setter.
        /// </summary>
        private string globalTrackId_ = "";
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public string GlobalTrackId {
          get { return globalTrackId_; }
          set {
            globalTrackId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "profile_id" field.</summary>
        public const int ProfileIdFieldNumber = 2;
        private string profileId_ = "";
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public string ProfileId {
          get { return profileId_; }
          set {
            profileId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "profile_origin" field.</summary>
        public const int ProfileOriginFieldNumber = 3;
        private string profileOrigin_ = "";
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public string ProfileOrigin {
          get { return profileOrigin_; }
          set {
            profileOrigin_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as GlobalTrackProfile);
        }
        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public bool Equals(GlobalTrackProfile other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Each of the three strings must match exactly, then the unknown fields.
          if (GlobalTrackId != other.GlobalTrackId) return false;
          if (ProfileId != other.ProfileId) return false;
          if (ProfileOrigin != other.ProfileOrigin) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // Empty strings add nothing to the hash, in line with Equals and the writer treating
          // them as unset.
          if (GlobalTrackId.Length != 0) hash ^= GlobalTrackId.GetHashCode();
          if (ProfileId.Length != 0) hash ^= ProfileId.GetHashCode();
          if (ProfileOrigin.Length != 0) hash ^= ProfileOrigin.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // The fields are written in field-number order 1, 2, 3 with tags 10, 18 and 26, all
          // length-delimited.
          if (GlobalTrackId.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(GlobalTrackId);
          }
          if (ProfileId.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(ProfileId);
          }
          if (ProfileOrigin.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(ProfileOrigin);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (GlobalTrackId.Length != 0) {
            // A string costs one tag byte, a varint length prefix and its UTF-8 bytes; for example
            // "abc" is 1 + 1 + 3 = 5 bytes.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(GlobalTrackId);
          }
          if (ProfileId.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ProfileId);
          }
          if (ProfileOrigin.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ProfileOrigin);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public void MergeFrom(GlobalTrackProfile other) {
          if (other == null) {
            return;
          }
          // Each non-empty string from other replaces the current one, and empty strings leave the
          // current value, so a merge cannot clear a field to empty.
          if (other.GlobalTrackId.Length != 0) {
            GlobalTrackId = other.GlobalTrackId;
          }
          if (other.ProfileId.Length != 0) {
            ProfileId = other.ProfileId;
          }
          if (other.ProfileOrigin.Length != 0) {
            ProfileOrigin = other.ProfileOrigin;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0)
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          } else {
            // 10, 18 and 26 are fields 1, 2 and 3 as length-delimited strings; anything else goes
            // to the unknown fields.
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                GlobalTrackId = input.ReadString();
                break;
              }
              case 18: {
                ProfileId = input.ReadString();
                break;
              }
              case 26: {
                ProfileOrigin = input.ReadString();
                break;
              }
            }
          }
        }

        private static readonly pb::MessageParser<GlobalTrackProfile> _parser = new pb::MessageParser<GlobalTrackProfile>(() => new GlobalTrackProfile());
      }

      [sd::DebuggerDisplay("{ToString(),nq}")]
      public sealed partial class BarcodeHypotheses : pb::IMessage<BarcodeHypotheses>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Tags with no matching case go into this set, which is also cloned by the copy
        /// constructor.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        /// <summary>Field number for the "id" field.</summary>
        public const int IdFieldNumber = 1;
        /// <summary>
        /// Plain int; a default of 0 means unset under the same zero-means-absent rule as the other
        /// messages here.
        /// </summary>
        private int id_;

        /// <summary>Field number for the "text" field.</summary>
        public const int TextFieldNumber = 2;
        private string text_ = "";

        /// <summary>Field number for the "rectangle" field.</summary>
        public const int RectangleFieldNumber = 3;
        /// <summary>
        /// A nested message reference that stays null until assigned; unlike the string fields it
        /// has no empty default.
        /// </summary>
        private global::Norvivio.Bl.Primitive.Rectangle rectangle_;

        /// <summary>Field number for the "barcode_type" field.</summary>
        public const int BarcodeTypeFieldNumber = 4;
        private string barcodeType_ = "";

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public static pb::MessageParser<BarcodeHypotheses> Parser { get { return _parser; } }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public static sp::MessageDescriptor Descriptor {
          // Position 17 among DetectorEvent's nested types in the descriptor.
          get { return global::Norvivio.Bl.Events.DetectorEvent.Descriptor.NestedTypes[17]; }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        sp::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public BarcodeHypotheses() {
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public BarcodeHypotheses(BarcodeHypotheses other) : this() {
          id_ = other.id_;
          text_ = other.text_;
          // The rectangle is cloned rather than shared, so changing the copy's rectangle leaves
          // the original untouched; a null rectangle stays null.
          rectangle_ = other.rectangle_ != null ? other.rectangle_.Clone() : null;
          barcodeType_ = other.barcodeType_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [sd::DebuggerNonUserCode]
        [sch::GeneratedCode("protoc", null)]
        public BarcodeHypotheses Clone() {
          return new BarcodeHypotheses(this);
        }
      }
    }
    #endregion

  }
}
#endregion Designer generated code
