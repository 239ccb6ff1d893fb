using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Converter for linked AcfA.
    /// </summary>
    public class LinkedAcfaConverter : LinkedAcfaListConverter
    {
        /// <summary>
        /// Converts the specified value to a string representation.
        /// </summary>
        public override object ConvertTo(
            global::System.ComponentModel.ITypeDescriptorContext context,
            global::System.Globalization.CultureInfo culture,
            object value,
            Type destinationType)
        {
            // Only a single string key is handled here; other values, such as lists, go to the
            // list conversion of the base class.
            if (value is not string key || context == null || destinationType != typeof(string))
                return base.ConvertTo(context, culture, value, destinationType);

            if(key.IsNullOrEmpty())
                return StringResources.HostableTypeDescriptor_AlternativeCameraView_NotSelected;

            // The single key is wrapped in a list so the shared cache lookup can be reused.
            var links = new List<string> { key };

            // Output mandatory results from cache, request other names
            var apDisplayNames = GetAcfaDisplayNamesFromCache(context, links, out var needToLoadAccessPoints);

            // Enqueue (non-blocking) if we have something to request
            if (needToLoadAccessPoints.Any())
            {
                // The whole one-item list is queued, which equals the items that need loading.
                EnqueueLoadRequest(context, links);
            }

            // Display what we got
            if (apDisplayNames.Any())
            {
                // A cached name is shown even when it is expired and queued for reload.
                return apDisplayNames.First();
            }

            if (needToLoadAccessPoints.Any())
            {
                return $"[{StringResources.Global_Loading}]";
            }

            // Reached when the settings attribute is missing, since then nothing is cached or
            // queued.
            return StringResources.HostableTypeDescriptor_AlternativeCameraView_NotSelected;
        }
    }
}
