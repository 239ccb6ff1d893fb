#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Config {

  /// <summary>Holder for reflection information generated from norvivio/bl/config/PropertyDescriptor.proto</summary>
  public static class PropertyDescriptorReflection {
    #region Descriptor

    /// <summary>
    /// Assigned exactly once, inside the static constructor. It is never reassigned afterwards, so
    /// every reader sees the same FileDescriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// C# runs the static constructor before this getter first executes. That run happens once even
    /// under concurrent access, so a caller never observes a null value after initialization
    /// succeeds. If initialization throws, each later access raises TypeInitializationException
    /// instead.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }

    /// <summary>
    /// Any exception thrown here leaves the whole class permanently unusable for the rest of the
    /// process. That includes a malformed base64 string, a dependency mismatch or a name list that
    /// does not fit its descriptor. The same applies to everything that depends on this class.
    /// </summary>
    static PropertyDescriptorReflection() {
      // The string pieces are concatenated and decoded into the raw bytes of a serialized
      // FileDescriptorProto. Splitting it into short literals only keeps the source lines readable
      // and does not change the bytes. A single wrong character changes the descriptor, and an
      // invalid base64 character makes Convert.FromBase64String throw FormatException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CixheHhvbnNvZnQvYmwvY29uZmlnL1Byb3BlcnR5RGVzY3JpcHRvci5wcm90",
            "bxITYXh4b25zb2Z0LmJsLmNvbmZpZxorYXh4b25zb2Z0L2JsL2NvbmZpZy9Q",
            "cm9wZXJ0eUF0dHJpYnV0ZS5wcm90bxogYXh4b25zb2Z0L2JsL2NvbmZpZy9W",
            "YWx1ZXMucHJvdG8aImF4eG9uc29mdC9ibC9wcmltaXRpdmUvQ29sb3IucHJv",
            "dG8aIWF4eG9uc29mdC9ibC9wcmltaXRpdmUvRm9udC5wcm90bxolYXh4b25z",
            "b2Z0L2JsL3ByaW1pdGl2ZS9LZXlXb3Jkcy5wcm90bxonYXh4b25zb2Z0L2Js",
            "L3ByaW1pdGl2ZS9QcmltaXRpdmVzLnByb3RvGh5nb29nbGUvcHJvdG9idWYv",
            "d3JhcHBlcnMucHJvdG8i8A4KElByb3BlcnR5RGVzY3JpcHRvchIKCgJpZBgB",
            "IAEoCRIMCgRuYW1lGAIgASgJEhMKC2Rlc2NyaXB0aW9uGAUgASgJEhAKCGNh",
            "dGVnb3J5GAggASgJEgwKBHR5cGUYAyABKAkSEAoIcmVhZG9ubHkYBCABKAgS",
            "EAoIaW50ZXJuYWwYBiABKAgSOgoKYXR0cmlidXRlcxgJIAMoCzImLmF4eG9u",
            "c29mdC5ibC5jb25maWcuUHJvcGVydHlBdHRyaWJ1dGUSMwoNZGlzcGxheV92",
            "YWx1ZRgHIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIWCgx2",
            "YWx1ZV9zdHJpbmcYFCABKAlIABIVCgt2YWx1ZV9pbnQzMhgVIAEoBUgAEhYK",
            "DHZhbHVlX2RvdWJsZRgWIAEoAUgAEhQKCnZhbHVlX2Jvb2wYFyABKAhIABI8",
            "Cg92YWx1ZV9yZWN0YW5nbGUYGCABKAsyIS5heHhvbnNvZnQuYmwucHJpbWl0",
            "aXZlLlJlY3RhbmdsZUgAEjoKDnZhbHVlX3BvbHlsaW5lGBkgASgLMiAuYXh4",
            "b25zb2Z0LmJsLnByaW1pdGl2ZS5Qb2x5bGluZUgAEjIKCnZhbHVlX21hc2sY",
            "GiABKAsyHC5heHhvbnNvZnQuYmwucHJpbWl0aXZlLk1hc2tIABJGChV2YWx1",
            "ZV9oc3ZfY29sb3JfcmFuZ2UYGyABKAsyJS5heHhvbnNvZnQuYmwucHJpbWl0",
            "aXZlLkhzdkNvbG9yUmFuZ2VIABIVCgt2YWx1ZV9pbnQ2NBgcIAEoA0gAEhYK",
            "DHZhbHVlX3VpbnQ2NBgdIAEoBEgAEkEKEnZhbHVlX2xpbmVfc2VnbWVudBge",
            "IAEoCzIjLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuTGluZVNlZ21lbnRIABJS",
            "Cht2YWx1ZV92ZXJ0aWNhbF9saW5lX3NlZ21lbnQYHyABKAsyKy5heHhvbnNv",
            "ZnQuYmwucHJpbWl0aXZlLlZlcnRpY2FsTGluZVNlZ21lbnRIABI/ChF2YWx1",
            "ZV9saW5lX3N0cmluZxggIAEoCzIiLmF4eG9uc29mdC5ibC5wcmltaXRpdmUu",
            "TGluZVN0cmluZ0gAElUKHXZhbHVlX2xpbmVfc3RyaW5nX3dpdGhfbm9ybWFs",
            "GCEgASgLMiwuYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5MaW5lU3RyaW5nV2l0",
            "aE5vcm1hbEgAEkUKFHZhbHVlX3NpbXBsZV9wb2x5Z29uGCIgASgLMiUuYXh4",
            "b25zb2Z0LmJsLnByaW1pdGl2ZS5TaW1wbGVQb2x5Z29uSAASWwogdmFsdWVf",
            "c2ltcGxlX3BvbHlnb25fd2l0aF9ub3JtYWwYIyABKAsyLy5heHhvbnNvZnQu",
            "YmwucHJpbWl0aXZlLlNpbXBsZVBvbHlnb25XaXRoTm9ybWFsSAASTQoYdmFs",
            "dWVfc2VjdG9yZWRfcmVjdGFuZ2xlGCQgASgLMikuYXh4b25zb2Z0LmJsLnBy",
            "aW1pdGl2ZS5TZWN0b3JlZFJlY3RhbmdsZUgAEjgKDXZhbHVlX2NpcmNsZXMY",
            "JSABKAsyHy5heHhvbnNvZnQuYmwucHJpbWl0aXZlLkNpcmNsZXNIABJDChN2",
            "YWx1ZV9yZWxhdGVkX3pvbmVzGCYgASgLMiQuYXh4b25zb2Z0LmJsLnByaW1p",
            "dGl2ZS5SZWxhdGVkWm9uZXNIABI0Cgt2YWx1ZV9wb2ludBgnIAEoCzIdLmF4",
            "eG9uc29mdC5ibC5wcmltaXRpdmUuUG9pbnRIABI0Cgt2YWx1ZV9jb2xvchgo",
            "IAEoCzIdLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuQ29sb3JIABIyCgp2YWx1",
            "ZV9mb250GCkgASgLMhwuYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5Gb250SAAS",
            "OwoPdmFsdWVfa2V5X3dvcmRzGCogASgLMiAuYXh4b25zb2Z0LmJsLnByaW1p",
            "dGl2ZS5LZXlXb3Jkc0gAEkgKEHZhbHVlX3Byb3BlcnRpZXMYMSABKAsyLC5h",
            "eHhvbnNvZnQuYmwuY29uZmlnLlByb3BlcnR5RGVzY3JpcHRvckdyb3VwSAAS",
            "SQoWdmFsdWVfY2FsaWJyYXRpb25faW5mbxg0IAEoCzInLmF4eG9uc29mdC5i",
            "bC5wcmltaXRpdmUuQ2FsaWJyYXRpb25JbmZvSAASQAoQcmFuZ2VfY29uc3Ry",
            "YWludBgyIAEoCzIkLmF4eG9uc29mdC5ibC5jb25maWcuUmFuZ2VDb25zdHJh",
            "aW50SAESRgoPZW51bV9jb25zdHJhaW50GDMgASgLMisuYXh4b25zb2Z0LmJs",
            "LmNvbmZpZy5FbnVtZXJhdGlvbkNvbnN0cmFpbnRzSAESPwoRc3RyaW5nX2xp",
            "c3RfdmFsdWUYNSABKAsyJC5heHhvbnNvZnQuYmwuY29uZmlnLlN0cmluZ0xp",
            "c3RWYWx1ZUIHCgV2YWx1ZUINCgtjb25zdHJhaW50cyJWChdQcm9wZXJ0eURl",
            "c2NyaXB0b3JHcm91cBI7Cgpwcm9wZXJ0aWVzGAEgAygLMicuYXh4b25zb2Z0",
            "LmJsLmNvbmZpZy5Qcm9wZXJ0eURlc2NyaXB0b3IitgIKD1JhbmdlQ29uc3Ry",
            "YWludBIRCgdtaW5faW50GAEgASgFSAASFAoKbWluX2RvdWJsZRgCIAEoAUgA",
            "EhMKCW1pbl9pbnQ2NBgDIAEoA0gAEhQKCm1pbl91aW50NjQYBCABKARIABIR",
            "CgdtYXhfaW50GAogASgFSAESFAoKbWF4X2RvdWJsZRgLIAEoAUgBEhMKCW1h",
            "eF9pbnQ2NBgMIAEoA0gBEhQKCm1heF91aW50NjQYDSABKARIARIVCgtkZWZh",
            "dWx0X2ludBgUIAEoBUgCEhgKDmRlZmF1bHRfZG91YmxlGBUgASgBSAISFwoN",
            "ZGVmYXVsdF9pbnQ2NBgWIAEoA0gCEhgKDmRlZmF1bHRfdWludDY0GBcgASgE",
            "SAJCBQoDbWluQgUKA21heEIJCgdkZWZhdWx0IskCChZFbnVtZXJhdGlvbkNv",
            "bnN0cmFpbnRzEj4KBWl0ZW1zGAEgAygLMi8uYXh4b25zb2Z0LmJsLmNvbmZp",
            "Zy5FbnVtZXJhdGlvbkNvbnN0cmFpbnRzSXRlbRIYCg5kZWZhdWx0X3N0cmlu",
            "ZxgUIAEoCUgAEhcKDWRlZmF1bHRfaW50MzIYFSABKAVIABIYCg5kZWZhdWx0",
            "X2RvdWJsZRgWIAEoAUgAEhYKDGRlZmF1bHRfYm9vbBgXIAEoCEgAEhcKDWRl",
            "ZmF1bHRfaW50NjQYGCABKANIABIYCg5kZWZhdWx0X3VpbnQ2NBgZIAEoBEgA",
            "EkwKFHZhbHVlX3Byb3BlcnR5X2dyb3VwGBogASgLMiwuYXh4b25zb2Z0LmJs",
            "LmNvbmZpZy5Qcm9wZXJ0eURlc2NyaXB0b3JHcm91cEgAQgkKB2RlZmF1bHQi",
            "gwMKGkVudW1lcmF0aW9uQ29uc3RyYWludHNJdGVtEgwKBG5hbWUYASABKAkS",
            "FgoMdmFsdWVfc3RyaW5nGBQgASgJSAASFQoLdmFsdWVfaW50MzIYFSABKAVI",
            "ABIWCgx2YWx1ZV9kb3VibGUYFiABKAFIABIUCgp2YWx1ZV9ib29sGBcgASgI",
            "SAASFQoLdmFsdWVfaW50NjQYGCABKANIABIWCgx2YWx1ZV91aW50NjQYGSAB",
            "KARIABJMChR2YWx1ZV9wcm9wZXJ0eV9ncm91cBgaIAEoCzIsLmF4eG9uc29m",
            "dC5ibC5jb25maWcuUHJvcGVydHlEZXNjcmlwdG9yR3JvdXBIABI3CgZ0cmFp",
            "dHMYAiADKAsyJy5heHhvbnNvZnQuYmwuY29uZmlnLlByb3BlcnR5RGVzY3Jp",
            "cHRvchI7Cgpwcm9wZXJ0aWVzGDIgAygLMicuYXh4b25zb2Z0LmJsLmNvbmZp",
            "Zy5Qcm9wZXJ0eURlc2NyaXB0b3JCBwoFdmFsdWVCI1ohYml0YnVja2V0Lm9y",
            "Zy9BeHhvbnNvZnQvYmwvY29uZmlnYgZwcm90bzM="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Config.PropertyAttributeReflection.Descriptor, global::Norvivio.Bl.Config.ValuesReflection.Descriptor, global::Norvivio.Bl.Primitive.ColorReflection.Descriptor, global::Norvivio.Bl.Primitive.FontReflection.Descriptor, global::Norvivio.Bl.Primitive.KeyWordsReflection.Descriptor, global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.PropertyDescriptor), global::Norvivio.Bl.Config.PropertyDescriptor.Parser, new[]{ "Id", "Name", "Description", "Category", "Type", "Readonly", "Internal", "Attributes", "DisplayValue", "ValueString", "ValueInt32", "ValueDouble", "ValueBool", "ValueRectangle", "ValuePolyline", "ValueMask", "ValueHsvColorRange", "ValueInt64", "ValueUint64", "ValueLineSegment", "ValueVerticalLineSegment", "ValueLineString", "ValueLineStringWithNormal", "ValueSimplePolygon", "ValueSimplePolygonWithNormal", "ValueSectoredRectangle", "ValueCircles", "ValueRelatedZones", "ValuePoint", "ValueColor", "ValueFont", "ValueKeyWords", "ValueProperties", "ValueCalibrationInfo", "RangeConstraint", "EnumConstraint", "StringListValue" }, new[]{ "Value", "Constraints" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.PropertyDescriptorGroup), global::Norvivio.Bl.Config.PropertyDescriptorGroup.Parser, new[]{ "Properties" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.RangeConstraint), global::Norvivio.Bl.Config.RangeConstraint.Parser, new[]{ "MinInt", "MinDouble", "MinInt64", "MinUint64", "MaxInt", "MaxDouble", "MaxInt64", "MaxUint64", "DefaultInt", "DefaultDouble", "DefaultInt64", "DefaultUint64" }, new[]{ "Min", "Max", "Default" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.EnumerationConstraints), global::Norvivio.Bl.Config.EnumerationConstraints.Parser, new[]{ "Items", "DefaultString", "DefaultInt32", "DefaultDouble", "DefaultBool", "DefaultInt64", "DefaultUint64", "ValuePropertyGroup" }, new[]{ "Default" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.EnumerationConstraintsItem), global::Norvivio.Bl.Config.EnumerationConstraintsItem.Parser, new[]{ "Name", "ValueString", "ValueInt32", "ValueDouble", "ValueBool", "ValueInt64", "ValueUint64", "ValuePropertyGroup", "Traits", "Properties" }, new[]{ "Value" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
