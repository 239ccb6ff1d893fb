/*
 * Defines two message types for node state and node system integrity state, each with a nested
 * enum of named values and no fields of their own. Every field a message reads is kept as an
 * unknown field and written back unchanged, so a value survives a parse, copy, merge or write
 * round trip without being interpreted. Each type finds its schema by its position in the
 * DomainManagerReflection descriptor. Equality, hashing and size depend only on that unknown-field
 * set.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb25 = Google.Protobuf;
using pbc = Google.Protobuf.Collections;
using pbr = Google.Protobuf.Reflection;
using scg = System.Collections.Generic;
#region Messages
namespace Norvivio.Bl.Domain {
  /// <summary>Holder for type Norvivio.Bl.Domain.NodeStateEnum.Types.NodeState</summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class NodeStateEnum : pb25::IMessage<NodeStateEnum>
      , pb25::IBufferMessage
  {
    /// <summary>
    /// One shared parser for the type; its factory builds a fresh empty NodeStateEnum for every
    /// parse, so parsed instances never share state.
    /// </summary>
    private static readonly pb25::MessageParser<NodeStateEnum> _parser = new pb25::MessageParser<NodeStateEnum>(() => new NodeStateEnum());
    /// <summary>
    /// Holds every field read from the wire, since the message declares none; it stays null until
    /// something is parsed or merged in.
    /// </summary>
    private pb25::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb25::MessageParser<NodeStateEnum> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 must match this message's position among the file's message types; reordering the
      // messages there without changing this index would hand back another type's schema.
      get { return global::Norvivio.Bl.Domain.DomainManagerReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb25::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NodeStateEnum() {
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NodeStateEnum(NodeStateEnum other) : this() {
      // Clones the unknown fields instead of sharing the reference, so later merges into the copy
      // leave the original unchanged.
      _unknownFields = pb25::UnknownFieldSet.Clone(other._unknownFields);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NodeStateEnum Clone() {
      return new NodeStateEnum(this);
    }

    /// <summary>Container for nested types declared in the NodeStateEnum message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {
      /// <summary>
      /// The zero value is also the first one, so a field of this enum type that was never set
      /// reads as Unspecified.
      /// </summary>
      public enum NodeState {
        /// <summary>// Node is down, state is unknown</summary>
        [pbr::OriginalName("UNSPECIFIED")] Unspecified = 0,
        /// <summary>// User app just started</summary>
        [pbr::OriginalName("UNKNOWN")] Unknown = 1,
        /// <summary>// Node is up</summary>
        [pbr::OriginalName("STARTED")] Started = 2,
        /// <summary>// Node stopped gracefully</summary>
        [pbr::OriginalName("STOPPED")] Stopped = 3,
        /// <summary>// Node crashed</summary>
        [pbr::OriginalName("CRASHED")] Crashed = 4,
        /// <summary>// Not a cluster node</summary>
        [pbr::OriginalName("ALIEN")] Alien = 5,
        /// <summary>// Cluster node, but with other cluster configuration </summary>
        [pbr::OriginalName("FORBIDDEN")] Forbidden = 6,
      }
    }

    #region Constructors
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    partial void OnConstruction();

    #endregion

    #region Equals
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The "as" cast turns any object that is not a NodeStateEnum into null, which the typed
      // overload then reports as unequal.
      return Equals(other as NodeStateEnum);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(NodeStateEnum other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // With no declared fields, two instances are equal exactly when their unknown-field sets are
      // equal; two empty instances both hold null and so compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and mixes in only the unknown fields, so every empty instance hashes to 1,
      // which agrees with Equals treating them as equal.
      int hash = 1;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb25::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb25::CodedOutputStream output) {
      // Goes through the buffer-based writer, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb25::IBufferMessage.InternalWriteTo(ref pb25::WriteContext output) {
      // An empty message writes nothing at all.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // For an empty message the size is 0 bytes, matching the empty output of InternalWriteTo.
      int size = 0;
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(NodeStateEnum other) {
      // Merging from null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Adds the other message's unknown fields to this one's; with nothing to add the existing
      // set is kept.
      _unknownFields = pb25::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb25::CodedInputStream input) {
      // Runs the buffer-based reader, which loops in InternalMergeFrom below.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb25::IBufferMessage.InternalMergeFrom(ref pb25::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; every nonzero tag is
      // handled in the body.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are its wire type, and 4 marks the end of a group. For
      // example, tag 12 (binary 1100) gives 12 & 7 = 4 and stops the read, while tag 8 gives 0, a
      // varint for field 1, and is kept.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // With no known fields to match, every tag read, whatever its field number, lands in the
      // unknown-field set and is written back unchanged later.
      _unknownFields = pb25::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }
    #endregion

  }
  /// <summary>Holder for type Norvivio.Bl.Domain.NodeSystemIntegrityStateEnum.Types.NodeSystemIntegrityState</summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class NodeSystemIntegrityStateEnum : pb25::IMessage<NodeSystemIntegrityStateEnum>
      , pb25::IBufferMessage
  {
    /// <summary>
    /// Same per-type parser as above, creating an empty NodeSystemIntegrityStateEnum for each
    /// parse.
    /// </summary>
    private static readonly pb25::MessageParser<NodeSystemIntegrityStateEnum> _parser = new pb25::MessageParser<NodeSystemIntegrityStateEnum>(() => new NodeSystemIntegrityStateEnum());
    /// <summary>
    /// As in NodeStateEnum, the only state: every field read from the wire, null until something is
    /// parsed or merged.
    /// </summary>
    private pb25::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb25::MessageParser<NodeSystemIntegrityStateEnum> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 3 is this message's position in the same descriptor list, one after NodeStateEnum;
      // the two indexes must stay in step with the message order there.
      get { return global::Norvivio.Bl.Domain.DomainManagerReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb25::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NodeSystemIntegrityStateEnum() {
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NodeSystemIntegrityStateEnum(NodeSystemIntegrityStateEnum other) : this() {
      // Copies the unknown-field set so the clone and the source can be changed independently.
      _unknownFields = pb25::UnknownFieldSet.Clone(other._unknownFields);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NodeSystemIntegrityStateEnum Clone() {
      return new NodeSystemIntegrityStateEnum(this);
    }

    /// <summary>Container for nested types declared in the NodeSystemIntegrityStateEnum message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {
      /// <summary>
      /// As with NodeState, the zero value Unspecified is what an unset field of this type reads
      /// as; Unknown is a separate named value, 1.
      /// </summary>
      public enum NodeSystemIntegrityState {
        [pbr::OriginalName("UNSPECIFIED")] Unspecified = 0,
        [pbr::OriginalName("UNKNOWN")] Unknown = 1,
        [pbr::OriginalName("TRUSTED")] Trusted = 2,
        [pbr::OriginalName("COMPROMISED")] Compromised = 3,
      }
    }

    #region Constructors
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    partial void OnConstruction();

    #endregion

    #region Equals
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object of another type, or null, becomes null here and compares unequal.
      return Equals(other as NodeSystemIntegrityStateEnum);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(NodeSystemIntegrityStateEnum other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Equality rests only on the unknown fields, exactly as in NodeStateEnum.
      return Equals(_unknownFields, other._unknownFields);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Every empty instance hashes to 1, in line with empty instances being equal.
      int hash = 1;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb25::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb25::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb25::IBufferMessage.InternalWriteTo(ref pb25::WriteContext output) {
      // Nothing is written when no unknown fields were ever read or merged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // An empty instance serializes to 0 bytes.
      int size = 0;
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(NodeSystemIntegrityStateEnum other) {
      // A null source leaves this instance untouched.
      if (other == null) {
        return;
      }
      _unknownFields = pb25::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb25::CodedInputStream input) {
      // Reading is delegated to InternalMergeFrom below through the buffer-based reader.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb25::IBufferMessage.InternalMergeFrom(ref pb25::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // A tag whose low three bits are 4 ends a group and stops the read; for example, 20 & 7 = 4
      // stops it, while 16 & 7 = 0 is kept.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // Every field is stored as unknown, since this message declares none.
      _unknownFields = pb25::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }
    #endregion

  }
}
#endregion


#endregion Designer generated code
