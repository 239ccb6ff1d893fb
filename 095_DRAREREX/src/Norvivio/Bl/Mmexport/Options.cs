/*
 * Holds export options as a protobuf message. Two oneof groups choose the mode (live or archive)
 * and the output type (snapshot or stream). Beside them sit a repeated list of common settings and
 * scalar fields for the size limit, cloud export, agent-side storage, an external directory and
 * the agent's access point. Each oneof keeps its value in one object slot plus a case enum, and
 * the typed properties read that slot only when the case matches. InternalWriteTo and
 * CalculateSize walk the same fields in the same order and skip default values, so the reported
 * size matches the bytes written. InternalMergeFrom reads tags in a loop, merges nested and
 * repeated values into what is already held, and keeps unrecognized fields so they are written out
 * again.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Norvivio.Bl.Mmexport {

  #region Messages

  /// <summary>
  /// Export options
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class Options : pb::IMessage<Options>, pb::IBufferMessage {
    /// <summary>
    /// One shared parser for all callers; it builds each instance through the parameterless
    /// constructor and then fills it by merging from input.
    /// </summary>
    private static readonly pb::MessageParser<Options> _parser = new pb::MessageParser<Options>(() => new Options());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in; writing, sizing, equality and
    /// hashing all include it, so unknown data survives a parse and write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "live" field.</summary>
    public const int LiveFieldNumber = 1;
    /// <summary>Field number for the "archive" field.</summary>
    public const int ArchiveFieldNumber = 2;
    /// <summary>Field number for the "snapshot" field.</summary>
    public const int SnapshotFieldNumber = 3;
    /// <summary>Field number for the "stream" field.</summary>
    public const int StreamFieldNumber = 4;
    /// <summary>Field number for the "settings" field.</summary>
    public const int SettingsFieldNumber = 5;
    /// <summary>Field number for the "max_file_size" field.</summary>
    public const int MaxFileSizeFieldNumber = 6;
    /// <summary>
    /// Zero is the default, and it is neither written nor copied over another value during
    /// MergeFrom.
    /// </summary>
    private ulong maxFileSize_;
    /// <summary>Field number for the "cloud_export" field.</summary>
    public const int CloudExportFieldNumber = 7;
    private bool cloudExport_;
    /// <summary>Field number for the "store_result_by_export_agent" field.</summary>
    public const int StoreResultByExportAgentFieldNumber = 8;
    private bool storeResultByExportAgent_;
    /// <summary>Field number for the "external_directory" field.</summary>
    public const int ExternalDirectoryFieldNumber = 9;
    /// <summary>
    /// Strings start as empty rather than null, and the setters reject null, so the Length checks
    /// in the write, size and hash paths never meet a null.
    /// </summary>
    private string externalDirectory_ = "";
    /// <summary>Field number for the "export_agent_access_point" field.</summary>
    public const int ExportAgentAccessPointFieldNumber = 100;
    /// <summary>
    /// Field 100 needs a two-byte tag on the wire, unlike fields 1 to 9; that is why the write path
    /// emits two raw bytes and the size path adds 2.
    /// </summary>
    private string exportAgentAccessPoint_ = "";

    /// <summary>
    /// Holds either a LiveMode or an ArchiveMode; only modeCase_ says which, so the slot is cast
    /// only after the case has been checked.
    /// </summary>
    private object mode_;
    /// <summary>Enum of possible cases for the "mode" oneof.</summary>
    public enum ModeOneofCase {
      /// <summary>
      /// None means no mode is set; the other values equal their field numbers, e.g. Archive = 2
      /// matches ArchiveFieldNumber.
      /// </summary>
      None = 0,
      Live = 1,
      Archive = 2,
    }
    /// <summary>
    /// Starts at None, so a new message has no mode until Live or Archive is assigned.
    /// </summary>
    private ModeOneofCase modeCase_ = ModeOneofCase.None;

    /// <summary>
    /// Holds either a SnapshotType or a StreamType, and outputTypeCase_ tells which one.
    /// </summary>
    private object outputType_;
    /// <summary>Enum of possible cases for the "output_type" oneof.</summary>
    public enum OutputTypeOneofCase {
      None = 0,
      /// <summary>
      /// Snapshot = 3 and Stream = 4 reuse the field numbers, so the case value also names the wire
      /// field.
      /// </summary>
      Snapshot = 3,
      Stream = 4,
    }
    /// <summary>
    /// Starts at None, so a new message has no output type.
    /// </summary>
    private OutputTypeOneofCase outputTypeCase_ = OutputTypeOneofCase.None;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Options> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is looked up by position in the ExportReflection message list, so this
      // index must track the order of messages declared there.
      get { return global::Norvivio.Bl.Mmexport.ExportReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves every field at its default: the settings list empty, both oneof cases None, and no
    /// unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Options() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Options(Options other) : this() {
      // The settings list is cloned so the copy never shares a list with the source; the scalars
      // and immutable strings are copied directly.
      settings_ = other.settings_.Clone();
      maxFileSize_ = other.maxFileSize_;
      cloudExport_ = other.cloudExport_;
      storeResultByExportAgent_ = other.storeResultByExportAgent_;
      externalDirectory_ = other.externalDirectory_;
      exportAgentAccessPoint_ = other.exportAgentAccessPoint_;
      // The active nested message is cloned and assigned through its property, and that assignment
      // also sets the case; if the source case is None, nothing is assigned and the copy stays at
      // None.
      switch (other.ModeCase) {
        case ModeOneofCase.Live:
          Live = other.Live.Clone();
          break;
        case ModeOneofCase.Archive:
          Archive = other.Archive.Clone();
          break;
      }

      // The same pattern as the mode group: only the active output type is cloned, and its setter
      // records the case.
      switch (other.OutputTypeCase) {
        case OutputTypeOneofCase.Snapshot:
          Snapshot = other.Snapshot.Clone();
          break;
        case OutputTypeOneofCase.Stream:
          Stream = other.Stream.Clone();
          break;
      }

      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Options Clone() {
      // Gives a deep copy through the copy constructor, so later changes to nested messages or
      // settings do not reach the original.
      return new Options(this);
    }

    /// <summary>
    /// Tag 42 is field 5 shifted left 3 with wire type 2 (length-delimited), i.e. (5&lt;&lt;3)|2;
    /// the same codec serves writing, sizing and reading the settings.
    /// </summary>
    private static readonly pb::FieldCodec<global::Norvivio.Bl.Mmexport.CommonSetting> _repeated_settings_codec
        = pb::FieldCodec.ForMessage(42, global::Norvivio.Bl.Mmexport.CommonSetting.Parser);
    /// <summary>
    /// The field is readonly and has no setter, so callers change the list's contents but cannot
    /// replace the list.
    /// </summary>
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Mmexport.CommonSetting> settings_ = new pbc::RepeatedField<global::Norvivio.Bl.Mmexport.CommonSetting>();
    /// <summary>
    /// Mode
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Mmexport.LiveMode Live {
      // Returns null whenever another case is active, so reading Live after assigning Archive
      // gives null. Assigning null clears the whole mode group, and assigning a value replaces any
      // Archive value.
      get { return modeCase_ == ModeOneofCase.Live ? (global::Norvivio.Bl.Mmexport.LiveMode) mode_ : null; }
      set {
        mode_ = value;
        modeCase_ = value == null ? ModeOneofCase.None : ModeOneofCase.Live;
      }
    }

    /// <summary>
    /// Mode
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Mmexport.ArchiveMode Archive {
      // Mirrors Live: it returns the value only in the Archive case, and assigning replaces or
      // clears the shared mode slot.
      get { return modeCase_ == ModeOneofCase.Archive ? (global::Norvivio.Bl.Mmexport.ArchiveMode) mode_ : null; }
      set {
        mode_ = value;
        modeCase_ = value == null ? ModeOneofCase.None : ModeOneofCase.Archive;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Options.ModeOneofCase ModeCase {
      get { return modeCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMode() {
      // Resets both the case and the slot, so neither Live nor Archive returns a value afterwards.
      modeCase_ = ModeOneofCase.None;
      mode_ = null;
    }

    /// <summary>
    /// Output type
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Mmexport.SnapshotType Snapshot {
      // Returns null unless Snapshot is the active output type; assigning a value displaces any
      // Stream value, and assigning null clears the group.
      get { return outputTypeCase_ == OutputTypeOneofCase.Snapshot ? (global::Norvivio.Bl.Mmexport.SnapshotType) outputType_ : null; }
      set {
        outputType_ = value;
        outputTypeCase_ = value == null ? OutputTypeOneofCase.None : OutputTypeOneofCase.Snapshot;
      }
    }

    /// <summary>
    /// Output type
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Mmexport.StreamType Stream {
      // Mirrors Snapshot for the Stream case of the shared output-type slot.
      get { return outputTypeCase_ == OutputTypeOneofCase.Stream ? (global::Norvivio.Bl.Mmexport.StreamType) outputType_ : null; }
      set {
        outputType_ = value;
        outputTypeCase_ = value == null ? OutputTypeOneofCase.None : OutputTypeOneofCase.Stream;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OutputTypeOneofCase OutputTypeCase {
      get { return outputTypeCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOutputType() {
      // Clears the output-type group, so both Snapshot and Stream read as null.
      outputTypeCase_ = OutputTypeOneofCase.None;
      outputType_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Mmexport.CommonSetting> Settings {
      get { return settings_; }
    }

    /// <summary>
    /// Limit of resulting file size, in megabytes. Zero - no limitations are applied.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong MaxFileSize {
      // Accepts any ulong with no range check; only the zero value is treated specially, by being
      // skipped on write and merge.
      get { return maxFileSize_; }
      set {
        maxFileSize_ = value;
      }
    }

    /// <summary>
    /// Cloud export
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool CloudExport {
      // False is the default, so a false value is not written and does not override a true value
      // during MergeFrom.
      get { return cloudExport_; }
      set {
        cloudExport_ = value;
      }
    }

    /// <summary>
    /// Store export result by export agent into its local storage.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool StoreResultByExportAgent {
      get { return storeResultByExportAgent_; }
      set {
        storeResultByExportAgent_ = value;
      }
    }

    /// <summary>
    /// Direct path to destination directory. It's assumed customer have already considered available FS/space.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ExternalDirectory {
      get { return externalDirectory_; }
      set {
        // Null throws through CheckNotNull; an empty string is allowed and counts as unset, since
        // it is not written.
        externalDirectory_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>
    /// Access point for export agent HTTP server
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ExportAgentAccessPoint {
      get { return exportAgentAccessPoint_; }
      set {
        // Same rule as ExternalDirectory: null is rejected, and an empty string is treated as
        // absent on the wire.
        exportAgentAccessPoint_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-Options argument becomes null through the cast, and so compares unequal.
      return Equals(other as Options);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Options other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The properties return null for inactive cases, so messages whose mode cases differ already
      // fail here; the explicit case checks further down cover the remaining paths.
      if (!object.Equals(Live, other.Live)) return false;
      if (!object.Equals(Archive, other.Archive)) return false;
      if (!object.Equals(Snapshot, other.Snapshot)) return false;
      if (!object.Equals(Stream, other.Stream)) return false;
      // Settings are compared element by element, in order, so the same entries in a different
      // order are unequal.
      if(!settings_.Equals(other.settings_)) return false;
      if (MaxFileSize != other.MaxFileSize) return false;
      if (CloudExport != other.CloudExport) return false;
      if (StoreResultByExportAgent != other.StoreResultByExportAgent) return false;
      if (ExternalDirectory != other.ExternalDirectory) return false;
      if (ExportAgentAccessPoint != other.ExportAgentAccessPoint) return false;
      if (ModeCase != other.ModeCase) return false;
      if (OutputTypeCase != other.OutputTypeCase) return false;
      // The static Equals treats two null unknown-field sets as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Values are combined with XOR, and default scalars are skipped just as on the write path,
      // so messages that compare equal also hash equal.
      int hash = 1;
      if (modeCase_ == ModeOneofCase.Live) hash ^= Live.GetHashCode();
      if (modeCase_ == ModeOneofCase.Archive) hash ^= Archive.GetHashCode();
      if (outputTypeCase_ == OutputTypeOneofCase.Snapshot) hash ^= Snapshot.GetHashCode();
      if (outputTypeCase_ == OutputTypeOneofCase.Stream) hash ^= Stream.GetHashCode();
      hash ^= settings_.GetHashCode();
      if (MaxFileSize != 0UL) hash ^= MaxFileSize.GetHashCode();
      if (CloudExport != false) hash ^= CloudExport.GetHashCode();
      if (StoreResultByExportAgent != false) hash ^= StoreResultByExportAgent.GetHashCode();
      if (ExternalDirectory.Length != 0) hash ^= ExternalDirectory.GetHashCode();
      if (ExportAgentAccessPoint.Length != 0) hash ^= ExportAgentAccessPoint.GetHashCode();
      // The case numbers are folded in as well, e.g. Live adds 1 and Archive adds 2, so the hash
      // also depends on which case is active.
      hash ^= (int) modeCase_;
      hash ^= (int) outputTypeCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON diagnostic form, which is also what the debugger display shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to WriteRawMessage, which reaches InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left 3 plus the wire type: Live is (1<<3)|2 = 10, and
      // Archive, Snapshot and Stream give 18, 26 and 34. Only the active case of each group is
      // written.
      if (modeCase_ == ModeOneofCase.Live) {
        output.WriteRawTag(10);
        output.WriteMessage(Live);
      }
      if (modeCase_ == ModeOneofCase.Archive) {
        output.WriteRawTag(18);
        output.WriteMessage(Archive);
      }
      if (outputTypeCase_ == OutputTypeOneofCase.Snapshot) {
        output.WriteRawTag(26);
        output.WriteMessage(Snapshot);
      }
      if (outputTypeCase_ == OutputTypeOneofCase.Stream) {
        output.WriteRawTag(34);
        output.WriteMessage(Stream);
      }
      // Writes each setting with tag 42, in list order; an empty list writes nothing.
      settings_.WriteTo(ref output, _repeated_settings_codec);
      if (MaxFileSize != 0UL) {
        // 48 is (6<<3)|0, a varint field; the bool fields use 56 and 64 in the same way for fields
        // 7 and 8.
        output.WriteRawTag(48);
        output.WriteUInt64(MaxFileSize);
      }
      if (CloudExport != false) {
        output.WriteRawTag(56);
        output.WriteBool(CloudExport);
      }
      if (StoreResultByExportAgent != false) {
        output.WriteRawTag(64);
        output.WriteBool(StoreResultByExportAgent);
      }
      if (ExternalDirectory.Length != 0) {
        // 74 is (9<<3)|2, a length-delimited string.
        output.WriteRawTag(74);
        output.WriteString(ExternalDirectory);
      }
      if (ExportAgentAccessPoint.Length != 0) {
        // Field 100 gives (100<<3)|2 = 802. As a varint that is 802 = 6*128 + 34, so the bytes are
        // 34|128 = 162 and then 6.
        output.WriteRawTag(162, 6);
        output.WriteString(ExportAgentAccessPoint);
      }
      if (_unknownFields != null) {
        // Unknown fields are appended after all known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must match InternalWriteTo field for field; each field 1 to 9 costs one tag byte plus its
      // payload.
      int size = 0;
      if (modeCase_ == ModeOneofCase.Live) {
        // ComputeMessageSize includes the nested message's length prefix as well as its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Live);
      }
      if (modeCase_ == ModeOneofCase.Archive) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Archive);
      }
      if (outputTypeCase_ == OutputTypeOneofCase.Snapshot) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Snapshot);
      }
      if (outputTypeCase_ == OutputTypeOneofCase.Stream) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Stream);
      }
      size += settings_.CalculateSize(_repeated_settings_codec);
      if (MaxFileSize != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(MaxFileSize);
      }
      if (CloudExport != false) {
        // A true bool costs one tag byte plus one value byte.
        size += 1 + 1;
      }
      if (StoreResultByExportAgent != false) {
        size += 1 + 1;
      }
      if (ExternalDirectory.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ExternalDirectory);
      }
      if (ExportAgentAccessPoint.Length != 0) {
        // Two bytes here for the two-byte tag of field 100.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(ExportAgentAccessPoint);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Options other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Settings are appended, not replaced: merging 2 entries into a message holding 3 leaves 5.
      settings_.Add(other.settings_);
      // Scalars are overwritten only when the other value is non-default, so a zero, false or
      // empty value in the other message never resets a value here.
      if (other.MaxFileSize != 0UL) {
        MaxFileSize = other.MaxFileSize;
      }
      if (other.CloudExport != false) {
        CloudExport = other.CloudExport;
      }
      if (other.StoreResultByExportAgent != false) {
        StoreResultByExportAgent = other.StoreResultByExportAgent;
      }
      if (other.ExternalDirectory.Length != 0) {
        ExternalDirectory = other.ExternalDirectory;
      }
      if (other.ExportAgentAccessPoint.Length != 0) {
        ExportAgentAccessPoint = other.ExportAgentAccessPoint;
      }
      // If this message already holds Live, the other Live is merged into it. If it holds Archive
      // instead, the Live getter returns null, so a fresh LiveMode is created and its setter
      // switches the case, dropping Archive.
      switch (other.ModeCase) {
        case ModeOneofCase.Live:
          if (Live == null) {
            Live = new global::Norvivio.Bl.Mmexport.LiveMode();
          }
          Live.MergeFrom(other.Live);
          break;
        case ModeOneofCase.Archive:
          if (Archive == null) {
            Archive = new global::Norvivio.Bl.Mmexport.ArchiveMode();
          }
          Archive.MergeFrom(other.Archive);
          break;
      }
      // Follows the same merge-or-replace rule for the output-type group.
      switch (other.OutputTypeCase) {
        case OutputTypeOneofCase.Snapshot:
          if (Snapshot == null) {
            Snapshot = new global::Norvivio.Bl.Mmexport.SnapshotType();
          }
          Snapshot.MergeFrom(other.Snapshot);
          break;
        case OutputTypeOneofCase.Stream:
          if (Stream == null) {
            Stream = new global::Norvivio.Bl.Mmexport.StreamType();
          }
          Stream.MergeFrom(other.Stream);
          break;
      }
      // Combines both unknown-field sets so that neither side's unrecognized data is lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to ReadRawMessage, which drives InternalMergeFrom below.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group; returning lets an enclosing group reader continue
      // from there.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below is kept in the unknown-field set rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // The new builder is seeded with the current Live when that case is active, so
            // repeated occurrences of field 1 merge together; assigning through the setter then
            // switches the mode case.
            global::Norvivio.Bl.Mmexport.LiveMode subBuilder = new global::Norvivio.Bl.Mmexport.LiveMode();
            if (modeCase_ == ModeOneofCase.Live) {
              subBuilder.MergeFrom(Live);
            }
            input.ReadMessage(subBuilder);
            Live = subBuilder;
            break;
          }
          case 18: {
            global::Norvivio.Bl.Mmexport.ArchiveMode subBuilder = new global::Norvivio.Bl.Mmexport.ArchiveMode();
            if (modeCase_ == ModeOneofCase.Archive) {
              subBuilder.MergeFrom(Archive);
            }
            input.ReadMessage(subBuilder);
            Archive = subBuilder;
            break;
          }
          case 26: {
            global::Norvivio.Bl.Mmexport.SnapshotType subBuilder = new global::Norvivio.Bl.Mmexport.SnapshotType();
            if (outputTypeCase_ == OutputTypeOneofCase.Snapshot) {
              subBuilder.MergeFrom(Snapshot);
            }
            input.ReadMessage(subBuilder);
            Snapshot = subBuilder;
            break;
          }
          case 34: {
            global::Norvivio.Bl.Mmexport.StreamType subBuilder = new global::Norvivio.Bl.Mmexport.StreamType();
            if (outputTypeCase_ == OutputTypeOneofCase.Stream) {
              subBuilder.MergeFrom(Stream);
            }
            input.ReadMessage(subBuilder);
            Stream = subBuilder;
            break;
          }
          case 42: {
            // Appends each entry read to the existing list.
            settings_.AddEntriesFrom(ref input, _repeated_settings_codec);
            break;
          }
          case 48: {
            // Scalars follow last-one-wins: a later occurrence of the tag overwrites an earlier
            // one.
            MaxFileSize = input.ReadUInt64();
            break;
          }
          case 56: {
            CloudExport = input.ReadBool();
            break;
          }
          case 64: {
            StoreResultByExportAgent = input.ReadBool();
            break;
          }
          case 74: {
            ExternalDirectory = input.ReadString();
            break;
          }
          // 802 is the full two-byte tag of field 100, matching the bytes 162 and 6 used on write.
          case 802: {
            ExportAgentAccessPoint = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
