using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Config
{
  // The commit error enum of the descriptor that SharedKeyValueStorage.g.cs leaves to this file, with the name 011's
  // shared key-value storage uses.
  public sealed partial class SharedKVCommitResponse
  {
    public static partial class Types
    {
      public enum EErrorCode {
        [pbr::OriginalName("EOK")] Eok = 0,
        [pbr::OriginalName("EConflict")] Econflict = 1,
        [pbr::OriginalName("EConflict", PreferredAlias = false)] Conflict = 1,
      }
    }
  }
}
