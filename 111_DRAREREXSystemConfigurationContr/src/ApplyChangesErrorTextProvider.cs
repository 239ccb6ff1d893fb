/*
 * Turns an exception raised while applying deferred changes into a localized message for the user.
 * Only a UnitsFailedException whose failed units include an archive volume gets a detailed
 * multi-line text, and every other case gets the generic error string.
 */
using System;
using System.Linq;
using System.Text;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.System.Configuration.Controllers
{
    public static class ApplyChangesErrorTextProvider
    {
        public static string GetErrorText(Exception ex)
        {
            var unitsFailedException = ex as UnitsFailedException;
            // Any other exception type, and a null ex (because as yields null), falls through to
            // the generic message.
            if (unitsFailedException != null)
                return getErrorText(unitsFailedException);

            return StringResources.Root_ApplyingDeferredChangesError;
        }

        private static string getErrorText(UnitsFailedException unitsFailed)
        {
            // A null Failed list is treated the same as one that has no archive volume.
            if (unitsFailed.Failed != null)
                if (unitsFailed.Failed.Any(unit => (UnitType)unit.Type == UnitType.ArchiveVolume))
                {
                    var result = new StringBuilder();
                    // The text is laid out as the generic error, then ". ", then the details label
                    // and a colon, followed by a blank line and the volume-creation message.
                    result.AppendLine(StringResources.Root_ApplyingDeferredChangesError + ". " + StringResources.Global_Details + ":");
                    result.AppendLine();
                    result.AppendLine(StringResources.ArchiveConfiguration_CreteVolumeErrorMessage);
                    return result.ToString();
                }

            return StringResources.Root_ApplyingDeferredChangesError;
        }
    }
}
