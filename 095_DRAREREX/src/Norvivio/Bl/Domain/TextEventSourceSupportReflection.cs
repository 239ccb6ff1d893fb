/*
 * Builds the protobuf file descriptor for the GetTextEventRequest and GetTextEventResponse
 * messages once, and exposes it through a read-only property. The static constructor decodes an
 * embedded base64 descriptor, resolves it against five imported descriptors, and binds each
 * message to its CLR type, parser and property names. Reading Descriptor triggers that constructor
 * first, so the field is set before any read returns.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Domain {

  /// <summary>Holder for reflection information generated from Norvivio/bl/domain/TextEventSourceSupport.proto</summary>
  public static partial class TextEventSourceSupportReflection {
    #region Descriptor
    /// <summary>File descriptor for Norvivio/bl/domain/TextEventSourceSupport.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // If the static constructor threw, reading this raises TypeInitializationException rather
      // than returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and shared by every caller.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once, thread-safely, before the first use of any member of the class.
    /// </summary>
    static TextEventSourceSupportReflection() {
      // The chunks are joined with string.Concat and then decoded into a serialized descriptor. A
      // malformed chunk would throw FormatException here.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjBheHhvbnNvZnQvYmwvZG9tYWluL1RleHRFdmVudFNvdXJjZVN1cHBvcnQu",
            "cHJvdG8SE2F4eG9uc29mdC5ibC5kb21haW4aHGdvb2dsZS9hcGkvYW5ub3Rh",
            "dGlvbnMucHJvdG8aImF4eG9uc29mdC9ibC9wcmltaXRpdmUvQ29sb3IucHJv",
            "dG8aIWF4eG9uc29mdC9ibC9wcmltaXRpdmUvRm9udC5wcm90bxolYXh4b25z",
            "b2Z0L2JsL3ByaW1pdGl2ZS9LZXlXb3Jkcy5wcm90bxonYXh4b25zb2Z0L2Js",
            "L3ByaW1pdGl2ZS9QcmltaXRpdmVzLnByb3RvIisKE0dldFRleHRFdmVudFJl",
            "cXVlc3QSFAoMYWNjZXNzX3BvaW50GAEgASgJIoUDChRHZXRUZXh0RXZlbnRS",
            "ZXNwb25zZRIUCgxhY2Nlc3NfcG9pbnQYASABKAkSEwoLYmVnaW5fd29yZHMY",
            "AiABKAkSEQoJZW5kX3dvcmRzGAMgASgJEjcKEGJhY2tncm91bmRfY29sb3IY",
            "BCABKAsyHS5heHhvbnNvZnQuYmwucHJpbWl0aXZlLkNvbG9yEhcKD3NhbXBs",
            "ZV9kdXJhdGlvbhgFIAEoBRIVCg1zYW1wbGVfb2Zmc2V0GAYgASgFEhcKD2Vy",
            "YXNlX2FmdGVyX2VuZBgHIAEoCBIzCghwb3NpdGlvbhgIIAEoCzIhLmF4eG9u",
            "c29mdC5ibC5wcmltaXRpdmUuUmVjdGFuZ2xlEg8KB29wYWNpdHkYCSABKAES",
            "KgoEZm9udBgKIAEoCzIcLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuRm9udBI7",
            "CglrZXlfd29yZHMYCyADKAsyKC5heHhvbnNvZnQuYmwucHJpbWl0aXZlLktl",
            "eVdvcmRzLktleVdvcmQynQEKF1RleHRFdmVudFN1cHBvcnRTZXJ2aWNlEoEB",
            "CgxHZXRUZXh0RXZlbnQSKC5heHhvbnNvZnQuYmwuZG9tYWluLkdldFRleHRF",
            "dmVudFJlcXVlc3QaKS5heHhvbnNvZnQuYmwuZG9tYWluLkdldFRleHRFdmVu",
            "dFJlc3BvbnNlIhyC0+STAhYSFC92MS9kb21haW4vdGV4dEV2ZW50QiNaIWJp",
            "dGJ1Y2tldC5vcmcvQXh4b25zb2Z0L2JsL2RvbWFpbmIGcHJvdG8z"));
      // Reading each dependency's Descriptor runs that class's own initializer first, so imported
      // types resolve. Property names map to schema fields in order. The null arguments mean no
      // top-level enums or extensions, and no oneofs, nested enums, extensions or nested messages
      // per message.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Api.AnnotationsReflection.Descriptor, global::Norvivio.Bl.Primitive.ColorReflection.Descriptor, global::Norvivio.Bl.Primitive.FontReflection.Descriptor, global::Norvivio.Bl.Primitive.KeyWordsReflection.Descriptor, global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Domain.GetTextEventRequest), global::Norvivio.Bl.Domain.GetTextEventRequest.Parser, new[]{ "AccessPoint" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Domain.GetTextEventResponse), global::Norvivio.Bl.Domain.GetTextEventResponse.Parser, new[]{ "AccessPoint", "BeginWords", "EndWords", "BackgroundColor", "SampleDuration", "SampleOffset", "EraseAfterEnd", "Position", "Opacity", "Font", "KeyWords" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
