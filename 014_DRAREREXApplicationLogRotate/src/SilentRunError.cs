/*
 * Usage error for the command line, its message built with String.Format.
 */
using System;

namespace DRAREREX.Application.LogRotate
{
    public class SilentRunError : Exception
    {
        public SilentRunError(string format, params object[] args)
            : base(String.Format(format, args))
        {
        }
    }
}
