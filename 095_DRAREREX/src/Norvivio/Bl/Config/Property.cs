/*
 * Holds one configuration property as a protocol buffer message: an Id, a Readonly flag, one value
 * kept in a oneof, a repeated list of child Property messages, and an optional StringListValue
 * that sits outside the oneof. The oneof lives in one boxed slot, value_, with valueCase_ saying
 * which member it holds; every typed accessor, Equals, GetHashCode, CalculateSize, the writer and
 * both merge paths branch on that tag. The untyped Value property chooses a typed setter from the
 * runtime type it is given, and prefers the string list when reading. WriteTo and
 * MergeFrom(CodedInputStream) hand off to the IBufferMessage methods, whose byte counts
 * CalculateSize must match.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using ix = Norvivio.Bl.Primitive;
using DRAREREX.Framework.Utility;
using System.Linq;

namespace Norvivio.Bl.Config {

  /// <summary>
  /// The debugger shows the JSON text from ToString in place of the type name; nq drops the quotes
  /// around it.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class Property : pb::IMessage<Property>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser; its factory makes an empty Property for each parse, and the parser then fills
    /// it through MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<Property> _parser = new pb::MessageParser<Property>(() => new Property());
    /// <summary>
    /// Fields found on the wire whose tags match no case in InternalMergeFrom. They are kept so
    /// they survive Clone, MergeFrom and rewriting, and they take part in Equals, GetHashCode and
    /// CalculateSize. The field stays null until the first unrecognised field is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Property> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 picks this message's entry from the message types that PropertyReflection lists,
      // so it depends on the order of types in that descriptor.
      get { return global::Norvivio.Bl.Config.PropertyReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The explicit interface member forwards to the static Descriptor, so an IMessage reference
      // and the concrete type report the same descriptor.
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves every field at its default: Id is "", Readonly is false, the oneof case is None,
    /// StringListValue is null and Properties is an empty list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Property() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Property(Property other) : this() {
      id_ = other.id_;
      readonly_ = other.readonly_;
      // RepeatedField.Clone clones each message element in turn, so the copy's child properties
      // are separate objects and not shared references.
      properties_ = other.properties_.Clone();
      // A missing string list stays missing in the copy; a present one is cloned and not shared.
      stringListValue_ = other.stringListValue_ != null ? other.stringListValue_.Clone() : null;
      // Only the member the source currently holds is copied. Each typed setter used here also
      // sets valueCase_, so the copy ends up reporting the same ValueCase as the source.
      switch (other.ValueCase) {
        case ValueOneofCase.ValueString:
          // Strings are immutable, so assigning the same reference is enough here; the four
          // numeric and bool cases are copied by value.
          ValueString = other.ValueString;
          break;
        case ValueOneofCase.ValueInt32:
          ValueInt32 = other.ValueInt32;
          break;
        case ValueOneofCase.ValueDouble:
          ValueDouble = other.ValueDouble;
          break;
        case ValueOneofCase.ValueBool:
          ValueBool = other.ValueBool;
          break;
        case ValueOneofCase.ValueRectangle:
          // Message members are cloned so that a later change to the source's rectangle, or to any
          // other geometry member below, does not show through in the copy.
          ValueRectangle = other.ValueRectangle.Clone();
          break;
        case ValueOneofCase.ValuePolyline:
          ValuePolyline = other.ValuePolyline.Clone();
          break;
        case ValueOneofCase.ValueMask:
          ValueMask = other.ValueMask.Clone();
          break;
        case ValueOneofCase.ValueHsvColorRange:
          ValueHsvColorRange = other.ValueHsvColorRange.Clone();
          break;
        case ValueOneofCase.ValueInt64:
          ValueInt64 = other.ValueInt64;
          break;
        case ValueOneofCase.ValueUint64:
          ValueUint64 = other.ValueUint64;
          break;
        case ValueOneofCase.ValueLineSegment:
          ValueLineSegment = other.ValueLineSegment.Clone();
          break;
        case ValueOneofCase.ValueVerticalLineSegment:
          ValueVerticalLineSegment = other.ValueVerticalLineSegment.Clone();
          break;
        case ValueOneofCase.ValueLineString:
          ValueLineString = other.ValueLineString.Clone();
          break;
        case ValueOneofCase.ValueLineStringWithNormal:
          ValueLineStringWithNormal = other.ValueLineStringWithNormal.Clone();
          break;
        case ValueOneofCase.ValueSimplePolygon:
          ValueSimplePolygon = other.ValueSimplePolygon.Clone();
          break;
        case ValueOneofCase.ValueSimplePolygonWithNormal:
          ValueSimplePolygonWithNormal = other.ValueSimplePolygonWithNormal.Clone();
          break;
        case ValueOneofCase.ValueSectoredRectangle:
          ValueSectoredRectangle = other.ValueSectoredRectangle.Clone();
          break;
        case ValueOneofCase.ValueCircles:
          ValueCircles = other.ValueCircles.Clone();
          break;
        case ValueOneofCase.ValueRelatedZones:
          ValueRelatedZones = other.ValueRelatedZones.Clone();
          break;
        case ValueOneofCase.ValuePoint:
          ValuePoint = other.ValuePoint.Clone();
          break;
        case ValueOneofCase.ValueColor:
          ValueColor = other.ValueColor.Clone();
          break;
        case ValueOneofCase.ValueFont:
          ValueFont = other.ValueFont.Clone();
          break;
        case ValueOneofCase.ValueKeyWords:
          ValueKeyWords = other.ValueKeyWords.Clone();
          break;
        case ValueOneofCase.ValueProperties:
          ValueProperties = other.ValueProperties.Clone();
          break;
        case ValueOneofCase.ValueCalibrationInfo:
          ValueCalibrationInfo = other.ValueCalibrationInfo.Clone();
          break;
      }

      // Unknown fields are copied too, so the copy writes out the same unrecognised bytes the
      // source would.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Property Clone() {
      // Delegates to the copy constructor, so Clone gives the same deep copy.
      return new Property(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public object Value
    {
        get
        {
            // The string list wins over the oneof only while it exists and IsNullOrEmpty reports
            // its Values as non-empty. An existing but empty list falls through to the oneof
            // value.
            if (StringListValue != null && !StringListValue.Values.IsNullOrEmpty())
            {
                // ToList builds a new List<string>, so changing the returned list does not change
                // the message's Values.
                return StringListValue.Values.ToList();
            }
            // This is the boxed oneof member, for example a boxed int after ValueInt32 = 7. It is
            // null when the case is None.
            return value_;
        }
        set
        {
            // The checks run in order and the first match wins, each ending with return. A null
            // argument matches no `is` test, so assigning null changes nothing; so does any type
            // not listed, such as a string array.
            if (value is string)
            {
                // Goes through the typed setter so that valueCase_ is updated along with value_.
                ValueString = (string)value;
                return;
            }
            
            // A boxed int and a boxed long are different types, so Value = 5 selects ValueInt32
            // and Value = 5L reaches the long branch further down. Narrower types such as short or
            // float match none of the branches and are ignored.
            if (value is int)
            {
                ValueInt32 = (int)value;
                return;
            }
            
            if (value is double)
            {
                ValueDouble = (double)value;
                return;
            }
            
            if (value is bool)
            {
                ValueBool = (bool)value;
                return;
            }
            
            if (value is ix::Rectangle)
            {
                // The message is stored by reference and not cloned, so later edits made through
                // the caller's object are visible here. The same holds for each message branch
                // below.
                ValueRectangle = (ix::Rectangle) value;
                return;
            }
            
            if (value is ix::Polyline)
            {
                ValuePolyline = (ix::Polyline) value;
                return;
            }
            
            if (value is ix::Mask)
            {
                ValueMask = (ix::Mask) value;
                return;
            }
            
            if (value is ix::HsvColorRange)
            {
                ValueHsvColorRange = (ix::HsvColorRange) value;
                return;
            }
            
            // Checked after the message types; as a boxed int never matches `is long`, the order
            // among the numeric branches does not change which setter runs.
            if (value is long)
            {
                ValueInt64 = (long)value;
                return;
            }
            
            // Unsigned 64-bit values get their own member, so 5UL lands here and not in
            // ValueInt64.
            if (value is ulong)
            {
                ValueUint64 = (ulong)value;
                return;
            }
            
            if (value is ix::LineSegment)
            {
                ValueLineSegment = (ix::LineSegment) value;
                return;
            }
            
            if (value is ix::VerticalLineSegment)
            {
                ValueVerticalLineSegment = (ix::VerticalLineSegment) value;
                return;
            }
            
            if (value is ix::LineString)
            {
                ValueLineString = (ix::LineString) value;
                return;
            }
            
            if (value is ix::LineStringWithNormal)
            {
                ValueLineStringWithNormal = (ix::LineStringWithNormal) value;
                return;
            }
            
            if (value is ix::SimplePolygon)
            {
                ValueSimplePolygon = (ix::SimplePolygon) value;
                return;
            }
            
            if (value is ix::SimplePolygonWithNormal)
            {
                ValueSimplePolygonWithNormal = (ix::SimplePolygonWithNormal) value;
                return;
            }
            
            if (value is ix::SectoredRectangle)
            {
                ValueSectoredRectangle = (ix::SectoredRectangle) value;
                return;
            }
            
            if (value is ix::Circles)
            {
                ValueCircles = (ix::Circles) value;
                return;
            }
            
            if (value is ix::RelatedZones)
            {
                ValueRelatedZones = (ix::RelatedZones) value;
                return;
            }
            
            if (value is ix::Point)
            {
                ValuePoint = (ix::Point) value;
                return;
            }
            
            if (value is ix::Color)
            {
                ValueColor = (ix::Color) value;
                return;
            }
            
            if (value is ix::Font)
            {
                ValueFont = (ix::Font) value;
                return;
            }
            
            if (value is ix::KeyWords)
            {
                ValueKeyWords = (ix::KeyWords) value;
                return;
            }
            
            // PropertyGroup comes from this namespace, unlike the ix primitives, and is bound by
            // pattern instead of cast.
            if (value is PropertyGroup propertyGroup)
            {
                ValueProperties = propertyGroup;
                return;
            }
            
            if (value is ix::CalibrationInfo)
            {
                ValueCalibrationInfo = (ix::CalibrationInfo) value;
                return;
            }
            // Only an actual List<string> matches here; other string collections match nothing and
            // are ignored.
            if (value is scg::List<string> list)
            {
                // A new StringListValue replaces any previous one, and the whole list is appended
                // to it. This branch leaves value_ and valueCase_ as they were, and does not
                // return early because it is the last check.
                StringListValue = new StringListValue();
                StringListValue.Values.AddRange(list);
            }
        }
    }
    
    /// <summary>
    /// Starts as "" so Id is never null, which lets Equals, GetHashCode and the writer read
    /// Id.Length without a null check.
    /// </summary>
    private string id_ = "";
    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Id {
      get { return id_; }
      set {
        // CheckNotNull throws ArgumentNullException when value is null, so Id = null fails and id_
        // keeps its previous value.
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "readonly" field.</summary>
    public const int ReadonlyFieldNumber = 2;
    /// <summary>
    /// Defaults to false; the writer skips it in that state, so only true is ever written to the
    /// wire.
    /// </summary>
    private bool readonly_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Readonly {
      get { return readonly_; }
      set {
        readonly_ = value;
      }
    }

    /// <summary>Field number for the "value_string" field.</summary>
    public const int ValueStringFieldNumber = 20;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ValueString {
      // Reads as "" whenever another member, or none, is active, so reading it never throws an
      // invalid cast.
      get { return HasValueString ? (string) value_ : ""; }
      set {
        // Assigning replaces whatever member was active, for example a stored rectangle, because
        // value_ and valueCase_ hold just one member at a time. A null string throws
        // ArgumentNullException and leaves the oneof unchanged.
        value_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        valueCase_ = ValueOneofCase.ValueString;
      }
    }
    /// <summary>Gets whether the "value_string" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueString {
      // Checks the case tag and not the stored value, so a ValueString set to "" still reports
      // true and is still written.
      get { return valueCase_ == ValueOneofCase.ValueString; }
    }
    /// <summary>Clears the value of the "value_string" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueString() {
      // Clears only when this member is the active one; calling it while an int is stored does
      // nothing.
      if (HasValueString) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_int32" field.</summary>
    public const int ValueInt32FieldNumber = 21;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ValueInt32 {
      // Unboxes only when this member is active; otherwise it returns 0, so a stored 0 and an
      // unset value read alike and need HasValueInt32 to tell them apart.
      get { return HasValueInt32 ? (int) value_ : 0; }
      set {
        // Boxes the int into the shared slot; every int, 0 included, makes this member active.
        value_ = value;
        valueCase_ = ValueOneofCase.ValueInt32;
      }
    }
    /// <summary>Gets whether the "value_int32" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueInt32 {
      get { return valueCase_ == ValueOneofCase.ValueInt32; }
    }
    /// <summary>Clears the value of the "value_int32" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueInt32() {
      if (HasValueInt32) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_double" field.</summary>
    public const int ValueDoubleFieldNumber = 22;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double ValueDouble {
      // Returns 0 when another member is active. The stored object is a boxed double, so the
      // (double) unbox matches exactly.
      get { return HasValueDouble ? (double) value_ : 0D; }
      set {
        value_ = value;
        valueCase_ = ValueOneofCase.ValueDouble;
      }
    }
    /// <summary>Gets whether the "value_double" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueDouble {
      get { return valueCase_ == ValueOneofCase.ValueDouble; }
    }
    /// <summary>Clears the value of the "value_double" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueDouble() {
      if (HasValueDouble) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_bool" field.</summary>
    public const int ValueBoolFieldNumber = 23;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool ValueBool {
      // Returns false when another member is active; HasValueBool tells false apart from unset.
      get { return HasValueBool ? (bool) value_ : false; }
      set {
        value_ = value;
        valueCase_ = ValueOneofCase.ValueBool;
      }
    }
    /// <summary>Gets whether the "value_bool" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueBool {
      get { return valueCase_ == ValueOneofCase.ValueBool; }
    }
    /// <summary>Clears the value of the "value_bool" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueBool() {
      if (HasValueBool) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_rectangle" field.</summary>
    public const int ValueRectangleFieldNumber = 24;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::Rectangle ValueRectangle {
      // Returns null whenever the active member is anything else, so callers can test for null in
      // place of checking ValueCase.
      get { return valueCase_ == ValueOneofCase.ValueRectangle ? (ix::Rectangle) value_ : null; }
      set {
        value_ = value;
        // Assigning null sets the case to None, which clears the whole oneof even if another
        // member, such as an int, was active before.
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueRectangle;
      }
    }

    /// <summary>Field number for the "value_polyline" field.</summary>
    public const int ValuePolylineFieldNumber = 25;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::Polyline ValuePolyline {
      get { return valueCase_ == ValueOneofCase.ValuePolyline ? (ix::Polyline) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValuePolyline;
      }
    }

    /// <summary>Field number for the "value_mask" field.</summary>
    public const int ValueMaskFieldNumber = 26;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::Mask ValueMask {
      get { return valueCase_ == ValueOneofCase.ValueMask ? (ix::Mask) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueMask;
      }
    }

    /// <summary>Field number for the "value_hsv_color_range" field.</summary>
    public const int ValueHsvColorRangeFieldNumber = 27;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::HsvColorRange ValueHsvColorRange {
      get { return valueCase_ == ValueOneofCase.ValueHsvColorRange ? (ix::HsvColorRange) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueHsvColorRange;
      }
    }

    /// <summary>Field number for the "value_int64" field.</summary>
    public const int ValueInt64FieldNumber = 28;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ValueInt64 {
      // Returns 0L when another member is active; the stored object is a boxed long, so the unbox
      // is exact.
      get { return HasValueInt64 ? (long) value_ : 0L; }
      set {
        value_ = value;
        valueCase_ = ValueOneofCase.ValueInt64;
      }
    }
    /// <summary>Gets whether the "value_int64" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueInt64 {
      get { return valueCase_ == ValueOneofCase.ValueInt64; }
    }
    /// <summary>Clears the value of the "value_int64" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueInt64() {
      if (HasValueInt64) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_uint64" field.</summary>
    public const int ValueUint64FieldNumber = 29;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ValueUint64 {
      // Returns 0UL when another member is active; a boxed ulong is stored, so the unbox is exact.
      get { return HasValueUint64 ? (ulong) value_ : 0UL; }
      set {
        value_ = value;
        valueCase_ = ValueOneofCase.ValueUint64;
      }
    }
    /// <summary>Gets whether the "value_uint64" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueUint64 {
      get { return valueCase_ == ValueOneofCase.ValueUint64; }
    }
    /// <summary>Clears the value of the "value_uint64" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueUint64() {
      if (HasValueUint64) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_line_segment" field.</summary>
    public const int ValueLineSegmentFieldNumber = 30;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::LineSegment ValueLineSegment {
      get { return valueCase_ == ValueOneofCase.ValueLineSegment ? (ix::LineSegment) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueLineSegment;
      }
    }

    /// <summary>Field number for the "value_vertical_line_segment" field.</summary>
    public const int ValueVerticalLineSegmentFieldNumber = 31;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::VerticalLineSegment ValueVerticalLineSegment {
      get { return valueCase_ == ValueOneofCase.ValueVerticalLineSegment ? (ix::VerticalLineSegment) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueVerticalLineSegment;
      }
    }

    /// <summary>Field number for the "value_line_string" field.</summary>
    public const int ValueLineStringFieldNumber = 32;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::LineString ValueLineString {
      get { return valueCase_ == ValueOneofCase.ValueLineString ? (ix::LineString) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueLineString;
      }
    }

    /// <summary>Field number for the "value_line_string_with_normal" field.</summary>
    public const int ValueLineStringWithNormalFieldNumber = 33;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::LineStringWithNormal ValueLineStringWithNormal {
      get { return valueCase_ == ValueOneofCase.ValueLineStringWithNormal ? (ix::LineStringWithNormal) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueLineStringWithNormal;
      }
    }

    /// <summary>Field number for the "value_simple_polygon" field.</summary>
    public const int ValueSimplePolygonFieldNumber = 34;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::SimplePolygon ValueSimplePolygon {
      get { return valueCase_ == ValueOneofCase.ValueSimplePolygon ? (ix::SimplePolygon) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueSimplePolygon;
      }
    }

    /// <summary>Field number for the "value_simple_polygon_with_normal" field.</summary>
    public const int ValueSimplePolygonWithNormalFieldNumber = 35;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::SimplePolygonWithNormal ValueSimplePolygonWithNormal {
      get { return valueCase_ == ValueOneofCase.ValueSimplePolygonWithNormal ? (ix::SimplePolygonWithNormal) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueSimplePolygonWithNormal;
      }
    }

    /// <summary>Field number for the "value_sectored_rectangle" field.</summary>
    public const int ValueSectoredRectangleFieldNumber = 36;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::SectoredRectangle ValueSectoredRectangle {
      get { return valueCase_ == ValueOneofCase.ValueSectoredRectangle ? (ix::SectoredRectangle) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueSectoredRectangle;
      }
    }

    /// <summary>Field number for the "value_circles" field.</summary>
    public const int ValueCirclesFieldNumber = 37;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::Circles ValueCircles {
      get { return valueCase_ == ValueOneofCase.ValueCircles ? (ix::Circles) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueCircles;
      }
    }

    /// <summary>Field number for the "value_related_zones" field.</summary>
    public const int ValueRelatedZonesFieldNumber = 38;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::RelatedZones ValueRelatedZones {
      get { return valueCase_ == ValueOneofCase.ValueRelatedZones ? (ix::RelatedZones) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueRelatedZones;
      }
    }

    /// <summary>Field number for the "value_point" field.</summary>
    public const int ValuePointFieldNumber = 39;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::Point ValuePoint {
      get { return valueCase_ == ValueOneofCase.ValuePoint ? (ix::Point) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValuePoint;
      }
    }

    /// <summary>Field number for the "value_color" field.</summary>
    public const int ValueColorFieldNumber = 40;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::Color ValueColor {
      get { return valueCase_ == ValueOneofCase.ValueColor ? (ix::Color) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueColor;
      }
    }

    /// <summary>Field number for the "value_font" field.</summary>
    public const int ValueFontFieldNumber = 41;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::Font ValueFont {
      get { return valueCase_ == ValueOneofCase.ValueFont ? (ix::Font) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueFont;
      }
    }

    /// <summary>Field number for the "value_key_words" field.</summary>
    public const int ValueKeyWordsFieldNumber = 42;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::KeyWords ValueKeyWords {
      get { return valueCase_ == ValueOneofCase.ValueKeyWords ? (ix::KeyWords) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueKeyWords;
      }
    }

    /// <summary>Field number for the "value_properties" field.</summary>
    public const int ValuePropertiesFieldNumber = 49;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PropertyGroup ValueProperties {
      // Lets a property hold a nested PropertyGroup as its value; it follows the same
      // null-means-None rule as the primitive message members.
      get { return valueCase_ == ValueOneofCase.ValueProperties ? (PropertyGroup) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueProperties;
      }
    }

    /// <summary>Field number for the "value_calibration_info" field.</summary>
    public const int ValueCalibrationInfoFieldNumber = 51;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ix::CalibrationInfo ValueCalibrationInfo {
      get { return valueCase_ == ValueOneofCase.ValueCalibrationInfo ? (ix::CalibrationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueCalibrationInfo;
      }
    }

    /// <summary>Field number for the "properties" field.</summary>
    public const int PropertiesFieldNumber = 50;
    /// <summary>
    /// 402 is the wire tag for field 50 with wire type 2 (50 &lt;&lt; 3 | 2); the codec writes each
    /// child Property with that tag and a length prefix, and InternalMergeFrom reads the same tag
    /// back.
    /// </summary>
    private static readonly pb::FieldCodec<global::Norvivio.Bl.Config.Property> _repeated_properties_codec
        = pb::FieldCodec.ForMessage(402, global::Norvivio.Bl.Config.Property.Parser);
    /// <summary>
    /// Readonly, so the list object lives as long as the message; callers change its contents but
    /// cannot swap the list itself.
    /// </summary>
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Config.Property> properties_ = new pbc::RepeatedField<global::Norvivio.Bl.Config.Property>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Config.Property> Properties {
      // No setter exists; to replace the children, clear this list and add to it.
      get { return properties_; }
    }

    /// <summary>Field number for the "StringListValue" field.</summary>
    public const int StringListValueFieldNumber = 53;
    /// <summary>
    /// Kept apart from the oneof: it can be present at the same time as any oneof member, and null
    /// means absent.
    /// </summary>
    private StringListValue stringListValue_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StringListValue StringListValue
    {
      get => stringListValue_;
      // Plain assignment with no null check; setting null removes the list, so it is neither
      // written nor counted in the size.
      set => stringListValue_ = value;
    }

    /// <summary>
    /// A single boxed slot shared by all oneof members; which type it holds is given by valueCase_
    /// and nothing else.
    /// </summary>
    private object value_;
    /// <summary>Enum of possible cases for the "value" oneof.</summary>
    public enum ValueOneofCase {
      /// <summary>
      /// Each case number equals the field number of its member, for example ValueString = 20, so
      /// casting a case to int gives its field number; None = 0 marks an empty oneof.
      /// </summary>
      None = 0,
      ValueString = 20,
      ValueInt32 = 21,
      ValueDouble = 22,
      ValueBool = 23,
      ValueRectangle = 24,
      ValuePolyline = 25,
      ValueMask = 26,
      ValueHsvColorRange = 27,
      ValueInt64 = 28,
      ValueUint64 = 29,
      ValueLineSegment = 30,
      ValueVerticalLineSegment = 31,
      ValueLineString = 32,
      ValueLineStringWithNormal = 33,
      ValueSimplePolygon = 34,
      ValueSimplePolygonWithNormal = 35,
      ValueSectoredRectangle = 36,
      ValueCircles = 37,
      ValueRelatedZones = 38,
      ValuePoint = 39,
      ValueColor = 40,
      ValueFont = 41,
      ValueKeyWords = 42,
      ValueProperties = 49,
      ValueCalibrationInfo = 51,
    }
    /// <summary>
    /// Begins as None; it changes only through the typed setters and ClearValue.
    /// </summary>
    private ValueOneofCase valueCase_ = ValueOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ValueOneofCase ValueCase {
      // Read-only; to change the case, assign a typed member or call ClearValue.
      get { return valueCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValue() {
      // Resets the tag and drops the reference together, so no stale object remains in value_
      // after the oneof is emptied.
      valueCase_ = ValueOneofCase.None;
      value_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The `as` cast yields null for anything that is not a Property, and the typed overload
      // returns false for null.
      return Equals(other as Property);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Property other) {
      // A null argument is never equal to an existing instance.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same instance: equal without comparing fields.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Id != other.Id) return false;
      if (Readonly != other.Readonly) return false;
      // The typed getters return defaults for inactive members, so an unset ValueString and one
      // set to "" pass this test; the ValueCase comparison further down tells them apart.
      if (ValueString != other.ValueString) return false;
      if (ValueInt32 != other.ValueInt32) return false;
      // Compares the bit patterns of the doubles, so NaN equals NaN while 0.0 and -0.0 compare
      // unequal, unlike the == operator.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(ValueDouble, other.ValueDouble)) return false;
      if (ValueBool != other.ValueBool) return false;
      // The static object.Equals returns true when both sides are null, which is the usual state
      // for inactive message members, and otherwise calls the message's own Equals.
      if (!object.Equals(ValueRectangle, other.ValueRectangle)) return false;
      if (!object.Equals(ValuePolyline, other.ValuePolyline)) return false;
      if (!object.Equals(ValueMask, other.ValueMask)) return false;
      if (!object.Equals(ValueHsvColorRange, other.ValueHsvColorRange)) return false;
      if (ValueInt64 != other.ValueInt64) return false;
      if (ValueUint64 != other.ValueUint64) return false;
      if (!object.Equals(ValueLineSegment, other.ValueLineSegment)) return false;
      if (!object.Equals(ValueVerticalLineSegment, other.ValueVerticalLineSegment)) return false;
      if (!object.Equals(ValueLineString, other.ValueLineString)) return false;
      if (!object.Equals(ValueLineStringWithNormal, other.ValueLineStringWithNormal)) return false;
      if (!object.Equals(ValueSimplePolygon, other.ValueSimplePolygon)) return false;
      if (!object.Equals(ValueSimplePolygonWithNormal, other.ValueSimplePolygonWithNormal)) return false;
      if (!object.Equals(ValueSectoredRectangle, other.ValueSectoredRectangle)) return false;
      if (!object.Equals(ValueCircles, other.ValueCircles)) return false;
      if (!object.Equals(ValueRelatedZones, other.ValueRelatedZones)) return false;
      if (!object.Equals(ValuePoint, other.ValuePoint)) return false;
      if (!object.Equals(ValueColor, other.ValueColor)) return false;
      if (!object.Equals(ValueFont, other.ValueFont)) return false;
      if (!object.Equals(ValueKeyWords, other.ValueKeyWords)) return false;
      if (!object.Equals(ValueProperties, other.ValueProperties)) return false;
      if (!object.Equals(ValueCalibrationInfo, other.ValueCalibrationInfo)) return false;
      // Children are compared element by element, in order, so the same properties in a different
      // order are not equal.
      if(!properties_.Equals(other.properties_)) return false;
      // Two absent lists compare equal; an absent list and a present but empty one do not.
      if (!object.Equals(StringListValue, other.StringListValue)) return false;
      // Needed because inactive members read as defaults: ValueInt32 = 0 on one side and an empty
      // oneof on the other would otherwise compare equal.
      if (ValueCase != other.ValueCase) return false;
      // Unknown fields count as well, so two messages that differ only in unrecognised wire data
      // compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only members that differ from their default, so equal messages
      // under Equals produce equal hashes.
      int hash = 1;
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      if (Readonly != false) hash ^= Readonly.GetHashCode();
      // Hashing only the active member keeps the result in step with Equals, which also compares
      // only the active member.
      if (HasValueString) hash ^= ValueString.GetHashCode();
      if (HasValueInt32) hash ^= ValueInt32.GetHashCode();
      // Uses the same bitwise comparer as Equals, so two NaNs hash alike, matching their equality
      // there.
      if (HasValueDouble) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(ValueDouble);
      if (HasValueBool) hash ^= ValueBool.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueRectangle) hash ^= ValueRectangle.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValuePolyline) hash ^= ValuePolyline.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueMask) hash ^= ValueMask.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueHsvColorRange) hash ^= ValueHsvColorRange.GetHashCode();
      if (HasValueInt64) hash ^= ValueInt64.GetHashCode();
      if (HasValueUint64) hash ^= ValueUint64.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueLineSegment) hash ^= ValueLineSegment.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueVerticalLineSegment) hash ^= ValueVerticalLineSegment.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueLineString) hash ^= ValueLineString.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueLineStringWithNormal) hash ^= ValueLineStringWithNormal.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueSimplePolygon) hash ^= ValueSimplePolygon.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueSimplePolygonWithNormal) hash ^= ValueSimplePolygonWithNormal.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueSectoredRectangle) hash ^= ValueSectoredRectangle.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueCircles) hash ^= ValueCircles.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueRelatedZones) hash ^= ValueRelatedZones.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValuePoint) hash ^= ValuePoint.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueColor) hash ^= ValueColor.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueFont) hash ^= ValueFont.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueKeyWords) hash ^= ValueKeyWords.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueProperties) hash ^= ValueProperties.GetHashCode();
      if (valueCase_ == ValueOneofCase.ValueCalibrationInfo) hash ^= ValueCalibrationInfo.GetHashCode();
      // The children's hash is always folded in; for an empty list it depends on the RepeatedField
      // implementation.
      hash ^= properties_.GetHashCode();
      // Hashed only when present, so a message without the list and one where it was never set
      // hash the same.
      if (stringListValue_ != null)
      {
        hash ^= StringListValue.GetHashCode();
      }
      // Folding in the case number separates messages whose active members hash alike, for example
      // ValueInt32 = 0 from an empty oneof.
      hash ^= (int) valueCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      // XOR does not depend on order, so the sequence of the checks above does not affect the
      // result.
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces diagnostic JSON text, which the DebuggerDisplay attribute on the class also
      // shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands this message to the stream, which calls InternalWriteTo below; that method holds the
      // actual field writing.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields at their default are left out: an empty Id or false Readonly writes no bytes, and a
      // reader restores the default.
      if (Id.Length != 0) {
        // Tag 10 is field 1 with wire type 2 (1 << 3 | 2), the length-delimited form used for
        // strings.
        output.WriteRawTag(10);
        output.WriteString(Id);
      }
      if (Readonly != false) {
        // Tag 16 is field 2 with wire type 0 (2 << 3 | 0), a varint bool.
        output.WriteRawTag(16);
        output.WriteBool(Readonly);
      }
      if (HasValueString) {
        // Field 20 gives tag 20 << 3 | 2 = 162, which needs two varint bytes: (162 & 127) | 128 =
        // 162, then 162 >> 7 = 1. Hence the pair 162, 1, which InternalMergeFrom reads back as the
        // single value 162.
        output.WriteRawTag(162, 1);
        output.WriteString(ValueString);
      }
      if (HasValueInt32) {
        // Tag 168 is field 21 with wire type 0 (21 << 3 | 0), so an int32 goes out as a varint.
        output.WriteRawTag(168, 1);
        output.WriteInt32(ValueInt32);
      }
      if (HasValueDouble) {
        // Tag 177 is field 22 with wire type 1 (22 << 3 | 1), so a double is written as eight
        // fixed bytes.
        output.WriteRawTag(177, 1);
        output.WriteDouble(ValueDouble);
      }
      if (HasValueBool) {
        output.WriteRawTag(184, 1);
        output.WriteBool(ValueBool);
      }
      if (valueCase_ == ValueOneofCase.ValueRectangle) {
        // Tag 194 is field 24 with wire type 2; WriteMessage writes a length prefix and then the
        // rectangle's own fields.
        output.WriteRawTag(194, 1);
        output.WriteMessage(ValueRectangle);
      }
      if (valueCase_ == ValueOneofCase.ValuePolyline) {
        output.WriteRawTag(202, 1);
        output.WriteMessage(ValuePolyline);
      }
      if (valueCase_ == ValueOneofCase.ValueMask) {
        output.WriteRawTag(210, 1);
        output.WriteMessage(ValueMask);
      }
      if (valueCase_ == ValueOneofCase.ValueHsvColorRange) {
        output.WriteRawTag(218, 1);
        output.WriteMessage(ValueHsvColorRange);
      }
      if (HasValueInt64) {
        // Tag 224 is field 28 with wire type 0 (28 << 3 | 0), a varint int64.
        output.WriteRawTag(224, 1);
        output.WriteInt64(ValueInt64);
      }
      if (HasValueUint64) {
        output.WriteRawTag(232, 1);
        output.WriteUInt64(ValueUint64);
      }
      if (valueCase_ == ValueOneofCase.ValueLineSegment) {
        output.WriteRawTag(242, 1);
        output.WriteMessage(ValueLineSegment);
      }
      if (valueCase_ == ValueOneofCase.ValueVerticalLineSegment) {
        output.WriteRawTag(250, 1);
        output.WriteMessage(ValueVerticalLineSegment);
      }
      if (valueCase_ == ValueOneofCase.ValueLineString) {
        // Field 32 gives 32 << 3 | 2 = 258. From here the second varint byte is 2: (258 & 127) |
        // 128 = 130 and 258 >> 7 = 2, giving the pair 130, 2.
        output.WriteRawTag(130, 2);
        output.WriteMessage(ValueLineString);
      }
      if (valueCase_ == ValueOneofCase.ValueLineStringWithNormal) {
        output.WriteRawTag(138, 2);
        output.WriteMessage(ValueLineStringWithNormal);
      }
      if (valueCase_ == ValueOneofCase.ValueSimplePolygon) {
        output.WriteRawTag(146, 2);
        output.WriteMessage(ValueSimplePolygon);
      }
      if (valueCase_ == ValueOneofCase.ValueSimplePolygonWithNormal) {
        output.WriteRawTag(154, 2);
        output.WriteMessage(ValueSimplePolygonWithNormal);
      }
      if (valueCase_ == ValueOneofCase.ValueSectoredRectangle) {
        output.WriteRawTag(162, 2);
        output.WriteMessage(ValueSectoredRectangle);
      }
      if (valueCase_ == ValueOneofCase.ValueCircles) {
        output.WriteRawTag(170, 2);
        output.WriteMessage(ValueCircles);
      }
      if (valueCase_ == ValueOneofCase.ValueRelatedZones) {
        output.WriteRawTag(178, 2);
        output.WriteMessage(ValueRelatedZones);
      }
      if (valueCase_ == ValueOneofCase.ValuePoint) {
        output.WriteRawTag(186, 2);
        output.WriteMessage(ValuePoint);
      }
      if (valueCase_ == ValueOneofCase.ValueColor) {
        output.WriteRawTag(194, 2);
        output.WriteMessage(ValueColor);
      }
      if (valueCase_ == ValueOneofCase.ValueFont) {
        output.WriteRawTag(202, 2);
        output.WriteMessage(ValueFont);
      }
      if (valueCase_ == ValueOneofCase.ValueKeyWords) {
        output.WriteRawTag(210, 2);
        output.WriteMessage(ValueKeyWords);
      }
      if (valueCase_ == ValueOneofCase.ValueProperties) {
        // Field 49 gives 49 << 3 | 2 = 394, written as (394 & 127) | 128 = 138 followed by 394 >>
        // 7 = 3.
        output.WriteRawTag(138, 3);
        output.WriteMessage(ValueProperties);
      }
      // Written here, between fields 49 and 51, so the output stays in ascending field-number
      // order; each child Property goes out with tag 402.
      properties_.WriteTo(ref output, _repeated_properties_codec);
      if (valueCase_ == ValueOneofCase.ValueCalibrationInfo) {
        // Field 51 gives 51 << 3 | 2 = 410, whose two varint bytes are 154 and 3.
        output.WriteRawTag(154, 3);
        output.WriteMessage(ValueCalibrationInfo);
      }
      // Written whenever the object exists, even with no entries, so an empty list survives a
      // round trip as present.
      if (stringListValue_ != null) {
        // Field 53 gives 53 << 3 | 2 = 426, whose two varint bytes are 170 and 3.
        output.WriteRawTag(170, 3);
        output.WriteMessage(StringListValue);
      }
      if (_unknownFields != null) {
        // Unrecognised fields go last, after every known field.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must give exactly the number of bytes InternalWriteTo emits; a parent message uses this
      // value as the length prefix when it embeds this one.
      int size = 0;
      if (Id.Length != 0) {
        // One tag byte plus the length-prefixed string. For Id = "abc": 1 + (1 length byte + 3) =
        // 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (Readonly != false) {
        // One tag byte and one varint byte, because a bool is always encoded as 0 or 1.
        size += 1 + 1;
      }
      if (HasValueString) {
        // Two bytes because tags of field numbers from 16 up need a second varint byte, as in 162,
        // 1.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(ValueString);
      }
      if (HasValueInt32) {
        // For ValueInt32 = 5: 2 + 1 = 3 bytes. A negative int32 is sign-extended to a ten-byte
        // varint, so -1 costs 2 + 10 = 12 bytes.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ValueInt32);
      }
      if (HasValueDouble) {
        // Two tag bytes plus eight fixed bytes for the double.
        size += 2 + 8;
      }
      if (HasValueBool) {
        // Two tag bytes plus one byte for the bool.
        size += 2 + 1;
      }
      if (valueCase_ == ValueOneofCase.ValueRectangle) {
        // ComputeMessageSize already includes the nested message's length prefix, so only the two
        // tag bytes are added here.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueRectangle);
      }
      if (valueCase_ == ValueOneofCase.ValuePolyline) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValuePolyline);
      }
      if (valueCase_ == ValueOneofCase.ValueMask) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueMask);
      }
      if (valueCase_ == ValueOneofCase.ValueHsvColorRange) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueHsvColorRange);
      }
      if (HasValueInt64) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(ValueInt64);
      }
      if (HasValueUint64) {
        size += 2 + pb::CodedOutputStream.ComputeUInt64Size(ValueUint64);
      }
      if (valueCase_ == ValueOneofCase.ValueLineSegment) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueLineSegment);
      }
      if (valueCase_ == ValueOneofCase.ValueVerticalLineSegment) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueVerticalLineSegment);
      }
      if (valueCase_ == ValueOneofCase.ValueLineString) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueLineString);
      }
      if (valueCase_ == ValueOneofCase.ValueLineStringWithNormal) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueLineStringWithNormal);
      }
      if (valueCase_ == ValueOneofCase.ValueSimplePolygon) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueSimplePolygon);
      }
      if (valueCase_ == ValueOneofCase.ValueSimplePolygonWithNormal) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueSimplePolygonWithNormal);
      }
      if (valueCase_ == ValueOneofCase.ValueSectoredRectangle) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueSectoredRectangle);
      }
      if (valueCase_ == ValueOneofCase.ValueCircles) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueCircles);
      }
      if (valueCase_ == ValueOneofCase.ValueRelatedZones) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueRelatedZones);
      }
      if (valueCase_ == ValueOneofCase.ValuePoint) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValuePoint);
      }
      if (valueCase_ == ValueOneofCase.ValueColor) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueColor);
      }
      if (valueCase_ == ValueOneofCase.ValueFont) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueFont);
      }
      if (valueCase_ == ValueOneofCase.ValueKeyWords) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueKeyWords);
      }
      if (valueCase_ == ValueOneofCase.ValueProperties) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueProperties);
      }
      if (valueCase_ == ValueOneofCase.ValueCalibrationInfo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ValueCalibrationInfo);
      }
      // Covers the tag, the length prefix and the body of each child, using the same codec the
      // writer uses.
      size += properties_.CalculateSize(_repeated_properties_codec);
      if (stringListValue_ != null)
      {
        // Counted whenever the object exists, matching the writer's null check.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(StringListValue);
      }
      if (_unknownFields != null) {
        // Adds the exact bytes the unknown fields will write.
        size += _unknownFields.CalculateSize();
      }
      // The result is the length of the encoded message without any outer prefix.
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Property other) {
      // Merging null is a no-op.
      if (other == null) {
        return;
      }
      // Only a non-empty Id overwrites, so merging cannot reset Id to "".
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      // Only true is copied, so a merge can set Readonly but never clear it.
      if (other.Readonly != false) {
        Readonly = other.Readonly;
      }
      // Appends the other message's children after this one's; existing entries are neither
      // replaced nor deduplicated.
      properties_.Add(other.properties_);
      if (other.stringListValue_ != null) {
        // Creates an empty list first so the incoming entries have somewhere to go; an existing
        // list is merged into, not replaced.
        if (stringListValue_ == null) {
          StringListValue = new StringListValue();
        }
        StringListValue.MergeFrom(other.StringListValue);
      }
      // Only the other message's active member is merged; if its case is None, this message's
      // oneof is left as it was.
      switch (other.ValueCase) {
        case ValueOneofCase.ValueString:
          // Scalar members simply overwrite, and that also replaces any different member that was
          // active here.
          ValueString = other.ValueString;
          break;
        case ValueOneofCase.ValueInt32:
          ValueInt32 = other.ValueInt32;
          break;
        case ValueOneofCase.ValueDouble:
          ValueDouble = other.ValueDouble;
          break;
        case ValueOneofCase.ValueBool:
          ValueBool = other.ValueBool;
          break;
        case ValueOneofCase.ValueRectangle:
          // The getter returns null unless a rectangle is already active, so any other active
          // member is replaced by a new rectangle, while an existing one has the other's fields
          // merged into it.
          if (ValueRectangle == null) {
            ValueRectangle = new global::Norvivio.Bl.Primitive.Rectangle();
          }
          // MergeFrom on the sub-message folds the other's set fields into this one instead of
          // sharing its reference; every message case below follows the same pattern.
          ValueRectangle.MergeFrom(other.ValueRectangle);
          break;
        case ValueOneofCase.ValuePolyline:
          if (ValuePolyline == null) {
            ValuePolyline = new global::Norvivio.Bl.Primitive.Polyline();
          }
          ValuePolyline.MergeFrom(other.ValuePolyline);
          break;
        case ValueOneofCase.ValueMask:
          if (ValueMask == null) {
            ValueMask = new global::Norvivio.Bl.Primitive.Mask();
          }
          ValueMask.MergeFrom(other.ValueMask);
          break;
        case ValueOneofCase.ValueHsvColorRange:
          if (ValueHsvColorRange == null) {
            ValueHsvColorRange = new global::Norvivio.Bl.Primitive.HsvColorRange();
          }
          ValueHsvColorRange.MergeFrom(other.ValueHsvColorRange);
          break;
        case ValueOneofCase.ValueInt64:
          ValueInt64 = other.ValueInt64;
          break;
        case ValueOneofCase.ValueUint64:
          ValueUint64 = other.ValueUint64;
          break;
        case ValueOneofCase.ValueLineSegment:
          if (ValueLineSegment == null) {
            ValueLineSegment = new global::Norvivio.Bl.Primitive.LineSegment();
          }
          ValueLineSegment.MergeFrom(other.ValueLineSegment);
          break;
        case ValueOneofCase.ValueVerticalLineSegment:
          if (ValueVerticalLineSegment == null) {
            ValueVerticalLineSegment = new global::Norvivio.Bl.Primitive.VerticalLineSegment();
          }
          ValueVerticalLineSegment.MergeFrom(other.ValueVerticalLineSegment);
          break;
        case ValueOneofCase.ValueLineString:
          if (ValueLineString == null) {
            ValueLineString = new global::Norvivio.Bl.Primitive.LineString();
          }
          ValueLineString.MergeFrom(other.ValueLineString);
          break;
        case ValueOneofCase.ValueLineStringWithNormal:
          if (ValueLineStringWithNormal == null) {
            ValueLineStringWithNormal = new global::Norvivio.Bl.Primitive.LineStringWithNormal();
          }
          ValueLineStringWithNormal.MergeFrom(other.ValueLineStringWithNormal);
          break;
        case ValueOneofCase.ValueSimplePolygon:
          if (ValueSimplePolygon == null) {
            ValueSimplePolygon = new global::Norvivio.Bl.Primitive.SimplePolygon();
          }
          ValueSimplePolygon.MergeFrom(other.ValueSimplePolygon);
          break;
        case ValueOneofCase.ValueSimplePolygonWithNormal:
          if (ValueSimplePolygonWithNormal == null) {
            ValueSimplePolygonWithNormal = new global::Norvivio.Bl.Primitive.SimplePolygonWithNormal();
          }
          ValueSimplePolygonWithNormal.MergeFrom(other.ValueSimplePolygonWithNormal);
          break;
        case ValueOneofCase.ValueSectoredRectangle:
          if (ValueSectoredRectangle == null) {
            ValueSectoredRectangle = new global::Norvivio.Bl.Primitive.SectoredRectangle();
          }
          ValueSectoredRectangle.MergeFrom(other.ValueSectoredRectangle);
          break;
        case ValueOneofCase.ValueCircles:
          if (ValueCircles == null) {
            ValueCircles = new global::Norvivio.Bl.Primitive.Circles();
          }
          ValueCircles.MergeFrom(other.ValueCircles);
          break;
        case ValueOneofCase.ValueRelatedZones:
          if (ValueRelatedZones == null) {
            ValueRelatedZones = new global::Norvivio.Bl.Primitive.RelatedZones();
          }
          ValueRelatedZones.MergeFrom(other.ValueRelatedZones);
          break;
        case ValueOneofCase.ValuePoint:
          if (ValuePoint == null) {
            ValuePoint = new global::Norvivio.Bl.Primitive.Point();
          }
          ValuePoint.MergeFrom(other.ValuePoint);
          break;
        case ValueOneofCase.ValueColor:
          if (ValueColor == null) {
            ValueColor = new global::Norvivio.Bl.Primitive.Color();
          }
          ValueColor.MergeFrom(other.ValueColor);
          break;
        case ValueOneofCase.ValueFont:
          if (ValueFont == null) {
            ValueFont = new global::Norvivio.Bl.Primitive.Font();
          }
          ValueFont.MergeFrom(other.ValueFont);
          break;
        case ValueOneofCase.ValueKeyWords:
          if (ValueKeyWords == null) {
            ValueKeyWords = new global::Norvivio.Bl.Primitive.KeyWords();
          }
          ValueKeyWords.MergeFrom(other.ValueKeyWords);
          break;
        case ValueOneofCase.ValueProperties:
          if (ValueProperties == null) {
            // A nested group merges the same way, so children inside the group come through its
            // own MergeFrom.
            ValueProperties = new global::Norvivio.Bl.Config.PropertyGroup();
          }
          ValueProperties.MergeFrom(other.ValueProperties);
          break;
        case ValueOneofCase.ValueCalibrationInfo:
          if (ValueCalibrationInfo == null) {
            ValueCalibrationInfo = new global::Norvivio.Bl.Primitive.CalibrationInfo();
          }
          ValueCalibrationInfo.MergeFrom(other.ValueCalibrationInfo);
          break;
      }

      // Merges the other message's unknown fields into this one's set, creating the set if it is
      // still null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to the parse context, which calls InternalMergeFrom below; data read there is
      // merged into the current state rather than starting from an empty message.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group; returning hands control back to whoever is reading
        // the enclosing group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed below is stored in the unknown field set, so its bytes are
            // written back out unchanged later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated occurrence of a scalar tag overwrites the earlier value, so the last Id
            // in the input wins.
            Id = input.ReadString();
            break;
          }
          case 16: {
            Readonly = input.ReadBool();
            break;
          }
          // The two-byte tag 162, 1 from the writer arrives here already decoded to the single
          // value 162.
          case 162: {
            ValueString = input.ReadString();
            break;
          }
          case 168: {
            ValueInt32 = input.ReadInt32();
            break;
          }
          // 177 matches only the fixed64 wire type; a double sent with another wire type falls
          // through to the unknown fields.
          case 177: {
            ValueDouble = input.ReadDouble();
            break;
          }
          case 184: {
            ValueBool = input.ReadBool();
            break;
          }
          case 194: {
            // A fresh builder is filled and then assigned, so reading sets the case to Rectangle
            // whatever member was active before.
            global::Norvivio.Bl.Primitive.Rectangle subBuilder = new global::Norvivio.Bl.Primitive.Rectangle();
            // If a rectangle is already active, its content is copied in first, so a repeated
            // occurrence of this field merges with the earlier one instead of replacing it.
            if (valueCase_ == ValueOneofCase.ValueRectangle) {
              subBuilder.MergeFrom(ValueRectangle);
            }
            // Reads the length prefix and then the nested fields into the builder.
            input.ReadMessage(subBuilder);
            ValueRectangle = subBuilder;
            break;
          }
          case 202: {
            global::Norvivio.Bl.Primitive.Polyline subBuilder = new global::Norvivio.Bl.Primitive.Polyline();
            if (valueCase_ == ValueOneofCase.ValuePolyline) {
              subBuilder.MergeFrom(ValuePolyline);
            }
            input.ReadMessage(subBuilder);
            ValuePolyline = subBuilder;
            break;
          }
          case 210: {
            global::Norvivio.Bl.Primitive.Mask subBuilder = new global::Norvivio.Bl.Primitive.Mask();
            if (valueCase_ == ValueOneofCase.ValueMask) {
              subBuilder.MergeFrom(ValueMask);
            }
            input.ReadMessage(subBuilder);
            ValueMask = subBuilder;
            break;
          }
          case 218: {
            global::Norvivio.Bl.Primitive.HsvColorRange subBuilder = new global::Norvivio.Bl.Primitive.HsvColorRange();
            if (valueCase_ == ValueOneofCase.ValueHsvColorRange) {
              subBuilder.MergeFrom(ValueHsvColorRange);
            }
            input.ReadMessage(subBuilder);
            ValueHsvColorRange = subBuilder;
            break;
          }
          case 224: {
            ValueInt64 = input.ReadInt64();
            break;
          }
          case 232: {
            ValueUint64 = input.ReadUInt64();
            break;
          }
          case 242: {
            global::Norvivio.Bl.Primitive.LineSegment subBuilder = new global::Norvivio.Bl.Primitive.LineSegment();
            if (valueCase_ == ValueOneofCase.ValueLineSegment) {
              subBuilder.MergeFrom(ValueLineSegment);
            }
            input.ReadMessage(subBuilder);
            ValueLineSegment = subBuilder;
            break;
          }
          case 250: {
            global::Norvivio.Bl.Primitive.VerticalLineSegment subBuilder = new global::Norvivio.Bl.Primitive.VerticalLineSegment();
            if (valueCase_ == ValueOneofCase.ValueVerticalLineSegment) {
              subBuilder.MergeFrom(ValueVerticalLineSegment);
            }
            input.ReadMessage(subBuilder);
            ValueVerticalLineSegment = subBuilder;
            break;
          }
          // From 258 on, tags need a second varint byte with value 2, matching the 130, 2 pair the
          // writer emits for field 32.
          case 258: {
            global::Norvivio.Bl.Primitive.LineString subBuilder = new global::Norvivio.Bl.Primitive.LineString();
            if (valueCase_ == ValueOneofCase.ValueLineString) {
              subBuilder.MergeFrom(ValueLineString);
            }
            input.ReadMessage(subBuilder);
            ValueLineString = subBuilder;
            break;
          }
          case 266: {
            global::Norvivio.Bl.Primitive.LineStringWithNormal subBuilder = new global::Norvivio.Bl.Primitive.LineStringWithNormal();
            if (valueCase_ == ValueOneofCase.ValueLineStringWithNormal) {
              subBuilder.MergeFrom(ValueLineStringWithNormal);
            }
            input.ReadMessage(subBuilder);
            ValueLineStringWithNormal = subBuilder;
            break;
          }
          case 274: {
            global::Norvivio.Bl.Primitive.SimplePolygon subBuilder = new global::Norvivio.Bl.Primitive.SimplePolygon();
            if (valueCase_ == ValueOneofCase.ValueSimplePolygon) {
              subBuilder.MergeFrom(ValueSimplePolygon);
            }
            input.ReadMessage(subBuilder);
            ValueSimplePolygon = subBuilder;
            break;
          }
          case 282: {
            global::Norvivio.Bl.Primitive.SimplePolygonWithNormal subBuilder = new global::Norvivio.Bl.Primitive.SimplePolygonWithNormal();
            if (valueCase_ == ValueOneofCase.ValueSimplePolygonWithNormal) {
              subBuilder.MergeFrom(ValueSimplePolygonWithNormal);
            }
            input.ReadMessage(subBuilder);
            ValueSimplePolygonWithNormal = subBuilder;
            break;
          }
          case 290: {
            global::Norvivio.Bl.Primitive.SectoredRectangle subBuilder = new global::Norvivio.Bl.Primitive.SectoredRectangle();
            if (valueCase_ == ValueOneofCase.ValueSectoredRectangle) {
              subBuilder.MergeFrom(ValueSectoredRectangle);
            }
            input.ReadMessage(subBuilder);
            ValueSectoredRectangle = subBuilder;
            break;
          }
          case 298: {
            global::Norvivio.Bl.Primitive.Circles subBuilder = new global::Norvivio.Bl.Primitive.Circles();
            if (valueCase_ == ValueOneofCase.ValueCircles) {
              subBuilder.MergeFrom(ValueCircles);
            }
            input.ReadMessage(subBuilder);
            ValueCircles = subBuilder;
            break;
          }
          case 306: {
            global::Norvivio.Bl.Primitive.RelatedZones subBuilder = new global::Norvivio.Bl.Primitive.RelatedZones();
            if (valueCase_ == ValueOneofCase.ValueRelatedZones) {
              subBuilder.MergeFrom(ValueRelatedZones);
            }
            input.ReadMessage(subBuilder);
            ValueRelatedZones = subBuilder;
            break;
          }
          case 314: {
            global::Norvivio.Bl.Primitive.Point subBuilder = new global::Norvivio.Bl.Primitive.Point();
            if (valueCase_ == ValueOneofCase.ValuePoint) {
              subBuilder.MergeFrom(ValuePoint);
            }
            input.ReadMessage(subBuilder);
            ValuePoint = subBuilder;
            break;
          }
          case 322: {
            global::Norvivio.Bl.Primitive.Color subBuilder = new global::Norvivio.Bl.Primitive.Color();
            if (valueCase_ == ValueOneofCase.ValueColor) {
              subBuilder.MergeFrom(ValueColor);
            }
            input.ReadMessage(subBuilder);
            ValueColor = subBuilder;
            break;
          }
          case 330: {
            global::Norvivio.Bl.Primitive.Font subBuilder = new global::Norvivio.Bl.Primitive.Font();
            if (valueCase_ == ValueOneofCase.ValueFont) {
              subBuilder.MergeFrom(ValueFont);
            }
            input.ReadMessage(subBuilder);
            ValueFont = subBuilder;
            break;
          }
          case 338: {
            global::Norvivio.Bl.Primitive.KeyWords subBuilder = new global::Norvivio.Bl.Primitive.KeyWords();
            if (valueCase_ == ValueOneofCase.ValueKeyWords) {
              subBuilder.MergeFrom(ValueKeyWords);
            }
            input.ReadMessage(subBuilder);
            ValueKeyWords = subBuilder;
            break;
          }
          // Tag 394 is field 49, the nested PropertyGroup, read with the same merge-then-assign
          // pattern as the primitives.
          case 394: {
            global::Norvivio.Bl.Config.PropertyGroup subBuilder = new global::Norvivio.Bl.Config.PropertyGroup();
            if (valueCase_ == ValueOneofCase.ValueProperties) {
              subBuilder.MergeFrom(ValueProperties);
            }
            input.ReadMessage(subBuilder);
            ValueProperties = subBuilder;
            break;
          }
          case 402: {
            // Each occurrence of tag 402 adds child Property entries to the end of the list;
            // earlier children are kept.
            properties_.AddEntriesFrom(ref input, _repeated_properties_codec);
            break;
          }
          case 410: {
            // Tag 410 is field 51, calibration data, following the same merge-then-assign pattern.
            global::Norvivio.Bl.Primitive.CalibrationInfo subBuilder = new global::Norvivio.Bl.Primitive.CalibrationInfo();
            if (valueCase_ == ValueOneofCase.ValueCalibrationInfo) {
              subBuilder.MergeFrom(ValueCalibrationInfo);
            }
            input.ReadMessage(subBuilder);
            ValueCalibrationInfo = subBuilder;
            break;
          }
          case 426: {
            // Reads straight into the existing list object, so a repeated tag 426 merges its
            // entries with earlier ones; this field does not touch the oneof.
            if (stringListValue_ == null)
            {
              StringListValue = new StringListValue();
            }
            input.ReadMessage(StringListValue);
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
