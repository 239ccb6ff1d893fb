/*
 * Holds map metadata as two protobuf messages: MapMeta, with id, access, sharing, name, type and
 * two etags, and the nested Sharing, with owner, kind and a list of role ids. Extra constructors
 * copy values from the business-layer IMap and MapSharing contracts, turning ids into strings and
 * choosing the map type by whether the map is an IGeoMap. Serialization runs through
 * Google.Protobuf: WriteTo and MergeFrom(CodedInputStream) hand off to InternalWriteTo and
 * InternalMergeFrom, and CalculateSize must count exactly the bytes InternalWriteTo emits. Fields
 * at their default (empty string, zero enum, null message, empty list) are never written, and
 * unrecognised fields are kept in _unknownFields so they survive a read-write round trip.
 */
#pragma warning disable CS8981, CS1591, CS0612, CS3021, IDE1006
using System.Linq;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Maps;

/// <summary>
///  Descriptor of map (see <see cref="DRAREREX.BusinessLayer.Contracts.Map.IMap"/>)
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class MapMeta : pb::IMessage<MapMeta>
    , pb::IBufferMessage
{
    /// <summary>
    /// One parser is shared by every caller; its factory gives each parse a fresh MapMeta, so
    /// parsed messages never share state.
    /// </summary>
    private static readonly pb::MessageParser<MapMeta> _parser = new pb::MessageParser<MapMeta>(() => new MapMeta());
    /// <summary>
    /// Holds fields whose tags this class does not recognise. It stays null until one is read, and
    /// it is then copied, merged, compared, hashed and re-written along with the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Builds the message from a contract map. Access keeps its zero default, Sharing stays null
    /// and both etags stay empty, so none of them are written until they are set separately.
    /// </summary>
    public MapMeta(DRAREREX.BusinessLayer.Contracts.Map.IMap other):
        this()
    {
        // The id is stored as the text of other.Id, so any reader has to parse that text back to
        // get an id value.
        id_ = other.Id.ToString();
        name_ = other.Name;
        // Only a map that implements IGeoMap gets MapTypeGeo; any other IMap is recorded as
        // MapTypeRaster.
        type_ = other is DRAREREX.BusinessLayer.Contracts.Map.IGeoMap
            ? EMapType.MapTypeGeo
            : EMapType.MapTypeRaster;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<MapMeta> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor
    {
        // Index 22 is this message's position in the MapService file descriptor's message list. It
        // must stay in step with the order of messages there, or reflection and JSON formatting
        // would use the wrong descriptor.
        get { return global::Norvivio.Bl.Maps.MapServiceReflection.Descriptor.MessageTypes[22]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MapMeta()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MapMeta(MapMeta other) : this()
    {
        id_ = other.id_;
        access_ = other.access_;
        // Sharing is cloned rather than shared, so changing the copy's sharing leaves the source
        // untouched. Strings and enums are immutable, so plain assignment is enough for the other
        // fields.
        sharing_ = other.sharing_ != null ? other.sharing_.Clone() : null;
        name_ = other.name_;
        type_ = other.type_;
        etag_ = other.etag_;
        imageEtag_ = other.imageEtag_;
        // Unknown fields are cloned too, so the copy writes out the same unrecognised data as the
        // source.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MapMeta Clone()
    {
        return new MapMeta(this);
    }

    public const int IdFieldNumber = 1;
    /// <summary>
    /// Starts as the empty string rather than null. The empty string is also what marks the field
    /// as unset on the wire.
    /// </summary>
    private string id_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Id
    {
        get { return id_; }
        // A null value is rejected with ArgumentNullException; assign the empty string to clear
        // the field.
        set { id_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int AccessFieldNumber = 2;
    /// <summary>
    /// Zero is the default. A zero access value counts as unset, so it is neither written nor
    /// merged.
    /// </summary>
    private global::Norvivio.Bl.Security.EMapAccess access_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Security.EMapAccess Access
    {
        get { return access_; }
        set { access_ = value; }
    }

    public const int SharingFieldNumber = 3;
    /// <summary>
    /// Null means there is no sharing block. It is then skipped on write, and reading or merging
    /// creates one when needed.
    /// </summary>
    private global::Norvivio.Bl.Maps.Sharing sharing_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Maps.Sharing Sharing
    {
        get { return sharing_; }
        set { sharing_ = value; }
    }

    /// <summary>
    /// Field numbers jump from 3 to 10, 11, 15 and 16. The numbers, not the order of declaration,
    /// decide the tags on the wire, and 16 is the first that needs a two-byte tag.
    /// </summary>
    public const int NameFieldNumber = 10;
    private string name_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name
    {
        get { return name_; }
        set { name_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int TypeFieldNumber = 11;
    private global::Norvivio.Bl.Maps.EMapType type_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Maps.EMapType Type
    {
        get { return type_; }
        set { type_ = value; }
    }

    public const int EtagFieldNumber = 15;
    private string etag_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Etag
    {
        get { return etag_; }
        set { etag_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int ImageEtagFieldNumber = 16;
    private string imageEtag_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ImageEtag
    {
        get { return imageEtag_; }
        set { imageEtag_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as MapMeta);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(MapMeta other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (Id != other.Id) return false;
        if (Access != other.Access) return false;
        // object.Equals copes with either side being null and otherwise compares the two Sharing
        // messages field by field.
        if (!object.Equals(Sharing, other.Sharing)) return false;
        if (Name != other.Name) return false;
        if (Type != other.Type) return false;
        if (Etag != other.Etag) return false;
        if (ImageEtag != other.ImageEtag) return false;
        // Unknown fields take part in equality. Two messages whose known fields match, but which
        // were read from data carrying different extra fields, compare as unequal.
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        // Each non-default field XORs its hash into a seed of 1. Skipping defaults keeps the hash
        // consistent with Equals, because a default field equals one that was never set.
        int hash = 1;
        if (Id.Length != 0) hash ^= Id.GetHashCode();
        if (Access != 0) hash ^= Access.GetHashCode();
        if (sharing_ != null) hash ^= Sharing.GetHashCode();
        if (Name.Length != 0) hash ^= Name.GetHashCode();
        if (Type != 0) hash ^= Type.GetHashCode();
        if (Etag.Length != 0) hash ^= Etag.GetHashCode();
        if (ImageEtag.Length != 0) hash ^= ImageEtag.GetHashCode();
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
        // Produces JSON-style text for logs and the debugger display; it is not meant to be parsed
        // back.
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
        // Hands the message to the library, which calls InternalWriteTo below with a write
        // context.
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        // Tag 10 is field 1 times 8 plus wire type 2 (length-delimited). An empty id writes
        // nothing at all.
        if (Id.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(Id);
        }
        // Tag 16 is field 2 times 8 with wire type 0 (varint); the enum goes out as its integer
        // value.
        if (Access != 0)
        {
            output.WriteRawTag(16);
            output.WriteEnum((int) Access);
        }
        if (sharing_ != null)
        {
            // Tag 26 is field 3 as length-delimited; WriteMessage prefixes the nested Sharing with
            // its byte length.
            output.WriteRawTag(26);
            output.WriteMessage(Sharing);
        }
        if (Name.Length != 0)
        {
            // Tag 82 is field 10 times 8 plus 2. Likewise tag 88 below is field 11 times 8 as a
            // varint, and 122 is field 15 times 8 plus 2.
            output.WriteRawTag(82);
            output.WriteString(Name);
        }
        if (Type != 0)
        {
            output.WriteRawTag(88);
            output.WriteEnum((int) Type);
        }
        if (Etag.Length != 0)
        {
            output.WriteRawTag(122);
            output.WriteString(Etag);
        }
        if (ImageEtag.Length != 0)
        {
            // Field 16 gives tag 16*8+2 = 130, which does not fit in one varint byte. Its low
            // seven bits (2) with the continuation bit set give the first byte, 130; the remaining
            // 130>>7 = 1 gives the second byte.
            output.WriteRawTag(130, 1);
            output.WriteString(ImageEtag);
        }
        if (_unknownFields != null)
        {
            // Unrecognised fields are written last, after the known fields, as they were read.
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        // Mirrors InternalWriteTo field for field. Any field added there must be counted here, or
        // length prefixes computed from this size will not match the bytes actually written.
        int size = 0;
        if (Id.Length != 0)
        {
            // The 1 is the one-byte tag; ComputeStringSize adds the length prefix and the UTF-8
            // bytes. For example, an id of "abc" costs 1 + 1 + 3 = 5.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
        }
        if (Access != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Access);
        }
        if (sharing_ != null)
        {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Sharing);
        }
        if (Name.Length != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
        }
        if (Type != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
        }
        if (Etag.Length != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Etag);
        }
        if (ImageEtag.Length != 0)
        {
            // The tag costs 2 here because tag 130 takes two bytes, as InternalWriteTo writes it.
            size += 2 + pb::CodedOutputStream.ComputeStringSize(ImageEtag);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(MapMeta other)
    {
        // A null source is ignored rather than throwing.
        if (other == null)
        {
            return;
        }
        // Only non-default values overwrite, so a merge can never reset a field to empty or zero.
        // For example, merging a source whose Name is empty leaves this Name as it was.
        if (other.Id.Length != 0)
        {
            Id = other.Id;
        }
        if (other.Access != 0)
        {
            Access = other.Access;
        }
        // A present sharing block is merged into the existing one, which is first created empty if
        // needed, rather than replacing it. Its role list is therefore appended to.
        if (other.sharing_ != null)
        {
            if (sharing_ == null)
            {
                Sharing = new global::Norvivio.Bl.Maps.Sharing();
            }
            Sharing.MergeFrom(other.Sharing);
        }
        if (other.Name.Length != 0)
        {
            Name = other.Name;
        }
        if (other.Type != 0)
        {
            Type = other.Type;
        }
        if (other.Etag.Length != 0)
        {
            Etag = other.Etag;
        }
        if (other.ImageEtag.Length != 0)
        {
            ImageEtag = other.ImageEtag;
        }
        // Unknown fields from the source are added to this message's set.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
        // The library parses the stream and calls InternalMergeFrom. The values read are merged
        // into the current contents instead of replacing the whole message.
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
            // Wire type 4 marks the end of a group. Returning there hands control back to the
            // caller that is reading the enclosing group.
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    // Any tag not listed, including a known field number sent with another wire
                    // type, is stored in _unknownFields instead of being dropped.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                    // If a scalar field occurs more than once, each occurrence overwrites the
                    // last, so the final value in the stream wins.
                    Id = input.ReadString();
                    break;
                case 16:
                    // The integer is cast without a range check, so a number outside the declared
                    // EMapAccess members is kept as it is.
                    Access = (global::Norvivio.Bl.Security.EMapAccess) input.ReadEnum();
                    break;
                case 26:
                    // If field 3 appears more than once, later occurrences merge into the same
                    // Sharing instance instead of replacing it.
                    if (sharing_ == null)
                    {
                        Sharing = new global::Norvivio.Bl.Maps.Sharing();
                    }
                    input.ReadMessage(Sharing);
                    break;
                case 82:
                    Name = input.ReadString();
                    break;
                case 88:
                    Type = (global::Norvivio.Bl.Maps.EMapType) input.ReadEnum();
                    break;
                case 122:
                    Etag = input.ReadString();
                    break;
                // Matches the decoded tag value 130, not the two raw bytes written for it.
                case 130:
                    ImageEtag = input.ReadString();
                    break;
            }
        }
    }
}

/// <summary>
/// Access mode for the map (see <see cref="DRAREREX.BusinessLayer.Contracts.Map.MapSharing.Owner"/>)
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class Sharing : pb::IMessage<Sharing>
    , pb::IBufferMessage
{
    private static readonly pb::MessageParser<Sharing> _parser = new pb::MessageParser<Sharing>(() => new Sharing());
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Converts contract sharing settings; each of the three assignments sets only its own field.
    /// </summary>
    public Sharing(DRAREREX.BusinessLayer.Contracts.Map.MapSharing other):
        this()
    {
        // The cast keeps the numeric value, so each contract kind lands on the ESharingKind member
        // with the same number.
        kind_ = (Types.ESharingKind)other.Kind;
        // A null role list leaves SharedRoles empty. Otherwise each role id is added as its
        // ToString() text, in source order.
        if (other.SharedRoles != null)
        {
            sharedRoles_.Add(from id in other.SharedRoles
                             select id.ToString());
        }
        // The owner is kept as text, like the role ids.
        owner_ = other.Owner.ToString();
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Sharing> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor
    {
        // Index 21 is this message's position in the service file's message list, right before
        // MapMeta at 22.
        get { return global::Norvivio.Bl.Maps.MapServiceReflection.Descriptor.MessageTypes[21]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Sharing()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Sharing(Sharing other) : this()
    {
        owner_ = other.owner_;
        kind_ = other.kind_;
        // The role list is cloned so that the copy and the source can be changed independently.
        sharedRoles_ = other.sharedRoles_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Sharing Clone()
    {
        return new Sharing(this);
    }

    public const int OwnerFieldNumber = 1;
    private string owner_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Owner
    {
        get { return owner_; }
        set { owner_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int KindFieldNumber = 2;
    private global::Norvivio.Bl.Maps.Sharing.Types.ESharingKind kind_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Maps.Sharing.Types.ESharingKind Kind
    {
        get { return kind_; }
        set { kind_ = value; }
    }

    public const int SharedRolesFieldNumber = 3;
    private static readonly pb::FieldCodec<string> _repeated_sharedRoles_codec
        = pb::FieldCodec.ForString(26);
    /// <summary>
    /// Readonly and never null. Callers change the contents through SharedRoles but can never swap
    /// in another list instance.
    /// </summary>
    private readonly pbc::RepeatedField<string> sharedRoles_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> SharedRoles
    {
        get { return sharedRoles_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as Sharing);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Sharing other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (Owner != other.Owner) return false;
        if (Kind != other.Kind) return false;
        // RepeatedField equality compares elements in order, so the same roles in a different
        // order are unequal.
        if (!sharedRoles_.Equals(other.sharedRoles_)) return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (Owner.Length != 0) hash ^= Owner.GetHashCode();
        if (Kind != 0) hash ^= Kind.GetHashCode();
        // Added unconditionally; an empty list still has a fixed hash, so equal messages keep
        // equal hashes.
        hash ^= sharedRoles_.GetHashCode();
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
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        if (Owner.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(Owner);
        }
        // Kind zero is SharingKindAny, so a message with that kind writes no field 2, and a reader
        // gets Any by default.
        if (Kind != 0)
        {
            output.WriteRawTag(16);
            output.WriteEnum((int) Kind);
        }
        // Writes nothing for an empty list.
        sharedRoles_.WriteTo(ref output, _repeated_sharedRoles_codec);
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
        if (Owner.Length != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Owner);
        }
        if (Kind != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Kind);
        }
        // The codec counts, for each element, one tag byte plus its length prefix and text.
        size += sharedRoles_.CalculateSize(_repeated_sharedRoles_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Sharing other)
    {
        if (other == null)
        {
            return;
        }
        if (other.Owner.Length != 0)
        {
            Owner = other.Owner;
        }
        // Because SharingKindAny is zero, merging a source whose kind is Any never overrides an
        // existing SharingKindSpecificRoles or SharingKindNotShared.
        if (other.Kind != 0)
        {
            Kind = other.Kind;
        }
        // Roles are appended, not replaced. Merging two messages that both list the same role
        // leaves that role listed twice.
        sharedRoles_.Add(other.sharedRoles_);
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
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                    Owner = input.ReadString();
                    break;
                case 16:
                    Kind = (global::Norvivio.Bl.Maps.Sharing.Types.ESharingKind) input.ReadEnum();
                    break;
                case 26:
                    // Each tag-26 entry appends one role, so roles spread across several entries
                    // accumulate in stream order.
                    sharedRoles_.AddEntriesFrom(ref input, _repeated_sharedRoles_codec);
                    break;
            }
        }
    }

    /// <summary>Container for nested types declared in the Sharing message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types
    {
        public enum ESharingKind
        {
            /// <summary>
            /// Zero is the proto3 default, so Any is what an unset or omitted kind reads as.
            /// </summary>
            [pbr::OriginalName("SHARING_KIND_ANY")] SharingKindAny = 0,
            [pbr::OriginalName("SHARING_KIND_SPECIFIC_ROLES")] SharingKindSpecificRoles = 1,
            [pbr::OriginalName("SHARING_KIND_NOT_SHARED")] SharingKindNotShared = 2,
        }
    }
}
