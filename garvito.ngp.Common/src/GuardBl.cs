using System;

namespace garvito.ngp.Common
{
    /// <summary>
    /// Argument checks of the business-layer code.
    /// </summary>
    public static class GuardBl
    {
        /// <summary>Returns the argument; throws ArgumentNullException naming it when it is null.</summary>
        public static T ArgumentNotNull<T>(T argument, string argumentName) where T : class
        {
            if (argument == null)
                throw new ArgumentNullException(argumentName);
            return argument;
        }
    }
}
