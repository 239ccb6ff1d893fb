/*
 * Builds a Protocol Buffers file descriptor once, in the static constructor, from serialized
 * descriptor bytes embedded as Base64 text, and exposes it through a read-only property. Building
 * it reads LogicServiceReflection.Descriptor, which runs that class's own initialization first. No
 * enum types, extensions or message types are attached to this descriptor.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Logic {
  public static class LogicServiceInternalReflection {
    #region Descriptor
    /// <summary>
    /// Reading this property triggers the static constructor, so callers see a built descriptor; if
    /// decoding or building fails, access throws a TypeInitializationException instead.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this constructor at most once, before the first member access, so the
    /// descriptor is built a single time even under concurrent access.
    /// </summary>
    static LogicServiceInternalReflection() {
      // The Base64 pieces are joined before decoding, because a split point need not fall on a
      // four-character boundary.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ci5heHhvbnNvZnQvYmwvbG9naWMvTG9naWNTZXJ2aWNlLkludGVybmFsLnBy",
            "b3RvEhJheHhvbnNvZnQuYmwubG9naWMaJWF4eG9uc29mdC9ibC9sb2dpYy9M",
            "b2dpY1NlcnZpY2UucHJvdG8yqgcKFExvZ2ljU2VydmljZUludGVybmFsEnkK",
            "FEJhdGNoR2V0QWN0aXZlQWxlcnRzEi8uYXh4b25zb2Z0LmJsLmxvZ2ljLkJh",
            "dGNoR2V0QWN0aXZlQWxlcnRzUmVxdWVzdBowLmF4eG9uc29mdC5ibC5sb2dp",
            "Yy5CYXRjaEdldEFjdGl2ZUFsZXJ0c1Jlc3BvbnNlEoIBChdCYXRjaEZpbHRl",
            "ckFjdGl2ZUFsZXJ0cxIyLmF4eG9uc29mdC5ibC5sb2dpYy5CYXRjaEZpbHRl",
            "ckFjdGl2ZUFsZXJ0c1JlcXVlc3QaMy5heHhvbnNvZnQuYmwubG9naWMuQmF0",
            "Y2hGaWx0ZXJBY3RpdmVBbGVydHNSZXNwb25zZRJ/ChZCYXRjaEJlZ2luQWxl",
            "cnRzUmV2aWV3EjEuYXh4b25zb2Z0LmJsLmxvZ2ljLkJhdGNoQmVnaW5BbGVy",
            "dHNSZXZpZXdSZXF1ZXN0GjIuYXh4b25zb2Z0LmJsLmxvZ2ljLkJhdGNoQmVn",
            "aW5BbGVydHNSZXZpZXdSZXNwb25zZRKIAQoZQmF0Y2hDb250aW51ZUFsZXJ0",
            "c1Jld2lldxI0LmF4eG9uc29mdC5ibC5sb2dpYy5CYXRjaENvbnRpbnVlQWxl",
            "cnRzUmV3aWV3UmVxdWVzdBo1LmF4eG9uc29mdC5ibC5sb2dpYy5CYXRjaENv",
            "bnRpbnVlQWxlcnRzUmV3aWV3UmVzcG9uc2USggEKF0JhdGNoQ2FuY2VsQWxl",
            "cnRzUmV2aWV3EjIuYXh4b25zb2Z0LmJsLmxvZ2ljLkJhdGNoQ2FuY2VsQWxl",
            "cnRzUmV2aWV3UmVxdWVzdBozLmF4eG9uc29mdC5ibC5sb2dpYy5CYXRjaENh",
            "bmNlbEFsZXJ0c1Jldmlld1Jlc3BvbnNlEogBChlCYXRjaENvbXBsZXRlQWxl",
            "cnRzUmV2aWV3EjQuYXh4b25zb2Z0LmJsLmxvZ2ljLkJhdGNoQ29tcGxldGVB",
            "bGVydHNSZXZpZXdSZXF1ZXN0GjUuYXh4b25zb2Z0LmJsLmxvZ2ljLkJhdGNo",
            "Q29tcGxldGVBbGVydHNSZXZpZXdSZXNwb25zZRJ2ChNCYXRjaEVzY2FsYXRl",
            "QWxlcnRzEi4uYXh4b25zb2Z0LmJsLmxvZ2ljLkJhdGNoRXNjYWxhdGVBbGVy",
            "dHNSZXF1ZXN0Gi8uYXh4b25zb2Z0LmJsLmxvZ2ljLkJhdGNoRXNjYWxhdGVB",
            "bGVydHNSZXNwb25zZUIiWiBiaXRidWNrZXQub3JnL0F4eG9uc29mdC9ibC9s",
            "b2dpY2IGcHJvdG8z"));
      // The dependency array must list the descriptors of the files that the serialized descriptor
      // imports, in the same order, so that type references resolve.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Logic.LogicServiceReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, null));
    }
    #endregion
  }
}

#endregion Designer generated code
