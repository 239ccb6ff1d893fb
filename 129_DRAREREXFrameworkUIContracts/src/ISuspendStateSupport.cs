/*
 * Can be suspended and resumed, and reports whether it is currently suspended.
 */
namespace DRAREREX.Framework.UI.Contracts
{
    public interface ISuspendStateSupport
    {
        bool IsSuspend { get; }
        void Suspend();
        void Resume();
    }
}
