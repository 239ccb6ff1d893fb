/*
 * A parameterless cdecl callback that native code can call, as ArchiveGroup_AddBreakpoint takes
 * it.
 */
using System.Runtime.InteropServices;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void CallbackDelegate();
}
