/*
 * Carries a board's parameters and its default view state as a protobuf message, built either from
 * the business-layer IFullBoardSettings contract or by parsing wire data. InternalWriteTo writes
 * the nested BoardParams as field 1 and the view state as field 2, followed by any unknown fields,
 * and CalculateSize applies the same rules to predict the byte count. InternalMergeFrom reads tags
 * back into the same fields. Unrecognised fields are collected in _unknownFields, so they survive
 * a parse, copy and re-serialise round trip and also count in equality.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Layout {

  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class FullBoardSettings : pb::IMessage<FullBoardSettings>
      , pb::IBufferMessage
      {
    private static readonly pb::MessageParser<FullBoardSettings> _parser = new pb::MessageParser<FullBoardSettings>(() => new FullBoardSettings());
    private pb::UnknownFieldSet _unknownFields;

    #region Constructors
    /// <summary>
    /// Converts from the contract type. The nested parameters go through BoardParams' own contract
    /// constructor, and null stays null. The view state is cast by numeric value, so the contract
    /// enum must use the same 0, 1 and 2 numbering. No unknown fields exist on this path.
    /// </summary>
    public FullBoardSettings(DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams.IFullBoardSettings other) : this() {
      params_ = other.BoardParams != null ? new BoardParams(other.BoardParams) : null;
      defaultViewState_ = (Types.EBoardViewState)other.DefaultBoardViewState;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public FullBoardSettings() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public FullBoardSettings(FullBoardSettings other) : this() {
      // Clones the nested message rather than sharing the reference, so later edits to either copy
      // leave the other unchanged.
      params_ = other.params_ != null ? other.params_.Clone() : null;
      defaultViewState_ = other.defaultViewState_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public FullBoardSettings Clone() {
      return new FullBoardSettings(this);
    }
    #endregion

    #region Static fields
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<FullBoardSettings> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Takes the descriptor at position 21 in the generated file descriptor's message list.
      get { return global::Norvivio.Bl.Layout.LayoutManagerReflection.Descriptor.MessageTypes[21]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    #endregion

    #region Nested types
    /// <summary>Container for nested types declared in the FullBoardSettings message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static class Types {
      /// <summary>
      /// Sent on the wire as a varint. Zero (image only) is the proto3 default and is never written
      /// out.
      /// </summary>
      public enum EBoardViewState {
        /// <summary>
        /// Отображать только скриншот.
        /// </summary>
        [pbr::OriginalName("BOARD_VIEW_STATE_IMAGE_ONLY")] BoardViewStateImageOnly = 0,
        /// <summary>
        /// Отображать только текст (последнюю версию текста).
        /// </summary>
        [pbr::OriginalName("BOARD_VIEW_STATE_TEXT_ONLY")] BoardViewStateTextOnly = 1,
        /// <summary>
        /// Отображать скриншот и текст одновременно.
        /// </summary>
        [pbr::OriginalName("BOARD_IMAGE_AND_TEXT")] BoardImageAndText = 2,
      }

    }
    #endregion

    #region Fields
    /// <summary>
    /// Field number 1 with length-delimited wire type 2 gives tag (1 &lt;&lt; 3) | 2 = 10, the
    /// value used when writing and parsing.
    /// </summary>
    public const int ParamsFieldNumber = 1;
    private global::Norvivio.Bl.Layout.BoardParams params_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Norvivio.Bl.Layout.BoardParams Params {
      get { return params_; }
      set {
        // Null is accepted and means the field is absent, so nothing is written for it.
        params_ = value;
      }
    }

    /// <summary>
    /// Field number 2 with varint wire type 0 gives tag (2 &lt;&lt; 3) | 0 = 16.
    /// </summary>
    public const int DefaultViewStateFieldNumber = 2;
    private Types.EBoardViewState defaultViewState_;
    /// <summary>
    /// параметр монитора по умолчанию - отображать "скриншот",
    /// "текст" или и то, и другое.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Types.EBoardViewState DefaultViewState {
      get { return defaultViewState_; }
      set {
        defaultViewState_ = value;
      }
    }

    #endregion

    #region Equality
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as FullBoardSettings);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(FullBoardSettings other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and otherwise compares the nested messages by
      // value.
      if (!object.Equals(Params, other.Params)) return false;
      if (DefaultViewState != other.DefaultViewState) return false;
      // Unknown fields take part in equality, so two messages that differ only in unrecognised
      // data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (params_ != null) hash ^= Params.GetHashCode();
      // Zero is skipped, in line with serialisation, where the default enum value is treated as
      // unset.
      if (DefaultViewState != 0) hash ^= DefaultViewState.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
    #endregion

    #region Serialization (WriteTo)
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based InternalWriteTo through the IBufferMessage path.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (params_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Params);
      }
      // A zero view state is omitted entirely and reads back as zero, because proto3 cannot tell
      // "set to default" from "unset".
      if (DefaultViewState != 0) {
        output.WriteRawTag(16);
        output.WriteEnum((int) DefaultViewState);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    #endregion

    #region Size Calculation
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (params_ != null) {
        // One tag byte plus the length-prefixed body. For example, a 5-byte BoardParams needs 1 +
        // 1 (length varint) + 5 = 7 bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Params);
      }
      if (DefaultViewState != 0) {
        // For example, BoardImageAndText (2) takes 1 tag byte plus 1 varint byte, so 2 bytes in
        // total.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DefaultViewState);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }
    #endregion

    #region Merge
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(FullBoardSettings other) {
      // Merging from null changes nothing.
      if (other == null) {
        return;
      }
      if (other.params_ != null) {
        // Merges into the existing nested object instead of replacing it, so fields set only on
        // this side survive.
        if (params_ == null) {
          Params = new global::Norvivio.Bl.Layout.BoardParams();
        }
        Params.MergeFrom(other.Params);
      }
      // A zero in the source never overwrites a non-zero value here, since zero counts as absent.
      if (other.DefaultViewState != 0) {
        DefaultViewState = other.DefaultViewState;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks an end-group tag. Parsing stops here and leaves that tag to the
      // enclosing reader.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are stored rather than dropped, so they are written again by
            // InternalWriteTo.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A field 1 that appears more than once merges into the same object, as protobuf
            // requires for embedded messages.
            if (params_ == null) {
              Params = new global::Norvivio.Bl.Layout.BoardParams();
            }
            input.ReadMessage(Params);
            break;
          }
          case 16: {
            // Numbers outside the declared values are still cast and kept, so this field can hold
            // an unnamed enum value.
            DefaultViewState = (Types.EBoardViewState) input.ReadEnum();
            break;
          }
        }
      }
    }
    #endregion

  }
  #endregion

}

#endregion Designer generated code
