/*
 * Holds one alert event as a protocol buffer message and converts it to and from the protobuf wire
 * format. Bytes come in through Parser or MergeFrom(CodedInputStream), which pass to
 * InternalMergeFrom to dispatch on each field tag. Output goes through WriteTo to InternalWriteTo,
 * and CalculateSize must predict the same byte count. Scalars at their default value and null
 * sub-messages are left off the wire, and GetHashCode and MergeFrom skip them the same way.
 * Unrecognised fields are kept in _unknownFields, and LocalTime is a parsed view of Timestamp that
 * is cached and cleared whenever Timestamp is set.
 */
using System.CodeDom.Compiler;
using Google.Protobuf.Collections;
using System.Diagnostics;
using Google.Api;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using Google.Protobuf.WellKnownTypes;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace Norvivio.Bl.Events {
  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class Alert : pb::IMessage<Alert>
      , pb::IBufferMessage {
    /// <summary>
    /// One shared parser for all callers; its factory builds a fresh empty Alert for each parse, so
    /// parsed messages never share state.
    /// </summary>
    private static readonly pb::MessageParser<Alert> _parser = new pb::MessageParser<Alert>(() => new Alert());
    /// <summary>
    /// Stays null until a tag this class does not recognise is read or merged in. It is then
    /// written back out after the known fields, so unknown data survives a round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<Alert> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by its position in the events file's message list, so this depends
      // on the order kept by EventsReflection.
      get { return global::Norvivio.Bl.Events.EventsReflection.Descriptor.MessageTypes[34]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Alert() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Alert(Alert other) : this() {
      // Strings and scalars can be assigned directly because strings are immutable. Every
      // message-typed field below is cloned instead, so a change to the copy's sub-messages never
      // reaches the original.
      guid_ = other.guid_;
      timestamp_ = other.timestamp_;
      // A null sub-message stays null rather than becoming an empty instance, so the copy keeps
      // "absent" distinct from "present but empty" for the wire and for Equals.
      nodeInfo_ = other.nodeInfo_ != null ? other.nodeInfo_.Clone() : null;
      camera_ = other.camera_ != null ? other.camera_.Clone() : null;
      archive_ = other.archive_ != null ? other.archive_.Clone() : null;
      requiredComment_ = other.requiredComment_ != null ? other.requiredComment_.Clone() : null;
      initiatorType_ = other.initiatorType_;
      reasonMask_ = other.reasonMask_;
      initiator_ = other.initiator_;
      // The list is cloned rather than shared, so adding to or removing from States on the copy
      // leaves this instance's list untouched.
      states_ = other.states_.Clone();
      macro_ = other.macro_ != null ? other.macro_.Clone() : null;
      detector_ = other.detector_ != null ? other.detector_.Clone() : null;
      // _localTime is not copied; the clone recomputes it from Timestamp the first time LocalTime
      // is read.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Alert Clone() {
      return new Alert(this);
    }

    /// <summary>Field number for the "Guid" field.</summary>
    public const int GuidFieldNumber = 1;
    /// <summary>
    /// An empty string is the proto3 default: it is never written, and MergeFrom treats it as "no
    /// value" and will not overwrite with it.
    /// </summary>
    private string guid_ = "";

    /// <summary>Field number for the "Timestamp" field.</summary>
    public const int TimestampFieldNumber = 2;
    private string timestamp_ = "";

    /// <summary>Field number for the "NodeInfo" field.</summary>
    public const int NodeInfoFieldNumber = 3;
    private global::Norvivio.Bl.Events.NodeRef nodeInfo_;

    /// <summary>Field number for the "Camera" field.</summary>
    public const int CameraFieldNumber = 11;
    private global::Norvivio.Bl.Events.ComponentRef camera_;

    /// <summary>Field number for the "Archive" field.</summary>
    public const int ArchiveFieldNumber = 12;
    private global::Norvivio.Bl.Events.ComponentRef archive_;

    /// <summary>Field number for the "RequiredComment" field.</summary>
    public const int RequiredCommentFieldNumber = 15;
    private global::Norvivio.Bl.Events.MandatoryComment requiredComment_;

    /// <summary>Field number for the "InitiatorType" field.</summary>
    public const int InitiatorTypeFieldNumber = 21;
    /// <summary>
    /// Starts at AitUser (0), the default that is skipped when writing, hashing and merging, so an
    /// alert that arrives without this field reads as AitUser.
    /// </summary>
    private global::Norvivio.Bl.Events.Alert.Types.EInitiatorType initiatorType_ = global::Norvivio.Bl.Events.Alert.Types.EInitiatorType.AitUser;

    /// <summary>Field number for the "ReasonMask" field.</summary>
    public const int ReasonMaskFieldNumber = 22;
    /// <summary>
    /// Zero counts as unset in every method below. A nonzero value is written as a plain int32
    /// varint, so a negative value takes ten bytes on the wire.
    /// </summary>
    private int reasonMask_;

    /// <summary>Field number for the "Initiator" field.</summary>
    public const int InitiatorFieldNumber = 23;
    private string initiator_ = "";

    /// <summary>Field number for the "States" field.</summary>
    public const int StatesFieldNumber = 31;
    /// <summary>
    /// Tag 250 is field 31 with wire type 2 (31 * 8 + 2). Each element is written and read as a
    /// separate length-delimited AlertState record.
    /// </summary>
    private static readonly pb::FieldCodec<global::Norvivio.Bl.Events.AlertState> _repeated_states_codec
        = pb::FieldCodec.ForMessage(250, global::Norvivio.Bl.Events.AlertState.Parser);
    /// <summary>
    /// Readonly and never null, so States can be read without a null check. Callers change the
    /// contents, not the reference.
    /// </summary>
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Events.AlertState> states_ = new pbc::RepeatedField<global::Norvivio.Bl.Events.AlertState>();

    /// <summary>Field number for the "Macro" field.</summary>
    public const int MacroFieldNumber = 32;
    private global::Norvivio.Bl.Events.MacroEvent macro_;

    /// <summary>Field number for the "Detector" field.</summary>
    public const int DetectorFieldNumber = 33;
    private global::Norvivio.Bl.Events.DetectorEvent detector_;

    /// <summary>
    /// Cache for LocalTime. It plays no part in Equals, GetHashCode or serialization.
    /// </summary>
    private DateTime? _localTime;
    /// <summary>
    /// Parses the Timestamp string on first read and converts the result to local time, then
    /// returns the cached value until Timestamp is set again. A Timestamp that cannot be parsed
    /// makes this getter fail each time it is read, because nothing is cached.
    /// </summary>
    public DateTime LocalTime {
      get {
        if (!_localTime.HasValue) {
          _localTime = DRAREREX.Framework.Utility.DateTimeExtensions.ParseTimestamp(Timestamp).ToLocalTime();
        }
        return _localTime.Value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string Guid {
      get { return guid_; }
      set {
        // Throws on null rather than storing it, so guid_ is never null and the Length checks
        // elsewhere are safe.
        guid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string Timestamp {
      get { return timestamp_; }
      set {
        timestamp_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        // Clears the cached LocalTime so the next read parses the new string. Parsing and
        // MergeFrom also go through this setter, so they invalidate the cache too.
        _localTime = null;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Events.NodeRef NodeInfo {
      get { return nodeInfo_; }
      set {
        // Null is allowed and means the sub-message is absent. It is then skipped by the writer
        // and compared as null in Equals.
        nodeInfo_ = value;
      }
    }

    /// <summary>
    /// Камера на которой произошло событие
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Events.ComponentRef Camera {
      get { return camera_; }
      set {
        camera_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Events.ComponentRef Archive {
      get { return archive_; }
      set {
        archive_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Events.MandatoryComment RequiredComment {
      get { return requiredComment_; }
      set {
        requiredComment_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Events.Alert.Types.EInitiatorType InitiatorType {
      get { return initiatorType_; }
      set {
        initiatorType_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int ReasonMask {
      get { return reasonMask_; }
      set {
        reasonMask_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string Initiator {
      get { return initiator_; }
      set {
        initiator_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Events.AlertState> States {
      // Read-only property: incoming elements are appended to this same list, and callers change
      // it in place.
      get { return states_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Events.MacroEvent Macro {
      get { return macro_; }
      set {
        macro_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Norvivio.Bl.Events.DetectorEvent Detector {
      get { return detector_; }
      set {
        detector_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // A non-Alert argument becomes null through the as cast, and the typed overload then returns
      // false.
      return Equals(other as Alert);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(Alert other) {
      // Fields are compared in declaration order and the first difference returns false.
      // Sub-messages go through object.Equals, so two null fields match, while null against an
      // empty instance does not.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Guid != other.Guid) return false;
      if (Timestamp != other.Timestamp) return false;
      if (!object.Equals(NodeInfo, other.NodeInfo)) return false;
      if (!object.Equals(Camera, other.Camera)) return false;
      if (!object.Equals(Archive, other.Archive)) return false;
      if (!object.Equals(RequiredComment, other.RequiredComment)) return false;
      if (InitiatorType != other.InitiatorType) return false;
      if (ReasonMask != other.ReasonMask) return false;
      if (Initiator != other.Initiator) return false;
      // RepeatedField equality compares element by element and in order, so the same states in a
      // different order make the alerts unequal.
      if (!states_.Equals(other.states_)) return false;
      if (!object.Equals(Macro, other.Macro)) return false;
      if (!object.Equals(Detector, other.Detector)) return false;
      // Unknown fields count too: two alerts with identical known fields but different unread data
      // are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // XORs in one hash per non-default field. A field at its default adds nothing, which matches
      // the writer: two messages that serialize alike hash alike.
      int hash = 1;
      if (Guid.Length != 0) hash ^= Guid.GetHashCode();
      if (Timestamp.Length != 0) hash ^= Timestamp.GetHashCode();
      if (nodeInfo_ != null) hash ^= NodeInfo.GetHashCode();
      if (camera_ != null) hash ^= Camera.GetHashCode();
      if (archive_ != null) hash ^= Archive.GetHashCode();
      if (requiredComment_ != null) hash ^= RequiredComment.GetHashCode();
      // The enum is compared to AitUser because 0 is its default. The aliases AccessPoint and
      // Operator have the same value, so they are skipped here as well.
      if (InitiatorType != global::Norvivio.Bl.Events.Alert.Types.EInitiatorType.AitUser) hash ^= InitiatorType.GetHashCode();
      if (ReasonMask != 0) hash ^= ReasonMask.GetHashCode();
      if (Initiator.Length != 0) hash ^= Initiator.GetHashCode();
      // Always mixed in, even when the list is empty, since the list itself is never null.
      hash ^= states_.GetHashCode();
      if (macro_ != null) hash ^= Macro.GetHashCode();
      if (detector_ != null) hash ^= Detector.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based writer through IBufferMessage, which ends up in
      // InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag byte is the field number times 8 plus the wire type. Guid is field 1 with wire
      // type 2 (length-delimited), giving tag 10. Fields go out in ascending field-number order.
      if (Guid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Guid);
      }
      if (Timestamp.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Timestamp);
      }
      if (nodeInfo_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(NodeInfo);
      }
      if (camera_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(Camera);
      }
      if (archive_ != null) {
        output.WriteRawTag(98);
        output.WriteMessage(Archive);
      }
      if (requiredComment_ != null) {
        output.WriteRawTag(122);
        output.WriteMessage(RequiredComment);
      }
      if (InitiatorType != global::Norvivio.Bl.Events.Alert.Types.EInitiatorType.AitUser) {
        // Field 21 as a varint gives tag 21 * 8 + 0 = 168. That is above 127, so it is written as
        // two varint bytes: 168 & 127 = 40 with the continuation bit gives 168, and 168 >> 7 gives
        // 1.
        output.WriteRawTag(168, 1);
        output.WriteEnum((int) InitiatorType);
      }
      if (ReasonMask != 0) {
        output.WriteRawTag(176, 1);
        output.WriteInt32(ReasonMask);
      }
      if (Initiator.Length != 0) {
        output.WriteRawTag(186, 1);
        output.WriteString(Initiator);
      }
      // Writes each AlertState with its own tag 250, using the shared codec. An empty list writes
      // nothing.
      states_.WriteTo(ref output, _repeated_states_codec);
      if (macro_ != null) {
        // Field 32 gives tag 258. As a varint that is 258 & 127 = 2 plus the continuation bit,
        // which is 130, followed by 258 >> 7 = 2.
        output.WriteRawTag(130, 2);
        output.WriteMessage(Macro);
      }
      if (detector_ != null) {
        output.WriteRawTag(138, 2);
        output.WriteMessage(Detector);
      }
      // Unknown fields are appended after all known ones, whatever their field numbers are.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Must agree byte for byte with InternalWriteTo, since the wire layer relies on this size,
      // for example for length prefixes of nested messages.
      int size = 0;
      if (Guid.Length != 0) {
        // Adds 1 for the tag because fields 1 to 15 have tags below 128 (field 15 gives 122),
        // which fit in one varint byte.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Guid);
      }
      if (Timestamp.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Timestamp);
      }
      if (nodeInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NodeInfo);
      }
      if (camera_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Camera);
      }
      if (archive_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Archive);
      }
      if (requiredComment_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RequiredComment);
      }
      if (InitiatorType != global::Norvivio.Bl.Events.Alert.Types.EInitiatorType.AitUser) {
        // Adds 2 for the tag because fields 16 and up have tags of 128 or more, such as 168 here,
        // which need two varint bytes.
        size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) InitiatorType);
      }
      if (ReasonMask != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ReasonMask);
      }
      if (Initiator.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Initiator);
      }
      // The codec counts each element's own tag and length prefix, so no tag bytes are added here.
      size += states_.CalculateSize(_repeated_states_codec);
      if (macro_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Macro);
      }
      if (detector_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Detector);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(Alert other) {
      // A null source leaves this message unchanged rather than throwing.
      if (other == null) {
        return;
      }
      // A scalar is copied only when the source holds a non-default value. Merging can therefore
      // overwrite a field but never clear it back to empty or zero.
      if (other.Guid.Length != 0) {
        Guid = other.Guid;
      }
      if (other.Timestamp.Length != 0) {
        Timestamp = other.Timestamp;
      }
      if (other.nodeInfo_ != null) {
        if (nodeInfo_ == null) {
          NodeInfo = new global::Norvivio.Bl.Events.NodeRef();
        }
        // Sub-messages are merged field by field into any existing instance rather than replaced,
        // so values already set on this side survive unless the source overrides them.
        NodeInfo.MergeFrom(other.NodeInfo);
      }
      if (other.camera_ != null) {
        if (camera_ == null) {
          Camera = new global::Norvivio.Bl.Events.ComponentRef();
        }
        Camera.MergeFrom(other.Camera);
      }
      if (other.archive_ != null) {
        if (archive_ == null) {
          Archive = new global::Norvivio.Bl.Events.ComponentRef();
        }
        Archive.MergeFrom(other.Archive);
      }
      if (other.requiredComment_ != null) {
        if (requiredComment_ == null) {
          RequiredComment = new global::Norvivio.Bl.Events.MandatoryComment();
        }
        RequiredComment.MergeFrom(other.RequiredComment);
      }
      // InitiatorType cannot be reset to AitUser through a merge, since AitUser is the value
      // skipped here.
      if (other.InitiatorType != global::Norvivio.Bl.Events.Alert.Types.EInitiatorType.AitUser) {
        InitiatorType = other.InitiatorType;
      }
      if (other.ReasonMask != 0) {
        ReasonMask = other.ReasonMask;
      }
      if (other.Initiator.Length != 0) {
        Initiator = other.Initiator;
      }
      // Appends rather than replaces: merging the same source twice leaves its states in the list
      // twice.
      states_.Add(other.states_);
      if (other.macro_ != null) {
        if (macro_ == null) {
          Macro = new global::Norvivio.Bl.Events.MacroEvent();
        }
        Macro.MergeFrom(other.Macro);
      }
      if (other.detector_ != null) {
        if (detector_ == null) {
          Detector = new global::Norvivio.Bl.Events.DetectorEvent();
        }
        Detector.MergeFrom(other.Detector);
      }
      // Combines both unknown sets. The result stays null when neither side has any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to the buffer-based reader, which ends up in InternalMergeFrom below. Parsing
      // into an existing instance merges into it rather than resetting it.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 means the end of the input or of the current length-limited nested message, so
      // the loop stops there.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 ends a group. Returning here hands control back to the caller that opened the
      // group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below, including a known field number arriving with an unexpected
            // wire type, is kept as an unknown field rather than rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Goes through the property setter, so a repeated occurrence of the same tag simply
            // overwrites the earlier value.
            Guid = input.ReadString();
            break;
          }
          case 18: {
            Timestamp = input.ReadString();
            break;
          }
          case 26: {
            if (nodeInfo_ == null) {
              NodeInfo = new global::Norvivio.Bl.Events.NodeRef();
            }
            // If the same sub-message tag appears more than once, the later data is merged into
            // the instance already created, matching MergeFrom(Alert).
            input.ReadMessage(NodeInfo);
            break;
          }
          case 90: {
            if (camera_ == null) {
              Camera = new global::Norvivio.Bl.Events.ComponentRef();
            }
            input.ReadMessage(Camera);
            break;
          }
          case 98: {
            if (archive_ == null) {
              Archive = new global::Norvivio.Bl.Events.ComponentRef();
            }
            input.ReadMessage(Archive);
            break;
          }
          case 122: {
            if (requiredComment_ == null) {
              RequiredComment = new global::Norvivio.Bl.Events.MandatoryComment();
            }
            input.ReadMessage(RequiredComment);
            break;
          }
          case 168: {
            // The raw int is cast without checking, so a number outside 0 and 1 is kept as an
            // undeclared enum value and written back out unchanged.
            InitiatorType = (global::Norvivio.Bl.Events.Alert.Types.EInitiatorType) input.ReadEnum();
            break;
          }
          case 176: {
            ReasonMask = input.ReadInt32();
            break;
          }
          case 186: {
            Initiator = input.ReadString();
            break;
          }
          // Each occurrence of tag 250 adds one or more AlertState entries to the end of the list,
          // so entries keep their wire order.
          case 250: {
            states_.AddEntriesFrom(ref input, _repeated_states_codec);
            break;
          }
          // Fields 32 and up have tags above 255, such as 258 here. The varint tag is decoded to
          // this full number before the switch sees it.
          case 258: {
            if (macro_ == null) {
              Macro = new global::Norvivio.Bl.Events.MacroEvent();
            }
            input.ReadMessage(Macro);
            break;
          }
          case 266: {
            if (detector_ == null) {
              Detector = new global::Norvivio.Bl.Events.DetectorEvent();
            }
            input.ReadMessage(Detector);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the Alert message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static class Types {
      /// <summary>
      /// The aliases share the numbers 0 and 1 with the two primary names, so a comparison against
      /// any alias matches the same values. Enum.ToString does not say which of several equal names
      /// it returns.
      /// </summary>
      public enum EInitiatorType {
        [pbr::OriginalName("AIT_USER")] AitUser = 0,
        [pbr::OriginalName("AIT_MACRO")] AitMacro = 1,
        /// <summary>
        ///Names the alert proxy gives the same two: raised from a camera's access point, or by a macro
        /// </summary>
        [pbr::OriginalName("AIT_USER", PreferredAlias = false)] AccessPoint = 0,
        [pbr::OriginalName("AIT_MACRO", PreferredAlias = false)] Macro = 1,
        /// <summary>
        ///Names the board's alert filter gives the same two: raised by an operator, or by a macro rule
        /// </summary>
        [pbr::OriginalName("AIT_USER", PreferredAlias = false)] Operator = 0,
        [pbr::OriginalName("AIT_MACRO", PreferredAlias = false)] Rule = 1,
      }

    }
    #endregion

  }

  #endregion
}
