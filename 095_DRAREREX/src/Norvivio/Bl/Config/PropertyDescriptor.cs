/*
 * Describes one configurable property as a protocol buffer message: identifying strings, readonly
 * and internal flags, a list of attributes, an optional display text, at most one typed value from
 * a oneof of scalars and geometry or configuration messages, at most one range or enumeration
 * constraint, and a separate optional string list. Each oneof is stored as an object slot plus a
 * case enum (value_ with valueCase_, constraints_ with constraintsCase_), and the typed accessors,
 * Clone, Equals, GetHashCode, sizing, writing and merging all read or switch that pair, so any
 * change to a member must keep slot and case in step. Binary I/O runs through the library: WriteTo
 * and MergeFrom(CodedInputStream) hand off to InternalWriteTo and InternalMergeFrom, and
 * CalculateSize must match what InternalWriteTo emits. PropertyType and Value sit on top of the
 * wire mapping. They translate the current state to a CLR type, and to and from an untyped object,
 * by dispatching on runtime types.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System;
using System.Linq;
using DRAREREX.Framework.Utility;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Config {

  /// <summary>
  /// Implementing IBufferMessage lets the library's span-based reader and writer call
  /// InternalMergeFrom and InternalWriteTo directly. The debugger shows ToString, which renders the
  /// message as diagnostic JSON.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class PropertyDescriptor : pb::IMessage<PropertyDescriptor>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared, stateless parser. Its factory hands back a fresh empty instance that parsing then
    /// fills, so each parse yields a new object.
    /// </summary>
    private static readonly pb::MessageParser<PropertyDescriptor> _parser = new pb::MessageParser<PropertyDescriptor>(() => new PropertyDescriptor());
    /// <summary>
    /// Holds fields read from the wire whose tags no case below recognizes. It stays null until the
    /// first such field and is carried through clone, merge, equality, hashing, size and write, so
    /// a round trip keeps those fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PropertyDescriptor> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Resolves the schema descriptor as the first message type registered in
      // PropertyDescriptorReflection. Reflection-based tools such as the JSON formatter used by
      // ToString rely on it.
      get { return global::Norvivio.Bl.Config.PropertyDescriptorReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The explicit interface version forwards to the static descriptor, so both paths return the
      // same object.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PropertyDescriptor() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PropertyDescriptor(PropertyDescriptor other) : this() {
      // Strings are immutable, so they are shared. The attribute list, the string list and every
      // message held in a oneof are cloned, so the copy can be changed without touching the
      // original.
      id_ = other.id_;
      name_ = other.name_;
      description_ = other.description_;
      category_ = other.category_;
      type_ = other.type_;
      readonly_ = other.readonly_;
      internal_ = other.internal_;
      attributes_ = other.attributes_.Clone();
      // Copied through the property, which allows null, so an absent display value stays absent
      // rather than turning into an empty string.
      DisplayValue = other.DisplayValue;
      // A null string list stays null in the copy instead of being cloned.
      stringListValue_ = other.stringListValue_ != null ? other.stringListValue_.Clone() : null;
      // Only the active value case is copied. Assigning through that case's property also sets
      // valueCase_, so the copy reports the same ValueCase. Scalar cases copy the value; message
      // cases deep-clone it.
      switch (other.ValueCase) {
        case ValueOneofCase.ValueString:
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

      // Same pattern for the constraints oneof. With ConstraintsCase None neither branch runs, and
      // the copy keeps None from its field initializer.
      switch (other.ConstraintsCase) {
        case ConstraintsOneofCase.RangeConstraint:
          RangeConstraint = other.RangeConstraint.Clone();
          break;
        case ConstraintsOneofCase.EnumConstraint:
          EnumConstraint = other.EnumConstraint.Clone();
          break;
      }

      // Unknown fields are cloned too, so re-serializing the copy writes them back just as the
      // original would.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PropertyDescriptor Clone() {
      // Deep copy by way of the copy constructor; see there for what is shared and what is cloned.
      return new PropertyDescriptor(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Defaults to empty rather than null, matching the proto3 default. An empty Id counts as unset
    /// and is neither written, sized nor hashed.
    /// </summary>
    private string id_ = "";

    /// <summary>
    /// tag: ID
    /// description: Уникальный идентификатор свойства
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Id {
      get { return id_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, so id_ is never null and the Length
        // checks in writing, sizing and hashing cannot fail on it.
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 2;
    /// <summary>
    /// Same non-null string rule as Id. Field number 2 gives wire tag 18, which is 2 &lt;&lt; 3 | 2
    /// for a length-delimited value.
    /// </summary>
    private string name_ = "";

    /// <summary>
    /// tag: Name
    /// description: Имя свойства
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "description" field.</summary>
    public const int DescriptionFieldNumber = 5;
    /// <summary>
    /// Field number 5, so Description is written after Type and Readonly even though it is declared
    /// before them. Its tag is 42 = 5 &lt;&lt; 3 | 2.
    /// </summary>
    private string description_ = "";

    /// <summary>
    /// tag: Description
    /// description: Описание свойства
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Description {
      get { return description_; }
      set {
        description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "category" field.</summary>
    public const int CategoryFieldNumber = 8;
    /// <summary>
    /// Field number 8 puts Category after DisplayValue on the wire, with tag 66 = 8 &lt;&lt; 3 | 2.
    /// </summary>
    private string category_ = "";

    /// <summary>
    /// tag: Category
    /// description: Категория свойства
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Category {
      get { return category_; }
      set {
        category_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 3;
    /// <summary>
    /// A free-form type name. PropertyType falls back to it only when the value oneof gives no
    /// answer, and there only the exact strings string, int32, double and bool map to a CLR type.
    /// </summary>
    private string type_ = "";

    /// <summary>
    /// tag: Type
    /// description: Тип свойства
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Type {
      get { return type_; }
      set {
        type_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "readonly" field.</summary>
    public const int ReadonlyFieldNumber = 4;
    /// <summary>
    /// false is the proto3 default, so a false Readonly is never written. A merge from a message
    /// holding false leaves this field unchanged.
    /// </summary>
    private bool readonly_;
    /// <summary>
    /// tag: ReadOnly
    /// description: Только для чтения
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Readonly {
      get { return readonly_; }
      set {
        readonly_ = value;
      }
    }

    /// <summary>Field number for the "internal" field.</summary>
    public const int InternalFieldNumber = 6;
    /// <summary>
    /// Same default rule as Readonly. Tag 48 = 6 &lt;&lt; 3 | 0 marks a varint.
    /// </summary>
    private bool internal_;
    /// <summary>
    /// tag: Internal
    /// description: Внутреннее свойство, не отображается в редакторах
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Internal {
      get { return internal_; }
      set {
        internal_ = value;
      }
    }

    /// <summary>Field number for the "attributes" field.</summary>
    public const int AttributesFieldNumber = 9;
    /// <summary>
    /// Codec for the repeated attributes. Tag 74 = 9 &lt;&lt; 3 | 2 is length-delimited, and each
    /// element is parsed with PropertyAttribute.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Norvivio.Bl.Config.PropertyAttribute> _repeated_attributes_codec
        = pb::FieldCodec.ForMessage(74, global::Norvivio.Bl.Config.PropertyAttribute.Parser);
    /// <summary>
    /// The readonly reference is created once. Callers change the list in place through Attributes,
    /// and merging appends to it rather than replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<global::Norvivio.Bl.Config.PropertyAttribute> attributes_ = new pbc::RepeatedField<global::Norvivio.Bl.Config.PropertyAttribute>();
    /// <summary>
    /// Аттрибуты свойства
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Norvivio.Bl.Config.PropertyAttribute> Attributes {
      get { return attributes_; }
    }

    /// <summary>Field number for the "display_value" field.</summary>
    public const int DisplayValueFieldNumber = 7;
    /// <summary>
    /// Wrapper codec for a nullable string on field 7 (tag 58 = 7 &lt;&lt; 3 | 2). Wrapping lets
    /// the wire tell an absent value, kept as null, from an empty string.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_displayValue_codec = pb::FieldCodec.ForClassWrapper<string>(58);
    /// <summary>
    /// Null means no display value; unlike the plain strings above, it is not defaulted to empty.
    /// </summary>
    private string displayValue_;
    /// <summary>
    /// tag: DisplayValue
    /// description: Строковое значение свойства, выводится в редакторах вместо значения в формате соответствующем свойству.
    /// если значения нет то редактор отображает то что может
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DisplayValue {
      get { return displayValue_; }
      set {
        // There is no null check here, so assigning null clears the display value and it is no
        // longer written.
        displayValue_ = value;
      }
    }

    /// <summary>Field number for the "value_string" field.</summary>
    public const int ValueStringFieldNumber = 20;
    /// <summary>
    /// Поддержка примитивов
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ValueString {
      // Reads the shared value_ slot only when the case says it holds a string. With any other
      // case active, the getter returns the proto3 default empty string instead of casting.
      get { return HasValueString ? (string) value_ : ""; }
      set {
        // Setting any member of the value oneof replaces whatever the slot held before, whichever
        // case that was. Null is rejected for this string member.
        value_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        valueCase_ = ValueOneofCase.ValueString;
      }
    }
    /// <summary>Gets whether the "value_string" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueString {
      // True only while this member is the active one. Another member being set, even to its own
      // default, makes it false.
      get { return valueCase_ == ValueOneofCase.ValueString; }
    }
    /// <summary>Clears the value of the "value_string" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueString() {
      // Clears only when this member is active. Calling it while, say, ValueInt32 is set leaves
      // that value intact.
      if (HasValueString) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_int32" field.</summary>
    public const int ValueInt32FieldNumber = 21;
    /// <summary>
    /// Целое число
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ValueInt32 {
      // Unboxes the stored int. With another case active it returns 0, so HasValueInt32 is the
      // only way to tell a stored 0 from no value.
      get { return HasValueInt32 ? (int) value_ : 0; }
      set {
        // The int is boxed into value_, and switching to this case drops any message or other
        // scalar held before.
        value_ = value;
        valueCase_ = ValueOneofCase.ValueInt32;
      }
    }
    /// <summary>Gets whether the "value_int32" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueInt32 {
      get { return valueCase_ == ValueOneofCase.ValueInt32; }
    }
    /// <summary>Clears the value of the "value_int32" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueInt32() {
      if (HasValueInt32) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_double" field.</summary>
    public const int ValueDoubleFieldNumber = 22;
    /// <summary>
    /// Действительное число
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double ValueDouble {
      // Returns 0D when not active. Example: after ValueInt32 = 5, ValueDouble still reads 0 and
      // ValueCase stays ValueInt32.
      get { return HasValueDouble ? (double) value_ : 0D; }
      set {
        value_ = value;
        valueCase_ = ValueOneofCase.ValueDouble;
      }
    }
    /// <summary>Gets whether the "value_double" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueDouble {
      get { return valueCase_ == ValueOneofCase.ValueDouble; }
    }
    /// <summary>Clears the value of the "value_double" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueDouble() {
      if (HasValueDouble) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_bool" field.</summary>
    public const int ValueBoolFieldNumber = 23;
    /// <summary>
    /// Логическое значение
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool ValueBool {
      // Returns false when another case is active, so reading false does not prove the bool member
      // is set; check HasValueBool.
      get { return HasValueBool ? (bool) value_ : false; }
      set {
        value_ = value;
        valueCase_ = ValueOneofCase.ValueBool;
      }
    }
    /// <summary>Gets whether the "value_bool" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueBool {
      get { return valueCase_ == ValueOneofCase.ValueBool; }
    }
    /// <summary>Clears the value of the "value_bool" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueBool() {
      if (HasValueBool) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_rectangle" field.</summary>
    public const int ValueRectangleFieldNumber = 24;
    /// <summary>
    /// Сложные и составные типы
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.Rectangle ValueRectangle {
      // Message members have no Has property: a null result means some other case, or none, is
      // active.
      get { return valueCase_ == ValueOneofCase.ValueRectangle ? (global::Norvivio.Bl.Primitive.Rectangle) value_ : null; }
      set {
        value_ = value;
        // Assigning null sets the case to None, which clears the whole oneof even if a different
        // member was active. For example, setting ValueRectangle = null while ValueInt32 holds 7
        // leaves ValueCase None and ValueInt32 reading 0.
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueRectangle;
      }
    }

    /// <summary>Field number for the "value_polyline" field.</summary>
    public const int ValuePolylineFieldNumber = 25;
    /// <summary>
    /// Линия с открытыми краями
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.Polyline ValuePolyline {
      get { return valueCase_ == ValueOneofCase.ValuePolyline ? (global::Norvivio.Bl.Primitive.Polyline) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValuePolyline;
      }
    }

    /// <summary>Field number for the "value_mask" field.</summary>
    public const int ValueMaskFieldNumber = 26;
    /// <summary>
    /// Маска
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.Mask ValueMask {
      // Like the other message members, reading it while another case is active yields null rather
      // than throwing.
      get { return valueCase_ == ValueOneofCase.ValueMask ? (global::Norvivio.Bl.Primitive.Mask) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueMask;
      }
    }

    /// <summary>Field number for the "value_hsv_color_range" field.</summary>
    public const int ValueHsvColorRangeFieldNumber = 27;
    /// <summary>
    /// Диапазон оттенка/насыщенности/яркости
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.HsvColorRange ValueHsvColorRange {
      get { return valueCase_ == ValueOneofCase.ValueHsvColorRange ? (global::Norvivio.Bl.Primitive.HsvColorRange) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueHsvColorRange;
      }
    }

    /// <summary>Field number for the "value_int64" field.</summary>
    public const int ValueInt64FieldNumber = 28;
    /// <summary>
    /// Долгое целое
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ValueInt64 {
      // The case check guarantees the slot was filled by this setter with a boxed long, so the
      // unboxing cast matches.
      get { return HasValueInt64 ? (long) value_ : 0L; }
      set {
        value_ = value;
        valueCase_ = ValueOneofCase.ValueInt64;
      }
    }
    /// <summary>Gets whether the "value_int64" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueInt64 {
      get { return valueCase_ == ValueOneofCase.ValueInt64; }
    }
    /// <summary>Clears the value of the "value_int64" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueInt64() {
      if (HasValueInt64) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_uint64" field.</summary>
    public const int ValueUint64FieldNumber = 29;
    /// <summary>
    /// Беззнаковое долгое целое
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ValueUint64 {
      // Same pattern for the unsigned 64-bit member, which reads 0UL when inactive.
      get { return HasValueUint64 ? (ulong) value_ : 0UL; }
      set {
        value_ = value;
        valueCase_ = ValueOneofCase.ValueUint64;
      }
    }
    /// <summary>Gets whether the "value_uint64" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasValueUint64 {
      get { return valueCase_ == ValueOneofCase.ValueUint64; }
    }
    /// <summary>Clears the value of the "value_uint64" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValueUint64() {
      if (HasValueUint64) {
        ClearValue();
      }
    }

    /// <summary>Field number for the "value_line_segment" field.</summary>
    public const int ValueLineSegmentFieldNumber = 30;
    /// <summary>
    /// Отрезок
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.LineSegment ValueLineSegment {
      get { return valueCase_ == ValueOneofCase.ValueLineSegment ? (global::Norvivio.Bl.Primitive.LineSegment) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueLineSegment;
      }
    }

    /// <summary>Field number for the "value_vertical_line_segment" field.</summary>
    public const int ValueVerticalLineSegmentFieldNumber = 31;
    /// <summary>
    /// Вертикальный отрезок линии
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.VerticalLineSegment ValueVerticalLineSegment {
      get { return valueCase_ == ValueOneofCase.ValueVerticalLineSegment ? (global::Norvivio.Bl.Primitive.VerticalLineSegment) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueVerticalLineSegment;
      }
    }

    /// <summary>Field number for the "value_line_string" field.</summary>
    public const int ValueLineStringFieldNumber = 32;
    /// <summary>
    /// Кривая
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.LineString ValueLineString {
      get { return valueCase_ == ValueOneofCase.ValueLineString ? (global::Norvivio.Bl.Primitive.LineString) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueLineString;
      }
    }

    /// <summary>Field number for the "value_line_string_with_normal" field.</summary>
    public const int ValueLineStringWithNormalFieldNumber = 33;
    /// <summary>
    /// Кривая с нормалью
    /// Значения добавляют зоны селектора зимних дорог (например, ice-like-road-segmentation-config)
    /// данные временные, могут измениться без предупреждения в любой момент.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.LineStringWithNormal ValueLineStringWithNormal {
      get { return valueCase_ == ValueOneofCase.ValueLineStringWithNormal ? (global::Norvivio.Bl.Primitive.LineStringWithNormal) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueLineStringWithNormal;
      }
    }

    /// <summary>Field number for the "value_simple_polygon" field.</summary>
    public const int ValueSimplePolygonFieldNumber = 34;
    /// <summary>
    /// Простой многоугольник
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.SimplePolygon ValueSimplePolygon {
      get { return valueCase_ == ValueOneofCase.ValueSimplePolygon ? (global::Norvivio.Bl.Primitive.SimplePolygon) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueSimplePolygon;
      }
    }

    /// <summary>Field number for the "value_simple_polygon_with_normal" field.</summary>
    public const int ValueSimplePolygonWithNormalFieldNumber = 35;
    /// <summary>
    /// Простой многоугольник с нормалью
    /// Значения добавляют зоны селектора зимних дорог (например, ice-like-road-segmentation-config)
    /// данные временные, могут измениться без предупреждения в любой момент.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.SimplePolygonWithNormal ValueSimplePolygonWithNormal {
      get { return valueCase_ == ValueOneofCase.ValueSimplePolygonWithNormal ? (global::Norvivio.Bl.Primitive.SimplePolygonWithNormal) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueSimplePolygonWithNormal;
      }
    }

    /// <summary>Field number for the "value_sectored_rectangle" field.</summary>
    public const int ValueSectoredRectangleFieldNumber = 36;
    /// <summary>
    /// Квадратные сектора
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.SectoredRectangle ValueSectoredRectangle {
      get { return valueCase_ == ValueOneofCase.ValueSectoredRectangle ? (global::Norvivio.Bl.Primitive.SectoredRectangle) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueSectoredRectangle;
      }
    }

    /// <summary>Field number for the "value_circles" field.</summary>
    public const int ValueCirclesFieldNumber = 37;
    /// <summary>
    /// Круги
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.Circles ValueCircles {
      get { return valueCase_ == ValueOneofCase.ValueCircles ? (global::Norvivio.Bl.Primitive.Circles) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueCircles;
      }
    }

    /// <summary>Field number for the "value_related_zones" field.</summary>
    public const int ValueRelatedZonesFieldNumber = 38;
    /// <summary>
    /// Зоны
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.RelatedZones ValueRelatedZones {
      get { return valueCase_ == ValueOneofCase.ValueRelatedZones ? (global::Norvivio.Bl.Primitive.RelatedZones) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueRelatedZones;
      }
    }

    /// <summary>Field number for the "value_point" field.</summary>
    public const int ValuePointFieldNumber = 39;
    /// <summary>
    /// Точка
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.Point ValuePoint {
      get { return valueCase_ == ValueOneofCase.ValuePoint ? (global::Norvivio.Bl.Primitive.Point) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValuePoint;
      }
    }

    /// <summary>Field number for the "value_color" field.</summary>
    public const int ValueColorFieldNumber = 40;
    /// <summary>
    /// Цвет
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.Color ValueColor {
      get { return valueCase_ == ValueOneofCase.ValueColor ? (global::Norvivio.Bl.Primitive.Color) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueColor;
      }
    }

    /// <summary>Field number for the "value_font" field.</summary>
    public const int ValueFontFieldNumber = 41;
    /// <summary>
    /// Шрифт
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.Font ValueFont {
      get { return valueCase_ == ValueOneofCase.ValueFont ? (global::Norvivio.Bl.Primitive.Font) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueFont;
      }
    }

    /// <summary>Field number for the "value_key_words" field.</summary>
    public const int ValueKeyWordsFieldNumber = 42;
    /// <summary>
    /// Ключевые слова
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.KeyWords ValueKeyWords {
      get { return valueCase_ == ValueOneofCase.ValueKeyWords ? (global::Norvivio.Bl.Primitive.KeyWords) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueKeyWords;
      }
    }

    /// <summary>Field number for the "value_properties" field.</summary>
    public const int ValuePropertiesFieldNumber = 49;
    /// <summary>
    /// Поддержка групп свойств
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Config.PropertyDescriptorGroup ValueProperties {
      // A nested group of property descriptors, so descriptors can form a tree. Clone, merge and
      // parse all recurse into it.
      get { return valueCase_ == ValueOneofCase.ValueProperties ? (global::Norvivio.Bl.Config.PropertyDescriptorGroup) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueProperties;
      }
    }

    /// <summary>Field number for the "value_calibration_info" field.</summary>
    public const int ValueCalibrationInfoFieldNumber = 52;
    /// <summary>
    /// Тип калибровочного понятия
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Primitive.CalibrationInfo ValueCalibrationInfo {
      // Field 52 belongs to the value oneof even though its number is above the constraint fields
      // 50 and 51. That is why it is written after them.
      get { return valueCase_ == ValueOneofCase.ValueCalibrationInfo ? (global::Norvivio.Bl.Primitive.CalibrationInfo) value_ : null; }
      set {
        value_ = value;
        valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ValueCalibrationInfo;
      }
    }

    /// <summary>Field number for the "range_constraint" field.</summary>
    public const int RangeConstraintFieldNumber = 50;
    /// <summary>
    /// Constraint на числовые значения
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Config.RangeConstraint RangeConstraint {
      // Constraints live in their own slot, independent of the value slot, so a descriptor can
      // hold a value and one constraint at once. Setting RangeConstraint replaces an
      // EnumConstraint.
      get { return constraintsCase_ == ConstraintsOneofCase.RangeConstraint ? (global::Norvivio.Bl.Config.RangeConstraint) constraints_ : null; }
      set {
        constraints_ = value;
        constraintsCase_ = value == null ? ConstraintsOneofCase.None : ConstraintsOneofCase.RangeConstraint;
      }
    }

    /// <summary>Field number for the "enum_constraint" field.</summary>
    public const int EnumConstraintFieldNumber = 51;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Config.EnumerationConstraints EnumConstraint {
      // Reads null unless the enum constraint is the active case. Null assigned here clears
      // whichever constraint was set.
      get { return constraintsCase_ == ConstraintsOneofCase.EnumConstraint ? (global::Norvivio.Bl.Config.EnumerationConstraints) constraints_ : null; }
      set {
        constraints_ = value;
        constraintsCase_ = value == null ? ConstraintsOneofCase.None : ConstraintsOneofCase.EnumConstraint;
      }
    }

    /// <summary>Field number for the "string_list_value" field.</summary>
    public const int StringListValueFieldNumber = 53;
    /// <summary>
    /// Held outside both oneofs, so a string list can sit beside a value from the value oneof. Null
    /// means the field is absent.
    /// </summary>
    private global::Norvivio.Bl.Config.StringListValue stringListValue_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Norvivio.Bl.Config.StringListValue StringListValue {
      get { return stringListValue_; }
      set {
        // Plain assignment with null allowed. Setting null removes the field from output, size and
        // hash.
        stringListValue_ = value;
      }
    }

    /// <summary>
    /// Maps the current state to a CLR type. A non-null StringListValue wins, then the active value
    /// case, then the Type string.
    /// </summary>
    public System.Type PropertyType
    {
      get
      {
        // Checked before ValueCase, so a descriptor with both a string list and, say, ValueInt32
        // reports List<string>. This holds even when the list has no entries, whereas the Value
        // getter then falls through to the oneof.
        if (StringListValue != null)
        {
          return typeof(System.Collections.Generic.List<string>);
        }

        // Each handled case maps to the CLR type its accessor returns; for example, ValueUint64
        // gives UInt64 and ValueProperties gives PropertyDescriptorGroup.
        switch (ValueCase)
        {
          case ValueOneofCase.ValueString:
            return typeof (string);
          case ValueOneofCase.ValueInt32:
            return typeof (int);
          case ValueOneofCase.ValueUint64:
            return typeof (UInt64);
          case ValueOneofCase.ValueInt64:
            return typeof (Int64);
          case ValueOneofCase.ValueDouble:
            return typeof (double);
          case ValueOneofCase.ValueBool:
            return typeof (bool);
          case ValueOneofCase.ValueRectangle:
            return typeof (Norvivio.Bl.Primitive.Rectangle);
          case ValueOneofCase.ValuePolyline:
            return typeof (Norvivio.Bl.Primitive.Polyline);
          case ValueOneofCase.ValueMask:
            return typeof (Norvivio.Bl.Primitive.Mask);
          case ValueOneofCase.ValueHsvColorRange:
            return typeof (Norvivio.Bl.Primitive.HsvColorRange);
          case ValueOneofCase.ValueLineSegment:
            return typeof (Norvivio.Bl.Primitive.LineSegment);
          case ValueOneofCase.ValueVerticalLineSegment:
            return typeof (Norvivio.Bl.Primitive.VerticalLineSegment);
          case ValueOneofCase.ValueLineString:
            return typeof (Norvivio.Bl.Primitive.LineString);
          case ValueOneofCase.ValueLineStringWithNormal:
            return typeof (Norvivio.Bl.Primitive.LineStringWithNormal);
          case ValueOneofCase.ValueSimplePolygon:
            return typeof(Norvivio.Bl.Primitive.SimplePolygon);
          case ValueOneofCase.ValueSimplePolygonWithNormal:
            return typeof (Norvivio.Bl.Primitive.SimplePolygonWithNormal);
          case ValueOneofCase.ValueCircles:
            return typeof (Norvivio.Bl.Primitive.Circles);
          case ValueOneofCase.ValueProperties:
            return typeof(Norvivio.Bl.Config.PropertyDescriptorGroup);
          case ValueOneofCase.ValueCalibrationInfo:
            return typeof(Norvivio.Bl.Primitive.CalibrationInfo);
          case ValueOneofCase.ValueKeyWords:
            return typeof(Norvivio.Bl.Primitive.KeyWords);
          // Any case without its own branch, None included, falls back to the Type string. For
          // example, with no value and Type "int32" the result is int. With Type "Int32" the
          // result is object, because the match is exact and case-sensitive.
          default:
            switch (Type)
            {
              case "string":
                return typeof (string);
              case "int32":
                return typeof (int);
              case "double":
                return typeof (double);
              case "bool":
                return typeof (bool);

              // Unrecognized or empty Type strings give object.
              default:
                return typeof (object);
            }
        }
      }
    }

    /// <summary>
    /// Untyped view of the value. Reads return the string list as a List&lt;string&gt; when it has
    /// entries, and otherwise the raw oneof slot. Writes dispatch on the runtime type to the
    /// matching typed setter.
    /// </summary>
    public object Value
    {
      get
      {
        // ToList builds a new list, so changing the returned list does not change StringListValue.
        // A null or empty list, as judged by IsNullOrEmpty, falls through to value_.
        if (StringListValue != null && !StringListValue.Values.IsNullOrEmpty())
        {
          return StringListValue.Values.ToList();
        }

        // Returns the slot as stored: a boxed int, long, ulong, double or bool, a string, a
        // message, or null when ValueCase is None.
        return value_;
      }
      set
      {
        // Null clears only the value oneof; StringListValue and the constraints are left as they
        // are.
        if (value == null)
        {
          value_ = null;
          valueCase_ = ValueOneofCase.None;
          return;
        }

        // Reference types are tested with as and a null check; value types are tested with is on
        // the boxed object. Each value has one runtime type, so at most one branch matches.
        var stringValue = value as string;
        if (stringValue != null)
        {
          // Goes through ValueString, whose null check cannot trip here because null was handled
          // above.
          ValueString = stringValue;
          return;
        }

        // is matches only a boxed int, so a boxed long skips this branch and reaches the Int64
        // test below. For example, Value = 5L stores ValueInt64 = 5 with ValueCase ValueInt64.
        if (value is int)
        {
          ValueInt32 = (int) value;
          return;
        }

        // Only a boxed double matches here. A float or decimal passes every test below as well,
        // and the call leaves the descriptor unchanged.
        if (value is double)
        {
          ValueDouble = (double) value;
          return;
        }

        if (value is bool)
        {
          ValueBool = (bool)value;
          return;
        }

        var rect = value as Norvivio.Bl.Primitive.Rectangle;
        if (rect != null)
        {
          // Message values are stored by reference, not copied, so later changes to rect show
          // through the descriptor.
          ValueRectangle = rect;
          return;
        }

        var polyline = value as Norvivio.Bl.Primitive.Polyline;
        if (polyline != null)
        {
          ValuePolyline = polyline;
          return;
        }

        var mask = value as Norvivio.Bl.Primitive.Mask;
        if (mask != null)
        {
          ValueMask = mask;
          return;
        }

        var hsv = value as Norvivio.Bl.Primitive.HsvColorRange;
        if (hsv != null)
        {
          ValueHsvColorRange = hsv;
          return;
        }

        if (value is Int64)
        {
          ValueInt64 = (Int64) value;
          return;
        }

        // Boxed ulong values land here; the long test above never matches them.
        if (value is UInt64)
        {
          ValueUint64 = (UInt64) value;
          return;
        }

        var line = value as Norvivio.Bl.Primitive.LineSegment;
        if (line != null)
        {
          ValueLineSegment = line;
          return;
        }

        var verticalLine = value as Norvivio.Bl.Primitive.VerticalLineSegment;
        if (verticalLine != null)
        {
          ValueVerticalLineSegment = verticalLine;
          return;
        }

        var lineString = value as Norvivio.Bl.Primitive.LineString;
        if (lineString != null)
        {
          ValueLineString = lineString;
          return;
        }

        var lineStringWithNormal = value as Norvivio.Bl.Primitive.LineStringWithNormal;
        if (lineStringWithNormal != null)
        {
          ValueLineStringWithNormal = lineStringWithNormal;
          return;
        }

        var polygon = value as Norvivio.Bl.Primitive.SimplePolygon;
        if (polygon != null)
        {
          ValueSimplePolygon = polygon;
          return;
        }

        var polygonWithNormal = value as Norvivio.Bl.Primitive.SimplePolygonWithNormal;
        if (polygonWithNormal != null)
        {
          ValueSimplePolygonWithNormal = polygonWithNormal;
          return;
        }

        var sectoredRectangle = value as Norvivio.Bl.Primitive.SectoredRectangle;
        if (sectoredRectangle != null)
        {
          ValueSectoredRectangle = sectoredRectangle;
          return;
        }

        var circle = value as Norvivio.Bl.Primitive.Circles;
        if (circle != null)
        {
          ValueCircles = circle;
          return;
        }

        var relatedZones = value as Norvivio.Bl.Primitive.RelatedZones;
        if (relatedZones != null)
        {
          ValueRelatedZones = relatedZones;
          return;
        }
        
        var point = value as Norvivio.Bl.Primitive.Point;
        if (point != null)
        {
          ValuePoint = point;
          return;
        }

        var color = value as Norvivio.Bl.Primitive.Color;
        if (color != null)
        {
          ValueColor = color;
          return;
        }

        var font = value as Norvivio.Bl.Primitive.Font;
        if (font != null)
        {
          ValueFont = font;
          return;
        }

        var keywords = value as Norvivio.Bl.Primitive.KeyWords;
        if (keywords != null)
        {
          ValueKeyWords = keywords;
          return;
        }

        // A PropertyDescriptorGroup is stored as the nested-group member, which lets a caller
        // build a tree of descriptors through the untyped setter.
        var properties = value as Norvivio.Bl.Config.PropertyDescriptorGroup;
        if (properties != null)
        {
          ValueProperties = properties;
          return;
        }

        var calibration = value as Norvivio.Bl.Primitive.CalibrationInfo;
        if (calibration != null)
        {
          ValueCalibrationInfo = calibration;
          return;
        }

        // A List<string> goes outside the oneof, and value_ and ValueCase keep what they held.
        // Other sequence types, such as string arrays, match no test and are ignored.
        var enumerableString = value as System.Collections.Generic.List<string>;
        if (enumerableString != null)
        {
          // A new StringListValue is created each time, so an earlier list is discarded rather
          // than extended.
          StringListValue = new StringListValue();
          StringListValue.Values.AddRange(enumerableString);
        }
      }
    }

    /// <summary>
    /// Single storage slot shared by every member of the value oneof. valueCase_ says how to read
    /// it, and the typed getters cast only after checking that case.
    /// </summary>
    private object value_;
    /// <summary>Enum of possible cases for the "value" oneof.</summary>
    public enum ValueOneofCase {
      /// <summary>
      /// Each enum value equals the field number of its member (for example, ValueProperties = 49),
      /// so the case also names the wire field. None = 0 means no member is set.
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
      ValueCalibrationInfo = 52,
    }
    /// <summary>
    /// Starts at None, so a new descriptor has no value and every typed getter returns its default.
    /// </summary>
    private ValueOneofCase valueCase_ = ValueOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ValueOneofCase ValueCase {
      // Read-only from outside. The case changes only through the member setters, Value and
      // ClearValue.
      get { return valueCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearValue() {
      // Resets the case and the slot together; every ClearValueX helper relies on this.
      valueCase_ = ValueOneofCase.None;
      value_ = null;
    }

    /// <summary>
    /// Slot for the constraints oneof, paired with constraintsCase_ in the same way that value_
    /// pairs with valueCase_.
    /// </summary>
    private object constraints_;
    /// <summary>Enum of possible cases for the "constraints" oneof.</summary>
    public enum ConstraintsOneofCase {
      /// <summary>
      /// RangeConstraint = 50 and EnumConstraint = 51 match their field numbers.
      /// </summary>
      None = 0,
      RangeConstraint = 50,
      EnumConstraint = 51,
    }
    private ConstraintsOneofCase constraintsCase_ = ConstraintsOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ConstraintsOneofCase ConstraintsCase {
      // Changed only by the two constraint setters and ClearConstraints.
      get { return constraintsCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearConstraints() {
      // Clears only the constraint pair; the value oneof is untouched.
      constraintsCase_ = ConstraintsOneofCase.None;
      constraints_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns any non-descriptor into null, which the typed overload reports as
      // unequal.
      return Equals(other as PropertyDescriptor);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PropertyDescriptor other) {
      if (ReferenceEquals(other, null)) {
        // Null is never equal to an instance.
        return false;
      }
      if (ReferenceEquals(other, this)) {
        // The same reference short-circuits the field-by-field comparison.
        return true;
      }
      // Fields are compared one by one with an early exit. Strings use ordinal ==, so differences
      // in letter case count.
      if (Id != other.Id) return false;
      if (Name != other.Name) return false;
      if (Description != other.Description) return false;
      if (Category != other.Category) return false;
      if (Type != other.Type) return false;
      if (Readonly != other.Readonly) return false;
      if (Internal != other.Internal) return false;
      if(!attributes_.Equals(other.attributes_)) return false;
      if (DisplayValue != other.DisplayValue) return false;
      // The oneof getters return defaults for inactive members, so two descriptors with different
      // active cases can agree on every getter. The ValueCase check further down separates them,
      // for example ValueInt32 = 0 versus no value at all.
      if (ValueString != other.ValueString) return false;
      if (ValueInt32 != other.ValueInt32) return false;
      // Doubles are compared by bit pattern, so a NaN equals the same NaN and 0.0 differs from
      // -0.0.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(ValueDouble, other.ValueDouble)) return false;
      if (ValueBool != other.ValueBool) return false;
      // Message members compare through object.Equals, which accepts null on either side and
      // otherwise calls the message's own Equals.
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
      if (!object.Equals(RangeConstraint, other.RangeConstraint)) return false;
      if (!object.Equals(EnumConstraint, other.EnumConstraint)) return false;
      // StringListValue is compared like a message, and null on both sides counts as equal.
      if (!object.Equals(StringListValue, other.StringListValue)) return false;
      if (ValueCase != other.ValueCase) return false;
      if (ConstraintsCase != other.ConstraintsCase) return false;
      // Unknown fields take part too, so two messages parsed from inputs that differ only in
      // unrecognized fields are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Combines field hashes with XOR, starting from 1. A field is added only when it would be
      // written, so messages that Equals calls equal also hash equal.
      int hash = 1;
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (Description.Length != 0) hash ^= Description.GetHashCode();
      if (Category.Length != 0) hash ^= Category.GetHashCode();
      if (Type.Length != 0) hash ^= Type.GetHashCode();
      // Only true contributes, matching the write rule for bools.
      if (Readonly != false) hash ^= Readonly.GetHashCode();
      if (Internal != false) hash ^= Internal.GetHashCode();
      hash ^= attributes_.GetHashCode();
      // Tests the field rather than the property to skip an absent display value. An empty but
      // present value still contributes.
      if (displayValue_ != null) hash ^= DisplayValue.GetHashCode();
      if (HasValueString) hash ^= ValueString.GetHashCode();
      if (HasValueInt32) hash ^= ValueInt32.GetHashCode();
      // Hashes the bit pattern, matching the bitwise comparison in Equals.
      if (HasValueDouble) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(ValueDouble);
      if (HasValueBool) hash ^= ValueBool.GetHashCode();
      // Message members hash through their own GetHashCode. The case check avoids calling it on
      // the null that an inactive getter returns.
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
      if (constraintsCase_ == ConstraintsOneofCase.RangeConstraint) hash ^= RangeConstraint.GetHashCode();
      if (constraintsCase_ == ConstraintsOneofCase.EnumConstraint) hash ^= EnumConstraint.GetHashCode();
      // Tests the field itself, since StringListValue lives outside the oneofs.
      if (stringListValue_ != null) hash ^= StringListValue.GetHashCode();
      // Mixing in the case numbers separates, for example, ValueInt32 = 0 from no value. The
      // member hashes above cannot do this, because int 0 hashes to 0.
      hash ^= (int) valueCase_;
      hash ^= (int) constraintsCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON for diagnostics; the DebuggerDisplay attribute on the class
      // shows this text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the library, which calls InternalWriteTo below through IBufferMessage.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in ascending field-number order (1 through 9, then 20 upward), not
      // declaration order. Each tag is the field number shifted left three bits plus the wire
      // type; for example, Id is field 1 with length-delimited type 2, so 1 << 3 | 2 = 10.
      if (Id.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Id);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Name);
      }
      if (Type.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Type);
      }
      // Bools are varints (tag 32 = 4 << 3 | 0), and only true is written.
      if (Readonly != false) {
        output.WriteRawTag(32);
        output.WriteBool(Readonly);
      }
      if (Description.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(Description);
      }
      if (Internal != false) {
        output.WriteRawTag(48);
        output.WriteBool(Internal);
      }
      // The wrapper codec writes tag 58 plus a nested wrapper message. It is skipped only when the
      // value is absent, so an empty string is still written.
      if (displayValue_ != null) {
        _single_displayValue_codec.WriteTagAndValue(ref output, DisplayValue);
      }
      if (Category.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(Category);
      }
      // Writes one tag-74 record per attribute; an empty list writes nothing.
      attributes_.WriteTo(ref output, _repeated_attributes_codec);
      // Fields 16 and up need a two-byte varint tag. Field 20 with wire type 2 gives 162. Its low
      // seven bits, 34, plus the continuation bit 128 make the first byte 162, and 162 >> 7 = 1
      // makes the second.
      if (HasValueString) {
        output.WriteRawTag(162, 1);
        output.WriteString(ValueString);
      }
      // Tag 168 = 21 << 3 | 0 is a varint int32. Negative values take ten bytes in this encoding,
      // and ComputeInt32Size in CalculateSize accounts for that.
      if (HasValueInt32) {
        output.WriteRawTag(168, 1);
        output.WriteInt32(ValueInt32);
      }
      // Double uses wire type 1, a fixed 64-bit value: 22 << 3 | 1 = 177, written as bytes 177, 1.
      if (HasValueDouble) {
        output.WriteRawTag(177, 1);
        output.WriteDouble(ValueDouble);
      }
      if (HasValueBool) {
        output.WriteRawTag(184, 1);
        output.WriteBool(ValueBool);
      }
      if (valueCase_ == ValueOneofCase.ValueRectangle) {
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
      // Tag 224 = 28 << 3 | 0. Its low seven bits are 96, which with the continuation bit give
      // 224, and 224 >> 7 = 1.
      if (HasValueInt64) {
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
      // Field 32 gives 258 = 32 << 3 | 2, written as (258 & 127) | 128 = 130 and then 258 >> 7 =
      // 2.
      if (valueCase_ == ValueOneofCase.ValueLineString) {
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
      // Field 49 gives 394 = 49 << 3 | 2, written as 10 | 128 = 138 and then 394 >> 7 = 3.
      if (valueCase_ == ValueOneofCase.ValueProperties) {
        output.WriteRawTag(138, 3);
        output.WriteMessage(ValueProperties);
      }
      // The constraints (fields 50 and 51) come before ValueCalibrationInfo (field 52), which
      // keeps field-number order even though field 52 belongs to the value oneof.
      if (constraintsCase_ == ConstraintsOneofCase.RangeConstraint) {
        output.WriteRawTag(146, 3);
        output.WriteMessage(RangeConstraint);
      }
      if (constraintsCase_ == ConstraintsOneofCase.EnumConstraint) {
        output.WriteRawTag(154, 3);
        output.WriteMessage(EnumConstraint);
      }
      if (valueCase_ == ValueOneofCase.ValueCalibrationInfo) {
        output.WriteRawTag(162, 3);
        output.WriteMessage(ValueCalibrationInfo);
      }
      // The string list is field 53 with tag 426, written after all oneof members.
      if (stringListValue_ != null) {
        output.WriteRawTag(170, 3);
        output.WriteMessage(StringListValue);
      }
      // Unknown fields are appended last, as they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must agree byte for byte with InternalWriteTo, because a parent writes this size as the
      // length prefix when nesting the message. Each condition here mirrors a write condition
      // there.
      int size = 0;
      if (Id.Length != 0) {
        // One tag byte for fields below 16, plus the length-prefixed string size. For example, Id
        // "abc" costs 1 + (1 + 3) = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (Description.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
      }
      if (Category.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Category);
      }
      if (Type.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Type);
      }
      if (Readonly != false) {
        // One tag byte plus a one-byte varint for true.
        size += 1 + 1;
      }
      if (Internal != false) {
        size += 1 + 1;
      }
      // The repeated codec counts the tag, length prefix and body of each attribute.
      size += attributes_.CalculateSize(_repeated_attributes_codec);
      if (displayValue_ != null) {
        size += _single_displayValue_codec.CalculateSizeWithTag(DisplayValue);
      }
      if (HasValueString) {
        // Two tag bytes for fields 20 to 53, because their tags run from 162 to 426, above the
        // one-byte limit of 127.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(ValueString);
      }
      if (HasValueInt32) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ValueInt32);
      }
      if (HasValueDouble) {
        // Two tag bytes plus a fixed eight-byte double.
        size += 2 + 8;
      }
      if (HasValueBool) {
        size += 2 + 1;
      }
      if (valueCase_ == ValueOneofCase.ValueRectangle) {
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
        // Two tag bytes plus the varint length of the long, from one to ten bytes.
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
      if (constraintsCase_ == ConstraintsOneofCase.RangeConstraint) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(RangeConstraint);
      }
      if (constraintsCase_ == ConstraintsOneofCase.EnumConstraint) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnumConstraint);
      }
      if (stringListValue_ != null) {
        // Field 53 also needs a two-byte tag, and its message size includes its own length prefix.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(StringListValue);
      }
      if (_unknownFields != null) {
        // Adds the exact bytes the unknown fields will write.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PropertyDescriptor other) {
      // Merging null is a no-op.
      if (other == null) {
        return;
      }
      // Strings and flags follow proto3 merge rules: only non-default values of other overwrite.
      // An empty Name or a false Readonly in other never clears this message's value.
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.Description.Length != 0) {
        Description = other.Description;
      }
      if (other.Category.Length != 0) {
        Category = other.Category;
      }
      if (other.Type.Length != 0) {
        Type = other.Type;
      }
      if (other.Readonly != false) {
        Readonly = other.Readonly;
      }
      if (other.Internal != false) {
        Internal = other.Internal;
      }
      // Attributes from other are appended after the existing ones, so merging the same message
      // twice adds them twice.
      attributes_.Add(other.attributes_);
      // An absent display value in other changes nothing. A present one overwrites unless it is
      // empty and this message already has one. For example, this "x" merged with other "" stays
      // "x", while null merged with "" becomes "".
      if (other.displayValue_ != null) {
        if (displayValue_ == null || other.DisplayValue != "") {
          DisplayValue = other.DisplayValue;
        }
      }
      // The string list is merged into the existing one, which is created first when absent,
      // rather than replaced.
      if (other.stringListValue_ != null) {
        if (stringListValue_ == null) {
          StringListValue = new global::Norvivio.Bl.Config.StringListValue();
        }
        StringListValue.MergeFrom(other.StringListValue);
      }
      // Scalar cases overwrite and switch the case. Message cases merge into the current member
      // only when this message holds the same case. For any other case the getter returns null, so
      // a fresh instance is created and replaces the old member.
      switch (other.ValueCase) {
        case ValueOneofCase.ValueString:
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
          // Example: if this message holds ValueInt32 and other holds a rectangle, ValueRectangle
          // reads null. A new Rectangle is then assigned, which drops the int, and other's
          // rectangle is merged into it.
          if (ValueRectangle == null) {
            ValueRectangle = new global::Norvivio.Bl.Primitive.Rectangle();
          }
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
            ValueProperties = new global::Norvivio.Bl.Config.PropertyDescriptorGroup();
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

      // Constraints merge the same way, independently of the value oneof.
      switch (other.ConstraintsCase) {
        case ConstraintsOneofCase.RangeConstraint:
          if (RangeConstraint == null) {
            RangeConstraint = new global::Norvivio.Bl.Config.RangeConstraint();
          }
          RangeConstraint.MergeFrom(other.RangeConstraint);
          break;
        case ConstraintsOneofCase.EnumConstraint:
          if (EnumConstraint == null) {
            EnumConstraint = new global::Norvivio.Bl.Config.EnumerationConstraints();
          }
          EnumConstraint.MergeFrom(other.EnumConstraint);
          break;
      }

      // Unknown fields from other are added to this message's set, which is created when needed.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reading goes through the library, which dispatches to InternalMergeFrom below. Fields read
      // are merged into the current contents rather than replacing the whole message.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads tags until ReadTag returns 0, at the end of the input or of the enclosing
      // length-limited message.
      while ((tag = input.ReadTag()) != 0U) {
      // Wire type 4 ends a group; returning here gives control back to the caller that is reading
      // the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // The switch is on the full tag, field and wire type together. A known field number arriving
      // with an unexpected wire type matches no case and is kept as an unknown field.
      switch(tag) {
          default:
            // Unrecognized tags are stored rather than skipped, so re-serializing preserves them.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A later occurrence of a singular field overwrites an earlier one.
            Id = input.ReadString();
            break;
          }
          case 18: {
            Name = input.ReadString();
            break;
          }
          case 26: {
            Type = input.ReadString();
            break;
          }
          case 32: {
            Readonly = input.ReadBool();
            break;
          }
          case 42: {
            Description = input.ReadString();
            break;
          }
          case 48: {
            Internal = input.ReadBool();
            break;
          }
          case 58: {
            // Same rule as in MergeFrom: an empty wrapper value does not overwrite a display value
            // that is already set.
            string value = _single_displayValue_codec.Read(ref input);
            if (displayValue_ == null || value != "") {
              DisplayValue = value;
            }
            break;
          }
          case 66: {
            Category = input.ReadString();
            break;
          }
          case 74: {
            // Each parsed attribute is appended to the existing list.
            attributes_.AddEntriesFrom(ref input, _repeated_attributes_codec);
            break;
          }
          // Reading a scalar member replaces whatever the oneof held. For example, reading tag 168
          // after a rectangle leaves ValueInt32 active.
          case 162: {
            ValueString = input.ReadString();
            break;
          }
          case 168: {
            ValueInt32 = input.ReadInt32();
            break;
          }
          case 177: {
            // Tag 177 carries wire type 1, an eight-byte little-endian double.
            ValueDouble = input.ReadDouble();
            break;
          }
          case 184: {
            ValueBool = input.ReadBool();
            break;
          }
          case 194: {
            // A fresh builder is seeded with the current rectangle only when the oneof already
            // holds one, so repeated occurrences of the field merge. Assigning the builder
            // afterwards also switches the case.
            global::Norvivio.Bl.Primitive.Rectangle subBuilder = new global::Norvivio.Bl.Primitive.Rectangle();
            if (valueCase_ == ValueOneofCase.ValueRectangle) {
              subBuilder.MergeFrom(ValueRectangle);
            }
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
          // Case labels use the full tag value: field 32 with wire type 2 is 258, the same number
          // InternalWriteTo emits as bytes 130, 2.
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
          case 394: {
            global::Norvivio.Bl.Config.PropertyDescriptorGroup subBuilder = new global::Norvivio.Bl.Config.PropertyDescriptorGroup();
            if (valueCase_ == ValueOneofCase.ValueProperties) {
              subBuilder.MergeFrom(ValueProperties);
            }
            input.ReadMessage(subBuilder);
            ValueProperties = subBuilder;
            break;
          }
          // Constraint fields 50 and 51 (tags 402 and 410) follow the same merge-or-replace
          // pattern in their own oneof.
          case 402: {
            global::Norvivio.Bl.Config.RangeConstraint subBuilder = new global::Norvivio.Bl.Config.RangeConstraint();
            if (constraintsCase_ == ConstraintsOneofCase.RangeConstraint) {
              subBuilder.MergeFrom(RangeConstraint);
            }
            input.ReadMessage(subBuilder);
            // Assigning through the property switches ConstraintsCase to RangeConstraint,
            // displacing an enum constraint read earlier.
            RangeConstraint = subBuilder;
            break;
          }
          case 410: {
            global::Norvivio.Bl.Config.EnumerationConstraints subBuilder = new global::Norvivio.Bl.Config.EnumerationConstraints();
            if (constraintsCase_ == ConstraintsOneofCase.EnumConstraint) {
              subBuilder.MergeFrom(EnumConstraint);
            }
            input.ReadMessage(subBuilder);
            EnumConstraint = subBuilder;
            break;
          }
          // Tag 418 = 52 << 3 | 2 is the calibration member of the value oneof. It sits after the
          // constraint tags because the cases follow field-number order.
          case 418: {
            global::Norvivio.Bl.Primitive.CalibrationInfo subBuilder = new global::Norvivio.Bl.Primitive.CalibrationInfo();
            if (valueCase_ == ValueOneofCase.ValueCalibrationInfo) {
              subBuilder.MergeFrom(ValueCalibrationInfo);
            }
            input.ReadMessage(subBuilder);
            ValueCalibrationInfo = subBuilder;
            break;
          }
          case 426: {
            // The string list is merged in place into the existing instance, which is created when
            // absent, so several occurrences combine.
            if (stringListValue_ == null) {
              StringListValue = new global::Norvivio.Bl.Config.StringListValue();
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
