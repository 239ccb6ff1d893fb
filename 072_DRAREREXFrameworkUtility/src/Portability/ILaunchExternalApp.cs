/*
 * Declares two ways to start an external program: as a console subprocess, or as ProcessStartInfo
 * settings.
 */
using System.Diagnostics;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.Utility.Portability
{
    public interface ILaunchExternalApp
    {
        ConsoleSubprocess StartConsoleSubprocess(string fileName, string arguments = null);

        /// <summary>
        /// Callers may omit arguments, which then defaults to null.
        /// </summary>
        ProcessStartInfo GetStartInfo(string fileName, string arguments = null);
    }
}
