/*
 * Wraps a message and a causing exception as one exception type used within this assembly.
 */
using System;

namespace DRAREREX.Application.Common
{
    internal class PackageInstallationException : Exception
    {
        public PackageInstallationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
