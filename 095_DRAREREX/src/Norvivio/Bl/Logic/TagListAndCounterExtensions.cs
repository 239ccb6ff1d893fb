/*
 * Defines three protobuf messages and their binary encoding: TagList holds a list of strings,
 * CounterGroupExtension holds a list of TagList messages, and CounterExtension holds at most one
 * of a Macro or a Group payload. Writing runs from WriteTo through WriteRawMessage into
 * InternalWriteTo, and parsing runs from MergeFrom(CodedInputStream) through ReadRawMessage into
 * InternalMergeFrom, which dispatches on each wire tag. Nesting chains the types:
 * CounterExtension's Group case delegates to CounterGroupExtension, whose element codec parses
 * each entry with TagList.Parser. Each message keeps unrecognised fields in its own _unknownFields
 * and writes them back after its known fields, so they survive a parse and write round trip.
 */
#pragma warning disable 0168, 0219, 1591, 1573, 8981
#region Designer generated code
namespace Norvivio.Bl.Logic {
    
    /// <summary>
    /// The debugger shows the JSON text from ToString instead of the type name.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class TagList : Google.Protobuf.IMessage<TagList>, Google.Protobuf.IMessage, global::System.IEquatable<TagList>, Google.Protobuf.IDeepCloneable<TagList>, Google.Protobuf.IBufferMessage {
        /// <summary>
        /// One parser is shared by all callers; its factory makes an empty TagList that parsing
        /// then fills. CounterGroupExtension's element codec reads each nested entry through this
        /// parser.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<TagList> _parser = new Google.Protobuf.MessageParser<TagList>(() => new TagList());
        /// <summary>
        /// Stays null until an unknown field is first read or merged in, which is why every method
        /// checks for null before using it.
        /// </summary>
        private Google.Protobuf.UnknownFieldSet _unknownFields;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.MessageParser<TagList> Parser { get { return _parser; } }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            // The descriptor is looked up by position 14 in LogicServiceReflection's message list,
            // so it depends on the order of message types there.
            get { return global::Norvivio.Bl.Logic.LogicServiceReflection.Descriptor.MessageTypes[14]; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            get { return Descriptor; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TagList() {
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TagList(TagList other) : this() {
            // Strings are immutable, so cloning the list yields a copy whose later edits never
            // reach the source message.
            tags_ = other.tags_.Clone();
            // Gives the copy its own unknown-field set instead of sharing the source's.
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TagList Clone() {
            return new TagList(this);
        }
        
        /// <summary>
        /// Field 1 with wire type 2 (length-delimited) makes the on-wire tag (1 &lt;&lt; 3) | 2 =
        /// 10, the value used by the codec and by the parse switch.
        /// </summary>
        public const int TagsFieldNumber = 1;
        /// <summary>
        /// Each string is written as its own tag 10 entry, a length prefix and then the UTF-8
        /// bytes.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<string> _repeated_tags_codec
            = Google.Protobuf.FieldCodec.ForString(10);
        /// <summary>
        /// Readonly, so callers change the contents through Tags rather than replacing the list;
        /// only the copy constructor assigns it.
        /// </summary>
        private readonly Google.Protobuf.Collections.RepeatedField<string> tags_ = new Google.Protobuf.Collections.RepeatedField<string>();
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Google.Protobuf.Collections.RepeatedField<string> Tags {
            // Returns the live list, so edits made through it change what the next write or size
            // calculation produces.
            get { return tags_; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            // A non-TagList argument becomes null through the cast, so the typed overload returns
            // false for it.
            return Equals(other as TagList);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(TagList other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // The lists are compared element by element in order, so ["a","b"] and ["b","a"] are
            // unequal.
            if(!tags_.Equals(other.tags_)) return false;
            // The static object.Equals treats two null sets as equal and one null set as unequal.
            if (!Equals(_unknownFields, other._unknownFields)) {
                return false;
            }
            return true;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // Uses the same members as Equals, so equal messages always produce equal hashes.
            int hash = 1;
            hash ^= tags_.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            // Produces JSON text for logging and debugging rather than the binary form.
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(Google.Protobuf.CodedOutputStream output) {
            // Hands the stream to the buffer-based writer, which ends up in InternalWriteTo below.
            output.WriteRawMessage(this);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
            // An empty list writes nothing, so an empty TagList encodes to zero bytes apart from
            // any unknown fields.
            tags_.WriteTo(ref output, _repeated_tags_codec);
            // Unknown fields always come after the known field, which keeps them intact across a
            // round trip.
            if (_unknownFields != null) {
              _unknownFields.WriteTo(ref output);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            // Must count exactly what InternalWriteTo writes, because an enclosing message uses
            // this number as the length prefix; for Tags ["ab"] it is 1 tag byte + 1 length byte +
            // 2 data bytes = 4.
            int size = 0;
            size += tags_.CalculateSize(_repeated_tags_codec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(TagList other) {
            // Merging from null is a no-op rather than an error.
            if (other == null) {
                return;
            }
            // Appends instead of replacing: merging ["x"] into ["a"] gives ["a","x"], which
            // matches how repeated fields merge on the wire.
            tags_.Add(other.tags_);
            // Unknown fields from both messages are combined, with the other's fields added to
            // this one's.
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
            // The stream's parser calls back into InternalMergeFrom, so existing contents are
            // merged with the input, not cleared first.
            input.ReadRawMessage(this);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
            uint tag;
            // A tag of 0 marks the end of the input or of the current nested message's bytes,
            // which ends the loop.
            while ((tag = input.ReadTag()) != 0) {
                // The low three bits hold the wire type, and 4 means end of group; returning hands
                // control back to whoever is reading the enclosing group.
                if ((tag & 7) == 4) {
                    // Abort on any end group tag.
                    return;
                }
                switch(tag) {
                    default:
                        // Any other tag, including field 1 sent with a different wire type, is
                        // kept as an unknown field instead of being dropped.
                        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        // Appends every string in this entry; repeated tag 10 entries keep
                        // accumulating in input order.
                        tags_.AddEntriesFrom(ref input, _repeated_tags_codec);
                        break;
                    }
                }
            }
        }
        
    }
    
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class CounterGroupExtension : Google.Protobuf.IMessage<CounterGroupExtension>, Google.Protobuf.IMessage, global::System.IEquatable<CounterGroupExtension>, Google.Protobuf.IDeepCloneable<CounterGroupExtension>, Google.Protobuf.IBufferMessage {
        /// <summary>
        /// Shared parser whose factory gives an empty CounterGroupExtension for parsing to fill.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<CounterGroupExtension> _parser = new Google.Protobuf.MessageParser<CounterGroupExtension>(() => new CounterGroupExtension());
        private Google.Protobuf.UnknownFieldSet _unknownFields;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.MessageParser<CounterGroupExtension> Parser { get { return _parser; } }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            // Looked up by position 15 in the same descriptor list, so it also depends on that
            // list's order.
            get { return global::Norvivio.Bl.Logic.LogicServiceReflection.Descriptor.MessageTypes[15]; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            get { return Descriptor; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CounterGroupExtension() {
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CounterGroupExtension(CounterGroupExtension other) : this() {
            // The list clone also clones each TagList element, so changing an inner list in the
            // copy leaves the source unchanged.
            tags_ = other.tags_.Clone();
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CounterGroupExtension Clone() {
            return new CounterGroupExtension(this);
        }
        
        /// <summary>
        /// Field numbers are scoped to each message, so reusing 1 here, and with it tag 10, does
        /// not clash with TagList.
        /// </summary>
        public const int TagsFieldNumber = 1;
        /// <summary>
        /// Each TagList is written as a length-delimited nested message under tag 10 and read back
        /// through TagList.Parser.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<global::Norvivio.Bl.Logic.TagList> _repeated_tags_codec
            = Google.Protobuf.FieldCodec.ForMessage(10, global::Norvivio.Bl.Logic.TagList.Parser);
        private readonly Google.Protobuf.Collections.RepeatedField<global::Norvivio.Bl.Logic.TagList> tags_ = new Google.Protobuf.Collections.RepeatedField<global::Norvivio.Bl.Logic.TagList>();
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Google.Protobuf.Collections.RepeatedField<global::Norvivio.Bl.Logic.TagList> Tags {
            get { return tags_; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as CounterGroupExtension);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CounterGroupExtension other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Compares the nested TagList entries one by one in order using TagList.Equals.
            if(!tags_.Equals(other.tags_)) return false;
            if (!Equals(_unknownFields, other._unknownFields)) {
                return false;
            }
            return true;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // The list's hash is built from its elements' hashes, so the result tracks
            // TagList.GetHashCode.
            hash ^= tags_.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(Google.Protobuf.CodedOutputStream output) {
            output.WriteRawMessage(this);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
            // Each TagList is written with a length prefix taken from its own CalculateSize, so
            // that method must match its writer.
            tags_.WriteTo(ref output, _repeated_tags_codec);
            if (_unknownFields != null) {
              _unknownFields.WriteTo(ref output);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            // For one TagList of size 4 this adds 1 tag byte + 1 length byte + 4 = 6.
            size += tags_.CalculateSize(_repeated_tags_codec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CounterGroupExtension other) {
            if (other == null) {
                return;
            }
            // The other's lists are appended after the existing ones; entries at the same position
            // are not merged together.
            tags_.Add(other.tags_);
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
            input.ReadRawMessage(this);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) {
                    // Abort on any end group tag.
                    return;
                }
                switch(tag) {
                    default:
                        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        // Each tag 10 entry parses one TagList and appends it, so two entries give
                        // two list elements.
                        tags_.AddEntriesFrom(ref input, _repeated_tags_codec);
                        break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// The debugger shows the JSON text from ToString.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class CounterExtension : Google.Protobuf.IMessage<CounterExtension>, Google.Protobuf.IMessage, global::System.IEquatable<CounterExtension>, Google.Protobuf.IDeepCloneable<CounterExtension>, Google.Protobuf.IBufferMessage {
        private static readonly Google.Protobuf.MessageParser<CounterExtension> _parser = new Google.Protobuf.MessageParser<CounterExtension>(() => new CounterExtension());
        private Google.Protobuf.UnknownFieldSet _unknownFields;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.MessageParser<CounterExtension> Parser { get { return _parser; } }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            // Looked up by position 16 in the same descriptor list.
            get { return global::Norvivio.Bl.Logic.LogicServiceReflection.Descriptor.MessageTypes[16]; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            get { return Descriptor; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CounterExtension() {
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CounterExtension(CounterExtension other) : this() {
            // Only the active case is cloned; when the other message has no case set, the copy
            // also stays at None.
            switch (other.TypeCase) {
                case TypeOneofCase.Macro:
                    Macro = other.Macro.Clone();
                    break;
                case TypeOneofCase.Group:
                    Group = other.Group.Clone();
                    break;
            }
            
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CounterExtension Clone() {
            return new CounterExtension(this);
        }
        
        /// <summary>
        /// Field 10 with wire type 2 gives tag (10 &lt;&lt; 3) | 2 = 82.
        /// </summary>
        public const int MacroFieldNumber = 10;
        
        /// <summary>
        /// Field 11 with wire type 2 gives tag (11 &lt;&lt; 3) | 2 = 90.
        /// </summary>
        public const int GroupFieldNumber = 11;
        /// <summary>
        /// Holds whichever payload is active; typeCase_ says which one, and the getters cast only
        /// when it matches.
        /// </summary>
        private object type_;
        /// <summary>Enum of possible cases for the "type" oneof.</summary>
        public enum TypeOneofCase {
            None = 0,
            Macro = 10,
            Group = 11,
        }
        /// <summary>
        /// A new message has no case set, so both getters return null.
        /// </summary>
        private TypeOneofCase typeCase_ = TypeOneofCase.None;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TypeOneofCase TypeCase {
            get { return typeCase_; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CounterMacroExtension Macro {
            // Returns null unless Macro is the active case, so reading Macro after Group was set
            // gives null.
            get { return typeCase_ == TypeOneofCase.Macro ? (CounterMacroExtension) type_ : null; }
            set {
                // Setting replaces whatever case was active, and assigning null clears the whole
                // oneof: with Group set, Macro = null leaves TypeCase at None and Group returning
                // null.
                type_ = value;
                typeCase_ = value == null ? TypeOneofCase.None : TypeOneofCase.Macro;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CounterGroupExtension Group {
            // Returns null unless Group is the active case.
            get { return typeCase_ == TypeOneofCase.Group ? (CounterGroupExtension) type_ : null; }
            set {
                // Works like the Macro setter: a non-null value makes Group active and drops any
                // Macro, and null leaves no case set.
                type_ = value;
                typeCase_ = value == null ? TypeOneofCase.None : TypeOneofCase.Group;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearType() {
            // Has the same effect as assigning null to whichever payload is active.
            typeCase_ = TypeOneofCase.None;
            type_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as CounterExtension);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CounterExtension other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // An inactive case reads as null on both sides, so these checks compare only the
            // payloads that are actually set.
            if (!object.Equals(Macro, other.Macro)) return false;
            if (!object.Equals(Group, other.Group)) return false;
            if (TypeCase != other.TypeCase) return false;
            if (!Equals(_unknownFields, other._unknownFields)) {
                return false;
            }
            return true;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // Only the active payload adds to the hash, the same rule Equals follows.
            if (typeCase_ == TypeOneofCase.Macro) hash ^= Macro.GetHashCode();
            if (typeCase_ == TypeOneofCase.Group) hash ^= Group.GetHashCode();
            // Mixes in the case number, 10 or 11, or 0 when no case is set.
            hash ^= (int) typeCase_;
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(Google.Protobuf.CodedOutputStream output) {
            output.WriteRawMessage(this);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
            // At most one of these two blocks runs, since typeCase_ holds a single value; the tag
            // byte comes first, then the length-prefixed payload.
            if (typeCase_ == TypeOneofCase.Macro) {
                output.WriteRawTag(82);
                output.WriteMessage(Macro);
            }
            if (typeCase_ == TypeOneofCase.Group) {
                output.WriteRawTag(90);
                output.WriteMessage(Group);
            }
            if (_unknownFields != null) {
              _unknownFields.WriteTo(ref output);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (typeCase_ == TypeOneofCase.Macro) {
                // Both tags are below 128, so each fits in one varint byte; ComputeMessageSize
                // adds the payload's length prefix to its size.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Macro);
            }
            if (typeCase_ == TypeOneofCase.Group) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Group);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CounterExtension other) {
            if (other == null) {
                return;
            }
            // When the cases match, the payloads merge field by field; when they differ, the
            // getter returns null, a fresh payload is made and the setter switches the case, which
            // discards the old one; when the other has no case, this oneof is left as it was.
            switch (other.TypeCase) {
                case TypeOneofCase.Macro:
                    if (Macro == null) {
                        Macro = new global::Norvivio.Bl.Logic.CounterMacroExtension();
                    }
                    // Merges into the existing payload object in place, so any outside reference
                    // to it sees the change.
                    Macro.MergeFrom(other.Macro);
                    break;
                case TypeOneofCase.Group:
                    if (Group == null) {
                        Group = new global::Norvivio.Bl.Logic.CounterGroupExtension();
                    }
                    Group.MergeFrom(other.Group);
                    break;
            }
            
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
            input.ReadRawMessage(this);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) {
                    // Abort on any end group tag.
                    return;
                }
                switch(tag) {
                    default:
                        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    // Tag 82 is field 10, the Macro case.
                    case 82: {
                        // Existing Macro contents are merged into the fresh object first, so a
                        // repeated field 10 entry merges into the earlier one instead of replacing
                        // it.
                        global::Norvivio.Bl.Logic.CounterMacroExtension subBuilder = new global::Norvivio.Bl.Logic.CounterMacroExtension();
                        if (typeCase_ == TypeOneofCase.Macro) {
                          subBuilder.MergeFrom(Macro);
                        }
                        // Reads the length prefix and parses exactly that many bytes into
                        // subBuilder.
                        input.ReadMessage(subBuilder);
                        // Assigning also switches the case to Macro, so a Group parsed earlier is
                        // discarded.
                        Macro = subBuilder;
                        break;
                    }
                    // Tag 90 is field 11, handled like Macro: two Group entries holding one
                    // TagList each end up as one Group with two TagLists.
                    case 90: {
                        global::Norvivio.Bl.Logic.CounterGroupExtension subBuilder = new global::Norvivio.Bl.Logic.CounterGroupExtension();
                        if (typeCase_ == TypeOneofCase.Group) {
                          subBuilder.MergeFrom(Group);
                        }
                        input.ReadMessage(subBuilder);
                        // Assigning switches the case to Group, discarding any Macro parsed
                        // earlier.
                        Group = subBuilder;
                        break;
                    }
                }
            }
        }

    }
}
#endregion Designer generated code
