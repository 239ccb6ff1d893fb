/*
 * Holds a font description as a Protocol Buffers message and converts it to and from
 * System.Drawing.Font. The message carries a name, a point size, a color and a bit-flag style. The
 * constructor that takes a drawing font stores the color and calls SetFontParameters, which maps
 * each FontStyle flag onto the matching EStyle flag; the explicit cast runs the reverse mapping
 * through getDrawingFont. Serialization writes only fields that differ from their defaults, and
 * MergeFrom treats those defaults as "not set": an empty name, a zero size, a null color and the
 * Regular style. Equality, hashing, sizing and parsing all cover the same four fields plus any
 * unknown fields kept from parsed input.
 */
#pragma warning disable 1591, 0612, 3021
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Utility;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Primitive
{
    /// <summary>
    /// The debugger shows the ToString JSON text without surrounding quotes.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class Font : pb::IMessage<Font>, pb::IBufferMessage
    {
        #region Constructors
        /// <summary>
        /// Chaining to the parameterless constructor makes Name start as an empty string and Style
        /// as Regular before they are overwritten; other must not be null, because
        /// SetFontParameters dereferences it.
        /// </summary>
        public Font(System.Drawing.Font other, System.Drawing.Color color)
            : this()
        {
            Color = new Primitive.Color(color);
            SetFontParameters(other);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies name and size and rebuilds Style one flag at a time instead of casting, so only
        /// the four known flags can appear. For example, a bold, underlined drawing font gives
        /// EStyle 1 | 4 = 5. Color is left unchanged.
        /// </summary>
        public void SetFontParameters(System.Drawing.Font font)
        {
            Name = font.Name;
            Size = font.Size;
            // Starting from Regular (0) means a plain font ends up with no flags set.
            var style = Types.EStyle.Regular;
            if (font.Style.IsSet(FontStyle.Bold))
                style |= Types.EStyle.Bold;
            if (font.Style.IsSet(FontStyle.Italic))
                style |= Types.EStyle.Italic;
            if (font.Style.IsSet(FontStyle.Strikeout))
                style |= Types.EStyle.Strikeout;
            if (font.Style.IsSet(FontStyle.Underline))
                style |= Types.EStyle.Underline;
            Style = style;
        }

        /// <summary>
        /// Inverse of SetFontParameters: each EStyle flag is translated back to FontStyle and a new
        /// drawing font is built. The returned System.Drawing.Font is IDisposable and belongs to
        /// the caller.
        /// </summary>
        private static System.Drawing.Font getDrawingFont(Font font)
        {
            var style = FontStyle.Regular;
            if (font.Style.IsSet(Types.EStyle.Bold))
                style |= FontStyle.Bold;
            if (font.Style.IsSet(Types.EStyle.Italic))
                style |= FontStyle.Italic;
            if (font.Style.IsSet(Types.EStyle.Strikeout))
                style |= FontStyle.Strikeout;
            if (font.Style.IsSet(Types.EStyle.Underline))
                style |= FontStyle.Underline;
            return new System.Drawing.Font(font.Name, font.Size, style); ;
        }
        #endregion

        #region Operations

        /// <summary>
        /// Returns null, instead of building a font, when the message is null, has an empty name or
        /// has a size of exactly zero. Color is not carried over, since System.Drawing.Font has no
        /// color.
        /// </summary>
        public static explicit operator System.Drawing.Font(Font font)
        {
            if (font == null || font.Name.IsNullOrEmpty() || font.Size == 0)
                return null;
            return getDrawingFont(font);
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// The parser factory gives each parse a fresh, empty instance to merge into.
        /// </summary>
        private static readonly pb::MessageParser<Font> _parser = new pb::MessageParser<Font>(() => new Font());
        /// <summary>
        /// Keeps fields whose tags this type does not recognize, so they survive Clone, Equals,
        /// WriteTo and MergeFrom.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<Font> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // This message is the first message type in the Font descriptor file.
            get { return global::Norvivio.Bl.Primitive.FontReflection.Descriptor.MessageTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Font()
        {
        }

        /// <summary>
        /// Color is deep-copied through Clone, so the copy and the original never share a nested
        /// message; the other fields are immutable or value types.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Font(Font other) : this()
        {
            name_ = other.name_;
            size_ = other.size_;
            color_ = other.color_ != null ? other.color_.Clone() : null;
            style_ = other.style_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Font Clone()
        {
            return new Font(this);
        }

        /// <summary>Field number for the "name" field.</summary>
        public const int NameFieldNumber = 1;
        /// <summary>
        /// Defaults to an empty string, so Name is never null and Name.Length checks elsewhere are
        /// safe.
        /// </summary>
        private string name_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Name
        {
            get { return name_; }
            set
            {
                // Assigning null throws ArgumentNullException instead of storing it.
                name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "size" field.</summary>
        public const int SizeFieldNumber = 2;
        private float size_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public float Size
        {
            get { return size_; }
            set
            {
                size_ = value;
            }
        }

        /// <summary>Field number for the "color" field.</summary>
        public const int ColorFieldNumber = 3;
        private global::Norvivio.Bl.Primitive.Color color_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Norvivio.Bl.Primitive.Color Color
        {
            get { return color_; }
            set
            {
                color_ = value;
            }
        }

        /// <summary>Field number for the "style" field.</summary>
        public const int StyleFieldNumber = 4;
        /// <summary>
        /// Regular is the default, so a plain style is never written to the wire.
        /// </summary>
        private global::Norvivio.Bl.Primitive.Font.Types.EStyle style_ = global::Norvivio.Bl.Primitive.Font.Types.EStyle.Regular;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Norvivio.Bl.Primitive.Font.Types.EStyle Style
        {
            get { return style_; }
            set
            {
                style_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // A null argument or an object that is not a Font falls through to the typed overload
            // and gives false.
            return Equals(other as Font);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(Font other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Name != other.Name) return false;
            // The comparison is bitwise, so two NaNs with the same bits are equal while 0.0 and
            // -0.0 are not.
            if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Size, other.Size)) return false;
            // object.Equals handles a null on either side and then defers to Color's own Equals.
            if (!object.Equals(Color, other.Color)) return false;
            if (Style != other.Style) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Each field is XORed in only when it is non-default, which mirrors the fields that
            // get serialized.
            int hash = 1;
            if (Name.Length != 0) hash ^= Name.GetHashCode();
            if (Size != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Size);
            if (color_ != null) hash ^= Color.GetHashCode();
            if (Style != global::Norvivio.Bl.Primitive.Font.Types.EStyle.Regular) hash ^= Style.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // WriteRawMessage routes back into InternalWriteTo below.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Each tag is (field number << 3) | wire type: 10 is field 1 length-delimited, 21 is
            // field 2 fixed32, 26 is field 3 length-delimited and 32 is field 4 varint.
            if (Name.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Name);
            }
            // -0.0 compares equal to 0F, so a negative zero size is also omitted.
            if (Size != 0F)
            {
                output.WriteRawTag(21);
                output.WriteFloat(Size);
            }
            if (color_ != null)
            {
                output.WriteRawTag(26);
                output.WriteMessage(Color);
            }
            if (Style != global::Norvivio.Bl.Primitive.Font.Types.EStyle.Regular)
            {
                output.WriteRawTag(32);
                output.WriteEnum((int)Style);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Name.Length != 0)
            {
                // One byte goes to the tag, plus the length prefix and the UTF-8 bytes of the
                // name.
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
            }
            if (Size != 0F)
            {
                // One tag byte plus the four bytes of a fixed32 float, 5 in total.
                size += 1 + 4;
            }
            if (color_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(Color);
            }
            if (Style != global::Norvivio.Bl.Primitive.Font.Types.EStyle.Regular)
            {
                // The enum is a varint; for example, Bold|Italic = 3 fits in one byte, giving 2
                // bytes with the tag.
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int)Style);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Font other)
        {
            // Merging from null leaves this instance unchanged.
            if (other == null)
            {
                return;
            }
            if (other.Name.Length != 0)
            {
                Name = other.Name;
            }
            if (other.Size != 0F)
            {
                Size = other.Size;
            }
            // The nested Color is merged field by field rather than replaced, after an empty Color
            // is created if none exists yet.
            if (other.color_ != null)
            {
                if (color_ == null)
                {
                    Color = new global::Norvivio.Bl.Primitive.Color();
                }
                Color.MergeFrom(other.Color);
            }
            // A Regular style in other cannot clear flags here, because Regular equals the default
            // and is skipped.
            if (other.Style != global::Norvivio.Bl.Primitive.Font.Types.EStyle.Regular)
            {
                Style = other.Style;
            }
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks an end-group tag, so parsing stops when this message is
                // embedded inside a group.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        // Tags that match no known field are stored in _unknownFields instead of
                        // being dropped.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        {
                            Name = input.ReadString();
                            break;
                        }
                    case 21:
                        {
                            Size = input.ReadFloat();
                            break;
                        }
                    case 26:
                        {
                            // Repeated occurrences of field 3 merge into the same Color rather
                            // than replacing it.
                            if (color_ == null)
                            {
                                Color = new global::Norvivio.Bl.Primitive.Color();
                            }
                            input.ReadMessage(Color);
                            break;
                        }
                    case 32:
                        {
                            // The cast does not validate the value, so an unlisted number is
                            // stored as it is.
                            Style = (global::Norvivio.Bl.Primitive.Font.Types.EStyle)input.ReadEnum();
                            break;
                        }
                }
            }
        }
        #endregion

        #region Nested types
        /// <summary>Container for nested types declared in the Font message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static class Types
        {
            /// <summary>
            /// Values are powers of two meant to be combined with |; Regular (0) means no flags.
            /// </summary>
            public enum EStyle
            {
                [pbr::OriginalName("REGULAR")] Regular = 0, 
                [pbr::OriginalName("BOLD")] Bold = 1, 
                [pbr::OriginalName("ITALIC")] Italic = 2, 
                [pbr::OriginalName("UNDERLINE")] Underline = 4, 
                [pbr::OriginalName("STRIKEOUT")] Strikeout = 8, 
            }
        }
        #endregion
    }

}

#pragma warning restore 1591, 0612, 3021
