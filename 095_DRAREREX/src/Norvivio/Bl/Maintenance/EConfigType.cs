/*
 * Distinguishes a backup of the local configuration (0) from one of the shared configuration (1).
 * 0 is the default value.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Maintenance {

	#region Services
	/// <summary>
	/// Тип бекапа
	/// </summary>
  public enum EConfigType {
    [pbr::OriginalName("LOCAL_CONFIG")] LocalConfig = 0,
    [pbr::OriginalName("SHARED_CONFIG")] SharedConfig = 1,
  }
	#endregion

}
