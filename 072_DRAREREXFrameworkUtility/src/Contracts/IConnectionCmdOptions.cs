/*
 * Groups read-only login, password, server and safe-mode values, and implementers decide where
 * they come from.
 */
namespace DRAREREX.Framework.Utility.Contracts
{
    public interface IConnectionCmdOptions
    {
        string Login { get; }

        string Password { get; }

        string Server { get; }

        bool SafeMode { get; }
    }
}
