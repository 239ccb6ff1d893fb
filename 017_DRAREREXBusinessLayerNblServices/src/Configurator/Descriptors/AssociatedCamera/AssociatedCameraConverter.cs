/*
 * Turns an access-point string into display text for a property grid cell. A non-empty access
 * point is looked up first among cameras and then among common devices of the descriptor's domain,
 * and the found component's display id with name is shown. An empty string, or one that matches
 * nothing, shows the localized "not selected" text. The last lookup is held in `_lastCamera` for
 * one second, so repeated redraws of the same cell do not search again.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.AssociatedCamera
{
    public class AssociatedCameraConverter : TypeConverter
    {
        #region TypeConverter overrides

        /// <summary>
        /// Offers no fixed list of values, so the grid shows no value list from this converter;
        /// picking a camera is left to the property's editor.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext? context)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
        {
            // Non-string values, and calls without a context, go to the base converter, because
            // the lookup needs `context.Instance` to find the domain.
            if (value != null && context != null)
            {
                if (value is string accessPoint)
                {
                    DisplayNameValue<string> str = DisplayNameValue<string>.Empty;
                    if (!accessPoint!.IsNullOrEmpty())
                    {
                        str = searchCamera(context, accessPoint);
                    }
                    // A miss comes back as `DisplayNameValue<string>.Empty`, so an access point
                    // that matches no device shows the same text as an empty one.
                    return !str.IsEmpty ? str.DisplayName : StringResources.HostableTypeDescriptor_AlternativeCameraView_NotSelected;
                }
                else
                    return base.ConvertTo(context, culture, value, destinationType);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion

        #region private

        private DisplayNameValue<string> searchCamera(ITypeDescriptorContext context, string accessPoint)
        {
            // A cached entry is reused only if its Value equals the requested access point and it
            // is under 1000 ms old. For example, a lookup at t=0 repeated at t=400 ms returns the
            // cached entry, while a repeat at t=1200 ms searches again.
            if (_lastCamera.empty.Value == accessPoint)
            {
                if ((DateTimeOffset.UtcNow - _lastCamera.time).TotalMilliseconds < 1000)
                    return _lastCamera.empty;
            }

            if (context.Instance is IUnitTypeDescriptor unitTypeDescriptor)
            {
                // The async search is run through CallHelper.RunSynchronously because ConvertTo
                // must return its text directly.
                var deviceStrings = CallHelper.RunSynchronously(async () =>
                {
                    var collections = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection
                        .GetRoot(unitTypeDescriptor.Domain).DomainComponentCollections;

                    IComponentIdentity? result = await collections.SearchCameraAsync(accessPoint);

                    // Common devices are searched only when no camera matches the access point.
                    return result ?? await collections.SearchCommonDeviceAsync(accessPoint);
                });

                if (deviceStrings != null)
                {
                    var cameraDisplayId = new DisplayNameValue<string>(deviceStrings.DisplayIdWithName, accessPoint);
                    _lastCamera = (cameraDisplayId, DateTimeOffset.UtcNow);
                    return cameraDisplayId;
                }
            }

            // A failed lookup, or a context instance that is not an IUnitTypeDescriptor, still
            // records the time, together with the Empty value.
            _lastCamera = (DisplayNameValue<string>.Empty, DateTimeOffset.UtcNow);
            return _lastCamera.empty;
        }

        #endregion

        (DisplayNameValue<string> empty, DateTimeOffset time) _lastCamera;
    }
}
