/*
 * Defines a protobuf message whose payload is a single "data" choice: a connection request, a QoS
 * request wrapper, or a stream config update. Any one of the three properties can be set, and
 * doing so replaces whatever was held before. The private pair dataCase_ and data_ records which
 * choice is active. Writing goes from WriteTo to InternalWriteTo, and CalculateSize counts the
 * same bytes; reading goes from MergeFrom(CodedInputStream) to InternalMergeFrom, which keeps
 * unrecognized tags in _unknownFields. The nested RequestQoS message carries a repeated list of
 * QualityOfServiceRequest entries as field 1.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Media {
    #pragma warning disable CS0414, CS1591, CS8981, IDE0079
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Runtime.CompilerServices.CompilerGenerated]
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class AwaitConnectionResponse : pb::IMessage<AwaitConnectionResponse>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Factory for an empty instance, exposed through Parser so callers can parse bytes straight
    /// into a new AwaitConnectionResponse.
    /// </summary>
    private static readonly pb::MessageParser<AwaitConnectionResponse> _parser = new pb::MessageParser<AwaitConnectionResponse>(() => new AwaitConnectionResponse());
    /// <summary>
    /// Holds fields whose tags this type does not recognize, so they are written back out
    /// unchanged; it stays null until such a field is read or merged in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<AwaitConnectionResponse> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 5 must match this message's position among the message types of the media service
      // file descriptor; reordering messages there would make this return the wrong descriptor.
      get { return global::Norvivio.Bl.Media.MediaServiceReflection.Descriptor.MessageTypes[5]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public AwaitConnectionResponse() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Deep copy: only the submessage of the active case is cloned, so the copy never shares a
    /// mutable submessage with the original; if DataCase is None, only unknown fields are copied.
    /// </summary>
    public AwaitConnectionResponse(AwaitConnectionResponse other) : this() {
      switch (other.DataCase) {
        case DataOneofCase.RequestConnection:
          RequestConnection = other.RequestConnection.Clone();
          break;
        case DataOneofCase.RequestQos:
          RequestQos = other.RequestQos.Clone();
          break;
        case DataOneofCase.ConfigUpdate:
          ConfigUpdate = other.ConfigUpdate.Clone();
          break;
      }

      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public AwaitConnectionResponse Clone() {
      return new AwaitConnectionResponse(this);
    }

    /// <summary>Field number for the "request_connection" field.</summary>
    public const int RequestConnectionFieldNumber = 1;
    /// <summary>
    /// Server request connection from client
    /// </summary>
    public global::Norvivio.Bl.Media.RequestConnectionData RequestConnection {
      // Returns null whenever another case (or none) is active, so reading an inactive member is
      // safe and never fails the cast.
      get { return dataCase_ == DataOneofCase.RequestConnection ? (global::Norvivio.Bl.Media.RequestConnectionData) data_ : null; }
      set {
        // Assigning null clears the whole choice to None, even if a different case was active,
        // because data_ is overwritten regardless of which case held it.
        data_ = value;
        dataCase_ = value == null ? DataOneofCase.None : DataOneofCase.RequestConnection;
      }
    }

    /// <summary>Field number for the "request_qos" field.</summary>
    public const int RequestQosFieldNumber = 2;
    /// <summary>
    /// Same pattern as RequestConnection: setting a non-null value switches the active case to
    /// RequestQos and discards the previous value.
    /// </summary>
    public global::Norvivio.Bl.Media.AwaitConnectionResponse.Types.RequestQoS RequestQos {
      get { return dataCase_ == DataOneofCase.RequestQos ? (global::Norvivio.Bl.Media.AwaitConnectionResponse.Types.RequestQoS) data_ : null; }
      set {
        data_ = value;
        dataCase_ = value == null ? DataOneofCase.None : DataOneofCase.RequestQos;
      }
    }

    /// <summary>Field number for the "config_update" field.</summary>
    public const int ConfigUpdateFieldNumber = 16;
    /// <summary>
    /// Field number 16 is past 15, so its tag no longer fits in one byte; see the two-byte tag in
    /// InternalWriteTo and CalculateSize.
    /// </summary>
    public global::Norvivio.Bl.Media.StreamConfig ConfigUpdate {
      get { return dataCase_ == DataOneofCase.ConfigUpdate ? (global::Norvivio.Bl.Media.StreamConfig) data_ : null; }
      set {
        data_ = value;
        dataCase_ = value == null ? DataOneofCase.None : DataOneofCase.ConfigUpdate;
      }
    }

    /// <summary>Enum of possible cases for the "data" oneof.</summary>
    public enum DataOneofCase {
      /// <summary>
      /// Each value equals the field number of its member, so casting dataCase_ to int gives the
      /// active field number, or 0 when nothing is set.
      /// </summary>
      None = 0,
      RequestConnection = 1,
      RequestQos = 2,
      ConfigUpdate = 16,
    }
    /// <summary>
    /// The single slot shared by all three cases; its runtime type is only meaningful together with
    /// dataCase_.
    /// </summary>
    private object data_;
    public DataOneofCase DataCase {
      get { return dataCase_; }
    }
    private DataOneofCase dataCase_ = DataOneofCase.None;

    /// <summary>
    /// Resets both fields together so the getters cannot see a stale data_ under a new case.
    /// </summary>
    public void ClearData() {
      dataCase_ = DataOneofCase.None;
      data_ = null;
    }

    #region Equals

    /// <summary>Determines whether the specified object is equal to the current object.</summary>
    public override bool Equals(object other) {
      return Equals(other as AwaitConnectionResponse);
    }

    /// <summary>Determines whether the specified <see cref="AwaitConnectionResponse"/> is equal to the current <see cref="AwaitConnectionResponse"/>.</summary>
    public bool Equals(AwaitConnectionResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Inactive members read as null, so these comparisons pass for unset cases; the DataCase
      // check then separates messages whose active cases differ.
      if (!object.Equals(RequestConnection, other.RequestConnection)) return false;
      if (!object.Equals(RequestQos, other.RequestQos)) return false;
      if (!object.Equals(ConfigUpdate, other.ConfigUpdate)) return false;
      if (DataCase != other.DataCase) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    #endregion

    #region GetHashCode

    /// <summary>Returns a hash code for this <see cref="AwaitConnectionResponse"/>.</summary>
    public override int GetHashCode() {
      // Combines the active value's hash with the case number, so the same submessage content
      // under different cases tends to hash differently.
      int hash = 1;
      if (dataCase_ == DataOneofCase.RequestConnection) hash ^= RequestConnection.GetHashCode();
      if (dataCase_ == DataOneofCase.RequestQos) hash ^= RequestQos.GetHashCode();
      if (dataCase_ == DataOneofCase.ConfigUpdate) hash ^= ConfigUpdate.GetHashCode();
      hash ^= (int) dataCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    #endregion

    #region ToString

    /// <summary>Converts to string representation for this object.</summary>
    /// <returns>Returns a string that represents this object.</returns>
    public override string ToString() {
      // Produces a JSON rendering meant for debugging output, which is also what the debugger
      // display attribute shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    #endregion

    #region WriteTo

    /// <summary>
    /// Writes the given object, including any message padding, to this instance.
    /// </summary>
    /// <param name="output">The buffer to write to.</param>
    public void WriteTo(pb::CodedOutputStream output) {
      // Delegates to the buffer-based path, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (dataCase_ == DataOneofCase.RequestConnection) {
        // Tag 10 is field 1 shifted left three bits with wire type 2 (length-delimited): 1 << 3 |
        // 2 = 10; likewise field 2 gives 18.
        output.WriteRawTag(10);
        output.WriteMessage(RequestConnection);
      }
      if (dataCase_ == DataOneofCase.RequestQos) {
        output.WriteRawTag(18);
        output.WriteMessage(RequestQos);
      }
      if (dataCase_ == DataOneofCase.ConfigUpdate) {
        // Field 16 with wire type 2 gives tag 16 << 3 | 2 = 130, which as a varint takes two
        // bytes: 130 has low seven bits 2 plus the continuation bit, giving 130, and the remaining
        // 130 >> 7 = 1.
        output.WriteRawTag(130, 1);
        output.WriteMessage(ConfigUpdate);
      }
      // Unknown fields are written after the known ones, preserving them for round trips.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    #endregion

    #region CalculateSize
    /// <summary>
    /// Gets the number of bytes required to encode this message.
    /// Only the length of the wire encoding is calculated, not the attached WKT name.
    /// </summary>
    public int CalculateSize() {
      var size = 0;
      if (dataCase_ == DataOneofCase.RequestConnection) {
        // One byte for the tag, plus ComputeMessageSize, which includes the length prefix and the
        // submessage body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RequestConnection);
      }
      if (dataCase_ == DataOneofCase.RequestQos) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RequestQos);
      }
      if (dataCase_ == DataOneofCase.ConfigUpdate) {
        // Two bytes here because the tag for field 16 needs two varint bytes, matching
        // WriteRawTag(130, 1).
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ConfigUpdate);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    #endregion

    #region MergeFrom

    /// <summary>Merges the given message into this one.</summary>
    /// <param name="other">The message to merge into this one.</param>
    public void MergeFrom(AwaitConnectionResponse other) {
      // Merging null is a no-op.
      if (other == null) {
        return;
      }
      switch (other.DataCase) {
        case DataOneofCase.RequestConnection:
          // If this message already holds the same case, the incoming submessage is merged into it
          // field by field; if a different case was active, the getter returns null, so a fresh
          // instance replaces it and the case switches.
          if (RequestConnection == null) {
            RequestConnection = new global::Norvivio.Bl.Media.RequestConnectionData();
          }
          RequestConnection.MergeFrom(other.RequestConnection);
          break;
        case DataOneofCase.RequestQos:
          if (RequestQos == null) {
            RequestQos = new global::Norvivio.Bl.Media.AwaitConnectionResponse.Types.RequestQoS();
          }
          RequestQos.MergeFrom(other.RequestQos);
          break;
        case DataOneofCase.ConfigUpdate:
          if (ConfigUpdate == null) {
            ConfigUpdate = new global::Norvivio.Bl.Media.StreamConfig();
          }
          ConfigUpdate.MergeFrom(other.ConfigUpdate);
          break;
      }

      // Runs whatever the case of other, so when other has DataCase None only its unknown fields
      // are merged.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>Merges a message read from the given input stream into this one.</summary>
    /// <param name="input">The stream to read from.</param>
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads through a ParseContext, which ends up in InternalMergeFrom.
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks an end-group; returning here lets an enclosing group's parser consume
        // it.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          default:
            // Any other tag, including a known field number with an unexpected wire type, is
            // preserved rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            global::Norvivio.Bl.Media.RequestConnectionData subBuilder = new global::Norvivio.Bl.Media.RequestConnectionData();
            // A repeated occurrence of the same field merges into the value already read, as
            // protobuf requires; after field 1 then field 2 then field 1 again, the last field 1
            // starts fresh because the case had become RequestQos.
            if (dataCase_ == DataOneofCase.RequestConnection) {
              subBuilder.MergeFrom(RequestConnection);
            }
            input.ReadMessage(subBuilder);
            // Assigning through the property switches dataCase_, discarding any other case read
            // earlier.
            RequestConnection = subBuilder;
            break;
          }
          case 18: {
            global::Norvivio.Bl.Media.AwaitConnectionResponse.Types.RequestQoS subBuilder = new global::Norvivio.Bl.Media.AwaitConnectionResponse.Types.RequestQoS();
            if (dataCase_ == DataOneofCase.RequestQos) {
              subBuilder.MergeFrom(RequestQos);
            }
            input.ReadMessage(subBuilder);
            RequestQos = subBuilder;
            break;
          }
          // ReadTag returns the decoded varint, so the two bytes 130, 1 arrive as the single value
          // 130.
          case 130: {
            global::Norvivio.Bl.Media.StreamConfig subBuilder = new global::Norvivio.Bl.Media.StreamConfig();
            if (dataCase_ == DataOneofCase.ConfigUpdate) {
              subBuilder.MergeFrom(ConfigUpdate);
            }
            input.ReadMessage(subBuilder);
            ConfigUpdate = subBuilder;
            break;
          }
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class RequestQoS : pb::IMessage<RequestQoS>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Parser factory for the nested list wrapper, used the same way as the outer message's
        /// parser.
        /// </summary>
        private static readonly pb::MessageParser<RequestQoS> _parser = new pb::MessageParser<RequestQoS>(() => new RequestQoS());
        private pb::UnknownFieldSet _unknownFields;
        public static pb::MessageParser<RequestQoS> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          // This type is the first nested type declared inside AwaitConnectionResponse.
          get { return global::Norvivio.Bl.Media.AwaitConnectionResponse.Descriptor.NestedTypes[0]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public RequestQoS() {
          OnConstruction();
        }

        partial void OnConstruction();

        public RequestQoS(RequestQoS other) : this() {
          // Clones the repeated field so the copy's list can be changed without affecting the
          // original.
          qos_ = other.qos_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public RequestQoS Clone() {
          return new RequestQoS(this);
        }

        /// <summary>Field number for the "qos" field.</summary>
        public const int QosFieldNumber = 1;
        /// <summary>
        /// Codec shared by write, size and read: tag 10 is field 1, length-delimited, and each
        /// entry is parsed with QualityOfServiceRequest.Parser.
        /// </summary>
        private static readonly pb::FieldCodec<global::Norvivio.Bl.Media.QualityOfServiceRequest> _repeated_qos_codec
            = pb::FieldCodec.ForMessage(10, global::Norvivio.Bl.Media.QualityOfServiceRequest.Parser);
        /// <summary>
        /// The list instance is never replaced; Qos has no setter, so callers change contents
        /// through its Add, Clear and indexer.
        /// </summary>
        private readonly pbc::RepeatedField<global::Norvivio.Bl.Media.QualityOfServiceRequest> qos_ = new pbc::RepeatedField<global::Norvivio.Bl.Media.QualityOfServiceRequest>();
        public pbc::RepeatedField<global::Norvivio.Bl.Media.QualityOfServiceRequest> Qos {
          get { return qos_; }
        }

        #region Equals

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        public override bool Equals(object other) {
          return Equals(other as RequestQoS);
        }

        /// <summary>Determines whether the specified <see cref="RequestQoS"/> is equal to the current <see cref="RequestQoS"/>.</summary>
        public bool Equals(RequestQoS other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Equal only when both lists have equal entries in the same order.
          if(!qos_.Equals(other.qos_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        #endregion

        #region GetHashCode

        /// <summary>Returns a hash code for this <see cref="RequestQoS"/>.</summary>
        public override int GetHashCode() {
          int hash = 1;
          hash ^= qos_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        #endregion

        #region ToString

        /// <summary>Converts to string representation for this object.</summary>
        /// <returns>Returns a string that represents this object.</returns>
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        #endregion

        #region WriteTo

        /// <summary>
        /// Writes the given object, including any message padding, to this instance.
        /// </summary>
        /// <param name="output">The buffer to write to.</param>
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Writes each entry as its own tag-10 record; an empty list writes nothing.
          qos_.WriteTo(ref output, _repeated_qos_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }
        #endregion

        #region CalculateSize
        /// <summary>
        /// Gets the number of bytes required to encode this message.
        /// Only the length of the wire encoding is calculated, not the attached WKT name.
        /// </summary>
        public int CalculateSize() {
          var size = 0;
          // Counts a tag byte, length prefix and body for every entry, matching what WriteTo
          // emits.
          size += qos_.CalculateSize(_repeated_qos_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        #endregion

        #region MergeFrom

        /// <summary>Merges the given message into this one.</summary>
        /// <param name="other">The message to merge into this one.</param>
        public void MergeFrom(RequestQoS other) {
          if (other == null) {
            return;
          }
          // Appends the other message's entries instead of replacing them: merging [a] into [b]
          // yields [b, a].
          qos_.Add(other.qos_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>Merges a message read from the given input stream into this one.</summary>
        /// <param name="input">The stream to read from.</param>
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Runtime.CompilerServices.CompilerGenerated]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            // Stops at an end-group marker so an enclosing group parser can continue.
            if ((tag & 7) == 4) {
              return;
            }
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // Each occurrence of tag 10 adds one entry, so entries spread across the input
                // accumulate in arrival order.
                qos_.AddEntriesFrom(ref input, _repeated_qos_codec);
                break;
              }
            }
          }
        }
        #endregion
      }

    }
    #endregion
  }
}

#pragma warning restore CS0414, CS1591, CS8981, IDE0079
