/*
 * Carries a change notice for bookmark settings as a Protocol Buffers message with two fields: an
 * etag string and a FieldMask of changed paths. BookmarkSettingsChangedReflection builds the file
 * descriptor once in its static constructor, and the message's Descriptor property reads from it,
 * so reflection-based tools such as the JSON formatter behind ToString rely on that setup. Parsing
 * goes through Parser or MergeFrom(CodedInputStream) into InternalMergeFrom. Writing goes through
 * WriteTo into InternalWriteTo, and CalculateSize matches that writer byte for byte. An empty etag
 * and a null mask are not written, and unknown fields are preserved.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Settings {
  /// <summary>Holder for reflection information generated from Norvivio/bl/settings/BookmarkSettingsChanged.proto</summary>
  public static partial class BookmarkSettingsChangedReflection {
    #region Descriptor
    /// <summary>File descriptor for Norvivio/bl/settings/BookmarkSettingsChanged.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // First access runs the static constructor, so the descriptor is already built by the time
      // it is returned.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once by the static constructor and not changed afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before the first use of this class, so building the descriptor costs nothing
    /// after that.
    /// </summary>
    static BookmarkSettingsChangedReflection() {
      // The serialized file descriptor is kept as Base64 text in pieces, which are joined and
      // decoded to raw bytes here.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjNheHhvbnNvZnQvYmwvc2V0dGluZ3MvQm9va21hcmtTZXR0aW5nc0NoYW5n",
            "ZWQucHJvdG8SFWF4eG9uc29mdC5ibC5zZXR0aW5ncxogZ29vZ2xlL3Byb3Rv",
            "YnVmL2ZpZWxkX21hc2sucHJvdG8iVAoXQm9va21hcmtTZXR0aW5nc0NoYW5n",
            "ZWQSDAoEZXRhZxgBIAEoCRIrCgdjaGFuZ2VzGAIgASgLMhouZ29vZ2xlLnBy",
            "b3RvYnVmLkZpZWxkTWFza0IlWiNiaXRidWNrZXQub3JnL0F4eG9uc29mdC9i",
            "bC9zZXR0aW5nc2IGcHJvdG8z"));
      // Builds the descriptor from those bytes, resolves its dependency on the FieldMask
      // descriptor and binds the BookmarkSettingsChanged type, its parser and the property names
      // Etag and Changes, which are matched to the fields by position.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.FieldMaskReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.BookmarkSettingsChanged), global::Norvivio.Bl.Settings.BookmarkSettingsChanged.Parser, new[]{ "Etag", "Changes" }, null, null, null, null)
          }));
    }
    #endregion
  }
  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed partial class BookmarkSettingsChanged : pb::IMessage<BookmarkSettingsChanged>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser is shared by all callers; its factory lambda gives each parse a fresh empty
    /// instance.
    /// </summary>
    private static readonly pb::MessageParser<BookmarkSettingsChanged> _parser = new pb::MessageParser<BookmarkSettingsChanged>(() => new BookmarkSettingsChanged());
    /// <summary>
    /// Stays null until a field with an unrecognized tag is read or merged in; every use checks for
    /// null or goes through an UnknownFieldSet helper.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BookmarkSettingsChanged> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is the one message type registered in the descriptor built by the static
      // constructor.
      get { return global::Norvivio.Bl.Settings.BookmarkSettingsChangedReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BookmarkSettingsChanged() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BookmarkSettingsChanged(BookmarkSettingsChanged other) : this() {
      // Strings are immutable, so sharing the etag reference is enough, while the FieldMask is
      // cloned when present so the copy and the source do not share it.
      etag_ = other.etag_;
      changes_ = other.changes_ != null ? other.changes_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BookmarkSettingsChanged Clone() {
      return new BookmarkSettingsChanged(this);
    }

    /// <summary>Field number for the "etag" field.</summary>
    public const int EtagFieldNumber = 1;
    /// <summary>
    /// The empty string is the default and means unset; the field is never null because the setter
    /// rejects null.
    /// </summary>
    private string etag_ = "";
    /// <summary>
    ///Bookmark settings object etag
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Etag {
      get { return etag_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so clearing the etag means assigning
        // an empty string.
        etag_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "changes" field.</summary>
    public const int ChangesFieldNumber = 2;
    /// <summary>
    /// Null means unset; a non-null FieldMask, even one with no paths, is still written under tag
    /// 18.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.FieldMask changes_;
    /// <summary>
    ///Bookmark settings object changes
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.FieldMask Changes {
      get { return changes_; }
      set {
        changes_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BookmarkSettingsChanged);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BookmarkSettingsChanged other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The string != operator compares ordinally, so etags that differ only in case are unequal.
      if (Etag != other.Etag) return false;
      if (!object.Equals(Changes, other.Changes)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // An empty etag is skipped, so a message with all defaults and no unknown fields hashes to
      // 1.
      if (Etag.Length != 0) hash ^= Etag.GetHashCode();
      if (changes_ != null) hash ^= Changes.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 10 = 1 << 3 | 2, a length-delimited UTF-8 string.
      if (Etag.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Etag);
      }
      if (changes_ != null) {
        // Tag 18 = 2 << 3 | 2, the mask written as a nested length-delimited message.
        output.WriteRawTag(18);
        output.WriteMessage(Changes);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Etag.Length != 0) {
        // One tag byte plus length prefix plus UTF-8 bytes; for example a five-character ASCII
        // etag adds 1 + 1 + 5 = 7.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Etag);
      }
      if (changes_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Changes);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BookmarkSettingsChanged other) {
      if (other == null) {
        return;
      }
      // An empty source etag leaves the current one in place, so a merge cannot clear it.
      if (other.Etag.Length != 0) {
        Etag = other.Etag;
      }
      if (other.changes_ != null) {
        // A missing target mask is created first, then the source's paths are merged into it
        // rather than the whole mask being swapped.
        if (changes_ == null) {
          Changes = new global::Google.Protobuf.WellKnownTypes.FieldMask();
        }
        Changes.MergeFrom(other.Changes);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Tags not listed below, including a known field number with an unexpected wire type,
            // are stored as unknown fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated tag 10 replaces the etag read earlier.
            Etag = input.ReadString();
            break;
          }
          case 18: {
            // A repeated tag 18 merges into the mask already held instead of replacing it.
            if (changes_ == null) {
              Changes = new global::Google.Protobuf.WellKnownTypes.FieldMask();
            }
            input.ReadMessage(Changes);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
