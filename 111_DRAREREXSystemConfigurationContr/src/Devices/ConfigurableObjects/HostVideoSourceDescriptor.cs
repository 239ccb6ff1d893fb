/*
 * Produces display strings for one host video source: address, vendor, model, geo-location,
 * azimuth, frame rate, resolution and stream names. Address, vendor and model are read from the
 * unit's IpDevice on every access. The other five are computed lazily on first read and then
 * cached for the object's lifetime. Resolution, frame rate and stream names share one lazily built
 * array of the unit's video-streaming sub-units, with duplicates removed by AccessPoint. Multiple
 * values are joined with "/".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class HostVideoSourceDescriptor : IHostVideoSourceDescriptor
    {
        #region fields

        private readonly HostVideoSource _bsObject;

        private readonly Lazy<string> _resolution;

        private readonly Lazy<string> _geoLocation;

        private readonly Lazy<string> _azimuth;

        private readonly Lazy<string> _frameRate;

        private readonly Lazy<string> _videoStream;

        #endregion

        #region constructor

        public HostVideoSourceDescriptor(IVideoSourceUnitTypeDescriptor videoSourceUnit)
        {
            _bsObject = new HostVideoSource(videoSourceUnit);
            // DistinctBy keeps the first stream for each AccessPoint; for example, two streams on
            // the same access point count once. The array is built once and shared by three
            // properties.
            var uniqueStreams = new Lazy<IUnitTypeDescriptor[]>(() => _bsObject.Unit.GetUnitsOfType(DRAREREX.BusinessLayer.Contracts.Configurator.UnitType.VideoStreaming).DistinctBy(stream => stream.AccessPoint).ToArray());

            _resolution = new Lazy<string>(() =>
            {
                // A unit with no streaming sub-units shows an empty resolution instead of an empty
                // join.
                if (uniqueStreams.Value.IsNullOrEmpty()) { return string.Empty; }

                var resolutions = new List<string>();
                uniqueStreams.Value.ForEach(stream =>
                {
                    var resolutionProperty = stream.Properties.FirstOrDefault(prop => prop.Name == DRAREREX.Framework.UI.Utility.PropertyName.Resolution)?.WrappedProperty;
                    if (resolutionProperty is IUnitPropertyDescriptor wProp)
                    {
                        // The raw value is matched case-insensitively against each enum item's
                        // ValueString, and the item's Name is shown. Streams without a constraint
                        // or without a matching item are skipped, so the result can hold fewer
                        // entries than there are streams.
                        var itemString = wProp.EnumConstraint?.Items.FirstOrDefault(item => string.Equals(wProp.Value.ToString(), item.ValueString, StringComparison.OrdinalIgnoreCase));
                        if (itemString != null)
                        {
                            resolutions.Add(itemString.Name);
                        }
                    }
                });

                return joinProperties(resolutions);
            });

            _geoLocation = new Lazy<string>(() =>
            {
                // These defaults remain 0 if reading a property throws, which then falls through
                // to the empty-result check below.
                double latitude = 0;
                double longitude = 0;
                try
                {
                    // Simple cameras keep their geo-location on the IpDevice; other devices keep
                    // it on the video source unit itself.
                    if (_bsObject.Unit.IpDevice.IsSimpleCamera)
                    {
                        latitude = _bsObject.Unit.IpDevice.GetPropertyValue<double>(DRAREREX.Framework.UI.Utility.PropertyName.GeoLocationLatitude);
                        longitude = _bsObject.Unit.IpDevice.GetPropertyValue<double>(DRAREREX.Framework.UI.Utility.PropertyName.GeoLocationLongitude);
                    }
                    else
                    {
                        latitude = _bsObject.Unit.GetPropertyValue<double>(DRAREREX.Framework.UI.Utility.PropertyName.GeoLocationLatitude);
                        longitude = _bsObject.Unit.GetPropertyValue<double>(DRAREREX.Framework.UI.Utility.PropertyName.GeoLocationLongitude);
                    }
                }
                catch (Exception e)
                {
                    Logging.Log.Warn(e, "Invalid camera properties for geolocation: latitude, longitude");
                }
                // Only the pair 0,0 counts as unset; latitude 0 with longitude 12.5 still yields
                // "0; 12.5".
                if (latitude == 0 && longitude == 0)
                {
                    return string.Empty;
                }

                // Doubles are converted with the current culture, so the decimal separator follows
                // the machine settings.
                return latitude + "; " + longitude;
            });

            _azimuth = new Lazy<string>(() =>
            {
                double value = 0;
                try
                {
                    if (_bsObject.Unit.IpDevice.IsSimpleCamera)
                    {
                        value = _bsObject.Unit.IpDevice.GetPropertyValue<double>(DRAREREX.Framework.UI.Utility.PropertyName.GeoLocationAzimuth);
                    }
                    else
                    {
                        value = _bsObject.Unit.GetPropertyValue<double>(DRAREREX.Framework.UI.Utility.PropertyName.GeoLocationAzimuth);
                    }
                }
                catch (Exception e)
                {
                    Logging.Log.Warn(e, "Invalid camera properties for geolocation: azimuth");
                }
                // Unlike geo-location, a missing or failed azimuth is shown as "0" rather than an
                // empty string.
                return value.ToString();
            });

            _frameRate = new Lazy<string>(() =>
            {
                if (uniqueStreams.Value.IsNullOrEmpty()) { return string.Empty; }

                var frameRates = new List<string>();
                uniqueStreams.Value.ForEach(stream =>
                {
                    var fpsProperty = stream.Properties.FirstOrDefault(prop => prop.Name == DRAREREX.Framework.UI.Utility.PropertyName.Fps);
                    // Streams with no Fps property or a null value are left out of the list.
                    if (fpsProperty?.Value != null)
                    {
                        frameRates.Add(fpsProperty.Value.ToString());
                    }
                });
                return joinProperties(frameRates);
            });

            _videoStream = new Lazy<string>(() =>
            {
                if (uniqueStreams.Value.IsNullOrEmpty()) { return string.Empty; }

                // For example, streams named A and B produce "A/B", in array order.
                return joinProperties(uniqueStreams.Value.Select(stream => stream.DisplayName));
            });
        }

        #endregion

        #region IHostVideoSourceDescriptor

        public HostVideoSource BusinessObject => _bsObject;

        public string Address => _bsObject.Unit.IpDevice.IpAddress;

        public string Vendor => _bsObject.Unit.IpDevice.Vendor;

        public string Model => _bsObject.Unit.IpDevice.ModelDisplayName;

        public string GeoLocation => _geoLocation.Value;

        public string Azimuth => _azimuth.Value;

        public string VideoStream => _videoStream.Value;

        public string FrameRate => _frameRate.Value;

        public string Resolution => _resolution.Value;

        #endregion

        #region private

        /// <summary>
        /// An empty sequence yields an empty string; the separator appears only between values.
        /// </summary>
        private string joinProperties(IEnumerable<string> properties)
        {
            return string.Join("/", properties);
        }

        #endregion 

    }
}
