/*
 * Holds one protobuf message made of two string lists, a boolean flag and an "action" oneof that
 * carries at most one of ten nested action messages. Bytes come in through Parser or
 * MergeFrom(CodedInputStream), which hands off to InternalMergeFrom; that method switches on each
 * wire tag and fills the lists, the flag or the single action slot. Going out, WriteTo leads to
 * InternalWriteTo, and CalculateSize must count exactly the same bytes that method writes. The
 * action_ object and the actionCase_ enum are shared state that every action setter, ClearAction,
 * Equals, hashing, writing and merging rely on staying in step. Fields that the parser does not
 * recognize are kept in _unknownFields and written back out, so they survive a round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Logic {

  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed partial class GroupActionEx : pb::IMessage<GroupActionEx>, pb::IBufferMessage
  {
    /// <summary>
    /// Each message this parser returns starts from the parameterless constructor and is then
    /// filled through the merge path further down.
    /// </summary>
    private static readonly pb::MessageParser<GroupActionEx> _parser = new pb::MessageParser<GroupActionEx>(() => new GroupActionEx());
    /// <summary>
    /// Stays null until an unrecognized field is read or merged in, which is why writing, sizing
    /// and hashing test it before use.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GroupActionEx> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is picked by its position in MacroReflection's list of message types, so
      // this index has to match where this message sits in that list.
      get { return global::Norvivio.Bl.Logic.MacroReflection.Descriptor.MessageTypes[49]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupActionEx() {
    }

    /// <summary>
    /// Copy constructor that makes a deep copy: both lists are cloned, and the set action is cloned
    /// through its own Clone, so later edits to the copy's nested action leave the original
    /// untouched.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupActionEx(GroupActionEx other) : this() {
      groups_ = other.groups_.Clone();
      objects_ = other.objects_.Clone();
      random_ = other.random_;
      // Only the case recorded in ActionCase is copied; when it is None no branch matches and the
      // copy holds no action.
      switch (other.ActionCase) {
        case ActionOneofCase.WriteArchive:
          WriteArchive = other.WriteArchive.Clone();
          break;
        case ActionOneofCase.RaiseAlert:
          RaiseAlert = other.RaiseAlert.Clone();
          break;
        case ActionOneofCase.EmailNotification:
          EmailNotification = other.EmailNotification.Clone();
          break;
        case ActionOneofCase.ArmState:
          ArmState = other.ArmState.Clone();
          break;
        case ActionOneofCase.Export:
          Export = other.Export.Clone();
          break;
        case ActionOneofCase.Replication:
          Replication = other.Replication.Clone();
          break;
        case ActionOneofCase.CloseAlert:
          CloseAlert = other.CloseAlert.Clone();
          break;
        case ActionOneofCase.PushEvent:
          PushEvent = other.PushEvent.Clone();
          break;
        case ActionOneofCase.ServiceState:
          ServiceState = other.ServiceState.Clone();
          break;
        case ActionOneofCase.ExportEx:
          ExportEx = other.ExportEx.Clone();
          break;
      }

      // The unknown fields are cloned rather than shared, so merging more unknown data into one
      // message does not change the other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupActionEx Clone() {
      // Gives the same deep copy as the copy constructor.
      return new GroupActionEx(this);
    }

    /// <summary>Field number for the "groups" field.</summary>
    public const int GroupsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with the length-delimited wire type (1 &lt;&lt; 3 | 2 = 10); the parser's
    /// case 10 has to use the same value, or incoming entries would fall into unknown fields.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_groups_codec
        = pb::FieldCodec.ForString(10);
    /// <summary>
    /// Readonly and exposed without a setter, so callers change the contents in place; the list is
    /// never null, which the copy constructor, Equals and MergeFrom depend on.
    /// </summary>
    private readonly pbc::RepeatedField<string> groups_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Groups {
      get { return groups_; }
    }

    /// <summary>Field number for the "objects" field.</summary>
    public const int ObjectsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with the length-delimited wire type (2 &lt;&lt; 3 | 2 = 18).
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_objects_codec
        = pb::FieldCodec.ForString(18);
    private readonly pbc::RepeatedField<string> objects_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Objects {
      get { return objects_; }
    }

    /// <summary>Field number for the "random" field.</summary>
    public const int RandomFieldNumber = 3;
    /// <summary>
    /// Defaults to false, and false is never written to the wire, so after parsing an explicit
    /// false looks the same as an absent field.
    /// </summary>
    private bool random_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Random {
      get { return random_; }
      set {
        random_ = value;
      }
    }

    /// <summary>Field number for the "write_archive" field.</summary>
    public const int WriteArchiveFieldNumber = 4;
    /// <summary>
    /// This property and the nine action properties after it share the single action_ slot; each
    /// getter returns the stored object only when actionCase_ names its own case, and returns null
    /// otherwise.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.WriteArchiveAction WriteArchive {
      get { return actionCase_ == ActionOneofCase.WriteArchive ? (global::Norvivio.Bl.Logic.WriteArchiveAction) action_ : null; }
      set {
        action_ = value;
        // Assigning any action replaces whatever action was held before. Assigning null clears the
        // case to None no matter which action was held: after RaiseAlert = x, setting WriteArchive
        // = null leaves ActionCase at None and RaiseAlert returning null.
        actionCase_ = value == null ? ActionOneofCase.None : ActionOneofCase.WriteArchive;
      }
    }

    /// <summary>Field number for the "raise_alert" field.</summary>
    public const int RaiseAlertFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.RaiseAlertAction RaiseAlert {
      get { return actionCase_ == ActionOneofCase.RaiseAlert ? (global::Norvivio.Bl.Logic.RaiseAlertAction) action_ : null; }
      set {
        action_ = value;
        actionCase_ = value == null ? ActionOneofCase.None : ActionOneofCase.RaiseAlert;
      }
    }

    /// <summary>Field number for the "email_notification" field.</summary>
    public const int EmailNotificationFieldNumber = 6;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.EmainNotificationAction EmailNotification {
      // The property is EmailNotification but its type is EmainNotificationAction; both names are
      // used as they stand.
      get { return actionCase_ == ActionOneofCase.EmailNotification ? (global::Norvivio.Bl.Logic.EmainNotificationAction) action_ : null; }
      set {
        action_ = value;
        actionCase_ = value == null ? ActionOneofCase.None : ActionOneofCase.EmailNotification;
      }
    }

    /// <summary>Field number for the "arm_state" field.</summary>
    public const int ArmStateFieldNumber = 7;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.ArmStateAction ArmState {
      get { return actionCase_ == ActionOneofCase.ArmState ? (global::Norvivio.Bl.Logic.ArmStateAction) action_ : null; }
      set {
        action_ = value;
        actionCase_ = value == null ? ActionOneofCase.None : ActionOneofCase.ArmState;
      }
    }

    /// <summary>Field number for the "export" field.</summary>
    public const int ExportFieldNumber = 8;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.MMExportAction Export {
      get { return actionCase_ == ActionOneofCase.Export ? (global::Norvivio.Bl.Logic.MMExportAction) action_ : null; }
      set {
        action_ = value;
        actionCase_ = value == null ? ActionOneofCase.None : ActionOneofCase.Export;
      }
    }

    /// <summary>Field number for the "replication" field.</summary>
    public const int ReplicationFieldNumber = 9;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.ReplicationAction Replication {
      get { return actionCase_ == ActionOneofCase.Replication ? (global::Norvivio.Bl.Logic.ReplicationAction) action_ : null; }
      set {
        action_ = value;
        actionCase_ = value == null ? ActionOneofCase.None : ActionOneofCase.Replication;
      }
    }

    /// <summary>Field number for the "close_alert" field.</summary>
    public const int CloseAlertFieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.CloseAlertAction CloseAlert {
      get { return actionCase_ == ActionOneofCase.CloseAlert ? (global::Norvivio.Bl.Logic.CloseAlertAction) action_ : null; }
      set {
        action_ = value;
        actionCase_ = value == null ? ActionOneofCase.None : ActionOneofCase.CloseAlert;
      }
    }

    /// <summary>Field number for the "push_event" field.</summary>
    public const int PushEventFieldNumber = 11;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.PushEventAction PushEvent {
      get { return actionCase_ == ActionOneofCase.PushEvent ? (global::Norvivio.Bl.Logic.PushEventAction) action_ : null; }
      set {
        action_ = value;
        actionCase_ = value == null ? ActionOneofCase.None : ActionOneofCase.PushEvent;
      }
    }

    /// <summary>Field number for the "service_state" field.</summary>
    public const int ServiceStateFieldNumber = 12;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.ServiceStateAction ServiceState {
      get { return actionCase_ == ActionOneofCase.ServiceState ? (global::Norvivio.Bl.Logic.ServiceStateAction) action_ : null; }
      set {
        action_ = value;
        actionCase_ = value == null ? ActionOneofCase.None : ActionOneofCase.ServiceState;
      }
    }

    /// <summary>Field number for the "export_ex" field.</summary>
    public const int ExportExFieldNumber = 13;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.MMExportActionEx ExportEx {
      get { return actionCase_ == ActionOneofCase.ExportEx ? (global::Norvivio.Bl.Logic.MMExportActionEx) action_ : null; }
      set {
        action_ = value;
        actionCase_ = value == null ? ActionOneofCase.None : ActionOneofCase.ExportEx;
      }
    }

    /// <summary>
    /// The single storage slot for the oneof. Its runtime type matches actionCase_ as long as it is
    /// changed only through the action properties or ClearAction.
    /// </summary>
    private object action_;
    /// <summary>Enum of possible cases for the "action" oneof.</summary>
    public enum ActionOneofCase {
      /// <summary>
      /// Each value equals the field number of its action, so None (0) means no action is set and
      /// every other value is also the field number behind that action's wire tag.
      /// </summary>
      None = 0,
      WriteArchive = 4,
      RaiseAlert = 5,
      EmailNotification = 6,
      ArmState = 7,
      Export = 8,
      Replication = 9,
      CloseAlert = 10,
      PushEvent = 11,
      ServiceState = 12,
      ExportEx = 13,
    }
    private ActionOneofCase actionCase_ = ActionOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ActionOneofCase ActionCase {
      get { return actionCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearAction() {
      // Resets the case and the slot together so that every action getter returns null afterwards.
      actionCase_ = ActionOneofCase.None;
      action_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not a GroupActionEx becomes null through the as cast and compares
      // unequal.
      return Equals(other as GroupActionEx);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GroupActionEx other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The lists are compared element by element in order, so the same strings in a different
      // order make the messages unequal.
      if(!groups_.Equals(other.groups_)) return false;
      if(!objects_.Equals(other.objects_)) return false;
      // Random is compared first, then each action getter in turn.
      if (Random != other.Random) return false;
      // Each action getter returns null unless its own case is set, so for every case that neither
      // message holds, both sides are null and the comparison passes.
      if (!object.Equals(WriteArchive, other.WriteArchive)) return false;
      if (!object.Equals(RaiseAlert, other.RaiseAlert)) return false;
      if (!object.Equals(EmailNotification, other.EmailNotification)) return false;
      if (!object.Equals(ArmState, other.ArmState)) return false;
      if (!object.Equals(Export, other.Export)) return false;
      if (!object.Equals(Replication, other.Replication)) return false;
      if (!object.Equals(CloseAlert, other.CloseAlert)) return false;
      if (!object.Equals(PushEvent, other.PushEvent)) return false;
      if (!object.Equals(ServiceState, other.ServiceState)) return false;
      if (!object.Equals(ExportEx, other.ExportEx)) return false;
      // Also compares the active case directly.
      if (ActionCase != other.ActionCase) return false;
      // Unknown fields count too, so two messages that differ only in unrecognized data are
      // unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each part that is present; Random adds its hash only when true,
      // and only the active action's hash is mixed in.
      int hash = 1;
      hash ^= groups_.GetHashCode();
      hash ^= objects_.GetHashCode();
      if (Random != false) hash ^= Random.GetHashCode();
      if (actionCase_ == ActionOneofCase.WriteArchive) hash ^= WriteArchive.GetHashCode();
      if (actionCase_ == ActionOneofCase.RaiseAlert) hash ^= RaiseAlert.GetHashCode();
      if (actionCase_ == ActionOneofCase.EmailNotification) hash ^= EmailNotification.GetHashCode();
      if (actionCase_ == ActionOneofCase.ArmState) hash ^= ArmState.GetHashCode();
      if (actionCase_ == ActionOneofCase.Export) hash ^= Export.GetHashCode();
      if (actionCase_ == ActionOneofCase.Replication) hash ^= Replication.GetHashCode();
      if (actionCase_ == ActionOneofCase.CloseAlert) hash ^= CloseAlert.GetHashCode();
      if (actionCase_ == ActionOneofCase.PushEvent) hash ^= PushEvent.GetHashCode();
      if (actionCase_ == ActionOneofCase.ServiceState) hash ^= ServiceState.GetHashCode();
      if (actionCase_ == ActionOneofCase.ExportEx) hash ^= ExportEx.GetHashCode();
      // The case number is mixed in as well; for example, with ServiceState set this XORs in 12.
      hash ^= (int) actionCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as diagnostic JSON text through JsonFormatter.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The stream calls back into InternalWriteTo through IBufferMessage to write the actual
      // fields.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order. Each list element goes out with its own tag, so
      // an empty list writes nothing.
      groups_.WriteTo(ref output, _repeated_groups_codec);
      objects_.WriteTo(ref output, _repeated_objects_codec);
      if (Random != false) {
        // Tag 24 is field 3 with the varint wire type (3 << 3 | 0); this pair is skipped entirely
        // when Random is false.
        output.WriteRawTag(24);
        output.WriteBool(Random);
      }
      // Only the branch that matches actionCase_ runs, so at most one action is written. Tag 34 is
      // field 4, length-delimited (4 << 3 | 2), and WriteMessage writes the body's length before
      // the body.
      if (actionCase_ == ActionOneofCase.WriteArchive) {
        output.WriteRawTag(34);
        output.WriteMessage(WriteArchive);
      }
      if (actionCase_ == ActionOneofCase.RaiseAlert) {
        output.WriteRawTag(42);
        output.WriteMessage(RaiseAlert);
      }
      if (actionCase_ == ActionOneofCase.EmailNotification) {
        // Tag 50 is field 6, length-delimited (6 << 3 | 2).
        output.WriteRawTag(50);
        output.WriteMessage(EmailNotification);
      }
      if (actionCase_ == ActionOneofCase.ArmState) {
        output.WriteRawTag(58);
        output.WriteMessage(ArmState);
      }
      if (actionCase_ == ActionOneofCase.Export) {
        output.WriteRawTag(66);
        output.WriteMessage(Export);
      }
      if (actionCase_ == ActionOneofCase.Replication) {
        output.WriteRawTag(74);
        output.WriteMessage(Replication);
      }
      if (actionCase_ == ActionOneofCase.CloseAlert) {
        output.WriteRawTag(82);
        output.WriteMessage(CloseAlert);
      }
      if (actionCase_ == ActionOneofCase.PushEvent) {
        output.WriteRawTag(90);
        output.WriteMessage(PushEvent);
      }
      if (actionCase_ == ActionOneofCase.ServiceState) {
        output.WriteRawTag(98);
        output.WriteMessage(ServiceState);
      }
      if (actionCase_ == ActionOneofCase.ExportEx) {
        // Tag 106 is field 13, length-delimited (13 << 3 | 2 = 106).
        output.WriteRawTag(106);
        output.WriteMessage(ExportEx);
      }
      if (_unknownFields != null) {
        // Unknown fields go out last, after every known field.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // This total has to match what InternalWriteTo writes byte for byte, because it is used as
      // the length prefix when this message is nested inside another.
      int size = 0;
      // Each list's size counts one tag byte per element plus that element's length prefix and
      // string bytes.
      size += groups_.CalculateSize(_repeated_groups_codec);
      size += objects_.CalculateSize(_repeated_objects_codec);
      if (Random != false) {
        // One byte for tag 24 plus one byte for the encoded bool.
        size += 1 + 1;
      }
      if (actionCase_ == ActionOneofCase.WriteArchive) {
        // Every action tag from 34 to 106 is below 128 and so fits in one varint byte, which is
        // the 1 here; ComputeMessageSize counts the nested message's length prefix together with
        // its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(WriteArchive);
      }
      if (actionCase_ == ActionOneofCase.RaiseAlert) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RaiseAlert);
      }
      if (actionCase_ == ActionOneofCase.EmailNotification) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EmailNotification);
      }
      if (actionCase_ == ActionOneofCase.ArmState) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ArmState);
      }
      if (actionCase_ == ActionOneofCase.Export) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Export);
      }
      if (actionCase_ == ActionOneofCase.Replication) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Replication);
      }
      if (actionCase_ == ActionOneofCase.CloseAlert) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CloseAlert);
      }
      if (actionCase_ == ActionOneofCase.PushEvent) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PushEvent);
      }
      if (actionCase_ == ActionOneofCase.ServiceState) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ServiceState);
      }
      if (actionCase_ == ActionOneofCase.ExportEx) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExportEx);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GroupActionEx other) {
      // A null message to merge from changes nothing.
      if (other == null) {
        return;
      }
      // Lists are appended to rather than replaced: merging ["a"] into ["b"] gives ["b", "a"], and
      // duplicate entries are kept.
      groups_.Add(other.groups_);
      objects_.Add(other.objects_);
      // Random is copied only when the other message's value is true, so a merge can set it but
      // never reset it to false.
      if (other.Random != false) {
        Random = other.Random;
      }
      // When the other message holds a different case from this one, the getter here returns null,
      // so a fresh instance is created and assigned, which replaces this message's current action.
      // When the cases match, the existing action is merged into in place. When the other message
      // holds None, this message's action is left as it is.
      switch (other.ActionCase) {
        case ActionOneofCase.WriteArchive:
          if (WriteArchive == null) {
            WriteArchive = new global::Norvivio.Bl.Logic.WriteArchiveAction();
          }
          WriteArchive.MergeFrom(other.WriteArchive);
          break;
        case ActionOneofCase.RaiseAlert:
          if (RaiseAlert == null) {
            RaiseAlert = new global::Norvivio.Bl.Logic.RaiseAlertAction();
          }
          RaiseAlert.MergeFrom(other.RaiseAlert);
          break;
        case ActionOneofCase.EmailNotification:
          if (EmailNotification == null) {
            EmailNotification = new global::Norvivio.Bl.Logic.EmainNotificationAction();
          }
          EmailNotification.MergeFrom(other.EmailNotification);
          break;
        case ActionOneofCase.ArmState:
          if (ArmState == null) {
            ArmState = new global::Norvivio.Bl.Logic.ArmStateAction();
          }
          ArmState.MergeFrom(other.ArmState);
          break;
        case ActionOneofCase.Export:
          if (Export == null) {
            Export = new global::Norvivio.Bl.Logic.MMExportAction();
          }
          Export.MergeFrom(other.Export);
          break;
        case ActionOneofCase.Replication:
          if (Replication == null) {
            Replication = new global::Norvivio.Bl.Logic.ReplicationAction();
          }
          Replication.MergeFrom(other.Replication);
          break;
        case ActionOneofCase.CloseAlert:
          if (CloseAlert == null) {
            CloseAlert = new global::Norvivio.Bl.Logic.CloseAlertAction();
          }
          CloseAlert.MergeFrom(other.CloseAlert);
          break;
        case ActionOneofCase.PushEvent:
          if (PushEvent == null) {
            PushEvent = new global::Norvivio.Bl.Logic.PushEventAction();
          }
          PushEvent.MergeFrom(other.PushEvent);
          break;
        case ActionOneofCase.ServiceState:
          if (ServiceState == null) {
            ServiceState = new global::Norvivio.Bl.Logic.ServiceStateAction();
          }
          ServiceState.MergeFrom(other.ServiceState);
          break;
        case ActionOneofCase.ExportEx:
          if (ExportEx == null) {
            ExportEx = new global::Norvivio.Bl.Logic.MMExportActionEx();
          }
          ExportEx.MergeFrom(other.ExportEx);
          break;
      }

      // Unknown fields from both messages are combined, and this message keeps the result.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // This merges rather than resets, so reading into a message that already has content adds to
      // that content.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group. Seeing it means this message was read as a group
        // and its end has been reached, so control returns to the caller.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed below is kept in _unknownFields rather than dropped. This
            // includes a known field number arriving with an unexpected wire type, because the
            // switch matches the full tag.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Entries are appended, so several occurrences of field 1 in the input add up in one
            // list.
            groups_.AddEntriesFrom(ref input, _repeated_groups_codec);
            break;
          }
          case 18: {
            objects_.AddEntriesFrom(ref input, _repeated_objects_codec);
            break;
          }
          case 24: {
            // If field 3 appears more than once, the last value read is the one kept.
            Random = input.ReadBool();
            break;
          }
          case 34: {
            // A new builder is made for each occurrence of the field. When the same action is
            // already held, its contents are copied into the builder first, so the incoming bytes
            // merge onto them.
            global::Norvivio.Bl.Logic.WriteArchiveAction subBuilder = new global::Norvivio.Bl.Logic.WriteArchiveAction();
            if (actionCase_ == ActionOneofCase.WriteArchive) {
              subBuilder.MergeFrom(WriteArchive);
            }
            input.ReadMessage(subBuilder);
            // Assigning through the setter also sets actionCase_. If a different action case
            // appears later in the input, it replaces this one the same way.
            WriteArchive = subBuilder;
            break;
          }
          case 42: {
            global::Norvivio.Bl.Logic.RaiseAlertAction subBuilder = new global::Norvivio.Bl.Logic.RaiseAlertAction();
            if (actionCase_ == ActionOneofCase.RaiseAlert) {
              subBuilder.MergeFrom(RaiseAlert);
            }
            input.ReadMessage(subBuilder);
            RaiseAlert = subBuilder;
            break;
          }
          case 50: {
            global::Norvivio.Bl.Logic.EmainNotificationAction subBuilder = new global::Norvivio.Bl.Logic.EmainNotificationAction();
            if (actionCase_ == ActionOneofCase.EmailNotification) {
              subBuilder.MergeFrom(EmailNotification);
            }
            input.ReadMessage(subBuilder);
            EmailNotification = subBuilder;
            break;
          }
          case 58: {
            global::Norvivio.Bl.Logic.ArmStateAction subBuilder = new global::Norvivio.Bl.Logic.ArmStateAction();
            if (actionCase_ == ActionOneofCase.ArmState) {
              subBuilder.MergeFrom(ArmState);
            }
            input.ReadMessage(subBuilder);
            ArmState = subBuilder;
            break;
          }
          case 66: {
            global::Norvivio.Bl.Logic.MMExportAction subBuilder = new global::Norvivio.Bl.Logic.MMExportAction();
            if (actionCase_ == ActionOneofCase.Export) {
              subBuilder.MergeFrom(Export);
            }
            input.ReadMessage(subBuilder);
            Export = subBuilder;
            break;
          }
          case 74: {
            // Tag 74 (field 9, length-delimited) follows the same pattern: it merges onto an
            // existing Replication only when that is the current case, and otherwise starts from
            // an empty one.
            global::Norvivio.Bl.Logic.ReplicationAction subBuilder = new global::Norvivio.Bl.Logic.ReplicationAction();
            if (actionCase_ == ActionOneofCase.Replication) {
              subBuilder.MergeFrom(Replication);
            }
            input.ReadMessage(subBuilder);
            Replication = subBuilder;
            break;
          }
          case 82: {
            global::Norvivio.Bl.Logic.CloseAlertAction subBuilder = new global::Norvivio.Bl.Logic.CloseAlertAction();
            if (actionCase_ == ActionOneofCase.CloseAlert) {
              subBuilder.MergeFrom(CloseAlert);
            }
            input.ReadMessage(subBuilder);
            CloseAlert = subBuilder;
            break;
          }
          case 90: {
            global::Norvivio.Bl.Logic.PushEventAction subBuilder = new global::Norvivio.Bl.Logic.PushEventAction();
            if (actionCase_ == ActionOneofCase.PushEvent) {
              subBuilder.MergeFrom(PushEvent);
            }
            input.ReadMessage(subBuilder);
            PushEvent = subBuilder;
            break;
          }
          case 98: {
            global::Norvivio.Bl.Logic.ServiceStateAction subBuilder = new global::Norvivio.Bl.Logic.ServiceStateAction();
            if (actionCase_ == ActionOneofCase.ServiceState) {
              subBuilder.MergeFrom(ServiceState);
            }
            input.ReadMessage(subBuilder);
            ServiceState = subBuilder;
            break;
          }
          case 106: {
            // Tag 106 is the highest tag this parser recognizes; any field with a larger number
            // falls to the default branch and is kept as unknown.
            global::Norvivio.Bl.Logic.MMExportActionEx subBuilder = new global::Norvivio.Bl.Logic.MMExportActionEx();
            if (actionCase_ == ActionOneofCase.ExportEx) {
              subBuilder.MergeFrom(ExportEx);
            }
            input.ReadMessage(subBuilder);
            ExportEx = subBuilder;
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
