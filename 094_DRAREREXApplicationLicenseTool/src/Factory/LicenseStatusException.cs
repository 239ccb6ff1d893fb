using System;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Application.LicenseTool.Factory
{
    /// <summary>
    /// A licence operation that the licence service refused; its message is the text the wizard shows.
    /// </summary>
    internal class LicenseStatusException : Exception
    {
        public LicenseStatusException(string message)
            : base(message)
        {
        }

        public static LicenseStatusException LicenseDistributingFailedError()
        {
            return new LicenseStatusException(StringResources.LicenseTool_Activation_DistributeActivationKeyError);
        }
    }
}
