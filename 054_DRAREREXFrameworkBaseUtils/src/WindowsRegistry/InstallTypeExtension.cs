/*
 * Counts an install type as server only when it equals ServerClient.
 */
namespace DRAREREX.Framework.BaseUtils.WindowsRegistry
{
    public static class InstallTypeExtension
    {
        public static bool IsServer(this InstallType installType)
        {
            return installType == InstallType.ServerClient;
        }
    }
}
