/*
 * Builds the protobuf file descriptor for the event description messages once per process and
 * exposes it through the Descriptor property. The static constructor decodes an embedded
 * serialized descriptor and links it to the macro descriptor it depends on. It then pairs each
 * message type with its CLR class, parser, property names and oneof names. Reading Descriptor or
 * any other static member runs that constructor first, so the descriptor is built before its first
 * use.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Logic {

	/// <summary>Holder for reflection information generated from Norvivio/bl/logic/EventDescription.proto</summary>
	public static class EventDescriptionReflection {
		#region Descriptor
		/// <summary>File descriptor for Norvivio/bl/logic/EventDescription.proto</summary>
		public static pbr::FileDescriptor Descriptor {
			// Returns the field set by the static constructor; the runtime finishes that
			// constructor before this getter runs, so callers get the built descriptor rather than
			// null.
			get { return descriptor; }
		}
		/// <summary>
		/// Assigned only in the static constructor and never changed afterwards, so every caller
		/// shares one descriptor instance.
		/// </summary>
		private static pbr::FileDescriptor descriptor;

		static EventDescriptionReflection() {
			// The serialized descriptor is stored as Base64 text split across string pieces;
			// concatenating and decoding them gives the bytes that FromGeneratedCode parses.
			byte[] descriptorData = global::System.Convert.FromBase64String(
				string.Concat(
					"CilheHhvbnNvZnQvYmwvbG9naWMvRXZlbnREZXNjcmlwdGlvbi5wcm90bxIS",
					"YXh4b25zb2Z0LmJsLmxvZ2ljGh5heHhvbnNvZnQvYmwvbG9naWMvTWFjcm8u",
					"cHJvdG8iWwoKRmllbGRWYWx1ZRIWCgxzdHJpbmdfdmFsdWUYFCABKAlIABIV",
					"CgtpbnQzMl92YWx1ZRgVIAEoBUgAEhYKDGRvdWJsZV92YWx1ZRgWIAEoAUgA",
					"QgYKBHR5cGUiWQoaRW51bWVyYXRpb25Db25zdHJhaW50c0l0ZW0SDAoEbmFt",
					"ZRgBIAEoCRItCgV2YWx1ZRgCIAEoCzIeLmF4eG9uc29mdC5ibC5sb2dpYy5G",
					"aWVsZFZhbHVlIlcKFkVudW1lcmF0aW9uQ29uc3RyYWludHMSPQoFaXRlbXMY",
					"ASADKAsyLi5heHhvbnNvZnQuYmwubG9naWMuRW51bWVyYXRpb25Db25zdHJh",
					"aW50c0l0ZW0iGgoYTGlzdGVkSXRlbUZpZWxkQXR0cmlidXRlImIKDkZpZWxk",
					"QXR0cmlidXRlEkMKC2xpc3RlZF9pdGVtGAEgASgLMiwuYXh4b25zb2Z0LmJs",
					"LmxvZ2ljLkxpc3RlZEl0ZW1GaWVsZEF0dHJpYnV0ZUgAQgsKCWF0dHJpYnV0",
					"ZSLHAQoPRmllbGREZXNjcmlwdG9yEgoKAmlkGAEgASgJEgwKBG5hbWUYAiAB",
					"KAkSDAoEdHlwZRgDIAEoCRI2CgphdHRyaWJ1dGVzGAQgAygLMiIuYXh4b25z",
					"b2Z0LmJsLmxvZ2ljLkZpZWxkQXR0cmlidXRlEkUKD2VudW1fY29uc3RyYWlu",
					"dBgyIAEoCzIqLmF4eG9uc29mdC5ibC5sb2dpYy5FbnVtZXJhdGlvbkNvbnN0",
					"cmFpbnRzSABCDQoLY29uc3RyYWludHMiRgoPRXZlbnREZXNjcmlwdG9yEjMK",
					"BmZpZWxkcxgBIAMoCzIjLmF4eG9uc29mdC5ibC5sb2dpYy5GaWVsZERlc2Ny",
					"aXB0b3IiVAobR2V0RXZlbnRHcm91cGluZ1RhZ3NSZXF1ZXN0EjUKCWNvbmRp",
					"dGlvbhgBIAEoCzIiLmF4eG9uc29mdC5ibC5sb2dpYy5NYWNyb0NvbmRpdGlv",
					"biJRChxHZXRFdmVudEdyb3VwaW5nVGFnc1Jlc3BvbnNlEjEKBHRhZ3MYASAB",
					"KAsyIy5heHhvbnNvZnQuYmwubG9naWMuRXZlbnREZXNjcmlwdG9yMo0BChBF",
					"dmVudERlc2NyaXB0aW9uEnkKFEdldEV2ZW50R3JvdXBpbmdUYWdzEi8uYXh4",
					"b25zb2Z0LmJsLmxvZ2ljLkdldEV2ZW50R3JvdXBpbmdUYWdzUmVxdWVzdBow",
					"LmF4eG9uc29mdC5ibC5sb2dpYy5HZXRFdmVudEdyb3VwaW5nVGFnc1Jlc3Bv",
					"bnNlQiJaIGJpdGJ1Y2tldC5vcmcvQXh4b25zb2Z0L2JsL2xvZ2ljYgZwcm90",
					"bzM="));
			// The dependency array must match the imports of the proto, which here is the macro
			// descriptor alone; reading MacroReflection.Descriptor runs that class's static
			// constructor first. The type info entries follow the message order inside the
			// descriptor. For example, FieldValue exposes StringValue, Int32Value and DoubleValue
			// under its single oneof Type, and the EnumConstraint of FieldDescriptor sits in the
			// Constraints oneof.
			descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
				new pbr::FileDescriptor[] { global::Norvivio.Bl.Logic.MacroReflection.Descriptor, },
				new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
					new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Logic.FieldValue), global::Norvivio.Bl.Logic.FieldValue.Parser, new[]{ "StringValue", "Int32Value", "DoubleValue" }, new[]{ "Type" }, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Logic.EnumerationConstraintsItem), global::Norvivio.Bl.Logic.EnumerationConstraintsItem.Parser, new[]{ "Name", "Value" }, null, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Logic.EnumerationConstraints), global::Norvivio.Bl.Logic.EnumerationConstraints.Parser, new[]{ "Items" }, null, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Logic.ListedItemFieldAttribute), global::Norvivio.Bl.Logic.ListedItemFieldAttribute.Parser, null, null, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Logic.FieldAttribute), global::Norvivio.Bl.Logic.FieldAttribute.Parser, new[]{ "ListedItem" }, new[]{ "Attribute" }, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Logic.FieldDescriptor), global::Norvivio.Bl.Logic.FieldDescriptor.Parser, new[]{ "Id", "Name", "Type", "Attributes", "EnumConstraint" }, new[]{ "Constraints" }, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Logic.EventDescriptor), global::Norvivio.Bl.Logic.EventDescriptor.Parser, new[]{ "Fields" }, null, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Logic.GetEventGroupingTagsRequest), global::Norvivio.Bl.Logic.GetEventGroupingTagsRequest.Parser, new[]{ "Condition" }, null, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Logic.GetEventGroupingTagsResponse), global::Norvivio.Bl.Logic.GetEventGroupingTagsResponse.Parser, new[]{ "Tags" }, null, null, null, null)
				}));
		}
		#endregion

	}
}

#endregion Designer generated code
