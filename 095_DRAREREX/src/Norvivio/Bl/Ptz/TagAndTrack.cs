/*
 * Defines Protocol Buffers message types for a tag-and-track PTZ service. A static reflection
 * holder builds the shared file descriptor once, and two message classes implement cloning,
 * equality, hashing, binary writing, size calculation and merging: a calibration point pairs an
 * image position with a PTZ position, and a tracker carries an id, image size and a list of such
 * points. Writing runs WriteTo, then the runtime's WriteRawMessage, then InternalWriteTo. Parsing
 * runs MergeFrom(CodedInputStream), then ReadRawMessage, then InternalMergeFrom. Each class's
 * Descriptor indexes the shared file descriptor, so the static constructor runs before any
 * descriptor lookup, which C# ensures on first access.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Ptz {

  /// <summary>Holder for reflection information generated from norvivio/bl/ptz/TagAndTrack.proto</summary>
  public static class TagAndTrackReflection {
    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/ptz/TagAndTrack.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the cached descriptor; the first read triggers the static constructor, so callers
      // see a fully built value.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once by the static constructor and not reassigned anywhere in this class.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once before Descriptor is first read. Reading the three dependency descriptors in the
    /// array below forces their own static setup first, since the descriptor built here refers to
    /// types they define.
    /// </summary>
    static TagAndTrackReflection() {
      // The Base64 text is a serialized file descriptor split into chunks; Concat rejoins them,
      // and FromBase64String throws FormatException on malformed text, which would make the type
      // initializer fail.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiJheHhvbnNvZnQvYmwvcHR6L1RhZ0FuZFRyYWNrLnByb3RvEhBheHhvbnNv",
            "ZnQuYmwucHR6Ghxnb29nbGUvYXBpL2Fubm90YXRpb25zLnByb3RvGiBheHhv",
            "bnNvZnQvYmwvcHR6L1RlbGVtZXRyeS5wcm90bxonYXh4b25zb2Z0L2JsL3By",
            "aW1pdGl2ZS9QcmltaXRpdmVzLnByb3RvIoYBChNUblRDYWxpYnJhdGlvblBv",
            "aW50EjUKDmltYWdlX3Bvc2l0aW9uGAEgASgLMh0uYXh4b25zb2Z0LmJsLnBy",
            "aW1pdGl2ZS5Qb2ludBI4CgxwdHpfcG9zaXRpb24YAiABKAsyIi5heHhvbnNv",
            "ZnQuYmwucHR6LkFic29sdXRlUG9zaXRpb24ihgEKClRuVFRyYWNrZXISCgoC",
            "aWQYASABKAkSEwoLaW1hZ2Vfd2lkdGgYAiABKAUSFAoMaW1hZ2VfaGVpZ2h0",
            "GAMgASgFEkEKEmNhbGlicmF0aW9uX3BvaW50cxgEIAMoCzIlLmF4eG9uc29m",
            "dC5ibC5wdHouVG5UQ2FsaWJyYXRpb25Qb2ludCIuChZMaXN0VG5UVHJhY2tl",
            "cnNSZXF1ZXN0EhQKDGFjY2Vzc19wb2ludBgBIAEoCSJ7ChdMaXN0VG5UVHJh",
            "Y2tlcnNSZXNwb25zZRIwCgRtb2RlGAEgASgOMiIuYXh4b25zb2Z0LmJsLnB0",
            "ei5FVGFnQW5kVHJhY2tNb2RlEi4KCHRyYWNrZXJzGAIgAygLMhwuYXh4b25z",
            "b2Z0LmJsLnB0ei5UblRUcmFja2VyIlMKFVRuVEZvbGxvd1RyYWNrUmVxdWVz",
            "dBIUCgxhY2Nlc3NfcG9pbnQYASABKAkSEgoKdHJhY2tlcl9pZBgCIAEoCRIQ",
            "Cgh0cmFja19pZBgDIAEoBSIYChZUblRGb2xsb3dUcmFja1Jlc3BvbnNlIlgK",
            "FlRuVE1vdmVUb0Nvb3Jkc1JlcXVlc3QSFAoMYWNjZXNzX3BvaW50GAEgASgJ",
            "EhIKCnRyYWNrZXJfaWQYAiABKAkSCQoBeBgDIAEoARIJCgF5GAQgASgBIhkK",
            "F1RuVE1vdmVUb0Nvb3Jkc1Jlc3BvbnNlIlgKDlNldE1vZGVSZXF1ZXN0EhQK",
            "DGFjY2Vzc19wb2ludBgBIAEoCRIwCgRtb2RlGAIgASgOMiIuYXh4b25zb2Z0",
            "LmJsLnB0ei5FVGFnQW5kVHJhY2tNb2RlIhEKD1NldE1vZGVSZXNwb25zZSrg",
            "AQoQRVRhZ0FuZFRyYWNrTW9kZRIgChxUQUdfQU5EX1RSQUNLX0VWRU5UX1RZ",
            "UEVfT0ZGEAASIwofVEFHX0FORF9UUkFDS19FVkVOVF9UWVBFX01BTlVBTBAB",
            "EiYKIlRBR19BTkRfVFJBQ0tfRVZFTlRfVFlQRV9BVVRPTUFUSUMQAhIqCiZU",
            "QUdfQU5EX1RSQUNLX0VWRU5UX1RZUEVfVVNFUl9QUklPUklUWRADEjEKLVRB",
            "R19BTkRfVFJBQ0tfRVZFTlRfVFlQRV9VU0VSX1BSSU9SSVRZX01BTlVBTBAE",
            "MrcEChJUYWdBbmRUcmFja1NlcnZpY2UShwEKDExpc3RUcmFja2VycxIoLmF4",
            "eG9uc29mdC5ibC5wdHouTGlzdFRuVFRyYWNrZXJzUmVxdWVzdBopLmF4eG9u",
            "c29mdC5ibC5wdHouTGlzdFRuVFRyYWNrZXJzUmVzcG9uc2UiIoLT5JMCHBIa",
            "L3YxL3RhZ19hbmRfdHJhY2svdHJhY2tlcnMSeAoHU2V0TW9kZRIgLmF4eG9u",
            "c29mdC5ibC5wdHouU2V0TW9kZVJlcXVlc3QaIS5heHhvbnNvZnQuYmwucHR6",
            "LlNldE1vZGVSZXNwb25zZSIogtPkkwIiIh0vdjEvdGFnX2FuZF90cmFjay9h",
            "Y3Rpb246bW9kZToBKhKMAQoLRm9sbG93VHJhY2sSJy5heHhvbnNvZnQuYmwu",
            "cHR6LlRuVEZvbGxvd1RyYWNrUmVxdWVzdBooLmF4eG9uc29mdC5ibC5wdHou",
            "VG5URm9sbG93VHJhY2tSZXNwb25zZSIqgtPkkwIkIh8vdjEvdGFnX2FuZF90",
            "cmFjay9hY3Rpb246Zm9sbG93OgEqEo0BCgxNb3ZlVG9Db29yZHMSKC5heHhv",
            "bnNvZnQuYmwucHR6LlRuVE1vdmVUb0Nvb3Jkc1JlcXVlc3QaKS5heHhvbnNv",
            "ZnQuYmwucHR6LlRuVE1vdmVUb0Nvb3Jkc1Jlc3BvbnNlIiiC0+STAiIiHS92",
            "MS90YWdfYW5kX3RyYWNrL2FjdGlvbjptb3ZlOgEqQiBaHmJpdGJ1Y2tldC5v",
            "cmcvQXh4b25zb2Z0L2JsL3B0emIGcHJvdG8z"));
      // Links the bytes to the dependency descriptors and to CLR types: one enum,
      // ETagAndTrackMode, and ten message types, each with its parser and the property names
      // reflection uses. The list order has to match the message order inside the descriptor,
      // because TnTCalibrationPoint reads MessageTypes[0] and TnTTracker reads MessageTypes[1].
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Api.AnnotationsReflection.Descriptor, global::Norvivio.Bl.Ptz.TelemetryReflection.Descriptor, global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Ptz.ETagAndTrackMode), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.TnTCalibrationPoint), global::Norvivio.Bl.Ptz.TnTCalibrationPoint.Parser, new[]{ "ImagePosition", "PtzPosition" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.TnTTracker), global::Norvivio.Bl.Ptz.TnTTracker.Parser, new[]{ "Id", "ImageWidth", "ImageHeight", "CalibrationPoints" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.ListTnTTrackersRequest), global::Norvivio.Bl.Ptz.ListTnTTrackersRequest.Parser, new[]{ "AccessPoint" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.ListTnTTrackersResponse), global::Norvivio.Bl.Ptz.ListTnTTrackersResponse.Parser, new[]{ "Mode", "Trackers" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.TnTFollowTrackRequest), global::Norvivio.Bl.Ptz.TnTFollowTrackRequest.Parser, new[]{ "AccessPoint", "TrackerId", "TrackId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.TnTFollowTrackResponse), global::Norvivio.Bl.Ptz.TnTFollowTrackResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.TnTMoveToCoordsRequest), global::Norvivio.Bl.Ptz.TnTMoveToCoordsRequest.Parser, new[]{ "AccessPoint", "TrackerId", "X", "Y" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.TnTMoveToCoordsResponse), global::Norvivio.Bl.Ptz.TnTMoveToCoordsResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.SetModeRequest), global::Norvivio.Bl.Ptz.SetModeRequest.Parser, new[]{ "AccessPoint", "Mode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.SetModeResponse), global::Norvivio.Bl.Ptz.SetModeResponse.Parser, null, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// Calibration point.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class TnTCalibrationPoint : pb::IMessage<TnTCalibrationPoint>, pb::IBufferMessage {
    /// <summary>
    /// One parser shared by all callers; its factory lambda gives each parse a fresh empty instance
    /// to merge into.
    /// </summary>
    private static readonly pb::MessageParser<TnTCalibrationPoint> _parser = new pb::MessageParser<TnTCalibrationPoint>(() => new TnTCalibrationPoint());
    /// <summary>
    /// Keeps fields read from the wire that have no case in InternalMergeFrom, so they survive a
    /// parse-and-write round trip; stays null until such a field appears.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<TnTCalibrationPoint> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 ties this class to the first message in the descriptor, matching its first place
      // in the registration list above.
      get { return global::Norvivio.Bl.Ptz.TagAndTrackReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface member so code holding an IMessage gets the same static descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TnTCalibrationPoint() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TnTCalibrationPoint(TnTCalibrationPoint other) : this() {
      // Sub-messages are cloned rather than shared, so editing the copy's ImagePosition leaves the
      // source untouched; a null field stays null.
      imagePosition_ = other.imagePosition_ != null ? other.imagePosition_.Clone() : null;
      ptzPosition_ = other.ptzPosition_ != null ? other.ptzPosition_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TnTCalibrationPoint Clone() {
      // Produces a deep copy through the copy constructor.
      return new TnTCalibrationPoint(this);
    }

    /// <summary>Field number for the "image_position" field.</summary>
    public const int ImagePositionFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent; writing, sizing and hashing all skip it then.
    /// </summary>
    private global::Norvivio.Bl.Primitive.Point imagePosition_;
    /// <summary>
    /// Position on the image.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.Point ImagePosition {
      get { return imagePosition_; }
      // Stores the given reference without copying, and null clears the field; mutating the object
      // afterwards changes this message too.
      set {
        imagePosition_ = value;
      }
    }

    /// <summary>Field number for the "ptz_position" field.</summary>
    public const int PtzPositionFieldNumber = 2;
    /// <summary>
    /// Follows the same presence rule as imagePosition_: null means not set.
    /// </summary>
    private global::Norvivio.Bl.Ptz.AbsolutePosition ptzPosition_;
    /// <summary>
    /// PTZ position.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Ptz.AbsolutePosition PtzPosition {
      get { return ptzPosition_; }
      set {
        ptzPosition_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns any argument of another type into null, which the typed overload reports
      // as unequal.
      return Equals(other as TnTCalibrationPoint);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(TnTCalibrationPoint other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and null against a set value as unequal, otherwise
      // deferring to the sub-message's own Equals.
      if (!object.Equals(ImagePosition, other.ImagePosition)) return false;
      if (!object.Equals(PtzPosition, other.PtzPosition)) return false;
      // Retained unknown fields count too, so two points with the same known values but different
      // unknown data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each present part; absent sub-messages add nothing, so
      // equal messages get equal hashes.
      int hash = 1;
      if (imagePosition_ != null) hash ^= ImagePosition.GetHashCode();
      if (ptzPosition_ != null) hash ^= PtzPosition.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON for diagnostics; the DebuggerDisplay attribute on the class
      // shows this text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The runtime calls back into InternalWriteTo below through IBufferMessage.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, each only when present. Tag 10 is field 1 with
      // wire type 2 (length-delimited): (1 << 3) | 2 = 10.
      if (imagePosition_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(ImagePosition);
      }
      if (ptzPosition_ != null) {
        // Tag 18 is (2 << 3) | 2, field 2 length-delimited; WriteMessage emits a length prefix and
        // then the body.
        output.WriteRawTag(18);
        output.WriteMessage(PtzPosition);
      }
      // Unknown fields kept during parsing are appended after the known ones.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must agree byte for byte with InternalWriteTo. A present sub-message costs 1 tag byte,
      // since tags 10 and 18 fit in one varint byte, plus its length prefix and body; a 5-byte
      // body gives 1 + 1 + 5 = 7.
      int size = 0;
      if (imagePosition_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ImagePosition);
      }
      if (ptzPosition_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PtzPosition);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(TnTCalibrationPoint other) {
      // Merging from null changes nothing.
      if (other == null) {
        return;
      }
      // A present sub-message in other is merged field by field into ours, not swapped in, after
      // creating an empty one if ours is absent; an absent one in other leaves ours as it is.
      if (other.imagePosition_ != null) {
        if (imagePosition_ == null) {
          ImagePosition = new global::Norvivio.Bl.Primitive.Point();
        }
        ImagePosition.MergeFrom(other.ImagePosition);
      }
      if (other.ptzPosition_ != null) {
        if (ptzPosition_ == null) {
          PtzPosition = new global::Norvivio.Bl.Ptz.AbsolutePosition();
        }
        PtzPosition.MergeFrom(other.PtzPosition);
      }
      // Unknown fields of other are added to ours.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Fields already set are overwritten or merged by the input, not cleared first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input or of the current length-limited sub-message, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 (tag & 7) marks an end-group, so returning hands control back to whoever is
      // parsing the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag without a case, including a known field number with an unexpected wire type,
            // is kept as an unknown field.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // If field 1 occurs more than once, ReadMessage merges each occurrence into the same
          // instance instead of replacing it.
          case 10: {
            if (imagePosition_ == null) {
              ImagePosition = new global::Norvivio.Bl.Primitive.Point();
            }
            input.ReadMessage(ImagePosition);
            break;
          }
          // Field 2 (tag 18) is handled the same way as field 1.
          case 18: {
            if (ptzPosition_ == null) {
              PtzPosition = new global::Norvivio.Bl.Ptz.AbsolutePosition();
            }
            input.ReadMessage(PtzPosition);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// TnT tracker.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class TnTTracker : pb::IMessage<TnTTracker>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory gives each parse an empty tracker to fill.
    /// </summary>
    private static readonly pb::MessageParser<TnTTracker> _parser = new pb::MessageParser<TnTTracker>(() => new TnTTracker());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<TnTTracker> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 matches TnTTracker's second place in the registration list.
      get { return global::Norvivio.Bl.Ptz.TagAndTrackReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TnTTracker() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TnTTracker(TnTTracker other) : this() {
      // Strings are immutable and ints are values, so plain assignment gives an independent copy
      // of these.
      id_ = other.id_;
      imageWidth_ = other.imageWidth_;
      imageHeight_ = other.imageHeight_;
      // The copy gets its own list, so adding or removing points on one tracker leaves the other's
      // list unchanged.
      calibrationPoints_ = other.calibrationPoints_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TnTTracker Clone() {
      return new TnTTracker(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Starts as "" rather than null, and the setter rejects null, so the Id.Length checks below
    /// never meet null.
    /// </summary>
    private string id_ = "";
    /// <summary>
    /// TnT trackers identifier.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Id {
      get { return id_; }
      set {
        // CheckNotNull throws ArgumentNullException on null; assign "" to clear the id.
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "image_width" field.</summary>
    public const int ImageWidthFieldNumber = 2;
    /// <summary>
    /// 0 is the default and counts as unset: it is not written, not hashed and not copied by
    /// MergeFrom.
    /// </summary>
    private int imageWidth_;
    /// <summary>
    /// Image width.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ImageWidth {
      get { return imageWidth_; }
      set {
        imageWidth_ = value;
      }
    }

    /// <summary>Field number for the "image_height" field.</summary>
    public const int ImageHeightFieldNumber = 3;
    /// <summary>
    /// Same default rule as imageWidth_: 0 is treated as unset.
    /// </summary>
    private int imageHeight_;
    /// <summary>
    /// Image height.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ImageHeight {
      get { return imageHeight_; }
      set {
        imageHeight_ = value;
      }
    }

    /// <summary>Field number for the "calibration_points" field.</summary>
    public const int CalibrationPointsFieldNumber = 4;
    /// <summary>
    /// Codec for field 4 with tag 34 = (4 &lt;&lt; 3) | 2; each point becomes its own tag plus
    /// length-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<global::Norvivio.Bl.Ptz.TnTCalibrationPoint> _repeated_calibrationPoints_codec
        = pb::FieldCodec.ForMessage(34, global::Norvivio.Bl.Ptz.TnTCalibrationPoint.Parser);
    /// <summary>
    /// Read-only and never null; CalibrationPoints has no setter, so callers change the list in
    /// place with Add or Clear instead of replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Ptz.TnTCalibrationPoint> calibrationPoints_ = new pbc::RepeatedField<global::Norvivio.Bl.Ptz.TnTCalibrationPoint>();
    /// <summary>
    /// Calibration points.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Ptz.TnTCalibrationPoint> CalibrationPoints {
      get { return calibrationPoints_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as TnTTracker);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(TnTTracker other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String != compares by value, so two separately built equal ids match.
      if (Id != other.Id) return false;
      if (ImageWidth != other.ImageWidth) return false;
      if (ImageHeight != other.ImageHeight) return false;
      // RepeatedField equality compares count and elements in order, so the same points in a
      // different order are unequal.
      if(!calibrationPoints_.Equals(other.calibrationPoints_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Default scalars are skipped, so a field left at 0 or "" hashes the same as one never set;
      // the list hash is always mixed in.
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      if (ImageWidth != 0) hash ^= ImageWidth.GetHashCode();
      if (ImageHeight != 0) hash ^= ImageHeight.GetHashCode();
      hash ^= calibrationPoints_.GetHashCode();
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
      // Scalars are written only when non-default. Tag 10 is field 1 length-delimited, 16 is (2 <<
      // 3) | 0 for field 2 as a varint, and 24 is (3 << 3) | 0 for field 3.
      if (Id.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Id);
      }
      if (ImageWidth != 0) {
        output.WriteRawTag(16);
        // WriteInt32 uses a plain varint, so a negative width takes 10 bytes on the wire.
        output.WriteInt32(ImageWidth);
      }
      if (ImageHeight != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(ImageHeight);
      }
      // Writes each point with tag 34 in list order; an empty list writes nothing.
      calibrationPoints_.WriteTo(ref output, _repeated_calibrationPoints_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Id.Length != 0) {
        // Mirrors InternalWriteTo. Id "cam" costs 1 tag byte + 1 length byte + 3 = 5; ImageWidth
        // 1920 and ImageHeight 1080 each need a 2-byte varint, so 1 + 2 = 3 apiece.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (ImageWidth != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ImageWidth);
      }
      if (ImageHeight != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ImageHeight);
      }
      // Adds the tag, length prefix and body of every point.
      size += calibrationPoints_.CalculateSize(_repeated_calibrationPoints_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(TnTTracker other) {
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a merge cannot reset Id to "" or a size to 0.
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      if (other.ImageWidth != 0) {
        ImageWidth = other.ImageWidth;
      }
      if (other.ImageHeight != 0) {
        ImageHeight = other.ImageHeight;
      }
      // Points are appended, not replaced: merging a tracker with 2 points into one with 3 leaves
      // 5.
      calibrationPoints_.Add(other.calibrationPoints_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each case just reassigns, so when a scalar tag repeats in the input the last
            // occurrence wins.
            Id = input.ReadString();
            break;
          }
          case 16: {
            ImageWidth = input.ReadInt32();
            break;
          }
          case 24: {
            ImageHeight = input.ReadInt32();
            break;
          }
          case 34: {
            // Each tag-34 record appends one TnTCalibrationPoint read with that type's parser.
            calibrationPoints_.AddEntriesFrom(ref input, _repeated_calibrationPoints_codec);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
