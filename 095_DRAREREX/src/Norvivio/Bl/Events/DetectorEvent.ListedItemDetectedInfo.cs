/*
 * Holds a protocol buffer message for a detected listed item and converts it to and from the
 * protobuf wire format. The message carries list identifiers, repeated per-list entries, the
 * matched event, person attributes and at most one of face, plate or object detail. The string
 * properties reject null and use "" for unset, and the oneof is kept as one stored object plus a
 * case marker that the three typed properties read and write. CalculateSize predicts the byte
 * count and InternalWriteTo emits fields in field-number order. InternalMergeFrom reads tags until
 * end of input or an end-group tag and routes unrecognised tags into an unknown-field set, which
 * copying, equality, hashing and writing all carry along. The nested ListInfo message follows the
 * same pattern for a list id and name.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Events {
  public sealed partial class DetectorEvent : pb::IMessage<DetectorEvent>
      , pb::IBufferMessage
  {
    public static partial class Types {
      public sealed partial class ListedItemDetectedInfo : pb::IMessage<ListedItemDetectedInfo>
          , pb::IBufferMessage
      {
        /// <summary>
        /// The string fields start as "" and ListsInfo as an empty list through their initializers,
        /// so those getters never return null on a fresh instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ListedItemDetectedInfo() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ListedItemDetectedInfo(ListedItemDetectedInfo other) : this() {
          // Strings are immutable, so sharing the references is enough; only the list and the
          // sub-messages need their own copies.
          listId_ = other.listId_;
          listName_ = other.listName_;
          // Cloning the list means later adds or removes on the copy leave the source's list
          // unchanged.
          listsInfo_ = other.listsInfo_.Clone();
          listedItemId_ = other.listedItemId_;
          matchedEventId_ = other.matchedEventId_;
          matchedEventTime_ = other.matchedEventTime_;
          name_ = other.name_;
          age_ = other.age_;
          gender_ = other.gender_;
          // Only the active oneof member is copied, and assigning it through its property also
          // sets the case marker; when the case is None nothing is assigned and the copy stays at
          // None.
          switch (other.ValueCase) {
            case ValueOneofCase.ListedFaceInfo:
              ListedFaceInfo = other.ListedFaceInfo.Clone();
              break;
            case ValueOneofCase.ListedPlateInfo:
              ListedPlateInfo = other.ListedPlateInfo.Clone();
              break;
            case ValueOneofCase.ListedObjectInfo:
              ListedObjectInfo = other.ListedObjectInfo.Clone();
              break;
          }

          // Carries over fields this type does not recognise, so the copy writes them back out
          // just as the source would.
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ListedItemDetectedInfo Clone() {
          // The clone compares equal to the source because the constructor copies every field, the
          // unknown fields included.
          return new ListedItemDetectedInfo(this);
        }

        private string listId_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ListId {
          get { return listId_; }
          set {
            // A null value is rejected by CheckNotNull with an ArgumentNullException; "" is the
            // unset value, and it is the one that writing, hashing and merging skip.
            listId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        private string listName_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ListName {
          get { return listName_; }
          set {
            listName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// Tag 82 is field 10 with wire type 2 (10 &lt;&lt; 3 | 2); the codec writes each ListInfo
        /// entry as its own length-delimited record under that tag and reads it back with the
        /// ListInfo parser.
        /// </summary>
        private static readonly pb::FieldCodec<global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Types.ListInfo> _repeated_listsInfo_codec
            = pb::FieldCodec.ForMessage(82, global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Types.ListInfo.Parser);
        /// <summary>
        /// The list is readonly and has no setter, so callers edit the existing list in place and
        /// cannot replace it.
        /// </summary>
        private readonly pbc::RepeatedField<global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Types.ListInfo> listsInfo_ = new pbc::RepeatedField<global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Types.ListInfo>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Types.ListInfo> ListsInfo {
          get { return listsInfo_; }
        }

        /// <summary>
        /// On the wire ListedItemId is field 2, although it comes after ListName and ListsInfo
        /// among the properties.
        /// </summary>
        private string listedItemId_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ListedItemId {
          get { return listedItemId_; }
          set {
            listedItemId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        private string matchedEventId_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string MatchedEventId {
          get { return matchedEventId_; }
          set {
            matchedEventId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        private string matchedEventTime_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string MatchedEventTime {
          get { return matchedEventTime_; }
          set {
            matchedEventTime_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        private string name_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Name {
          get { return name_; }
          set {
            name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// Zero counts as unset: it is not written, not hashed and does not overwrite an existing
        /// value during a merge.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int Age {
          get { return age_; }
          set {
            age_ = value;
          }
        }

        /// <summary>
        /// Unknown is the enum's default and is treated the way zero is for Age: skipped on write,
        /// in hashing and in merges.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Types.EGender Gender {
          get { return gender_; }
          set {
            gender_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Norvivio.Bl.Events.DetectorEvent.Types.ListedFaceDetectedInfo ListedFaceInfo {
          // Returns null whenever another member or no member is active, even if value_ holds an
          // object of another type; the cast is reached only after the case check passes.
          get { return valueCase_ == ValueOneofCase.ListedFaceInfo ? (global::Norvivio.Bl.Events.DetectorEvent.Types.ListedFaceDetectedInfo) value_ : null; }
          set {
            // Assigning null clears the oneof entirely. Assigning a message replaces any other
            // active member; for example, setting this while ListedPlateInfo is active makes
            // ListedPlateInfo return null.
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ListedFaceInfo;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Norvivio.Bl.Events.DetectorEvent.Types.ListedPlateDetectedInfo ListedPlateInfo {
          get { return valueCase_ == ValueOneofCase.ListedPlateInfo ? (global::Norvivio.Bl.Events.DetectorEvent.Types.ListedPlateDetectedInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ListedPlateInfo;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Norvivio.Bl.Events.DetectorEvent.Types.ListedObjectDetectedInfo ListedObjectInfo {
          get { return valueCase_ == ValueOneofCase.ListedObjectInfo ? (global::Norvivio.Bl.Events.DetectorEvent.Types.ListedObjectDetectedInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ListedObjectInfo;
          }
        }

        /// <summary>Enum of possible cases for the "Value" oneof.</summary>
        public enum ValueOneofCase {
          /// <summary>
          /// Each case value equals the field number of its member (21 to 23), and None is 0.
          /// </summary>
          None = 0,
          ListedFaceInfo = 21,
          ListedPlateInfo = 22,
          ListedObjectInfo = 23,
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          // Has the same effect as assigning null to whichever member is active.
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // Any argument that is not a ListedItemDetectedInfo becomes null through the as cast and
          // so compares unequal.
          return Equals(other as ListedItemDetectedInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ListedItemDetectedInfo other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Strings are compared by value, so separately built instances with equal text match.
          if (ListId != other.ListId) return false;
          if (ListName != other.ListName) return false;
          // RepeatedField equality compares elements pairwise in order, so the same entries in a
          // different order are unequal.
          if(!listsInfo_.Equals(other.listsInfo_)) return false;
          if (ListedItemId != other.ListedItemId) return false;
          if (MatchedEventId != other.MatchedEventId) return false;
          if (MatchedEventTime != other.MatchedEventTime) return false;
          if (Name != other.Name) return false;
          if (Age != other.Age) return false;
          if (Gender != other.Gender) return false;
          // Inactive members read as null, so object.Equals treats a member that is absent on both
          // sides as equal.
          if (!object.Equals(ListedFaceInfo, other.ListedFaceInfo)) return false;
          if (!object.Equals(ListedPlateInfo, other.ListedPlateInfo)) return false;
          if (!object.Equals(ListedObjectInfo, other.ListedObjectInfo)) return false;
          // The case markers are compared as well as the three member values.
          if (ValueCase != other.ValueCase) return false;
          // The static Equals also covers the case where both unknown-field sets are null, and
          // then it returns true.
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          // Field hashes are XORed together starting from 1, and fields at their defaults ("" , 0,
          // Unknown) are skipped.
          int hash = 1;
          if (ListId.Length != 0) hash ^= ListId.GetHashCode();
          if (ListName.Length != 0) hash ^= ListName.GetHashCode();
          hash ^= listsInfo_.GetHashCode();
          if (ListedItemId.Length != 0) hash ^= ListedItemId.GetHashCode();
          if (MatchedEventId.Length != 0) hash ^= MatchedEventId.GetHashCode();
          if (MatchedEventTime.Length != 0) hash ^= MatchedEventTime.GetHashCode();
          if (Name.Length != 0) hash ^= Name.GetHashCode();
          if (Age != 0) hash ^= Age.GetHashCode();
          if (Gender != global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Types.EGender.Unknown) hash ^= Gender.GetHashCode();
          // Only the active member is hashed, so the getters here never return null.
          if (valueCase_ == ValueOneofCase.ListedFaceInfo) hash ^= ListedFaceInfo.GetHashCode();
          if (valueCase_ == ValueOneofCase.ListedPlateInfo) hash ^= ListedPlateInfo.GetHashCode();
          if (valueCase_ == ValueOneofCase.ListedObjectInfo) hash ^= ListedObjectInfo.GetHashCode();
          // Mixes in the case number, 0 for None or 21 to 23, so two messages that are otherwise
          // equal but have different active members usually hash apart.
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Produces JSON-style text of the message for logging and debugging.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // The stream calls back into InternalWriteTo below through IBufferMessage.
          output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Fields are written in ascending field-number order, not in property order. Tag 10 is
          // field 1 (1 << 3 | 2), 18 is field 2, 26 is field 3, 34 is field 4, 66 is field 8 and
          // 74 is field 9, all length-delimited.
          if (ListId.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(ListId);
          }
          if (ListedItemId.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(ListedItemId);
          }
          if (MatchedEventId.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(MatchedEventId);
          }
          if (MatchedEventTime.Length != 0) {
            output.WriteRawTag(34);
            output.WriteString(MatchedEventTime);
          }
          if (ListName.Length != 0) {
            output.WriteRawTag(66);
            output.WriteString(ListName);
          }
          if (Name.Length != 0) {
            output.WriteRawTag(74);
            output.WriteString(Name);
          }
          // Writes nothing for an empty list; otherwise each entry gets its own tag 82 and length
          // prefix.
          listsInfo_.WriteTo(ref output, _repeated_listsInfo_codec);
          if (Age != 0) {
            // 88 is field 11 with wire type 0 (11 << 3 | 0), a varint.
            output.WriteRawTag(88);
            output.WriteInt32(Age);
          }
          if (Gender != global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Types.EGender.Unknown) {
            // 96 is field 12, a varint; the enum is written as its int value.
            output.WriteRawTag(96);
            output.WriteEnum((int) Gender);
          }
          if (valueCase_ == ValueOneofCase.ListedFaceInfo) {
            // Field 21 with wire type 2 gives 21 << 3 | 2 = 170. As a varint that takes two bytes:
            // the low seven bits plus a continuation bit give 170, then 170 >> 7 gives 1. Fields
            // 22 and 23 give 178 and 186 the same way.
            output.WriteRawTag(170, 1);
            output.WriteMessage(ListedFaceInfo);
          }
          if (valueCase_ == ValueOneofCase.ListedPlateInfo) {
            output.WriteRawTag(178, 1);
            output.WriteMessage(ListedPlateInfo);
          }
          if (valueCase_ == ValueOneofCase.ListedObjectInfo) {
            output.WriteRawTag(186, 1);
            output.WriteMessage(ListedObjectInfo);
          }
          // Unknown fields are written after all known fields.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // Must equal the number of bytes InternalWriteTo emits, because enclosing messages use
          // it for length prefixes. The terms are added in a different order, but only the sum
          // matters. For example, ListId "abc" adds 1 tag byte, 1 length byte and 3 data bytes,
          // which is 5.
          int size = 0;
          if (ListId.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ListId);
          }
          if (ListName.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ListName);
          }
          // Includes a tag and length prefix for each entry; an empty list adds 0.
          size += listsInfo_.CalculateSize(_repeated_listsInfo_codec);
          if (ListedItemId.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ListedItemId);
          }
          if (MatchedEventId.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(MatchedEventId);
          }
          if (MatchedEventTime.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(MatchedEventTime);
          }
          if (Name.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
          }
          if (Age != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Age);
          }
          if (Gender != global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Types.EGender.Unknown) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Gender);
          }
          if (valueCase_ == ValueOneofCase.ListedFaceInfo) {
            // Adds 2 rather than 1 because field numbers 16 and above need a two-byte tag, as the
            // 170, 1 pair in InternalWriteTo shows.
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(ListedFaceInfo);
          }
          if (valueCase_ == ValueOneofCase.ListedPlateInfo) {
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(ListedPlateInfo);
          }
          if (valueCase_ == ValueOneofCase.ListedObjectInfo) {
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(ListedObjectInfo);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ListedItemDetectedInfo other) {
          // Merging null leaves this message unchanged.
          if (other == null) {
            return;
          }
          // Only non-default values overwrite, so merging a message whose ListId is "" keeps this
          // ListId; a merge can never reset a scalar to its default.
          if (other.ListId.Length != 0) {
            ListId = other.ListId;
          }
          if (other.ListName.Length != 0) {
            ListName = other.ListName;
          }
          // Appends the other message's entries after the existing ones instead of replacing the
          // list.
          listsInfo_.Add(other.listsInfo_);
          if (other.ListedItemId.Length != 0) {
            ListedItemId = other.ListedItemId;
          }
          if (other.MatchedEventId.Length != 0) {
            MatchedEventId = other.MatchedEventId;
          }
          if (other.MatchedEventTime.Length != 0) {
            MatchedEventTime = other.MatchedEventTime;
          }
          if (other.Name.Length != 0) {
            Name = other.Name;
          }
          if (other.Age != 0) {
            Age = other.Age;
          }
          if (other.Gender != global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Types.EGender.Unknown) {
            Gender = other.Gender;
          }
          // If this message holds the same member, the other's sub-message merges into it. If it
          // holds a different member, the getter returns null, so a new empty member is created
          // and merged, which replaces the old member and switches the case.
          switch (other.ValueCase) {
            case ValueOneofCase.ListedFaceInfo:
              if (ListedFaceInfo == null) {
                ListedFaceInfo = new global::Norvivio.Bl.Events.DetectorEvent.Types.ListedFaceDetectedInfo();
              }
              ListedFaceInfo.MergeFrom(other.ListedFaceInfo);
              break;
            case ValueOneofCase.ListedPlateInfo:
              if (ListedPlateInfo == null) {
                ListedPlateInfo = new global::Norvivio.Bl.Events.DetectorEvent.Types.ListedPlateDetectedInfo();
              }
              ListedPlateInfo.MergeFrom(other.ListedPlateInfo);
              break;
            case ValueOneofCase.ListedObjectInfo:
              if (ListedObjectInfo == null) {
                ListedObjectInfo = new global::Norvivio.Bl.Events.DetectorEvent.Types.ListedObjectDetectedInfo();
              }
              ListedObjectInfo.MergeFrom(other.ListedObjectInfo);
              break;
          }

          // Combines both unknown-field sets instead of keeping only one.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Runs InternalMergeFrom below, so parsed fields are merged into the current values
          // rather than starting from a cleared message.
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // ReadTag returns 0 at end of input, which ends the loop.
          while ((tag = input.ReadTag()) != 0) {
          // Wire type 4 marks the end of a group; returning here leaves the group's end to the
          // code that began reading it.
          if ((tag & 7) == 4) {
            return;
          }
          // Tags are split into ranges to reduce comparisons. Up to 74 are the string fields 1–4,
          // 8 and 9; up to 96 are the list, Age and Gender; the rest are the two-byte oneof tags,
          // which ReadTag has already decoded to 170, 178 and 186.
          if (tag <= 74) {
            if (tag == 10) {
              ListId = input.ReadString();
              continue;
            }
            if (tag == 18) {
              ListedItemId = input.ReadString();
              continue;
            }
            if (tag == 26) {
              MatchedEventId = input.ReadString();
              continue;
            }
            if (tag == 34) {
              MatchedEventTime = input.ReadString();
              continue;
            }
            if (tag == 66) {
              ListName = input.ReadString();
              continue;
            }
            if (tag == 74) {
              Name = input.ReadString();
              continue;
            }
          } else if (tag <= 96) {
            if (tag == 82) {
              // Adds to the existing list, so entries accumulate across repeated tags and across
              // separate merges.
              listsInfo_.AddEntriesFrom(ref input, _repeated_listsInfo_codec);
              continue;
            }
            if (tag == 88) {
              Age = input.ReadInt32();
              continue;
            }
            if (tag == 96) {
              // A number that matches no EGender member is still kept as that numeric value,
              // because a C# enum cast accepts any int.
              Gender = (global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Types.EGender) input.ReadEnum();
              continue;
            }
          } else {
            if (tag == 170) {
              // When field 21 is already the active member, the new sub-message is first seeded
              // with the current one, so repeated occurrences of field 21 merge rather than
              // replace. The assignment afterwards also switches the case away from any other
              // member.
              global::Norvivio.Bl.Events.DetectorEvent.Types.ListedFaceDetectedInfo subBuilder = new global::Norvivio.Bl.Events.DetectorEvent.Types.ListedFaceDetectedInfo();
              if (valueCase_ == ValueOneofCase.ListedFaceInfo) {
                subBuilder.MergeFrom(ListedFaceInfo);
              }
              input.ReadMessage(subBuilder);
              ListedFaceInfo = subBuilder;
              continue;
            }
            if (tag == 178) {
              // Same seeding for field 22: an earlier plate detail is merged with the newly read
              // one.
              global::Norvivio.Bl.Events.DetectorEvent.Types.ListedPlateDetectedInfo subBuilder = new global::Norvivio.Bl.Events.DetectorEvent.Types.ListedPlateDetectedInfo();
              if (valueCase_ == ValueOneofCase.ListedPlateInfo) {
                subBuilder.MergeFrom(ListedPlateInfo);
              }
              input.ReadMessage(subBuilder);
              ListedPlateInfo = subBuilder;
              continue;
            }
            if (tag == 186) {
              // Same seeding for field 23 with the object detail.
              global::Norvivio.Bl.Events.DetectorEvent.Types.ListedObjectDetectedInfo subBuilder = new global::Norvivio.Bl.Events.DetectorEvent.Types.ListedObjectDetectedInfo();
              if (valueCase_ == ValueOneofCase.ListedObjectInfo) {
                subBuilder.MergeFrom(ListedObjectInfo);
              }
              input.ReadMessage(subBuilder);
              ListedObjectInfo = subBuilder;
              continue;
            }
          }
          // Unmatched tags are kept as unknown fields rather than dropped; this includes a known
          // field number arriving with another wire type, such as 8 for field 1 as a varint.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          }
        }

        /// <summary>
        /// The factory supplies an empty instance for each parse, and the parser then fills it
        /// through MergeFrom.
        /// </summary>
        private static readonly pb::MessageParser<ListedItemDetectedInfo> _parser = new pb::MessageParser<ListedItemDetectedInfo>(() => new ListedItemDetectedInfo());

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static partial class Types {
          /// <summary>
          /// Information about single list containing this item
          /// </summary>
          [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
          public sealed partial class ListInfo : pb::IMessage<ListInfo>
              , pb::IBufferMessage
          {
            /// <summary>
            /// Stays null unless unrecognised fields are present; each method that uses it checks
            /// for null first.
            /// </summary>
            private pb::UnknownFieldSet _unknownFields;
            /// <summary>Field number for the "ListId" field.</summary>
            public const int ListIdFieldNumber = 1;
            /// <summary>Field number for the "ListName" field.</summary>
            public const int ListNameFieldNumber = 2;

            /// <summary>
            /// The ListsInfo codec of the enclosing message reads each entry through this parser.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pb::MessageParser<ListInfo> Parser { get { return _parser; } }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pbr::MessageDescriptor Descriptor {
              // Looks ListInfo up as the first nested type in the enclosing message's descriptor.
              get { return global::Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo.Descriptor.NestedTypes[0]; }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            pbr::MessageDescriptor pb::IMessage.Descriptor {
              get { return Descriptor; }
            }

            private string listId_ = "";
            private string listName_ = "";

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public ListInfo() {
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public ListInfo(ListInfo other) : this() {
              // Strings are shared because they are immutable; the unknown fields are cloned so
              // the copy owns its own set.
              listId_ = other.listId_;
              listName_ = other.listName_;
              _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public ListInfo Clone() {
              return new ListInfo(this);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public string ListId {
              get { return listId_; }
              set {
                // Null throws as in the enclosing message; "" means unset and is left off the
                // wire.
                listId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
              }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public string ListName {
              get { return listName_; }
              set {
                listName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
              }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override bool Equals(object other) {
              return Equals(other as ListInfo);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool Equals(ListInfo other) {
              // A null argument, or any non-ListInfo passed through Equals(object), returns false.
              if (ReferenceEquals(other, null)) {
                return false;
              }
              if (ReferenceEquals(other, this)) {
                return true;
              }
              // Two entries with equal id and name but different unknown fields still compare
              // unequal.
              if (ListId != other.ListId) return false;
              if (ListName != other.ListName) return false;
              return Equals(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override int GetHashCode() {
              // Uses the same XOR scheme as the enclosing message, skipping empty strings.
              int hash = 1;
              if (ListId.Length != 0) hash ^= ListId.GetHashCode();
              if (ListName.Length != 0) hash ^= ListName.GetHashCode();
              if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
              }
              return hash;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override string ToString() {
              return pb::JsonFormatter.ToDiagnosticString(this);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void WriteTo(pb::CodedOutputStream output) {
              output.WriteRawMessage(this);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
              // Tag 10 is field 1 and 18 is field 2, both length-delimited. Empty strings are
              // omitted, so a ListInfo with both fields empty writes only its unknown fields, if
              // any.
              if (ListId.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(ListId);
              }
              if (ListName.Length != 0) {
                output.WriteRawTag(18);
                output.WriteString(ListName);
              }
              if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
              }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public int CalculateSize() {
              // For example, ListId "L1" with ListName "" gives 1 + 1 + 2 = 4 bytes. The enclosing
              // codec then adds its own tag 82 and a length byte for the entry.
              int size = 0;
              if (ListId.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(ListId);
              }
              if (ListName.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(ListName);
              }
              if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
              }
              return size;
            }
          }
        }
      }
    }
  }
}
#endregion Designer generated code
