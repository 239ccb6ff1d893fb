#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Events {

  public sealed partial class DetectorEvent : pb::IMessage<DetectorEvent>
      , pb::IBufferMessage
  {
    #region Nested types
    /// <summary>Container for nested types declared in the DetectorEvent message type.</summary>
    public static partial class Types {
      /// <summary>
      /// Container for one of the following values. All other fields are treated
      /// as a common detector event data:
      /// </summary>
      public sealed partial class Details : pb::IMessage<Details>
          , pb::IBufferMessage
      {
        /// <summary>
        /// The obsolete mark only warns callers; the property still reads and writes the shared
        /// slot like its siblings, so a value set under this case still takes part in equality,
        /// hashing and serialization.
        /// </summary>
        [global::System.ObsoleteAttribute]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.AutoRecognitionResult AutoRecognitionResult {
          // Returning null for any other case lets callers probe each property in turn without a
          // type check; the cast cannot fail because only this property's setter stores under this
          // case.
          get { return valueCase_ == ValueOneofCase.AutoRecognitionResult ? (DetectorEvent.Types.AutoRecognitionResult) value_ : null; }
          set {
            value_ = value;
            // Assigning null resets the case to None rather than leaving a stale case, so
            // ValueCase never reports a result whose slot is empty; a non-null value replaces
            // whatever other result was held.
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.AutoRecognitionResult;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.FaceRecognitionResult FaceRecognitionResult {
          get { return valueCase_ == ValueOneofCase.FaceRecognitionResult ? (DetectorEvent.Types.FaceRecognitionResult) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.FaceRecognitionResult;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.ListedItemDetectedInfo ListedItemDetectedResult {
          get { return valueCase_ == ValueOneofCase.ListedItemDetectedResult ? (DetectorEvent.Types.ListedItemDetectedInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ListedItemDetectedResult;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.QueueDetectedInfo QueueDetectedResult {
          get { return valueCase_ == ValueOneofCase.QueueDetectedResult ? (DetectorEvent.Types.QueueDetectedInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.QueueDetectedResult;
          }
        }

        /// <summary>
        /// Setting MoveInZone while Temperature is held discards the temperature result: afterwards
        /// Temperature returns null and ValueCase reports MoveInZone.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.MoveInZoneInfo MoveInZone {
          get { return valueCase_ == ValueOneofCase.MoveInZone ? (DetectorEvent.Types.MoveInZoneInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.MoveInZone;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.ByteVector ByteVector {
          get { return valueCase_ == ValueOneofCase.ByteVector ? (DetectorEvent.Types.ByteVector) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ByteVector;
          }
        }

        /// <summary>
        /// GeoPosition comes from the primitives namespace rather than the nested types, yet it
        /// uses the same slot and case as the others.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Norvivio.Bl.Primitive.GeoPosition GeoPosition {
          get { return valueCase_ == ValueOneofCase.GeoPosition ? (Norvivio.Bl.Primitive.GeoPosition) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GeoPosition;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.LotsObjectsInfo LotsObjects {
          get { return valueCase_ == ValueOneofCase.LotsObjects ? (DetectorEvent.Types.LotsObjectsInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.LotsObjects;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.TemperatureInfo Temperature {
          get { return valueCase_ == ValueOneofCase.Temperature ? (DetectorEvent.Types.TemperatureInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Temperature;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.TamperInfo Tampering {
          get { return valueCase_ == ValueOneofCase.Tampering ? (DetectorEvent.Types.TamperInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Tampering;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.VLPpeDetectorInfo PpeDetector {
          get { return valueCase_ == ValueOneofCase.PpeDetector ? (DetectorEvent.Types.VLPpeDetectorInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.PpeDetector;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.AutoRecognitionResultEx AutoRecognitionResultEx {
          get { return valueCase_ == ValueOneofCase.AutoRecognitionResultEx ? (DetectorEvent.Types.AutoRecognitionResultEx) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.AutoRecognitionResultEx;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.GlobalTrackProfile GlobalTrackProfile {
          get { return valueCase_ == ValueOneofCase.GlobalTrackProfile ? (DetectorEvent.Types.GlobalTrackProfile) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GlobalTrackProfile;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.BarcodeDecodedRresult BarcodeDecoded {
          get { return valueCase_ == ValueOneofCase.BarcodeDecoded ? (DetectorEvent.Types.BarcodeDecodedRresult) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.BarcodeDecoded;
          }
        }

        /// <summary>
        /// The nullable int is boxed into the object slot, and assigning null clears the case, so a
        /// zero id is distinct from no id: ObjectId = 0 sets case ObjectId and the getter returns
        /// 0, while ObjectId = null sets None and the getter returns null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int? ObjectId {
          // Unboxing to int? works because the setter boxed an int? value; when another case is
          // active the slot is not touched and null comes back.
          get { return valueCase_ == ValueOneofCase.ObjectId ? (int?) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ObjectId;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DetectorEvent.Types.VehicleTransitInfo Transit {
          get { return valueCase_ == ValueOneofCase.Transit ? (DetectorEvent.Types.VehicleTransitInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Transit;
          }
        }

        /// <summary>
        /// Read-only; the case changes only through the typed setters and ClearValue.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        /// <summary>
        /// Both fields are reset together, so a later getter for the former case returns null and
        /// serialization writes no oneof field at all.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // A non-Details argument becomes null through the as cast and so compares unequal in the
          // typed overload.
          return Equals(other as Details);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(Details other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          // The same instance short-circuits before the member-by-member walk.
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Inactive getters return null and object.Equals treats two nulls as equal, so only an
          // active member can fail these checks; if the two messages hold different cases, one
          // side's getter is non-null where the other's is null and that check fails.
          if (!object.Equals(Rectangle, other.Rectangle)) return false;
          if (!object.Equals(AutoRecognitionResult, other.AutoRecognitionResult)) return false;
          if (!object.Equals(FaceRecognitionResult, other.FaceRecognitionResult)) return false;
          if (!object.Equals(ListedItemDetectedResult, other.ListedItemDetectedResult)) return false;
          if (!object.Equals(QueueDetectedResult, other.QueueDetectedResult)) return false;
          if (!object.Equals(MoveInZone, other.MoveInZone)) return false;
          if (!object.Equals(ByteVector, other.ByteVector)) return false;
          if (!object.Equals(GeoPosition, other.GeoPosition)) return false;
          if (!object.Equals(LotsObjects, other.LotsObjects)) return false;
          if (!object.Equals(Temperature, other.Temperature)) return false;
          if (!object.Equals(Tampering, other.Tampering)) return false;
          if (!object.Equals(PpeDetector, other.PpeDetector)) return false;
          if (!object.Equals(AutoRecognitionResultEx, other.AutoRecognitionResultEx)) return false;
          if (!object.Equals(GlobalTrackProfile, other.GlobalTrackProfile)) return false;
          if (!object.Equals(BarcodeDecoded, other.BarcodeDecoded)) return false;
          // The != on int? is lifted over null, so two absent ids compare equal and id 0 differs
          // from no id.
          if (ObjectId != other.ObjectId) return false;
          if (!object.Equals(Transit, other.Transit)) return false;
          if (ValueCase != other.ValueCase) return false;
          // This resolves to the static object.Equals, so two absent unknown-field sets are equal,
          // while a message carrying extra unrecognized data differs from one without it even if
          // the known value matches.
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          // Starts at 1 and XORs in contributions; only the active case's member is hashed, which
          // also avoids calling GetHashCode on a null inactive getter.
          int hash = 1;
          if (valueCase_ == ValueOneofCase.Rectangle) hash ^= Rectangle.GetHashCode();
          if (valueCase_ == ValueOneofCase.AutoRecognitionResult) hash ^= AutoRecognitionResult.GetHashCode();
          if (valueCase_ == ValueOneofCase.FaceRecognitionResult) hash ^= FaceRecognitionResult.GetHashCode();
          if (valueCase_ == ValueOneofCase.ListedItemDetectedResult) hash ^= ListedItemDetectedResult.GetHashCode();
          if (valueCase_ == ValueOneofCase.QueueDetectedResult) hash ^= QueueDetectedResult.GetHashCode();
          if (valueCase_ == ValueOneofCase.MoveInZone) hash ^= MoveInZone.GetHashCode();
          if (valueCase_ == ValueOneofCase.ByteVector) hash ^= ByteVector.GetHashCode();
          if (valueCase_ == ValueOneofCase.GeoPosition) hash ^= GeoPosition.GetHashCode();
          if (valueCase_ == ValueOneofCase.LotsObjects) hash ^= LotsObjects.GetHashCode();
          if (valueCase_ == ValueOneofCase.Temperature) hash ^= Temperature.GetHashCode();
          if (valueCase_ == ValueOneofCase.Tampering) hash ^= Tampering.GetHashCode();
          if (valueCase_ == ValueOneofCase.PpeDetector) hash ^= PpeDetector.GetHashCode();
          if (valueCase_ == ValueOneofCase.AutoRecognitionResultEx) hash ^= AutoRecognitionResultEx.GetHashCode();
          if (valueCase_ == ValueOneofCase.GlobalTrackProfile) hash ^= GlobalTrackProfile.GetHashCode();
          if (valueCase_ == ValueOneofCase.BarcodeDecoded) hash ^= BarcodeDecoded.GetHashCode();
          // The case check guarantees ObjectId is non-null here, so the hash is that of the held
          // int.
          if (valueCase_ == ValueOneofCase.ObjectId) hash ^= ObjectId.GetHashCode();
          if (valueCase_ == ValueOneofCase.Transit) hash ^= Transit.GetHashCode();
          // Mixing in the case number separates messages of different cases whose values happen to
          // hash alike.
          hash ^= (int) valueCase_;
          // Unknown fields are hashed only when present, in line with Equals treating two absent
          // sets as equal.
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Delegates to the library's diagnostic JSON formatter, so the text shows whichever
          // single case is set.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // WriteRawMessage routes back into InternalWriteTo through the buffer-message interface,
          // keeping the field layout in one place.
          output.WriteRawMessage(this);
        }

        /// <summary>
        /// At most one oneof field is emitted, since valueCase_ matches exactly one branch of the
        /// chain or none; preserved unknown fields follow.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.Rectangle) {
            // Each raw tag is the protobuf key, the field number shifted left three bits OR wire
            // type 2 for length-delimited: 66 = 8 × 8 + 2 encodes field 8, and WriteMessage then
            // writes the length prefix and the body.
            output.WriteRawTag(66);
            output.WriteMessage(Rectangle);
          }
          if (valueCase_ == ValueOneofCase.AutoRecognitionResult) {
            output.WriteRawTag(82);
            output.WriteMessage(AutoRecognitionResult);
          }
          if (valueCase_ == ValueOneofCase.FaceRecognitionResult) {
            output.WriteRawTag(90);
            output.WriteMessage(FaceRecognitionResult);
          }
          if (valueCase_ == ValueOneofCase.ListedItemDetectedResult) {
            output.WriteRawTag(98);
            output.WriteMessage(ListedItemDetectedResult);
          }
          if (valueCase_ == ValueOneofCase.QueueDetectedResult) {
            output.WriteRawTag(106);
            output.WriteMessage(QueueDetectedResult);
          }
          if (valueCase_ == ValueOneofCase.MoveInZone) {
            output.WriteRawTag(114);
            output.WriteMessage(MoveInZone);
          }
          if (valueCase_ == ValueOneofCase.ByteVector) {
            output.WriteRawTag(122);
            output.WriteMessage(ByteVector);
          }
          if (valueCase_ == ValueOneofCase.GeoPosition) {
            // From field 16 on the key no longer fits in one varint byte: 130, 1 is 2 + 1 × 128 =
            // 130 = 16 × 8 + 2, field 16 length-delimited, which is why CalculateSize adds 2
            // rather than 1 for these cases.
            output.WriteRawTag(130, 1);
            output.WriteMessage(GeoPosition);
          }
          if (valueCase_ == ValueOneofCase.LotsObjects) {
            output.WriteRawTag(138, 1);
            output.WriteMessage(LotsObjects);
          }
          if (valueCase_ == ValueOneofCase.Temperature) {
            output.WriteRawTag(146, 1);
            output.WriteMessage(Temperature);
          }
          if (valueCase_ == ValueOneofCase.Tampering) {
            output.WriteRawTag(154, 1);
            output.WriteMessage(Tampering);
          }
          if (valueCase_ == ValueOneofCase.PpeDetector) {
            output.WriteRawTag(162, 1);
            output.WriteMessage(PpeDetector);
          }
          if (valueCase_ == ValueOneofCase.AutoRecognitionResultEx) {
            output.WriteRawTag(170, 1);
            output.WriteMessage(AutoRecognitionResultEx);
          }
          if (valueCase_ == ValueOneofCase.GlobalTrackProfile) {
            output.WriteRawTag(178, 1);
            output.WriteMessage(GlobalTrackProfile);
          }
          if (valueCase_ == ValueOneofCase.BarcodeDecoded) {
            output.WriteRawTag(186, 1);
            output.WriteMessage(BarcodeDecoded);
          }
          if (valueCase_ == ValueOneofCase.ObjectId) {
            // The codec writes its own tag together with the value, so no raw tag precedes it
            // here; the unboxing reads the int? stored by the setter.
            _oneof_objectId_codec.WriteTagAndValue(ref output, (int?) value_);
          }
          if (valueCase_ == ValueOneofCase.Transit) {
            // 202, 1 decodes to 74 + 128 = 202 = 25 × 8 + 2, field 25 as a length-delimited
            // message.
            output.WriteRawTag(202, 1);
            output.WriteMessage(Transit);
          }
          // Fields not recognized during parsing are written after the known value, so passing a
          // message on keeps data this schema does not declare.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Must mirror InternalWriteTo branch for branch, because the library writes this size as
        /// the length prefix when the message is nested; a mismatch would make the prefix disagree
        /// with the bytes produced.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.Rectangle) {
            // The 1 counts the single-byte key; ComputeMessageSize adds the length prefix and the
            // body, so a 10-byte Rectangle body with its 1-byte length varint gives 1 + 1 + 10 =
            // 12.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Rectangle);
          }
          if (valueCase_ == ValueOneofCase.AutoRecognitionResult) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(AutoRecognitionResult);
          }
          if (valueCase_ == ValueOneofCase.FaceRecognitionResult) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(FaceRecognitionResult);
          }
          if (valueCase_ == ValueOneofCase.ListedItemDetectedResult) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(ListedItemDetectedResult);
          }
          if (valueCase_ == ValueOneofCase.QueueDetectedResult) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(QueueDetectedResult);
          }
          if (valueCase_ == ValueOneofCase.MoveInZone) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(MoveInZone);
          }
          if (valueCase_ == ValueOneofCase.ByteVector) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(ByteVector);
          }
          if (valueCase_ == ValueOneofCase.GeoPosition) {
            // Fields 16 and above take the two-byte key matching the tags written for them; a
            // 200-byte GeoPosition body adds 2 + 2 + 200 = 204, since a length of 200 needs a
            // two-byte varint.
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(GeoPosition);
          }
          if (valueCase_ == ValueOneofCase.LotsObjects) {
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(LotsObjects);
          }
          if (valueCase_ == ValueOneofCase.Temperature) {
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(Temperature);
          }
          if (valueCase_ == ValueOneofCase.Tampering) {
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(Tampering);
          }
          if (valueCase_ == ValueOneofCase.PpeDetector) {
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(PpeDetector);
          }
          if (valueCase_ == ValueOneofCase.AutoRecognitionResultEx) {
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(AutoRecognitionResultEx);
          }
          if (valueCase_ == ValueOneofCase.GlobalTrackProfile) {
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(GlobalTrackProfile);
          }
          if (valueCase_ == ValueOneofCase.BarcodeDecoded) {
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(BarcodeDecoded);
          }
          if (valueCase_ == ValueOneofCase.ObjectId) {
            // The codec reports key and value together, mirroring WriteTagAndValue, so no fixed
            // key cost is added here.
            size += _oneof_objectId_codec.CalculateSizeWithTag(ObjectId);
          }
          if (valueCase_ == ValueOneofCase.Transit) {
            // Transit is field 25, so it also pays the two-byte key.
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(Transit);
          }
          if (_unknownFields != null) {
            // Unknown fields add their own serialized length, matching their write after the known
            // value.
            size += _unknownFields.CalculateSize();
          }
          return size;
        }
      }

    }
    #endregion

  }

}

#endregion Designer generated code
