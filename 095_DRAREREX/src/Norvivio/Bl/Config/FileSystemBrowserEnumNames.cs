using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Config
{
  // The enum of the descriptor (FileSystemBrowser.g.cs leaves it to this file), with the further names
  // 017's NodeRemoteFileSystem uses for the same values.
  public sealed partial class FSError
  {
    public static partial class Types
    {
      public enum ECode {
        [pbr::OriginalName("OK")] Ok = 0,
        [pbr::OriginalName("NOT_FOUND")] NotFound = 1,
        [pbr::OriginalName("PERMISSIONS_ERROR")] PermissionsError = 2,
        [pbr::OriginalName("NOT_A_DIRECTORY")] NotADirectory = 10,
        [pbr::OriginalName("PERMISSIONS_ERROR", PreferredAlias = false)] AccessDenied = 2,
        [pbr::OriginalName("NOT_A_DIRECTORY", PreferredAlias = false)] NotDirectory = 10,
      }
    }
  }
}
