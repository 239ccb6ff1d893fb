/*
 * Installation kinds, with explicit values fixing Client at 0 and ServerClient at 1.
 */
namespace DRAREREX.Framework.BaseUtils.WindowsRegistry
{
    public enum InstallType
    {
        Client = 0,
        ServerClient = 1
    }
}
