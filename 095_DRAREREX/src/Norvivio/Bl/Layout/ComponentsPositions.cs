/*
 * Holds a Protocol Buffers message made of an ordered list of component positions and a visibility
 * flag, with two constructors that build the list from pairs keyed by a string. Writing emits each
 * list entry under tag 10 and emits the flag under tag 16 only when it is true. Reading consumes
 * the same tags and keeps any other tags in _unknownFields, so they are written back out on the
 * next serialization. Copying, equality and hashing all take in the list, the flag and the unknown
 * fields.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System.Linq;
using System.Drawing;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Norvivio.Bl.Primitive;

namespace Norvivio.Bl.Layout
{
    [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class ComponentsPositions: IMessage<ComponentsPositions>, IMessage, IEquatable<ComponentsPositions>, IDeepCloneable<ComponentsPositions>, IBufferMessage
    {
	    public const int PositionsFieldNumber = 1;
	    public const int VisibleFieldNumber = 2;

	    private static readonly MessageParser<ComponentsPositions> _parser = new MessageParser<ComponentsPositions>(() => new ComponentsPositions());
	    /// <summary>
	    /// Tag 10 is field 1 with wire type 2 (length-delimited): (1 &lt;&lt; 3) | 2 = 10.
	    /// </summary>
	    private static readonly FieldCodec<ComponentPosition> _repeated_positions_codec = FieldCodec.ForMessage(10u, ComponentPosition.Parser);

	    private UnknownFieldSet _unknownFields;
	    private readonly RepeatedField<ComponentPosition> positions_ = new RepeatedField<ComponentPosition>();
	    private bool visible_;

	    public ComponentsPositions(List<Pair<string, PointF>> positions, bool visible): this() 
	    {
		    // positions_ is readonly, so it can only be replaced here in a constructor. The
		    // initializer adds the whole Select sequence in one call, one entry per pair, in the
		    // list's order, and a null list throws from Select.
		    this.positions_ = new RepeatedField<ComponentPosition>{ positions.Select(p => new ComponentPosition{
			    ComponentAp = p.First,
			    Position = new Norvivio.Bl.Primitive.Point(p.Second)
		    })};
		    this.visible_ = visible;
	    }
		
	    public ComponentsPositions(List<Pair<string, LinkInfo>> positions, bool visible): this()
	    {
		    this.positions_ = new RepeatedField<ComponentPosition>{ positions.Select(p => new ComponentPosition{
			    ComponentAp = p.First,
			    Position = new Norvivio.Bl.Primitive.Point(p.Second.Location),
			    Icon = new () {
				    SkinType = (Icon.Types.ESkinType)(p.Second.Direction < 0 ? 0 : (p.Second.Direction + 1)),
				    Scale = p.Second.Scale, 
			    },
			    Label = new () {
				    Text = p.Second.Title,
				    NormalizedOffset = new () { X = p.Second.TitleLocation.X, Y = p.Second.TitleLocation.Y },
				    Font = new () {
					    Name = p.Second.TitleFontName,
					    Color = new () {
						    Red = p.Second.TitleFontColor.R / 255.0f, 
						    Green = p.Second.TitleFontColor.G / 255.0f,
						    Blue = p.Second.TitleFontColor.B / 255.0f,
						    Alpha = p.Second.TitleFontColor.A / 255.0f
					    },
					    Size = p.Second.TitleFontSize,
					    Style = (Font.Types.EStyle)p.Second.TitleFontStyle,
				    }
			    }
		    })};
		    this.visible_ = visible;
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public ComponentsPositions()
	    {
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public ComponentsPositions(ComponentsPositions other): this()
	    {
		    // The list is cloned rather than shared, so adding to or removing from the copy's list
		    // leaves the source untouched.
		    positions_ = other.positions_.Clone();
		    visible_ = other.visible_;
		    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public static MessageParser<ComponentsPositions> Parser
	    {
		    get { return _parser; }
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
	    {
		    get { return LayoutManagerReflection.Descriptor.MessageTypes[4]; }
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor
	    {
		    get { return Descriptor; }
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public RepeatedField<ComponentPosition> Positions
	    {
		    get { return positions_; }
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public bool Visible
	    {
		    get { return visible_; }
		    set { visible_ = value; }
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public ComponentsPositions Clone()
	    {
		    return new ComponentsPositions(this);
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public override bool Equals(object other)
	    {
		    return Equals(other as ComponentsPositions);
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public bool Equals(ComponentsPositions other)
	    {
		    if (ReferenceEquals(other, null))
			    return false;
		    if (ReferenceEquals(other, this))
			    return true;
		    // RepeatedField equality compares the entries one by one in order, so the same entries
		    // in a different order are unequal.
		    if (!positions_.Equals(other.positions_))
			    return false;
		    if (Visible != other.Visible)
			    return false;
		    return Equals(_unknownFields, other._unknownFields);
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public override int GetHashCode()
	    {
		    int hash = 1;
		    hash ^= positions_.GetHashCode();
		    // The flag only affects the hash when it is true, which matches the write path where
		    // false is never written.
		    if (Visible)
			    hash ^= Visible.GetHashCode();
		    if (_unknownFields != null)
			    hash ^= _unknownFields.GetHashCode();
		    return hash;
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public override string ToString()
	    {
		    return JsonFormatter.ToDiagnosticString(this);
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public void WriteTo(CodedOutputStream output)
	    {
		    output.WriteRawMessage(this);
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    void IBufferMessage.InternalWriteTo(ref WriteContext output)
	    {
		    positions_.WriteTo(ref output, _repeated_positions_codec);
		    if (Visible)
		    {
			    // Tag 16 is field 2 with wire type 0 (varint): (2 << 3) | 0 = 16.
			    output.WriteRawTag(16);
			    output.WriteBool(Visible);
		    }
		    if (_unknownFields != null)
			    _unknownFields.WriteTo(ref output);
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public int CalculateSize()
	    {
		    int size = 0;
		    size += positions_.CalculateSize(_repeated_positions_codec);
		    // One byte holds the tag 16 and one byte holds the encoded bool.
		    if (Visible)
			    size += 1 + 1;
		    if (_unknownFields != null)
			    size += _unknownFields.CalculateSize();
		    return size;
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public void MergeFrom(ComponentsPositions other)
	    {
		    if (other == null)
			    return;
		    // Entries are appended, so merging a message into itself or merging twice duplicates
		    // positions. The flag is only copied when the other message's flag is true, so a merge
		    // never turns true back to false.
		    positions_.Add(other.positions_);
		    if (other.Visible)
			    Visible = other.Visible;
		    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    public void MergeFrom(CodedInputStream input)
	    {
		    input.ReadRawMessage(this);
	    }

	    [System.Diagnostics.DebuggerNonUserCode]
	    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
	    {
		    uint tag;
		    while ((tag = input.ReadTag()) != 0)
		    {
			    // Wire type 4 marks an end-group tag, which ends this message when it is read as a
			    // group inside another message.
			    if ((tag & 7) == 4)
				    return;
			    switch (tag)
			    {
				    case 10:
					    positions_.AddEntriesFrom(ref input, _repeated_positions_codec);
					    break;
				    case 16:
					    Visible = input.ReadBool();
					    break;
				    default:
					    // Any tag not handled above is kept so that it survives a read and write
					    // round trip.
					    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					    break;
			    }
		    }
	    }
    }
}
