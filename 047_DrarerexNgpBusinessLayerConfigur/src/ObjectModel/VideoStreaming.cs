/*
 * Models one video stream of a channel unit whose properties come from a device UnitType
 * description. The constructor creates a dynamic properties container from the unit type and
 * resets it to defaults. It then decides whether fps has a single fixed value, builds a display
 * name from the stream index and its codecs or id, and records whether the stream can serve as an
 * auxiliary raw stream. It also collects supported resolutions, either from a direct resolution
 * property or through the tvStandard dependent types. GetVideoCodec, GetFPS and GetResolution read
 * the current dynamic values through type descriptors and converters. Changes to ExpectedFps or to
 * any dynamic property raise PropertyChanged and mark the parent channel dirty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.Terms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    [TypeDescriptionProvider(typeof(DynamicPropertiesTypeDescriptionProvider))]
    public class VideoStreaming : ISupportDynamicProperties, INotifyPropertyChanged
    {
        /// <summary>
        /// Immutable pair of a stream and an on/off flag.
        /// </summary>
        public class Enabler
        {
            public readonly VideoStreaming Stream;
            public readonly bool Enabled;

            public Enabler(VideoStreaming stream, bool enabled)
            {
                Stream = stream;
                Enabled = enabled;
            }
        }

        /// <summary>
        /// Used unless the constructor receives an explicit expectedFps.
        /// </summary>
        private const int DEFAULT_EXPECTED_FPS = 30;

        private readonly int _id;
        private readonly Settings _settings;
        private readonly VideoChannelUnit _parent;
        /// <summary>
        /// Keyed by the resolution property's value string. The constructor fills it once with
        /// every supported resolution.
        /// </summary>
        private readonly IDictionary<string, System.Drawing.Size> _supportedResolutionList = new Dictionary<string, System.Drawing.Size>();
        private readonly DynamicPropertiesContainer _dynamicProperiesContainer;
        private readonly string _name;
        private UnitType _unitType;
        private bool _expectedFpsBrowsable;

        private int _expectedFps = DEFAULT_EXPECTED_FPS;
        private bool _canBeUsedAsAuxillaryRawStream;
        /// <summary>
        /// Starts true so the first ExpectedFpsBrowsable assignment in initializeProperties is not
        /// ignored.
        /// </summary>
        private bool _multipleFpsValuesAvailable = true;

        internal VideoStreaming(VideoChannelUnit parent, UnitType unitType, bool genericStreaming, int? expectedFps = null)
        {
            if (expectedFps != null) _expectedFps = expectedFps.Value;

            _parent = GuardBl.ArgumentNotNull(parent, "parent");
            _unitType = GuardBl.ArgumentNotNull(unitType, "unitType");

            // The container must exist and hold defaults before initializeProperties runs, because
            // the ExpectedFpsBrowsable setter looks up the fps visibility property in it.
            var additionalVisibleAttributes = initAdditionalAttributes(unitType);
            _dynamicProperiesContainer = new DynamicPropertiesContainer(GetType(), unitType,
                additionalVisibleAttributes, dynamicPropertyChanged);
            _dynamicProperiesContainer.ResetToDefault(this);

            initializeProperties();

            _settings = new Settings(this);
            _id = unitType.Index;

            string id = null;
            // An id of "Auto" is treated the same as having no id.
            if (genericStreaming && unitType.Id != "Auto")
            {
                id = unitType.Id;
            }

            string[] videoCodecs = getVideoCodecs();
            // The codec list is hidden when there are no codecs, or for a generic stream whose
            // only codec is "Auto". For example, index 2 with codecs H264 and MJPEG and no id
            // gives "2. H264/MJPEG", while index 1 with no codecs gives "1. stream".
            bool showVideoCodecsName = videoCodecs.Any() == false;
            if (genericStreaming && videoCodecs.Length == 1)
            {
                showVideoCodecsName = videoCodecs.First() == "Auto";
            }

            if (showVideoCodecsName)
            {
                _name = string.Format("{0}. {1}", unitType.Index, string.IsNullOrEmpty(id) ? "stream" : id);
            }
            else
            {
                _name = string.Format("{0}. {1}", unitType.Index, string.IsNullOrEmpty(id) ? String.Join("/", videoCodecs) : id);
                // True only when the driver works on the device host alone and no codec fails the
                // raw check, so every listed codec is raw.
                _canBeUsedAsAuxillaryRawStream = unitType.Driver.WorksOnDeviceHostOnly 
                    && videoCodecs.FirstOrDefault(codec => VideoHelpers.IsRawCodec(codec, unitType.Driver) == false) == null;
            }

            // Called with allSupported left true, so resolutions from every tvStandard are
            // included.
            getResolutionList(_supportedResolutionList);
        }

        /// <summary>
        /// Looks for fps directly, or else under the first tvStandard value's dependent type. fps
        /// counts as fixed when its range has equal minimum and maximum or its enum has exactly one
        /// value.
        /// </summary>
        private void initializeProperties()
        {
            UnitProperty fpsProperty;
            if (!_unitType.Properties.TryGetValue("fps", out fpsProperty))
            {
                UnitProperty tvStandardProperty;
                if (!_unitType.Properties.TryGetValue("tvStandard", out tvStandardProperty))
                {
                    return;
                }

                if (!tvStandardProperty.Values.First().DependentUnitType.Properties.TryGetValue("fps", out fpsProperty))
                {
                    return;
                }
            }

            if ((fpsProperty.HasRange && fpsProperty.Range.Maximum == fpsProperty.Range.Minimum)
                || (fpsProperty.HasValueEnum && fpsProperty.ValueEnum.Values.Length == 1))
            {
                // This runs while _multipleFpsValuesAvailable is still true so the setter takes
                // effect. Clearing the flag afterwards locks ExpectedFpsBrowsable at true.
                ExpectedFpsBrowsable = true;
                _multipleFpsValuesAvailable = false;
            }
        }

        /// <summary>
        /// With allSupported false, only default tvStandard values contribute. When a direct
        /// resolution property exists, the flag has no effect.
        /// </summary>
        private void getResolutionList(IDictionary<string, System.Drawing.Size> resolutionList, bool allSupported = true)
        {
            UnitProperty resolutionProperty;
            if (_unitType.Properties.TryGetValue("resolution", out resolutionProperty))
            {
                addResolutionProperty(resolutionList, resolutionProperty);
            }
            else
            {
                UnitProperty tvStandardProperty;
                if (_unitType.Properties.TryGetValue("tvStandard", out tvStandardProperty))
                {
                    foreach (var tvStandard in tvStandardProperty.Values)
                    {
                        if (allSupported || tvStandard.IsDefaultValue)
                        {
                            if (tvStandard.DependentUnitType.Properties.TryGetValue("resolution", out resolutionProperty))
                            {
                                addResolutionProperty(resolutionList, resolutionProperty);
                            }
                        }
                    }
                }
            }
        }

        private void addResolutionProperty(IDictionary<string, System.Drawing.Size> resolutionList, UnitProperty resolutionProperty)
        {
            if (resolutionProperty != null)
            {
                foreach (var res in resolutionProperty.Values)
                {
                    var resolutionPropertyValue = res as ResolutionPropertyValue;
                    if (resolutionPropertyValue != null)
                    {
                        var resolutionName = resolutionPropertyValue.Value as string;
                        // When several tv standards share a resolution name, the first entry added
                        // is kept.
                        if (!resolutionList.ContainsKey(resolutionName))
                        {
                            resolutionList.Add(resolutionName, resolutionPropertyValue.Resolution);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Supplies localized display name and description keys for the fps, resolution and
        /// tvStandard dynamic properties.
        /// </summary>
        private IDictionary<string, IEnumerable<Attribute>> initAdditionalAttributes(UnitType unitType)
        {
            var visibleAttributes = new Dictionary<string, IEnumerable<Attribute>>();
            var attributes = new List<Attribute>();
            attributes.Add(new LocalizedDisplayNameAttribute("VideoChannelUnit_Fps"));
            attributes.Add(new LocalizedDescriptionAttribute("VideoChannelUnit_FpsDescription"));
            visibleAttributes.Add("fps", attributes);

            attributes = new List<Attribute>();
            attributes.Add(new LocalizedDisplayNameAttribute("VideoChannelUnit_Resolution"));
            attributes.Add(new LocalizedDescriptionAttribute("VideoChannelUnit_ResolutionDescription"));
            visibleAttributes.Add("resolution", attributes);

            attributes = new List<Attribute>();
            attributes.Add(new LocalizedDisplayNameAttribute("VideoChannelUnit_TvStandard"));
            attributes.Add(new LocalizedDescriptionAttribute("VideoChannelUnit_TvStandardDescription"));
            visibleAttributes.Add("tvStandard", attributes);

            return visibleAttributes;
        }

        /// <summary>
        /// Callback from the container, so edits to dynamic properties dirty the parent just like
        /// edits to ExpectedFps.
        /// </summary>
        private void dynamicPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
            _parent.SetDirty();
        }

        [Browsable(false)]
        public IDictionary<string, Size> SupportedResolutionList {
            get { return this._supportedResolutionList; }
        }

        [Browsable(false)]
        public int StreamId
        {
            get { return this._id; }
        }

        [VariableBrowsable("ExpectedFpsBrowsable")]
        [MetaParameter("expectedFps")]
        [ValueRange(0, 60)]
        [LocalizedDisplayName("VideoChannelUnit_ExpectedFps")]
        [LocalizedDescription("VideoChannelUnit_ExpectedFpsDescription")]
        public int ExpectedFps
        {
            get { return _expectedFps; }
            set
            {
                // The setter does not enforce the ValueRange attribute. It only notifies and marks
                // the parent dirty when the value changes.
                if (_expectedFps != value)
                {
                    _expectedFps = value;
                    OnPropertyChanged("ExpectedFps");
                    _parent.SetDirty();
                }
            }
        }

        // Показывает следует ли использовать свойство ExpectedFps при создании конфигурации или свойство из _dynamicPropertiesContainer, 
        // которое является настоящим значение fps.
        [Browsable(false)]
        public bool ExpectedFpsBrowsable
        {
            get { return _expectedFpsBrowsable; }
            set
            {
                // Once fps is known to be fixed, assignments are ignored and the flag stays true.
                if (_multipleFpsValuesAvailable == false)
                {
                    return;
                }

                if (_expectedFpsBrowsable != value)
                {
                    _expectedFpsBrowsable = value;
                    OnPropertyChanged("ExpectedFpsBrowsable");

                    // The container's visibility flag for the real fps property is set to the
                    // opposite of this flag, so only one of the two fps settings is shown at a
                    // time.
                    var descriptor = SafeTypeDescriptor.Find(_dynamicProperiesContainer.GetDynamicProperties(), PropertyNameBuilder.MakeVisibleName("fps"));
                    if (descriptor != null)
                    {
                        // Указываем, эквивалентно ли свойство ExpectedFps реальному свойству fps, и поэтому нам нет смысла второй раз вычислять итоговое значение fps
                        descriptor.SetValue(this, !value);
                    }
                }
            }
        }

        [Browsable(false)]
        public bool CanBeUsedAsAuxillaryRawStream
        {
            get
            {
                return this._canBeUsedAsAuxillaryRawStream;
            }
        }

        public string GetVideoCodec()
        {
            PropertyDescriptor videoCodecDescriptor = SafeTypeDescriptor.Find(this, @"videoCodec");
            if (videoCodecDescriptor == null)
            {
                // "unknown" is returned both when no videoCodec property exists and when its
                // converted value is empty.
                return "unknown";
            }

            object dynamicValue = videoCodecDescriptor.GetValue(this);
            // The converter is chosen from the runtime type of the value and converts it to the
            // descriptor's property type before the cast.
            TypeConverter converter = TypeDescriptor.GetConverter(dynamicValue);
            var codec = (string)converter.ConvertTo(null, null, dynamicValue, videoCodecDescriptor.PropertyType);
            return string.IsNullOrEmpty(codec) ? "unknown" : codec;
        }

        public int GetFPS()
        {
            // A fixed fps, or a missing fps property, falls back to ExpectedFps. Otherwise the
            // dynamic fps value is converted and returned.
            if (ExpectedFpsBrowsable)
            {
                return ExpectedFps;
            }            

            PropertyDescriptor frameRateDescriptor = SafeTypeDescriptor.Find(this, @"fps");
            if (frameRateDescriptor == null)
            {
                return ExpectedFps;
            }

            object dynamicValue = frameRateDescriptor.GetValue(this);
            TypeConverter converter = TypeDescriptor.GetConverter(dynamicValue);
            var fps = (int)converter.ConvertTo(null, null, dynamicValue, frameRateDescriptor.PropertyType);
            return fps;
        }

        public string GetResolution()
        {
            PropertyDescriptor descriptor = SafeTypeDescriptor.Find(this, "resolution");
            if (descriptor == null)
            {
                return null;
            }

            object dynamicValue = descriptor.GetValue(this);
            TypeConverter converter = TypeDescriptor.GetConverter(dynamicValue);
            var resolution = (string)converter.ConvertTo(null, null, dynamicValue, descriptor.PropertyType);
            System.Drawing.Size supportedResolution;
            // The raw resolution name is translated through the supported list. For example, an
            // entry mapping to a size of 1280 by 720 is returned as "1280x720", and a name not in
            // the list gives null.
            if (_supportedResolutionList.TryGetValue(resolution, out supportedResolution))
            {
                // Для удобства даем эквивалентное представление
                return string.Format("{0}x{1}", supportedResolution.Width, supportedResolution.Height);
            }

            return null;
        }

        public IDictionary<string, System.Drawing.Size> GetDefaultResolutionList()
        {
            var resolutionList = new Dictionary<string, System.Drawing.Size>();
            // Builds a new dictionary on each call, limited to resolutions under default
            // tvStandard values.
            getResolutionList(resolutionList, allSupported: false);
            return resolutionList;
        }

        private string[] getVideoCodecs()
        {
            List<string> codecs = new List<string>();

            UnitProperty unitProperty;
            if (_unitType.Properties.TryGetValue(@"videoCodec", out unitProperty))
            {
                foreach (PropertyValue value in unitProperty.Values)
                {
                    // Codec names are the display values, in the order the unit property lists
                    // them.
                    codecs.Add(value.DisplayValue);
                }
            }
            return codecs.ToArray();
        }

        [Browsable(false)]
        public string Name
        {
            get
            {
                return this._name;
            }
        }

        [Browsable(false)]
        public ISettings Settings
        {
            get
            {
                return _settings;
            }
        }

        IDynamicPropertiesContainer ISupportDynamicProperties.DynamicPropertiesContainer
        {
            get
            {
                return _dynamicProperiesContainer;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first so the null check and the call see the same
            // delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
