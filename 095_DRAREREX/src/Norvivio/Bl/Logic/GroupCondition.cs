/*
 * Holds one protocol buffer message and converts it to and from the binary wire format. The
 * message has two repeated string lists and at most one condition, chosen from fifteen alternative
 * message types. The alternatives share one object slot, condition_, whose meaning is given by
 * conditionCase_; the typed properties, Equals, GetHashCode, the size and write methods and both
 * merge paths all read that pair, so the two must change together through the setters or
 * ClearCondition. Parsing enters through Parser or MergeFrom(CodedInputStream) and reaches
 * InternalMergeFrom; writing goes through WriteTo to InternalWriteTo, and CalculateSize gives the
 * byte count of the same layout.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Logic {

  /// <summary>
  /// The debugger shows the JSON text from ToString in place of the type name, and the nq format
  /// drops the surrounding quotes.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class GroupCondition : pb::IMessage<GroupCondition>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory creates a new empty GroupCondition, so each parse fills its own
    /// instance.
    /// </summary>
    private static readonly pb::MessageParser<GroupCondition> _parser = new pb::MessageParser<GroupCondition>(() => new GroupCondition());
    /// <summary>
    /// Null until an unknown tag is read or merged in. When set, its contents are written back out
    /// and counted in size, equality and hash, so fields this type cannot decode survive a read and
    /// write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Entry point for parsing bytes or streams into new instances, backed by _parser.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GroupCondition> Parser { get { return _parser; } }

    /// <summary>
    /// Looks up this message's schema by position, as index 23 of the message types in the
    /// descriptor held by MacroReflection, so the index must match this message's place in that
    /// list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Norvivio.Bl.Logic.MacroReflection.Descriptor.MessageTypes[23]; }
    }

    /// <summary>
    /// Explicit IMessage implementation that returns the same static descriptor, so code holding
    /// only the interface sees the same schema.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Field number for the "groups" field.
    /// </summary>
    public const int GroupsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 shifted left three bits with wire type 2 (length-delimited): (1 &lt;&lt;
    /// 3) | 2 = 10. Each string in groups is written with its own tag, a length and its UTF-8
    /// bytes.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_groups_codec
        = pb::FieldCodec.ForString(10);
    /// <summary>
    /// Readonly list that callers fill through Groups; outside the copy constructor it is only
    /// appended to, never replaced.
    /// </summary>
    private readonly pbc::RepeatedField<string> groups_ = new pbc::RepeatedField<string>();

    /// <summary>
    /// Field number for the "objects" field.
    /// </summary>
    public const int ObjectsFieldNumber = 2;
    /// <summary>
    /// Same scheme for field 2: (2 &lt;&lt; 3) | 2 = 18.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_objects_codec
        = pb::FieldCodec.ForString(18);
    /// <summary>
    /// Second repeated string list, handled like groups_ in copy, equality, hash, size, write and
    /// both merge paths.
    /// </summary>
    private readonly pbc::RepeatedField<string> objects_ = new pbc::RepeatedField<string>();

    /// <summary>
    /// Field number for the "alert" field.
    /// </summary>
    public const int AlertFieldNumber = 10;

    /// <summary>
    /// Field number for the "arm" field.
    /// </summary>
    public const int ArmFieldNumber = 11;

    /// <summary>
    /// Field number for the "acfa" field.
    /// </summary>
    public const int AcfaFieldNumber = 12;

    /// <summary>
    /// Field number for the "archive_write" field.
    /// </summary>
    public const int ArchiveWriteFieldNumber = 13;

    /// <summary>
    /// Field number for the "recognition" field.
    /// </summary>
    public const int RecognitionFieldNumber = 14;

    /// <summary>
    /// Field number for the "device" field.
    /// </summary>
    public const int DeviceFieldNumber = 15;

    /// <summary>
    /// Field number for the "detector" field.
    /// </summary>
    public const int DetectorFieldNumber = 16;

    /// <summary>
    /// Field number for the "relay" field.
    /// </summary>
    public const int RelayFieldNumber = 17;

    /// <summary>
    /// Field number for the "ptz" field.
    /// </summary>
    public const int PtzFieldNumber = 18;

    /// <summary>
    /// Field number for the "statistics" field.
    /// </summary>
    public const int StatisticsFieldNumber = 19;

    /// <summary>
    /// Field number for the "text" field.
    /// </summary>
    public const int TextFieldNumber = 20;

    /// <summary>
    /// Field number for the "license" field.
    /// </summary>
    public const int LicenseFieldNumber = 21;

    /// <summary>
    /// Field number for the "volume_health" field.
    /// </summary>
    public const int VolumeHealthFieldNumber = 22;

    /// <summary>
    /// Field number for the "server_state" field.
    /// </summary>
    public const int ServerStateFieldNumber = 23;

    /// <summary>
    /// Field number for the "timezone" field.
    /// </summary>
    public const int TimezoneFieldNumber = 24;

    /// <summary>
    /// Single storage slot for whichever condition alternative is active. Its contents mean
    /// something only together with conditionCase_, and each typed getter casts it only after
    /// checking the case.
    /// </summary>
    private object condition_;
    /// <summary>Enum of possible cases for the "Condition" oneof.</summary>
    public enum ConditionOneofCase {
      /// <summary>
      /// Each non-None value equals the field number of its alternative, from Alert = 10 up to
      /// Timezone = 24, so the case also names the field the value is written under.
      /// </summary>
      None = 0,
      Alert = 10,
      Arm = 11,
      Acfa = 12,
      ArchiveWrite = 13,
      Recognition = 14,
      Device = 15,
      Detector = 16,
      Relay = 17,
      Ptz = 18,
      Statistics = 19,
      Text = 20,
      License = 21,
      VolumeHealth = 22,
      ServerState = 23,
      Timezone = 24,
    }
    /// <summary>
    /// Starts as None, so a new message has no condition and every typed getter returns null.
    /// </summary>
    private ConditionOneofCase conditionCase_ = ConditionOneofCase.None;

    /// <summary>
    /// Empty message: both lists are empty, the condition is None and _unknownFields is null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupCondition() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupCondition(GroupCondition other) : this() {
      // Both lists are cloned, so later edits to the copy's lists do not touch the source's lists.
      groups_ = other.groups_.Clone();
      objects_ = other.objects_.Clone();
      // Only the active alternative is copied, by calling that child's Clone and assigning it
      // through the setter, which also sets conditionCase_. When the source's case is None,
      // nothing is assigned and the copy stays None.
      switch (other.ConditionCase) {
        case ConditionOneofCase.Alert:
          Alert = other.Alert.Clone();
          break;
        case ConditionOneofCase.Arm:
          Arm = other.Arm.Clone();
          break;
        case ConditionOneofCase.Acfa:
          Acfa = other.Acfa.Clone();
          break;
        case ConditionOneofCase.ArchiveWrite:
          ArchiveWrite = other.ArchiveWrite.Clone();
          break;
        case ConditionOneofCase.Recognition:
          Recognition = other.Recognition.Clone();
          break;
        case ConditionOneofCase.Device:
          Device = other.Device.Clone();
          break;
        case ConditionOneofCase.Detector:
          Detector = other.Detector.Clone();
          break;
        case ConditionOneofCase.Relay:
          Relay = other.Relay.Clone();
          break;
        case ConditionOneofCase.Ptz:
          Ptz = other.Ptz.Clone();
          break;
        case ConditionOneofCase.Statistics:
          Statistics = other.Statistics.Clone();
          break;
        case ConditionOneofCase.Text:
          Text = other.Text.Clone();
          break;
        case ConditionOneofCase.License:
          License = other.License.Clone();
          break;
        case ConditionOneofCase.VolumeHealth:
          VolumeHealth = other.VolumeHealth.Clone();
          break;
        case ConditionOneofCase.ServerState:
          ServerState = other.ServerState.Clone();
          break;
        case ConditionOneofCase.Timezone:
          Timezone = other.Timezone.Clone();
          break;
      }

      // Unknown fields are carried over through the library's Clone so they are not lost in the
      // copy.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupCondition Clone() {
      // Delegates to the copy constructor, so any change made there also applies here.
      return new GroupCondition(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Groups {
      // Returns the live list, not a copy, so adding to it changes this message directly. There is
      // no setter, so the list object itself cannot be swapped.
      get { return groups_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Objects {
      // Live list for field 2; the same rules as Groups apply.
      get { return objects_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.AlertMacroCondition Alert {
      // Returns null unless Alert is the active case, even when condition_ holds another
      // alternative. Because only the Alert setter sets this case, the cast here always meets an
      // AlertMacroCondition.
      get { return conditionCase_ == ConditionOneofCase.Alert ? (global::Norvivio.Bl.Logic.AlertMacroCondition) condition_ : null; }
      set {
        // Assigning replaces whatever alternative was active, because all alternatives share
        // condition_; assigning null clears the case to None. Example: after Arm = a; Alert = b;
        // the case is Alert and Arm returns null.
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.Alert;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.ArmStateCondition Arm {
      // Same pattern as Alert: null unless Arm is active. Setting a value switches the case to
      // Arm, and setting null clears it.
      get { return conditionCase_ == ConditionOneofCase.Arm ? (global::Norvivio.Bl.Logic.ArmStateCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.Arm;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.AcfaMacroCondition Acfa {
      get { return conditionCase_ == ConditionOneofCase.Acfa ? (global::Norvivio.Bl.Logic.AcfaMacroCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.Acfa;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.WriteArchiveMacroCondition ArchiveWrite {
      get { return conditionCase_ == ConditionOneofCase.ArchiveWrite ? (global::Norvivio.Bl.Logic.WriteArchiveMacroCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.ArchiveWrite;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.RecognitionMacroCondition Recognition {
      get { return conditionCase_ == ConditionOneofCase.Recognition ? (global::Norvivio.Bl.Logic.RecognitionMacroCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.Recognition;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.DeviceStateMacroCondition Device {
      get { return conditionCase_ == ConditionOneofCase.Device ? (global::Norvivio.Bl.Logic.DeviceStateMacroCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.Device;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.DetectorMacroCondition Detector {
      // Detector is the first alternative with a field number of 16 or more. That gives it a
      // two-byte tag on the wire, though its accessor works like the others.
      get { return conditionCase_ == ConditionOneofCase.Detector ? (global::Norvivio.Bl.Logic.DetectorMacroCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.Detector;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.RelayMacroCondition Relay {
      get { return conditionCase_ == ConditionOneofCase.Relay ? (global::Norvivio.Bl.Logic.RelayMacroCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.Relay;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.PtzMacroCondition Ptz {
      get { return conditionCase_ == ConditionOneofCase.Ptz ? (global::Norvivio.Bl.Logic.PtzMacroCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.Ptz;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.StatisticsCondition Statistics {
      get { return conditionCase_ == ConditionOneofCase.Statistics ? (global::Norvivio.Bl.Logic.StatisticsCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.Statistics;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.TextEventCondition Text {
      get { return conditionCase_ == ConditionOneofCase.Text ? (global::Norvivio.Bl.Logic.TextEventCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.Text;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.LicenseServerCondition License {
      get { return conditionCase_ == ConditionOneofCase.License ? (global::Norvivio.Bl.Logic.LicenseServerCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.License;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.VolumeHealthMacroCondition VolumeHealth {
      get { return conditionCase_ == ConditionOneofCase.VolumeHealth ? (global::Norvivio.Bl.Logic.VolumeHealthMacroCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.VolumeHealth;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.ServerStateMacroCondition ServerState {
      get { return conditionCase_ == ConditionOneofCase.ServerState ? (global::Norvivio.Bl.Logic.ServerStateMacroCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.ServerState;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Logic.TimeZoneMacroCondition Timezone {
      // Last alternative, field 24; same getter and setter pattern as Alert.
      get { return conditionCase_ == ConditionOneofCase.Timezone ? (global::Norvivio.Bl.Logic.TimeZoneMacroCondition) condition_ : null; }
      set {
        condition_ = value;
        conditionCase_ = value == null ? ConditionOneofCase.None : ConditionOneofCase.Timezone;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ConditionOneofCase ConditionCase {
      // Reports which alternative condition_ holds, or None when there is none. Branching on this
      // avoids testing each getter for null.
      get { return conditionCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearCondition() {
      // Clears the case and drops the stored object together, which keeps the pair consistent.
      // Both lists and the unknown fields are left unchanged.
      conditionCase_ = ConditionOneofCase.None;
      condition_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // An object of another type, or null, becomes null through the as cast and so compares
      // unequal.
      return Equals(other as GroupCondition);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GroupCondition other) {
      // Null is never equal to a message.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same instance is equal without comparing any fields.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField equality compares element by element in order, so the same strings in a
      // different order are unequal.
      if(!groups_.Equals(other.groups_)) return false;
      if(!objects_.Equals(other.objects_)) return false;
      // Each alternative is compared through its getter, which returns null when that alternative
      // is inactive. Example: if this message holds Alert a and the other holds Arm b, Alert
      // compares a with null and the method returns false at once.
      if (!object.Equals(Alert, other.Alert)) return false;
      if (!object.Equals(Arm, other.Arm)) return false;
      if (!object.Equals(Acfa, other.Acfa)) return false;
      if (!object.Equals(ArchiveWrite, other.ArchiveWrite)) return false;
      if (!object.Equals(Recognition, other.Recognition)) return false;
      if (!object.Equals(Device, other.Device)) return false;
      if (!object.Equals(Detector, other.Detector)) return false;
      if (!object.Equals(Relay, other.Relay)) return false;
      if (!object.Equals(Ptz, other.Ptz)) return false;
      if (!object.Equals(Statistics, other.Statistics)) return false;
      if (!object.Equals(Text, other.Text)) return false;
      if (!object.Equals(License, other.License)) return false;
      if (!object.Equals(VolumeHealth, other.VolumeHealth)) return false;
      if (!object.Equals(ServerState, other.ServerState)) return false;
      if (!object.Equals(Timezone, other.Timezone)) return false;
      if (ConditionCase != other.ConditionCase) return false;
      // Static object.Equals treats two null sets as equal, so messages that never saw unknown
      // fields still match.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and folds each part in with XOR.
      int hash = 1;
      hash ^= groups_.GetHashCode();
      hash ^= objects_.GetHashCode();
      // Only the active alternative contributes, so the null from an inactive getter is never
      // dereferenced.
      if (conditionCase_ == ConditionOneofCase.Alert) hash ^= Alert.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.Arm) hash ^= Arm.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.Acfa) hash ^= Acfa.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.ArchiveWrite) hash ^= ArchiveWrite.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.Recognition) hash ^= Recognition.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.Device) hash ^= Device.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.Detector) hash ^= Detector.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.Relay) hash ^= Relay.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.Ptz) hash ^= Ptz.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.Statistics) hash ^= Statistics.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.Text) hash ^= Text.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.License) hash ^= License.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.VolumeHealth) hash ^= VolumeHealth.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.ServerState) hash ^= ServerState.GetHashCode();
      if (conditionCase_ == ConditionOneofCase.Timezone) hash ^= Timezone.GetHashCode();
      // The case number is mixed in as well, so the same child hash under two different cases
      // gives different results.
      hash ^= (int) conditionCase_;
      // Null unknown fields add nothing, matching Equals, which treats two null sets as equal.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON text used by the debugger display attribute on this class.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the library, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in ascending field number: group strings, object strings, then the one
      // active condition, then the unknown fields.
      groups_.WriteTo(ref output, _repeated_groups_codec);
      objects_.WriteTo(ref output, _repeated_objects_codec);
      if (conditionCase_ == ConditionOneofCase.Alert) {
        // 82 is (10 << 3) | 2, meaning field 10 and length-delimited. WriteMessage then writes the
        // child's length followed by its bytes.
        output.WriteRawTag(82);
        output.WriteMessage(Alert);
      }
      if (conditionCase_ == ConditionOneofCase.Arm) {
        output.WriteRawTag(90);
        output.WriteMessage(Arm);
      }
      if (conditionCase_ == ConditionOneofCase.Acfa) {
        output.WriteRawTag(98);
        output.WriteMessage(Acfa);
      }
      if (conditionCase_ == ConditionOneofCase.ArchiveWrite) {
        output.WriteRawTag(106);
        output.WriteMessage(ArchiveWrite);
      }
      if (conditionCase_ == ConditionOneofCase.Recognition) {
        output.WriteRawTag(114);
        output.WriteMessage(Recognition);
      }
      if (conditionCase_ == ConditionOneofCase.Device) {
        output.WriteRawTag(122);
        output.WriteMessage(Device);
      }
      if (conditionCase_ == ConditionOneofCase.Detector) {
        // Field 16 gives tag (16 << 3) | 2 = 130, which does not fit in seven bits, so it is
        // written as two varint bytes. The first is the low seven bits, 2, with the continuation
        // bit set (128 + 2 = 130); the second is 130 >> 7 = 1. Fields 16 to 24 all need two bytes.
        output.WriteRawTag(130, 1);
        output.WriteMessage(Detector);
      }
      if (conditionCase_ == ConditionOneofCase.Relay) {
        output.WriteRawTag(138, 1);
        output.WriteMessage(Relay);
      }
      if (conditionCase_ == ConditionOneofCase.Ptz) {
        output.WriteRawTag(146, 1);
        output.WriteMessage(Ptz);
      }
      if (conditionCase_ == ConditionOneofCase.Statistics) {
        output.WriteRawTag(154, 1);
        output.WriteMessage(Statistics);
      }
      if (conditionCase_ == ConditionOneofCase.Text) {
        output.WriteRawTag(162, 1);
        output.WriteMessage(Text);
      }
      if (conditionCase_ == ConditionOneofCase.License) {
        output.WriteRawTag(170, 1);
        output.WriteMessage(License);
      }
      if (conditionCase_ == ConditionOneofCase.VolumeHealth) {
        output.WriteRawTag(178, 1);
        output.WriteMessage(VolumeHealth);
      }
      if (conditionCase_ == ConditionOneofCase.ServerState) {
        output.WriteRawTag(186, 1);
        output.WriteMessage(ServerState);
      }
      if (conditionCase_ == ConditionOneofCase.Timezone) {
        // Field 24 gives tag (24 << 3) | 2 = 194. Its low seven bits are 66, which with the
        // continuation bit gives the byte 194, followed by 194 >> 7 = 1.
        output.WriteRawTag(194, 1);
        output.WriteMessage(Timezone);
      }
      // Unknown fields are written back after the known ones in their stored form, so fields this
      // type cannot decode are passed through.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must match InternalWriteTo byte for byte, because callers use this count, for example as
      // an enclosing message's length prefix.
      int size = 0;
      // Counts one tag byte, a length prefix and the UTF-8 bytes for each string.
      size += groups_.CalculateSize(_repeated_groups_codec);
      size += objects_.CalculateSize(_repeated_objects_codec);
      if (conditionCase_ == ConditionOneofCase.Alert) {
        // One byte for tag 82, which is below 128, plus the child's length prefix and body from
        // ComputeMessageSize. Fields 10 to 15 have tags 82 to 122, and each takes one byte.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Alert);
      }
      if (conditionCase_ == ConditionOneofCase.Arm) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Arm);
      }
      if (conditionCase_ == ConditionOneofCase.Acfa) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Acfa);
      }
      if (conditionCase_ == ConditionOneofCase.ArchiveWrite) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ArchiveWrite);
      }
      if (conditionCase_ == ConditionOneofCase.Recognition) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Recognition);
      }
      if (conditionCase_ == ConditionOneofCase.Device) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Device);
      }
      if (conditionCase_ == ConditionOneofCase.Detector) {
        // Two bytes because tag 130 is written as the varint bytes 130 and 1 in InternalWriteTo.
        // Counting one byte here would leave the computed size one short of the written output.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Detector);
      }
      if (conditionCase_ == ConditionOneofCase.Relay) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Relay);
      }
      if (conditionCase_ == ConditionOneofCase.Ptz) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Ptz);
      }
      if (conditionCase_ == ConditionOneofCase.Statistics) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Statistics);
      }
      if (conditionCase_ == ConditionOneofCase.Text) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Text);
      }
      if (conditionCase_ == ConditionOneofCase.License) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(License);
      }
      if (conditionCase_ == ConditionOneofCase.VolumeHealth) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(VolumeHealth);
      }
      if (conditionCase_ == ConditionOneofCase.ServerState) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ServerState);
      }
      if (conditionCase_ == ConditionOneofCase.Timezone) {
        // Field 24 also uses a two-byte tag, 194 then 1.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Timezone);
      }
      if (_unknownFields != null) {
        // Unknown fields add their own stored size.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GroupCondition other) {
      // A null source leaves this message unchanged instead of throwing.
      if (other == null) {
        return;
      }
      // Lists are appended, not replaced: merging ['a'] into ['b'] leaves ['b', 'a'].
      groups_.Add(other.groups_);
      objects_.Add(other.objects_);
      // Nothing happens to this message's condition when the source's case is None, so an empty
      // source never clears it.
      switch (other.ConditionCase) {
        case ConditionOneofCase.Alert:
          // If this message already holds Alert, the getter returns it and the source's child is
          // merged into it. If another alternative or none is active, the getter returns null, so
          // a new empty Alert is set, which switches the case and drops the old alternative, and
          // the source's values are merged into that.
          if (Alert == null) {
            Alert = new global::Norvivio.Bl.Logic.AlertMacroCondition();
          }
          Alert.MergeFrom(other.Alert);
          break;
        case ConditionOneofCase.Arm:
          if (Arm == null) {
            Arm = new global::Norvivio.Bl.Logic.ArmStateCondition();
          }
          Arm.MergeFrom(other.Arm);
          break;
        case ConditionOneofCase.Acfa:
          if (Acfa == null) {
            Acfa = new global::Norvivio.Bl.Logic.AcfaMacroCondition();
          }
          Acfa.MergeFrom(other.Acfa);
          break;
        case ConditionOneofCase.ArchiveWrite:
          if (ArchiveWrite == null) {
            ArchiveWrite = new global::Norvivio.Bl.Logic.WriteArchiveMacroCondition();
          }
          ArchiveWrite.MergeFrom(other.ArchiveWrite);
          break;
        case ConditionOneofCase.Recognition:
          if (Recognition == null) {
            Recognition = new global::Norvivio.Bl.Logic.RecognitionMacroCondition();
          }
          Recognition.MergeFrom(other.Recognition);
          break;
        case ConditionOneofCase.Device:
          if (Device == null) {
            Device = new global::Norvivio.Bl.Logic.DeviceStateMacroCondition();
          }
          Device.MergeFrom(other.Device);
          break;
        case ConditionOneofCase.Detector:
          if (Detector == null) {
            Detector = new global::Norvivio.Bl.Logic.DetectorMacroCondition();
          }
          Detector.MergeFrom(other.Detector);
          break;
        case ConditionOneofCase.Relay:
          if (Relay == null) {
            Relay = new global::Norvivio.Bl.Logic.RelayMacroCondition();
          }
          Relay.MergeFrom(other.Relay);
          break;
        case ConditionOneofCase.Ptz:
          if (Ptz == null) {
            Ptz = new global::Norvivio.Bl.Logic.PtzMacroCondition();
          }
          Ptz.MergeFrom(other.Ptz);
          break;
        case ConditionOneofCase.Statistics:
          if (Statistics == null) {
            Statistics = new global::Norvivio.Bl.Logic.StatisticsCondition();
          }
          Statistics.MergeFrom(other.Statistics);
          break;
        case ConditionOneofCase.Text:
          if (Text == null) {
            Text = new global::Norvivio.Bl.Logic.TextEventCondition();
          }
          Text.MergeFrom(other.Text);
          break;
        case ConditionOneofCase.License:
          if (License == null) {
            License = new global::Norvivio.Bl.Logic.LicenseServerCondition();
          }
          License.MergeFrom(other.License);
          break;
        case ConditionOneofCase.VolumeHealth:
          if (VolumeHealth == null) {
            VolumeHealth = new global::Norvivio.Bl.Logic.VolumeHealthMacroCondition();
          }
          VolumeHealth.MergeFrom(other.VolumeHealth);
          break;
        case ConditionOneofCase.ServerState:
          if (ServerState == null) {
            ServerState = new global::Norvivio.Bl.Logic.ServerStateMacroCondition();
          }
          ServerState.MergeFrom(other.ServerState);
          break;
        case ConditionOneofCase.Timezone:
          // Same merge-or-replace rule for the last alternative, Timezone.
          if (Timezone == null) {
            Timezone = new global::Norvivio.Bl.Logic.TimeZoneMacroCondition();
          }
          Timezone.MergeFrom(other.Timezone);
          break;
      }

      // Unknown fields from both messages are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads from the stream into this instance through InternalMergeFrom; existing contents are
      // kept and merged with what is read.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0)
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      } else {
      // Each case label is the full tag, field number and wire type together. A known field number
      // sent with another wire type therefore falls to default and is stored as unknown.
      switch(tag) {
          default:
            // Unknown tags are kept, not skipped, so WriteTo can emit them again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each occurrence appends one string, so repeated occurrences of tag 10 accumulate in
            // the order they arrive.
            groups_.AddEntriesFrom(ref input, _repeated_groups_codec);
            break;
          }
          case 18: {
            objects_.AddEntriesFrom(ref input, _repeated_objects_codec);
            break;
          }
          case 82: {
            // A fresh child is built, and when Alert is already active it is seeded with the
            // current value, so a second Alert on the wire merges into the first rather than
            // replacing it. The setter then installs the result; if another alternative was
            // active, that one is dropped and Alert becomes the case.
            global::Norvivio.Bl.Logic.AlertMacroCondition subBuilder = new global::Norvivio.Bl.Logic.AlertMacroCondition();
            if (conditionCase_ == ConditionOneofCase.Alert) {
              subBuilder.MergeFrom(Alert);
            }
            // ReadMessage reads the length prefix and parses that many bytes into the child.
            input.ReadMessage(subBuilder);
            Alert = subBuilder;
            break;
          }
          case 90: {
            global::Norvivio.Bl.Logic.ArmStateCondition subBuilder = new global::Norvivio.Bl.Logic.ArmStateCondition();
            if (conditionCase_ == ConditionOneofCase.Arm) {
              subBuilder.MergeFrom(Arm);
            }
            input.ReadMessage(subBuilder);
            Arm = subBuilder;
            break;
          }
          case 98: {
            global::Norvivio.Bl.Logic.AcfaMacroCondition subBuilder = new global::Norvivio.Bl.Logic.AcfaMacroCondition();
            if (conditionCase_ == ConditionOneofCase.Acfa) {
              subBuilder.MergeFrom(Acfa);
            }
            input.ReadMessage(subBuilder);
            Acfa = subBuilder;
            break;
          }
          case 106: {
            global::Norvivio.Bl.Logic.WriteArchiveMacroCondition subBuilder = new global::Norvivio.Bl.Logic.WriteArchiveMacroCondition();
            if (conditionCase_ == ConditionOneofCase.ArchiveWrite) {
              subBuilder.MergeFrom(ArchiveWrite);
            }
            input.ReadMessage(subBuilder);
            ArchiveWrite = subBuilder;
            break;
          }
          case 114: {
            global::Norvivio.Bl.Logic.RecognitionMacroCondition subBuilder = new global::Norvivio.Bl.Logic.RecognitionMacroCondition();
            if (conditionCase_ == ConditionOneofCase.Recognition) {
              subBuilder.MergeFrom(Recognition);
            }
            input.ReadMessage(subBuilder);
            Recognition = subBuilder;
            break;
          }
          case 122: {
            global::Norvivio.Bl.Logic.DeviceStateMacroCondition subBuilder = new global::Norvivio.Bl.Logic.DeviceStateMacroCondition();
            if (conditionCase_ == ConditionOneofCase.Device) {
              subBuilder.MergeFrom(Device);
            }
            input.ReadMessage(subBuilder);
            Device = subBuilder;
            break;
          }
          // Field 16's two-byte tag arrives here as one number: ReadTag returns the decoded
          // varint, so the case value is 130, not the raw bytes 130 and 1.
          case 130: {
            global::Norvivio.Bl.Logic.DetectorMacroCondition subBuilder = new global::Norvivio.Bl.Logic.DetectorMacroCondition();
            if (conditionCase_ == ConditionOneofCase.Detector) {
              subBuilder.MergeFrom(Detector);
            }
            input.ReadMessage(subBuilder);
            Detector = subBuilder;
            break;
          }
          case 138: {
            global::Norvivio.Bl.Logic.RelayMacroCondition subBuilder = new global::Norvivio.Bl.Logic.RelayMacroCondition();
            if (conditionCase_ == ConditionOneofCase.Relay) {
              subBuilder.MergeFrom(Relay);
            }
            input.ReadMessage(subBuilder);
            Relay = subBuilder;
            break;
          }
          case 146: {
            global::Norvivio.Bl.Logic.PtzMacroCondition subBuilder = new global::Norvivio.Bl.Logic.PtzMacroCondition();
            if (conditionCase_ == ConditionOneofCase.Ptz) {
              subBuilder.MergeFrom(Ptz);
            }
            input.ReadMessage(subBuilder);
            Ptz = subBuilder;
            break;
          }
          case 154: {
            global::Norvivio.Bl.Logic.StatisticsCondition subBuilder = new global::Norvivio.Bl.Logic.StatisticsCondition();
            if (conditionCase_ == ConditionOneofCase.Statistics) {
              subBuilder.MergeFrom(Statistics);
            }
            input.ReadMessage(subBuilder);
            Statistics = subBuilder;
            break;
          }
          case 162: {
            global::Norvivio.Bl.Logic.TextEventCondition subBuilder = new global::Norvivio.Bl.Logic.TextEventCondition();
            if (conditionCase_ == ConditionOneofCase.Text) {
              subBuilder.MergeFrom(Text);
            }
            input.ReadMessage(subBuilder);
            Text = subBuilder;
            break;
          }
          case 170: {
            global::Norvivio.Bl.Logic.LicenseServerCondition subBuilder = new global::Norvivio.Bl.Logic.LicenseServerCondition();
            if (conditionCase_ == ConditionOneofCase.License) {
              subBuilder.MergeFrom(License);
            }
            input.ReadMessage(subBuilder);
            License = subBuilder;
            break;
          }
          case 178: {
            global::Norvivio.Bl.Logic.VolumeHealthMacroCondition subBuilder = new global::Norvivio.Bl.Logic.VolumeHealthMacroCondition();
            if (conditionCase_ == ConditionOneofCase.VolumeHealth) {
              subBuilder.MergeFrom(VolumeHealth);
            }
            input.ReadMessage(subBuilder);
            VolumeHealth = subBuilder;
            break;
          }
          case 186: {
            global::Norvivio.Bl.Logic.ServerStateMacroCondition subBuilder = new global::Norvivio.Bl.Logic.ServerStateMacroCondition();
            if (conditionCase_ == ConditionOneofCase.ServerState) {
              subBuilder.MergeFrom(ServerState);
            }
            input.ReadMessage(subBuilder);
            ServerState = subBuilder;
            break;
          }
          // Last alternative, field 24 with tag 194; the same seed, read and assign steps as Alert
          // apply.
          case 194: {
            global::Norvivio.Bl.Logic.TimeZoneMacroCondition subBuilder = new global::Norvivio.Bl.Logic.TimeZoneMacroCondition();
            if (conditionCase_ == ConditionOneofCase.Timezone) {
              subBuilder.MergeFrom(Timezone);
            }
            input.ReadMessage(subBuilder);
            Timezone = subBuilder;
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
