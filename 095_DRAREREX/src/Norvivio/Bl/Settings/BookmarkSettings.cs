/*
 * Holds bookmark settings as a Protocol Buffers message: an optional maximum duration, a
 * protection flag, a display mode for the retention period, an optional retention period and a
 * list of bookmark categories. Reading runs through Parser or MergeFrom(CodedInputStream), which
 * hand the stream to InternalMergeFrom. Writing runs through WriteTo into InternalWriteTo, and
 * CalculateSize gives the byte count that writer produces. Both paths skip scalar fields at their
 * default values and null message fields, so a default value and an absent one look the same after
 * a round trip. Unrecognized fields are kept in _unknownFields and carried through copy, merge,
 * equality and writing.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Settings {
  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed partial class BookmarkSettings : pb::IMessage<BookmarkSettings>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser is shared by all callers; its factory lambda gives each parse a fresh empty
    /// instance to merge bytes into.
    /// </summary>
    private static readonly pb::MessageParser<BookmarkSettings> _parser = new pb::MessageParser<BookmarkSettings>(() => new BookmarkSettings());
    /// <summary>
    /// Stays null until a field with an unrecognized tag is read or merged in, so each use either
    /// checks for null or goes through an UnknownFieldSet helper that accepts null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BookmarkSettings> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up the message at index 1 in the file descriptor held by BookmarkSettingsReflection,
      // so this message's position in that list decides which descriptor is returned.
      get { return global::Norvivio.Bl.Settings.BookmarkSettingsReflection.Descriptor.MessageTypes[1]; }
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
    public BookmarkSettings() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BookmarkSettings(BookmarkSettings other) : this() {
      // Duration fields are cloned when present so the copy and the source do not share the same
      // Duration objects; null stays null.
      bookmarkMaxDuration_ = other.bookmarkMaxDuration_ != null ? other.bookmarkMaxDuration_.Clone() : null;
      mandatoryProtection_ = other.mandatoryProtection_;
      retentionPeriodDisplayMode_ = other.retentionPeriodDisplayMode_;
      retentionPeriod_ = other.retentionPeriod_ != null ? other.retentionPeriod_.Clone() : null;
      // The category list is readonly and initialized at construction, so it is never null and is
      // cloned without a null check.
      bookmarkCategory_ = other.bookmarkCategory_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BookmarkSettings Clone() {
      return new BookmarkSettings(this);
    }

    /// <summary>Field number for the "bookmark_max_duration" field.</summary>
    public const int BookmarkMaxDurationFieldNumber = 1;
    /// <summary>
    /// Null means unset; any non-null Duration, even one with zero seconds and zero nanos, is
    /// written under tag 10.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Duration bookmarkMaxDuration_;
    /// <summary>
    ///Max duration of video must be shown in bookmarks (a bookmark interval will be cropped)
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Duration BookmarkMaxDuration {
      get { return bookmarkMaxDuration_; }
      set {
        bookmarkMaxDuration_ = value;
      }
    }

    /// <summary>Field number for the "mandatoryProtection" field.</summary>
    public const int MandatoryProtectionFieldNumber = 2;
    /// <summary>
    /// False is the default and is never written, so after parsing, false and absent are the same.
    /// </summary>
    private bool mandatoryProtection_;
    /// <summary>
    ///Mandatory protection of bookmark from removal while being deleting archives by retention policy
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool MandatoryProtection {
      get { return mandatoryProtection_; }
      set {
        mandatoryProtection_ = value;
      }
    }

    /// <summary>Field number for the "retention_period_display_mode" field.</summary>
    public const int RetentionPeriodDisplayModeFieldNumber = 3;
    /// <summary>
    /// Indefinitely is the enum's zero value; a field holding it is never written and is
    /// indistinguishable from an absent field after parsing.
    /// </summary>
    private global::Norvivio.Bl.Settings.ERetentionPeriodDisplayMode retentionPeriodDisplayMode_ = global::Norvivio.Bl.Settings.ERetentionPeriodDisplayMode.Indefinitely;
    /// <summary>
    ///Displaying in UI
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Settings.ERetentionPeriodDisplayMode RetentionPeriodDisplayMode {
      get { return retentionPeriodDisplayMode_; }
      set {
        retentionPeriodDisplayMode_ = value;
      }
    }

    /// <summary>Field number for the "retention_period" field.</summary>
    public const int RetentionPeriodFieldNumber = 4;
    /// <summary>
    /// Null means unset; it is written under tag 34 when non-null.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Duration retentionPeriod_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Duration RetentionPeriod {
      get { return retentionPeriod_; }
      set {
        retentionPeriod_ = value;
      }
    }

    /// <summary>Field number for the "bookmark_category" field.</summary>
    public const int BookmarkCategoryFieldNumber = 5;
    /// <summary>
    /// Tag 42 is field 5 with wire type 2 (5 &lt;&lt; 3 | 2 = 42), so each category is one
    /// length-delimited record; the same codec writes, sizes and reads the entries.
    /// </summary>
    private static readonly pb::FieldCodec<global::Norvivio.Bl.Settings.BookmarkCategory> _repeated_bookmarkCategory_codec
        = pb::FieldCodec.ForMessage(42, global::Norvivio.Bl.Settings.BookmarkCategory.Parser);
    /// <summary>
    /// Exposed only through a getter, so callers change the contents in place and cannot replace
    /// the list itself.
    /// </summary>
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Settings.BookmarkCategory> bookmarkCategory_ = new pbc::RepeatedField<global::Norvivio.Bl.Settings.BookmarkCategory>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Settings.BookmarkCategory> BookmarkCategory {
      get { return bookmarkCategory_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BookmarkSettings);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BookmarkSettings other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and a null against a set Duration as different.
      if (!object.Equals(BookmarkMaxDuration, other.BookmarkMaxDuration)) return false;
      if (MandatoryProtection != other.MandatoryProtection) return false;
      if (RetentionPeriodDisplayMode != other.RetentionPeriodDisplayMode) return false;
      if (!object.Equals(RetentionPeriod, other.RetentionPeriod)) return false;
      // The lists are compared element by element in order, so the same categories in a different
      // order make the messages unequal.
      if(!bookmarkCategory_.Equals(other.bookmarkCategory_)) return false;
      // Unknown fields take part as well, so two messages with equal known fields but different
      // unrecognized data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts from 1 and XORs in only the fields that are not at their default, which keeps equal
      // messages hashing alike when Equals compares the same fields.
      int hash = 1;
      if (bookmarkMaxDuration_ != null) hash ^= BookmarkMaxDuration.GetHashCode();
      if (MandatoryProtection != false) hash ^= MandatoryProtection.GetHashCode();
      if (RetentionPeriodDisplayMode != global::Norvivio.Bl.Settings.ERetentionPeriodDisplayMode.Indefinitely) hash ^= RetentionPeriodDisplayMode.GetHashCode();
      if (retentionPeriod_ != null) hash ^= RetentionPeriod.GetHashCode();
      hash ^= bookmarkCategory_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text of the current field values, which is what the debugger display
      // attribute shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the buffer-based writer, which calls InternalWriteTo.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in field-number order; each raw tag is the field number shifted left 3 bits
      // OR the wire type, e.g. 1 << 3 | 2 = 10 for this length-delimited Duration.
      if (bookmarkMaxDuration_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(BookmarkMaxDuration);
      }
      // Tag 16 = 2 << 3 | 0, a varint; the value written here is always true because false is
      // skipped.
      if (MandatoryProtection != false) {
        output.WriteRawTag(16);
        output.WriteBool(MandatoryProtection);
      }
      // Tag 24 = 3 << 3 | 0; the enum goes out as its integer, and the zero value Indefinitely is
      // skipped.
      if (RetentionPeriodDisplayMode != global::Norvivio.Bl.Settings.ERetentionPeriodDisplayMode.Indefinitely) {
        output.WriteRawTag(24);
        output.WriteEnum((int) RetentionPeriodDisplayMode);
      }
      if (retentionPeriod_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(RetentionPeriod);
      }
      // An empty list writes nothing; otherwise each element becomes one tag-42 record.
      bookmarkCategory_.WriteTo(ref output, _repeated_bookmarkCategory_codec);
      // Unrecognized fields read earlier are written after the known ones, so data this type does
      // not understand survives a read-write cycle.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must mirror InternalWriteTo field by field; every tag used here fits in one byte, hence
      // the leading 1 in each term.
      int size = 0;
      if (bookmarkMaxDuration_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BookmarkMaxDuration);
      }
      if (MandatoryProtection != false) {
        // One tag byte plus one byte for the boolean varint, so a true flag adds 2.
        size += 1 + 1;
      }
      if (RetentionPeriodDisplayMode != global::Norvivio.Bl.Settings.ERetentionPeriodDisplayMode.Indefinitely) {
        // The enum costs its varint length; for example a value of 2 takes one byte, so the field
        // adds 1 + 1 = 2.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) RetentionPeriodDisplayMode);
      }
      if (retentionPeriod_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RetentionPeriod);
      }
      // Adds tag, length prefix and body for every category, and nothing for an empty list.
      size += bookmarkCategory_.CalculateSize(_repeated_bookmarkCategory_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BookmarkSettings other) {
      // A null source leaves this message unchanged instead of throwing.
      if (other == null) {
        return;
      }
      // Message fields merge recursively: a missing target Duration is created first, then the
      // source's set parts are merged into it.
      if (other.bookmarkMaxDuration_ != null) {
        if (bookmarkMaxDuration_ == null) {
          BookmarkMaxDuration = new global::Google.Protobuf.WellKnownTypes.Duration();
        }
        BookmarkMaxDuration.MergeFrom(other.BookmarkMaxDuration);
      }
      // Scalars are copied only when the source holds a non-default value, so a merge cannot reset
      // MandatoryProtection to false or the display mode to Indefinitely.
      if (other.MandatoryProtection != false) {
        MandatoryProtection = other.MandatoryProtection;
      }
      if (other.RetentionPeriodDisplayMode != global::Norvivio.Bl.Settings.ERetentionPeriodDisplayMode.Indefinitely) {
        RetentionPeriodDisplayMode = other.RetentionPeriodDisplayMode;
      }
      if (other.retentionPeriod_ != null) {
        if (retentionPeriod_ == null) {
          RetentionPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
        }
        RetentionPeriod.MergeFrom(other.RetentionPeriod);
      }
      // Categories are appended, not replaced; merging the same source twice leaves each of its
      // categories in the list twice.
      bookmarkCategory_.Add(other.bookmarkCategory_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parsing runs into InternalMergeFrom, so fields already set are overwritten or merged much
      // as MergeFrom(BookmarkSettings) would do.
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
            // Any tag not listed below is stored as an unknown field rather than rejected,
            // including a known field with an unexpected wire type, e.g. field 2 sent
            // length-delimited arrives as tag 18.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated tag 10 merges into the Duration already held rather than replacing it.
            if (bookmarkMaxDuration_ == null) {
              BookmarkMaxDuration = new global::Google.Protobuf.WellKnownTypes.Duration();
            }
            input.ReadMessage(BookmarkMaxDuration);
            break;
          }
          case 16: {
            // A later occurrence of tag 16 overwrites an earlier one.
            MandatoryProtection = input.ReadBool();
            break;
          }
          case 24: {
            // The integer is cast without a range check, so a number with no named member is kept
            // as that raw enum value.
            RetentionPeriodDisplayMode = (global::Norvivio.Bl.Settings.ERetentionPeriodDisplayMode) input.ReadEnum();
            break;
          }
          case 34: {
            if (retentionPeriod_ == null) {
              RetentionPeriod = new global::Google.Protobuf.WellKnownTypes.Duration();
            }
            input.ReadMessage(RetentionPeriod);
            break;
          }
          case 42: {
            // Each tag-42 record appends one category to the end of the list.
            bookmarkCategory_.AddEntriesFrom(ref input, _repeated_bookmarkCategory_codec);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
