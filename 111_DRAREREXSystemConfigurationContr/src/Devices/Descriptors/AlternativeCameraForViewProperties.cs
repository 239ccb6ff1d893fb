/*
 * Lets a property grid edit a camera's first and second alternative-view camera names, and
 * supplies the list of candidate cameras to the drop-down editor for those names. The constructor
 * subscribes to the shared adapters cache and calls RefillProperties, which waits for camera
 * storage, reads the stored settings and builds two ValuePropertyDescriptor objects. The
 * attributes of those descriptors point back to this instance as the lazy-load manager. Edits stay
 * in the descriptors until ApplyChangesForCamera copies them into the loaded settings and saves
 * them. Dispose removes the cache subscription; until it is called, the cache's event keeps this
 * object reachable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

using Drarerex.Ngp.BusinessLayer.Configuration;

using PropertyOrderAttribute = DRAREREX.Framework.UI.Utility.PropertyGridCustomization.PropertyOrderAttribute;


namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public class AlternativeCameraForViewProperties : IDisposable, ILazyLoadManager<IEnumerable<KeyValuePair<string, string>>>
    {
        private readonly ICameraConfigurationRepository _configurationRepository;
        private readonly IAlternativeViewCameraAdaptersCache _cache;
        private readonly IBusinessLayerProvider _blProvider;
        
        /// <summary>
        /// Holds the edited first name. The AlternativeCameraName property reads and writes this
        /// descriptor, not _currentSettings. Each RefillProperties call replaces it.
        /// </summary>
        private ValuePropertyDescriptor _alternativeCameraName;
        private ValuePropertyDescriptor _secondAlternativeCameraName;
        /// <summary>
        /// Settings read by the last RefillProperties. ApplyChangesForCamera compares the edited
        /// names against this object, then changes it in place and saves it.
        /// </summary>
        private IAlternativeViewSettings _currentSettings;

        public ICameraAdapter Camera { get; set; }

        public string AlternativeCameraName
        {
            get { return _alternativeCameraName.GetValue(null) as string; }
            set { _alternativeCameraName.SetValue(null, value); }
        }

        public string SecondAlternativeCameraName
        {
            get { return _secondAlternativeCameraName.GetValue(null) as string; }
            set { _secondAlternativeCameraName.SetValue(null, value); }
        }

        public IList<ValuePropertyDescriptor> Properties { get; private set; }

        #region ILazyLoadManager<IEnumerable<KeyValuePair<string,string>>> Members

        /// <summary>
        /// Carries the candidate cameras as key/value pairs from the cache. It is raised by
        /// StartGetValues when the cache is invalidated, and by the handler for the cache's
        /// invalidation event.
        /// </summary>
        public event DataEventHandler<IEnumerable<KeyValuePair<string, string>>> DataReceived;

        #endregion

        public AlternativeCameraForViewProperties(ICameraConfigurationRepository configurationRepository,
                                                  ICameraAdapter camera, IBusinessLayerProvider businessLayerProvider)
        {
            _configurationRepository = configurationRepository;
            _blProvider = businessLayerProvider;

            _cache = _blProvider.AlternativeViewCameraAdaptersCache;
            // This subscription is removed only in Dispose.
            _cache.CacheInvalidated += cache_CacheInvalidated;

            Camera = camera;

            // Camera must be assigned before this call, because RefillProperties reads
            // Camera.Domain.
            RefillProperties();
        }
        
        /// <summary>
        /// Builds new descriptors and a new Properties list, so unsaved edits are lost and callers
        /// holding the old list keep stale descriptors. The result of the storage wait is ignored
        /// here, unlike in ApplyChangesForCamera.
        /// </summary>
        public void RefillProperties()
        {
            _configurationRepository.WaitCameraStorageInitialize(Camera.Domain);
            _currentSettings = _configurationRepository.GetAlternativeViewSettings(Camera);
            Properties = createAndFillProperties();
        }

        /// <summary>
        /// Passes this instance as the component and resets each descriptor that reports it can be
        /// reset. Returns true if at least one was reset.
        /// </summary>
        public bool ResetToDefault()
        {
            bool result = false;
            
            if (_alternativeCameraName.CanResetValue(this))
            {
                _alternativeCameraName.ResetValue(this);
                result = true;
            }

            if (_secondAlternativeCameraName.CanResetValue(this))
            {
                _secondAlternativeCameraName.ResetValue(this);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Copies the edited names into the loaded settings object and saves it only when either
        /// name differs. If storage is not ready, nothing is changed or saved and false is
        /// returned.
        /// </summary>
        public bool ApplyChangesForCamera()
        {
            // Plain string inequality is used, so a stored null and an edited empty string count
            // as a change. Short-circuit evaluation means the storage wait runs only when a name
            // differs.
            if((_currentSettings.AlternativeCameraName != AlternativeCameraName ||
                _currentSettings.SecondAlternativeCameraName != SecondAlternativeCameraName)
                && _configurationRepository.WaitCameraStorageInitialize(Camera.Domain))
            {
                _currentSettings.AlternativeCameraName = AlternativeCameraName;
                _currentSettings.SecondAlternativeCameraName = SecondAlternativeCameraName;

                // The loaded settings were already updated, so a second call with no new edits
                // finds no difference and returns false.
                _configurationRepository.SetAlternativeViewSettings(Camera, _currentSettings);
                return true;
            }
            return false;
        }
        #region IDisposable Members

        public void Dispose()
        {
            _cache.CacheInvalidated -= cache_CacheInvalidated;
        }

        #endregion

        #region ILazyLoadManager<IEnumerable<KeyValuePair<string,string>>> Members

        /// <summary>
        /// When the cache is not invalidated, no event is raised here. Delivery then depends on the
        /// cache raising CacheInvalidated.
        /// </summary>
        public void StartGetValues()
        {
            var items = getCameraAdaptersDisplayNames();
            if (_cache.IsInvalidated)
            {
                CallHelper.Call(DataReceived, this, items);
            }
        }

        #endregion

        private IList<ValuePropertyDescriptor> createAndFillProperties()
        {
            // The order values 0 and 1 set the grid position. The indexes 1 and 2 are appended to
            // the localized label to form each display name. fillAvailableCameras needs both
            // descriptors to exist, so it runs after they are created.
            _alternativeCameraName = createAlternativeCameraForViewDescriptor(0, _currentSettings.AlternativeCameraName, 1);
            _secondAlternativeCameraName = createAlternativeCameraForViewDescriptor(1, _currentSettings.SecondAlternativeCameraName, 2);
            
            fillAvailableCameras();

            return new List<ValuePropertyDescriptor> { _alternativeCameraName, _secondAlternativeCameraName };
        }

        private void fillAvailableCameras()
        {
            fillAvailableCameras(_alternativeCameraName, _currentSettings.AlternativeCameraName);
            fillAvailableCameras(_secondAlternativeCameraName, _currentSettings.SecondAlternativeCameraName);
        }

        /// <summary>
        /// Sets the converter's DisplayValue. A null or empty value gives the not-selected text,
        /// and a value the provider resolves to an adapter gives its DisplayIdWithName. An
        /// unresolved value leaves the previous text unchanged.
        /// </summary>
        private void fillAvailableCameras(ValuePropertyDescriptor alternativeCameraName, string value)
        {
            if (alternativeCameraName == null)
            {
                return;
            }

            // Any converter that is not an AlternativeCameraViewTypeConverter makes this method
            // return without touching the display text.
            var converter = alternativeCameraName.Converter as AlternativeCameraViewTypeConverter;
            if (converter == null)
            {
                return;
            }

            if (String.IsNullOrEmpty(value))
            {
                converter.DisplayValue = StringResources.HostableTypeDescriptor_AlternativeCameraView_NotSelected;
                return;
            }

            ICameraAdapter adapter = _blProvider.GetCameraAdapter(value);
            if (adapter != null)
            {
                converter.DisplayValue = adapter.DisplayIdWithName;
            }
        }
        
        private IEnumerable<KeyValuePair<string, string>> getCameraAdaptersDisplayNames()
        {
            // The current camera is excluded, so it is not offered as its own alternative.
            return _cache.GetAlternativeCamerasExcept(Camera);
        }

        /// <summary>
        /// Each cache invalidation pushes a newly computed list to the listeners.
        /// </summary>
        private void cache_CacheInvalidated(object sender, EventArgs e)
        {
            CallHelper.Call(DataReceived, this, getCameraAdaptersDisplayNames());
        }

        private ValuePropertyDescriptor createAlternativeCameraForViewDescriptor(int order, string value, int index)
        {
            // The same label-plus-index string is used as both the descriptor name and its
            // DisplayName.
            Attribute[] attrs = getAttributeList(StringResources.HostableTypeDescriptor_AlternativeCameraView_Camera + " " + index,
                                                 StringResources.HostableTypeDescriptor_AlternativeCameraView_CameraDescriptor,
                                                 order,
                                                 String.Empty,
                                                 this).ToArray();
            return new ValuePropertyDescriptor(StringResources.HostableTypeDescriptor_AlternativeCameraView_Camera + " " + index,
                                           value, attrs);
        }

        /// <summary>
        /// LazyLoadAlternativeAdaptersAttribute carries the manager (this instance), which
        /// LazyLoadAlternativeAdaptersEditor looks up to fill its list. The converter and editor
        /// types connect the drop-down display and selection.
        /// </summary>
        private static Attribute[] getAttributeList(string displayName,
                                                    string description,
                                                    int order,
                                                    object defaultValue,
                                                    ILazyLoadManager<IEnumerable<KeyValuePair<string, string>>> lazyLoadManager)
        {
            return
                new Attribute[]
                    {
                        new global::System.ComponentModel.DisplayNameAttribute(displayName),
                        new global::System.ComponentModel.CategoryAttribute(
                            StringResources.HostableTypeDescriptor_AlternativeCameraView_CategoryAttribute_Name),
                        new PropertyOrderAttribute(order),
                        new LazyLoadAlternativeAdaptersAttribute(lazyLoadManager),
                        new global::System.ComponentModel.TypeConverterAttribute(typeof(AlternativeCameraViewTypeConverter)),
                        new global::System.ComponentModel.EditorAttribute(typeof(LazyLoadAlternativeAdaptersEditor),
                                                                  typeof(global::System.Drawing.Design.UITypeEditor)),
                        new global::System.ComponentModel.DescriptionAttribute(description),
                        new global::System.ComponentModel.DefaultValueAttribute(defaultValue)
                    };

        }
    }
}
