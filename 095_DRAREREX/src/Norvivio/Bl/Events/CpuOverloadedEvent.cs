/*
 * Defines a protobuf message for a CPU overload event carrying a string identifier, a string
 * timestamp, an optional node reference and an overload level. Reading goes from
 * MergeFrom(CodedInputStream) through ReadRawMessage into InternalMergeFrom, which dispatches on
 * each tag. Writing goes from WriteTo through WriteRawMessage into InternalWriteTo, and
 * CalculateSize must count exactly the bytes that method emits. Fields holding their default
 * (empty string, null node, CpuUnspecified) are skipped on the wire, in GetHashCode and as sources
 * in MergeFrom. Tags the code does not recognise are kept in _unknownFields and written back out,
 * so a parse-then-write round trip preserves them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Events {

  #region Messages
  /// <summary>
  /// Событие перегрузки коммутатора
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class CpuOverloadedEvent : pb::IMessage<CpuOverloadedEvent>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory yields an empty message that the merge methods then fill.
    /// </summary>
    private static readonly pb::MessageParser<CpuOverloadedEvent> _parser = new pb::MessageParser<CpuOverloadedEvent>(() => new CpuOverloadedEvent());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, so every method that touches it
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<CpuOverloadedEvent> Parser { get { return _parser; } }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // The index is zero-based, so this is the eighth message type in the events file descriptor.
      get { return global::Norvivio.Bl.Events.EventsReflection.Descriptor.MessageTypes[7]; }
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Each field number is combined with a wire type to form the tags used in InternalWriteTo and
    /// InternalMergeFrom; for example field 1 with length-delimited wire type 2 gives (1 &lt;&lt;
    /// 3) | 2 = 10.
    /// </summary>
    public const int GuidFieldNumber = 1;
    /// <summary>
    /// сообщение уникально
    /// </summary>
    private string guid_ = "";

    public const int TimestampFieldNumber = 2;
    /// <summary>
    ///метка времени
    /// </summary>
    private string timestamp_ = "";

    public const int NodeInfoFieldNumber = 3;
    /// <summary>
    ///источник тревоги
    /// </summary>
    private global::Norvivio.Bl.Events.NodeRef nodeInfo_;

    public const int OverloadLevelFieldNumber = 4;
    /// <summary>
    ///Уровень перегрузки
    /// </summary>
    private global::Norvivio.Bl.Events.CpuOverloadedEvent.Types.EOverloadingLevel overloadLevel_ = global::Norvivio.Bl.Events.CpuOverloadedEvent.Types.EOverloadingLevel.CpuUnspecified;

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public CpuOverloadedEvent() {
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public CpuOverloadedEvent(CpuOverloadedEvent other) : this() {
      guid_ = other.guid_;
      timestamp_ = other.timestamp_;
      // Strings are immutable, so sharing them is harmless. The node reference is a mutable
      // message, so it is cloned to keep the copy independent of the source.
      nodeInfo_ = other.nodeInfo_ != null ? other.nodeInfo_.Clone() : null;
      overloadLevel_ = other.overloadLevel_;
      // Unknown fields are cloned too, so later merges into either message leave the other
      // untouched.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public CpuOverloadedEvent Clone() {
      return new CpuOverloadedEvent(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Guid {
      get { return guid_; }
      set {
        // Null is rejected with an exception. An empty string stands for "not set", which is also
        // how serialisation and the hash treat absence.
        guid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Timestamp {
      get { return timestamp_; }
      set {
        timestamp_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public global::Norvivio.Bl.Events.NodeRef NodeInfo {
      get { return nodeInfo_; }
      set {
        // Unlike the string fields, null is accepted here and means the node is absent, so readers
        // must null-check NodeInfo.
        nodeInfo_ = value;
      }
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public global::Norvivio.Bl.Events.CpuOverloadedEvent.Types.EOverloadingLevel OverloadLevel {
      get { return overloadLevel_; }
      set {
        // Any integer cast to the enum is stored, including values outside the declared names, and
        // is written back unchanged.
        overloadLevel_ = value;
      }
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as CpuOverloadedEvent);
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(CpuOverloadedEvent other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Guid != other.Guid) return false;
      if (Timestamp != other.Timestamp) return false;
      // object.Equals handles the case where either side has no node and otherwise defers to
      // NodeRef's own equality.
      if (!object.Equals(NodeInfo, other.NodeInfo)) return false;
      if (OverloadLevel != other.OverloadLevel) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, so a message with every field at its
      // default hashes to 1. This stays consistent with Equals, which treats two empty strings or
      // two null nodes as equal.
      int hash = 1;
      if (Guid.Length != 0) hash ^= Guid.GetHashCode();
      if (Timestamp.Length != 0) hash ^= Timestamp.GetHashCode();
      if (nodeInfo_ != null) hash ^= NodeInfo.GetHashCode();
      if (OverloadLevel != global::Norvivio.Bl.Events.CpuOverloadedEvent.Types.EOverloadingLevel.CpuUnspecified) hash ^= OverloadLevel.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (Guid.Length != 0) {
      // 10 is field 1 as length-delimited; 18 below is field 2, 26 is field 3 as an embedded
      // message, and 32 is field 4 with varint wire type 0, i.e. (4 << 3) | 0.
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
    if (OverloadLevel != global::Norvivio.Bl.Events.CpuOverloadedEvent.Types.EOverloadingLevel.CpuUnspecified) {
      output.WriteRawTag(32);
      output.WriteEnum((int) OverloadLevel);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (Guid.Length != 0) {
        // Each tag costs one byte because field numbers below 16 encode in a single varint byte;
        // ComputeStringSize adds the length prefix plus the UTF-8 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Guid);
      }
      if (Timestamp.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Timestamp);
      }
      if (nodeInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NodeInfo);
      }
      if (OverloadLevel != global::Norvivio.Bl.Events.CpuOverloadedEvent.Types.EOverloadingLevel.CpuUnspecified) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) OverloadLevel);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(CpuOverloadedEvent other) {
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so merging a message whose Guid is empty cannot clear
      // this one's Guid. The same holds for Timestamp and OverloadLevel.
      if (other.Guid.Length != 0) {
        Guid = other.Guid;
      }
      if (other.Timestamp.Length != 0) {
        Timestamp = other.Timestamp;
      }
      if (other.nodeInfo_ != null) {
        // The node is merged field by field into the existing one instead of being replaced; a
        // fresh NodeRef is created only when this side has none.
        if (nodeInfo_ == null) {
          NodeInfo = new global::Norvivio.Bl.Events.NodeRef();
        }
        NodeInfo.MergeFrom(other.NodeInfo);
      }
      if (other.OverloadLevel != global::Norvivio.Bl.Events.CpuOverloadedEvent.Types.EOverloadingLevel.CpuUnspecified) {
        OverloadLevel = other.OverloadLevel;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 marks an end group; returning here hands control back to the caller reading the
    // enclosing group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Unrecognised tags land here and are kept for re-serialisation, including a known field
          // number arriving with an unexpected wire type, such as tag 8 for field 1.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          Guid = input.ReadString();
          break;
        }
        case 18: {
          Timestamp = input.ReadString();
          break;
        }
        case 26: {
          // If field 3 appears more than once in the input, later occurrences merge into the node
          // built by earlier ones.
          if (nodeInfo_ == null) {
            NodeInfo = new global::Norvivio.Bl.Events.NodeRef();
          }
          input.ReadMessage(NodeInfo);
          break;
        }
        case 32: {
          // ReadEnum returns the raw integer, so values this enum does not name are kept as they
          // are rather than rejected.
          OverloadLevel = (global::Norvivio.Bl.Events.CpuOverloadedEvent.Types.EOverloadingLevel) input.ReadEnum();
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the CpuOverloadedEvent message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    /// <summary>
    /// Zero, CpuUnspecified, is the default and is not written, so on the wire it cannot be told
    /// apart from a level that was never set.
    /// </summary>
    public enum EOverloadingLevel {
      [pbr::OriginalName("CPU_UNSPECIFIED")] CpuUnspecified = 0,
      [pbr::OriginalName("CPU_MEDIUM_OVERLOAD")] CpuMediumOverload = 1,
      [pbr::OriginalName("CPU_CRITICAL_OVERLOAD")] CpuCriticalOverload = 2,
    }

  }
  #endregion
}
#endregion
}

#endregion Designer generated code
