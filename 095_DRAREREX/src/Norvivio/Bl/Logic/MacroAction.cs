/*
 * Defines two protobuf message types for macro actions: a notification action with a notifier, a
 * list of recipients, subject and message text, a video-attachment flag, an export agent, two
 * millisecond values, and camera and archive names; and an SMS action with a notifier, one
 * recipient and message text. Each class does its own binary encoding through the IBufferMessage
 * hooks. WriteTo and MergeFrom(CodedInputStream) hand the work to the library, which calls back
 * into InternalWriteTo and InternalMergeFrom. Fields left at their default (empty string, zero,
 * false or an empty list) are never written or counted in the size, and merging never copies a
 * default over a set value. Unrecognised tags are kept in an unknown-field set, so they survive a
 * parse-and-write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Logic {

/// <summary>
/// Sealed message type, shown in the debugger through its JSON ToString. OffsetMs has field number
/// 10 although it is declared between SpanMs (7) and Camera (8), so its wire position differs from
/// its declaration position.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class EmainNotificationAction : pb::IMessage<EmainNotificationAction>
    , pb::IBufferMessage
{
  /// <summary>
  /// The factory returns an empty instance, which the library then fills through MergeFrom, so
  /// every parsed message starts from all-default fields.
  /// </summary>
  private static readonly pb::MessageParser<EmainNotificationAction> _parser = new pb::MessageParser<EmainNotificationAction>(() => new EmainNotificationAction());
  /// <summary>
  /// Stays null until an unrecognised tag is read or merged in; every use below treats null as an
  /// empty set.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<EmainNotificationAction> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 34 must match this message's position in the schema held by MacroReflection; nothing
    // here checks that.
    get { return global::Norvivio.Bl.Logic.MacroReflection.Descriptor.MessageTypes[34]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public EmainNotificationAction() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public EmainNotificationAction(EmainNotificationAction other) : this() {
    notifier_ = other.notifier_;
    recipients_ = other.recipients_.Clone();
    subject_ = other.subject_;
    msgText_ = other.msgText_;
    atachVideo_ = other.atachVideo_;
    exportAgent_ = other.exportAgent_;
    spanMs_ = other.spanMs_;
    offsetMs_ = other.offsetMs_;
    camera_ = other.camera_;
    archive_ = other.archive_;
    // Unknown fields are cloned as well, so the copy writes the same bytes as the source.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public EmainNotificationAction Clone() {
    // Clone goes through the copy constructor, so the rules that apply there apply here too: the
    // list is separate, and strings and unknown fields are copied.
    return new EmainNotificationAction(this);
  }

  /// <summary>Field number for the "notifier" field.</summary>
  public const int NotifierFieldNumber = 1;
  /// <summary>
  /// Strings start as "" rather than null, and the setter throws ArgumentNullException on null, so
  /// the Length checks below never see null.
  /// </summary>
  private string notifier_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Notifier {
    get { return notifier_; }
    set {
      notifier_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "recipients" field.</summary>
  public const int RecipientsFieldNumber = 2;
  /// <summary>
  /// Tag 18 is field 2 shifted left by three bits (16) plus wire type 2 (length-delimited). Each
  /// recipient is written as its own tagged entry.
  /// </summary>
  private static readonly pb::FieldCodec<string> _repeated_recipients_codec
      = pb::FieldCodec.ForString(18);
  /// <summary>
  /// The list is readonly and has no setter. Callers add or clear entries on this list directly; it
  /// cannot be replaced or set to null.
  /// </summary>
  private readonly pbc::RepeatedField<string> recipients_ = new pbc::RepeatedField<string>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<string> Recipients {
    get { return recipients_; }
  }

  /// <summary>Field number for the "subject" field.</summary>
  public const int SubjectFieldNumber = 3;
  private string subject_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Subject {
    get { return subject_; }
    set {
      subject_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "msgText" field.</summary>
  public const int MsgTextFieldNumber = 4;
  private string msgText_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string MsgText {
    get { return msgText_; }
    set {
      msgText_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "atachVideo" field.</summary>
  public const int AtachVideoFieldNumber = 5;
  private bool atachVideo_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool AtachVideo {
    get { return atachVideo_; }
    set {
      atachVideo_ = value;
    }
  }

  /// <summary>Field number for the "exportAgent" field.</summary>
  public const int ExportAgentFieldNumber = 6;
  private string exportAgent_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string ExportAgent {
    get { return exportAgent_; }
    set {
      exportAgent_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "spanMs" field.</summary>
  public const int SpanMsFieldNumber = 7;
  /// <summary>
  /// No range check is made. Negative values are accepted and serialized, at a higher size cost
  /// (see CalculateSize).
  /// </summary>
  private int spanMs_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int SpanMs {
    get { return spanMs_; }
    set {
      spanMs_ = value;
    }
  }

  /// <summary>Field number for the "offsetMs" field.</summary>
  public const int OffsetMsFieldNumber = 10;
  /// <summary>
  /// Field 10 with varint wire type gives tag 80 (10 × 8 + 0). For that reason it is written after
  /// Archive even though it is declared earlier.
  /// </summary>
  private int offsetMs_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int OffsetMs {
    get { return offsetMs_; }
    set {
      offsetMs_ = value;
    }
  }

  /// <summary>Field number for the "camera" field.</summary>
  public const int CameraFieldNumber = 8;
  private string camera_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Camera {
    get { return camera_; }
    set {
      camera_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "archive" field.</summary>
  public const int ArchiveFieldNumber = 9;
  private string archive_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Archive {
    get { return archive_; }
    set {
      archive_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The `as` cast yields null for any other type, and the typed overload returns false for null.
    return Equals(other as EmainNotificationAction);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(EmainNotificationAction other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Notifier != other.Notifier) return false;
    if(!recipients_.Equals(other.recipients_)) return false;
    if (Subject != other.Subject) return false;
    if (MsgText != other.MsgText) return false;
    if (AtachVideo != other.AtachVideo) return false;
    if (ExportAgent != other.ExportAgent) return false;
    if (SpanMs != other.SpanMs) return false;
    if (OffsetMs != other.OffsetMs) return false;
    if (Camera != other.Camera) return false;
    if (Archive != other.Archive) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each non-default field. Defaults are skipped, matching
    // the way Equals treats them. The recipient list is always mixed in, even when it is empty.
    int hash = 1;
    if (Notifier.Length != 0) hash ^= Notifier.GetHashCode();
    hash ^= recipients_.GetHashCode();
    if (Subject.Length != 0) hash ^= Subject.GetHashCode();
    if (MsgText.Length != 0) hash ^= MsgText.GetHashCode();
    if (AtachVideo != false) hash ^= AtachVideo.GetHashCode();
    if (ExportAgent.Length != 0) hash ^= ExportAgent.GetHashCode();
    if (SpanMs != 0) hash ^= SpanMs.GetHashCode();
    if (OffsetMs != 0) hash ^= OffsetMs.GetHashCode();
    if (Camera.Length != 0) hash ^= Camera.GetHashCode();
    if (Archive.Length != 0) hash ^= Archive.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Produces JSON diagnostic text, which is also what the DebuggerDisplay attribute shows.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // The library sets up a WriteContext around the stream and calls InternalWriteTo below.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in field-number order. Each tag is the field number times 8 plus the wire
    // type, so Notifier (field 1, length-delimited) gets tag 10. A message with every field at its
    // default writes only its unknown fields, if any.
    if (Notifier.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(Notifier);
    }
    // Writes the entries in list order, each with its own tag 18. An empty list writes nothing.
    recipients_.WriteTo(ref output, _repeated_recipients_codec);
    if (Subject.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(Subject);
    }
    if (MsgText.Length != 0) {
      output.WriteRawTag(34);
      output.WriteString(MsgText);
    }
    if (AtachVideo != false) {
      // Tag 40 is field 5 with wire type 0 (varint). The bool takes one byte.
      output.WriteRawTag(40);
      output.WriteBool(AtachVideo);
    }
    if (ExportAgent.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(ExportAgent);
    }
    if (SpanMs != 0) {
      // Tag 56 is field 7 as a varint.
      output.WriteRawTag(56);
      output.WriteInt32(SpanMs);
    }
    if (Camera.Length != 0) {
      output.WriteRawTag(66);
      output.WriteString(Camera);
    }
    if (Archive.Length != 0) {
      output.WriteRawTag(74);
      output.WriteString(Archive);
    }
    // Written last because field 10 follows Archive's field 9. Tag 80 is 10 × 8 with wire type 0.
    if (OffsetMs != 0) {
      output.WriteRawTag(80);
      output.WriteInt32(OffsetMs);
    }
    // Unknown fields are appended after the known ones, which preserves bytes this class could not
    // interpret when it parsed them.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // The total must equal the bytes InternalWriteTo produces. Every field number here is below
    // 16, so each tag takes one byte, and ComputeStringSize includes the length prefix. For
    // example, Notifier "abc" costs 1 + (1 + 3) = 5 bytes.
    int size = 0;
    if (Notifier.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Notifier);
    }
    // Counts one tag byte plus the length-prefixed payload for each recipient. An empty list adds
    // 0.
    size += recipients_.CalculateSize(_repeated_recipients_codec);
    if (Subject.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Subject);
    }
    if (MsgText.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(MsgText);
    }
    if (AtachVideo != false) {
      // One byte for the tag and one byte for the bool value.
      size += 1 + 1;
    }
    if (ExportAgent.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(ExportAgent);
    }
    if (SpanMs != 0) {
      // A varint int32 of 100 takes one byte, giving 2 bytes with the tag. A negative int32 is
      // sign-extended to 10 bytes, so SpanMs = -1 costs 11 bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(SpanMs);
    }
    if (OffsetMs != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(OffsetMs);
    }
    if (Camera.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Camera);
    }
    if (Archive.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Archive);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(EmainNotificationAction other) {
    // Merging from null leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only non-default values in other overwrite this message's values. A merge can therefore
    // never reset a field to "", 0 or false; to clear one, use the setter.
    if (other.Notifier.Length != 0) {
      Notifier = other.Notifier;
    }
    // Recipients are appended, not replaced, and duplicates are kept: merging ["a"] into ["a"]
    // gives ["a", "a"].
    recipients_.Add(other.recipients_);
    if (other.Subject.Length != 0) {
      Subject = other.Subject;
    }
    if (other.MsgText.Length != 0) {
      MsgText = other.MsgText;
    }
    if (other.AtachVideo != false) {
      AtachVideo = other.AtachVideo;
    }
    if (other.ExportAgent.Length != 0) {
      ExportAgent = other.ExportAgent;
    }
    if (other.SpanMs != 0) {
      SpanMs = other.SpanMs;
    }
    if (other.OffsetMs != 0) {
      OffsetMs = other.OffsetMs;
    }
    if (other.Camera.Length != 0) {
      Camera = other.Camera;
    }
    if (other.Archive.Length != 0) {
      Archive = other.Archive;
    }
    // Unknown fields from both messages are combined, so neither side's unrecognised data is lost.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Merges into the current values without resetting them first. The library creates a
    // ParseContext and calls InternalMergeFrom.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    // Reads tags until ReadTag returns 0 at the end of the input. Any tag not listed goes to the
    // default branch and is stored as unknown. This includes a known field sent with another wire
    // type: field 1 as a varint has tag 8 rather than 10, so it is kept as unknown and Notifier
    // stays unchanged.
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. Returning here gives control back to the caller that
      // is reading the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If a scalar tag appears more than once, each read overwrites the last, so the final
            // occurrence wins.
            Notifier = input.ReadString();
            break;
          }
          case 18: {
            // Each tag-18 occurrence appends one string to the existing list.
            recipients_.AddEntriesFrom(ref input, _repeated_recipients_codec);
            break;
          }
          case 26: {
            Subject = input.ReadString();
            break;
          }
          case 34: {
            MsgText = input.ReadString();
            break;
          }
          case 40: {
            AtachVideo = input.ReadBool();
            break;
          }
          case 50: {
            ExportAgent = input.ReadString();
            break;
          }
          case 56: {
            SpanMs = input.ReadInt32();
            break;
          }
          case 66: {
            Camera = input.ReadString();
            break;
          }
          case 74: {
            Archive = input.ReadString();
            break;
          }
          case 80: {
            OffsetMs = input.ReadInt32();
            break;
          }
      }
    }
  }
}

/// <summary>
/// Sealed message type with a notifier, one recipient string and message text. Its field numbers
/// are 1, 2 and 4; this class defines no field 3.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class SendSMSAction : pb::IMessage<SendSMSAction>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<SendSMSAction> _parser = new pb::MessageParser<SendSMSAction>(() => new SendSMSAction());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<SendSMSAction> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 35 must match this message's position in the MacroReflection schema.
    get { return global::Norvivio.Bl.Logic.MacroReflection.Descriptor.MessageTypes[35]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public SendSMSAction() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public SendSMSAction(SendSMSAction other) : this() {
    // All three fields are immutable strings, so copying the references gives an independent
    // message. Unknown fields are cloned below.
    notifier_ = other.notifier_;
    recipient_ = other.recipient_;
    msgText_ = other.msgText_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public SendSMSAction Clone() {
    return new SendSMSAction(this);
  }

  /// <summary>Field number for the "notifier" field.</summary>
  public const int NotifierFieldNumber = 1;
  private string notifier_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Notifier {
    get { return notifier_; }
    set {
      notifier_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "recipient" field.</summary>
  public const int RecipientFieldNumber = 2;
  private string recipient_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Recipient {
    get { return recipient_; }
    set {
      recipient_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "msgText" field.</summary>
  public const int MsgTextFieldNumber = 4;
  /// <summary>
  /// Field 4 gives tag 34. A field-3 value on the wire (tag 26) is not recognised here and ends up
  /// in the unknown fields.
  /// </summary>
  private string msgText_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string MsgText {
    get { return msgText_; }
    set {
      msgText_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as SendSMSAction);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(SendSMSAction other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Notifier != other.Notifier) return false;
    if (Recipient != other.Recipient) return false;
    if (MsgText != other.MsgText) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Same scheme as the other message: start at 1 and XOR in only the non-empty strings and any
    // unknown fields.
    int hash = 1;
    if (Notifier.Length != 0) hash ^= Notifier.GetHashCode();
    if (Recipient.Length != 0) hash ^= Recipient.GetHashCode();
    if (MsgText.Length != 0) hash ^= MsgText.GetHashCode();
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
    // Writes tags 10, 18 and 34 in field-number order, skipping empty strings.
    if (Notifier.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(Notifier);
    }
    if (Recipient.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(Recipient);
    }
    if (MsgText.Length != 0) {
      output.WriteRawTag(34);
      output.WriteString(MsgText);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Each present string costs one tag byte plus its length-prefixed size. For example, a
    // 12-character ASCII Recipient adds 1 + 1 + 12 = 14 bytes.
    int size = 0;
    if (Notifier.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Notifier);
    }
    if (Recipient.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Recipient);
    }
    if (MsgText.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(MsgText);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(SendSMSAction other) {
    // A null argument is ignored. Empty strings in other never overwrite values that are already
    // set here.
    if (other == null) {
      return;
    }
    if (other.Notifier.Length != 0) {
      Notifier = other.Notifier;
    }
    if (other.Recipient.Length != 0) {
      Recipient = other.Recipient;
    }
    if (other.MsgText.Length != 0) {
      MsgText = other.MsgText;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // Parses the same way as the notification action: the last occurrence of each tag wins, and
    // tag 26 or any other unlisted tag is kept in the unknown fields.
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
            Notifier = input.ReadString();
            break;
          }
          case 18: {
            Recipient = input.ReadString();
            break;
          }
          case 34: {
            MsgText = input.ReadString();
            break;
          }
      }
    }
  }
}

}

#endregion


#pragma warning restore 1591, 0612, 3021, 8981
