/*
 * Holds access levels for objects as a Protocol Buffers message made of seven maps, each mapping a
 * string key to an enum level for one kind of access: camera, microphone, telemetry priority,
 * archive, acfa, video wall and plugin. Parsing enters through Parser or
 * MergeFrom(CodedInputStream) and reaches InternalMergeFrom, which sends each tag to the matching
 * map's AddEntriesFrom with that map's static codec. Writing enters through WriteTo and reaches
 * InternalWriteTo, and CalculateSize adds up the same maps with the same codecs. The maps are
 * readonly and created with the instance, so callers change their contents through the properties
 * rather than replacing them. Tags the parser does not recognise are kept in _unknownFields and
 * written back out, and they count in Equals, GetHashCode and IsEmpty.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Security {
#region Messages
/// <summary>
/// Контейнерный объект для доступов к объектам
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class ObjectsPermissions : pb::IMessage<ObjectsPermissions>
    , pb::IBufferMessage
{
  /// <summary>
  /// Stays null until a tag outside the seven map fields is parsed or merged in. It keeps such
  /// fields so they survive a parse-and-write round trip, and the size, write, equality and hash
  /// steps each check it or include it.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>Field number for the "camera_access" field.</summary>
  public const int CameraAccessFieldNumber = 1;

  /// <summary>Field number for the "microphone_access" field.</summary>
  public const int MicrophoneAccessFieldNumber = 2;

  /// <summary>Field number for the "telemetry_priority" field.</summary>
  public const int TelemetryPriorityFieldNumber = 3;

  /// <summary>Field number for the "archive_access" field.</summary>
  public const int ArchiveAccessFieldNumber = 4;

  /// <summary>Field number for the "acfa_access" field.</summary>
  public const int AcfaAccessFieldNumber = 6;

  /// <summary>Field number for the "videowall_access" field.</summary>
  public const int VideowallAccessFieldNumber = 5;

  /// <summary>Field number for the "plugin_access" field.</summary>
  public const int PluginAccessFieldNumber = 7;

  /// <summary>
  /// Builds a new instance on every read, so a caller may change the result without affecting
  /// anyone else; it has no map entries and no unknown fields.
  /// </summary>
  public static ObjectsPermissions Empty
  {
    get { return new ObjectsPermissions(); }
  }

  /// <summary>
  /// Runs the full Equals against a fresh empty message, so it is true only when all seven maps are
  /// empty and no unknown fields are stored; each call allocates one instance.
  /// </summary>
  public bool IsEmpty
  {
    get { return Equals(Empty); }
  }

  /// <summary>
  /// The factory makes a blank message for each parse, and the input is then merged into it.
  /// </summary>
  private static readonly pb::MessageParser<ObjectsPermissions> _parser = new pb::MessageParser<ObjectsPermissions>(() => new ObjectsPermissions());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<ObjectsPermissions> Parser { get { return _parser; } }

  /// <summary>
  /// Taken as the first message type of the descriptor for the whole file; reflection and JSON
  /// formatting read field names and types from it.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::Norvivio.Bl.Security.ObjectsPermissionsReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Each map is created here and is reassigned only by the copy constructor, so a reference
  /// obtained from a property stays valid for the life of the object.
  /// </summary>
  private readonly pbc::MapField<string, global::Norvivio.Bl.Security.ECameraAccess> cameraAccess_ = new pbc::MapField<string, global::Norvivio.Bl.Security.ECameraAccess>();
  private readonly pbc::MapField<string, global::Norvivio.Bl.Security.EMicrophoneAccess> microphoneAccess_ = new pbc::MapField<string, global::Norvivio.Bl.Security.EMicrophoneAccess>();
  private readonly pbc::MapField<string, global::Norvivio.Bl.Security.ETelemetryPriority> telemetryPriority_ = new pbc::MapField<string, global::Norvivio.Bl.Security.ETelemetryPriority>();
  private readonly pbc::MapField<string, global::Norvivio.Bl.Security.EArchiveAccess> archiveAccess_ = new pbc::MapField<string, global::Norvivio.Bl.Security.EArchiveAccess>();
  private readonly pbc::MapField<string, global::Norvivio.Bl.Security.EAcfaAccess> acfaAccess_ = new pbc::MapField<string, global::Norvivio.Bl.Security.EAcfaAccess>();
  private readonly pbc::MapField<string, global::Norvivio.Bl.Security.EVideowallAccess> videowallAccess_ = new pbc::MapField<string, global::Norvivio.Bl.Security.EVideowallAccess>();
  private readonly pbc::MapField<string, global::Norvivio.Bl.Security.EPluginAccess> pluginAccess_ = new pbc::MapField<string, global::Norvivio.Bl.Security.EPluginAccess>();

  /// <summary>
  /// Each codec encodes one map entry as a nested message. The key is written with tag 10 (field 1,
  /// string, default empty) and the value with tag 16 (field 2, varint enum, default Unspecified),
  /// and the last argument is the outer field's tag. Values are cast to and from int, so a number
  /// with no named enum member is still kept as that number.
  /// </summary>
  private static readonly pbc::MapField<string, global::Norvivio.Bl.Security.ECameraAccess>.Codec _map_cameraAccess_codec
      = new pbc::MapField<string, global::Norvivio.Bl.Security.ECameraAccess>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForEnum(16, x => (int) x, x => (global::Norvivio.Bl.Security.ECameraAccess) x, global::Norvivio.Bl.Security.ECameraAccess.CameraAccessUnspecified), 10);
  private static readonly pbc::MapField<string, global::Norvivio.Bl.Security.EMicrophoneAccess>.Codec _map_microphoneAccess_codec
      = new pbc::MapField<string, global::Norvivio.Bl.Security.EMicrophoneAccess>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForEnum(16, x => (int) x, x => (global::Norvivio.Bl.Security.EMicrophoneAccess) x, global::Norvivio.Bl.Security.EMicrophoneAccess.MicrophoneAccessUnspecified), 18);
  private static readonly pbc::MapField<string, global::Norvivio.Bl.Security.ETelemetryPriority>.Codec _map_telemetryPriority_codec
      = new pbc::MapField<string, global::Norvivio.Bl.Security.ETelemetryPriority>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForEnum(16, x => (int) x, x => (global::Norvivio.Bl.Security.ETelemetryPriority) x, global::Norvivio.Bl.Security.ETelemetryPriority.TelemetryPriorityUnspecified), 26);
  private static readonly pbc::MapField<string, global::Norvivio.Bl.Security.EArchiveAccess>.Codec _map_archiveAccess_codec
      = new pbc::MapField<string, global::Norvivio.Bl.Security.EArchiveAccess>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForEnum(16, x => (int) x, x => (global::Norvivio.Bl.Security.EArchiveAccess) x, global::Norvivio.Bl.Security.EArchiveAccess.ArchiveAccessUnspecified), 34);
  private static readonly pbc::MapField<string, global::Norvivio.Bl.Security.EAcfaAccess>.Codec _map_acfaAccess_codec
      = new pbc::MapField<string, global::Norvivio.Bl.Security.EAcfaAccess>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForEnum(16, x => (int) x, x => (global::Norvivio.Bl.Security.EAcfaAccess) x, global::Norvivio.Bl.Security.EAcfaAccess.AcfaAccessUnspecified), 50);
  private static readonly pbc::MapField<string, global::Norvivio.Bl.Security.EVideowallAccess>.Codec _map_videowallAccess_codec
      = new pbc::MapField<string, global::Norvivio.Bl.Security.EVideowallAccess>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForEnum(16, x => (int) x, x => (global::Norvivio.Bl.Security.EVideowallAccess) x, global::Norvivio.Bl.Security.EVideowallAccess.VideowallAccessUnspecified), 42);
  private static readonly pbc::MapField<string, global::Norvivio.Bl.Security.EPluginAccess>.Codec _map_pluginAccess_codec
      = new pbc::MapField<string, global::Norvivio.Bl.Security.EPluginAccess>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForEnum(16, x => (int) x, x => (global::Norvivio.Bl.Security.EPluginAccess) x, global::Norvivio.Bl.Security.EPluginAccess.PluginAccessUnspecified), 58);

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ObjectsPermissions() {
  }

  /// <summary>
  /// Makes a deep copy by cloning each map and the unknown field set, so later edits to either
  /// object do not show in the other. A null other throws as soon as its fields are read.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ObjectsPermissions(ObjectsPermissions other) : this() {
    cameraAccess_ = other.cameraAccess_.Clone();
    microphoneAccess_ = other.microphoneAccess_.Clone();
    telemetryPriority_ = other.telemetryPriority_.Clone();
    archiveAccess_ = other.archiveAccess_.Clone();
    acfaAccess_ = other.acfaAccess_.Clone();
    videowallAccess_ = other.videowallAccess_.Clone();
    pluginAccess_ = other.pluginAccess_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  /// <summary>
  /// Returns an independent copy made through the copy constructor.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ObjectsPermissions Clone() {
    return new ObjectsPermissions(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<string, global::Norvivio.Bl.Security.ECameraAccess> CameraAccess {
    get { return cameraAccess_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<string, global::Norvivio.Bl.Security.EMicrophoneAccess> MicrophoneAccess {
    get { return microphoneAccess_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<string, global::Norvivio.Bl.Security.ETelemetryPriority> TelemetryPriority {
    get { return telemetryPriority_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<string, global::Norvivio.Bl.Security.EArchiveAccess> ArchiveAccess {
    get { return archiveAccess_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<string, global::Norvivio.Bl.Security.EAcfaAccess> AcfaAccess {
    get { return acfaAccess_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<string, global::Norvivio.Bl.Security.EVideowallAccess> VideowallAccess {
    get { return videowallAccess_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::MapField<string, global::Norvivio.Bl.Security.EPluginAccess> PluginAccess {
    get { return pluginAccess_; }
  }

  /// <summary>
  /// Any object that is not an ObjectsPermissions, null included, becomes null through the as cast
  /// and so compares unequal.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as ObjectsPermissions);
  }

  /// <summary>
  /// Compares the maps by contents, key by key, not by reference; the first map that differs ends
  /// the check.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(ObjectsPermissions other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (!CameraAccess.Equals(other.CameraAccess)) return false;
    if (!MicrophoneAccess.Equals(other.MicrophoneAccess)) return false;
    if (!TelemetryPriority.Equals(other.TelemetryPriority)) return false;
    if (!ArchiveAccess.Equals(other.ArchiveAccess)) return false;
    if (!AcfaAccess.Equals(other.AcfaAccess)) return false;
    if (!VideowallAccess.Equals(other.VideowallAccess)) return false;
    if (!PluginAccess.Equals(other.PluginAccess)) return false;
    // Static object.Equals treats two null unknown sets as equal, so two messages without unknown
    // fields match whenever all their maps match.
    return Equals(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// XORs the hash of each map into a seed of 1. XOR gives the same result in any order, and each
  /// part is computed from contents, so equal messages get equal hashes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    hash ^= CameraAccess.GetHashCode();
    hash ^= MicrophoneAccess.GetHashCode();
    hash ^= TelemetryPriority.GetHashCode();
    hash ^= ArchiveAccess.GetHashCode();
    hash ^= AcfaAccess.GetHashCode();
    hash ^= VideowallAccess.GetHashCode();
    hash ^= PluginAccess.GetHashCode();
    // Skipped when null, so a message with no unknown fields hashes like a freshly built one.
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  /// <summary>
  /// Produces JSON-style text for diagnostics; the debugger also shows this through the
  /// DebuggerDisplay attribute on the class.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Passes the stream to the buffer-based writer, which ends up calling InternalWriteTo below.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  /// <summary>
  /// Writes each map's entries in field-number order. An empty map writes nothing, so an empty
  /// message serializes to zero bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    cameraAccess_.WriteTo(ref output, _map_cameraAccess_codec);
    microphoneAccess_.WriteTo(ref output, _map_microphoneAccess_codec);
    telemetryPriority_.WriteTo(ref output, _map_telemetryPriority_codec);
    archiveAccess_.WriteTo(ref output, _map_archiveAccess_codec);
    // Videowall (field 5, tag 42) is written before acfa (field 6, tag 50) so that field numbers
    // stay in ascending order.
    videowallAccess_.WriteTo(ref output, _map_videowallAccess_codec);
    acfaAccess_.WriteTo(ref output, _map_acfaAccess_codec);
    pluginAccess_.WriteTo(ref output, _map_pluginAccess_codec);
    // Unknown fields are written last, after all the known ones.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Adds up exactly what InternalWriteTo writes, using the same codecs, so any change to one must
  /// be made to the other. The order of the additions does not affect the total.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    size += cameraAccess_.CalculateSize(_map_cameraAccess_codec);
    size += microphoneAccess_.CalculateSize(_map_microphoneAccess_codec);
    size += telemetryPriority_.CalculateSize(_map_telemetryPriority_codec);
    size += archiveAccess_.CalculateSize(_map_archiveAccess_codec);
    size += acfaAccess_.CalculateSize(_map_acfaAccess_codec);
    size += videowallAccess_.CalculateSize(_map_videowallAccess_codec);
    size += pluginAccess_.CalculateSize(_map_pluginAccess_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Merges other into this instance. For each map, entries from other are added, and where a key
  /// exists in both, other's value replaces this one's; unknown fields are merged as well.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(ObjectsPermissions other) {
    // A null argument is ignored rather than treated as an error.
    if (other == null) {
      return;
    }
    cameraAccess_.MergeFrom(other.cameraAccess_);
    microphoneAccess_.MergeFrom(other.microphoneAccess_);
    telemetryPriority_.MergeFrom(other.telemetryPriority_);
    archiveAccess_.MergeFrom(other.archiveAccess_);
    acfaAccess_.MergeFrom(other.acfaAccess_);
    videowallAccess_.MergeFrom(other.videowallAccess_);
    pluginAccess_.MergeFrom(other.pluginAccess_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// Parses the stream into this instance without clearing existing entries; the work is done in
  /// InternalMergeFrom.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // A tag of 0 marks the end of the input, or of the enclosing length-limited message, and ends
    // the loop.
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 closes a group, so reading stops here and control goes back to the enclosing
    // reader.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
      // Any tag other than the seven below is stored in _unknownFields rather than dropped. That
      // includes a known field number arriving with a different wire type.
      default:
        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        break;
      // Each tag carries one entry. A repeated key overwrites the earlier value, so the last one
      // wins: two tag-10 entries for the same key with values 1 and then 2 leave 2.
      case 10: {
        cameraAccess_.AddEntriesFrom(ref input, _map_cameraAccess_codec);
        break;
      }
      case 18: {
        microphoneAccess_.AddEntriesFrom(ref input, _map_microphoneAccess_codec);
        break;
      }
      case 26: {
        telemetryPriority_.AddEntriesFrom(ref input, _map_telemetryPriority_codec);
        break;
      }
      case 34: {
        archiveAccess_.AddEntriesFrom(ref input, _map_archiveAccess_codec);
        break;
      }
      // Tags 42 and 50 follow the wire numbering, with videowall as field 5 and acfa as field 6.
      case 42: {
        videowallAccess_.AddEntriesFrom(ref input, _map_videowallAccess_codec);
        break;
      }
      case 50: {
        acfaAccess_.AddEntriesFrom(ref input, _map_acfaAccess_codec);
        break;
      }
      case 58: {
        pluginAccess_.AddEntriesFrom(ref input, _map_pluginAccess_codec);
        break;
      }
    }
    }
  }

}

#endregion

}

#endregion Designer generated code
