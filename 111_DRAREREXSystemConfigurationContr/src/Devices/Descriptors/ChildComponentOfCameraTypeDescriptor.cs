/*
 * Shows a settings object in a property grid and, when the parent component qualifies, adds a
 * "Camera" drop-down listing the host's IP devices and cameras by short display name. The
 * drop-down's converter asks for its list lazily, which rebuilds a name-to-component map. A name
 * picked in the grid goes through OnObjectPropertyChanged, is mapped back to a component, and
 * becomes SelectedCamera, which raises SelectedCameraChanged. Going the other way, setting
 * SelectedCamera in code writes the matching name back into the grid descriptor. The constructor
 * builds no descriptors, so instances come from Create or from a derived constructor that calls
 * InitializePropertyDescriptors.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using global::System.Collections.Generic;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.LogicalObjects;
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.System.Configuration.Controllers.Devices.Descriptors.Orderers;

    using Drarerex.Ngp.BusinessLayer.Configuration;

    using garvito.ngp.BusinessLayer;

    public class ChildComponentOfCameraTypeDescriptor : SettingsTypeDescriptor
    {
        /// <summary>
        /// Stays null until the camera property is first built, which then defaults it to
        /// ParentCamera.
        /// </summary>
        private garvito.ngp.BusinessLayer.IDeviceComponent _selectedCamera;
        private readonly IObjectNamingService _namingService;

        /// <summary>
        /// Keyed by short display name and left empty until the drop-down first asks for its list.
        /// Before that, OnObjectPropertyChanged cannot resolve any name.
        /// </summary>
        private readonly IDictionary<string, garvito.ngp.BusinessLayer.IDeviceComponent> _cameraNameAndCameraDictionary;
        /// <summary>
        /// Replaced with a new descriptor each time the property collection is rebuilt, and left
        /// unset when the camera property is not needed.
        /// </summary>
        private PropertyDescriptor _camerasPropertyDescriptor;

        public event EventHandler SelectedCameraChanged;

        /// <summary>
        /// The naming service may come back null from the locator; getCameraName then falls back to
        /// the component's Name.
        /// </summary>
        protected ChildComponentOfCameraTypeDescriptor(ISettings settingsObject, garvito.ngp.BusinessLayer.IDeviceComponent parentCamera)
            : base(settingsObject)
        {
            _cameraNameAndCameraDictionary = new Dictionary<string, garvito.ngp.BusinessLayer.IDeviceComponent>();
            _namingService = ServiceLocator.GetInstance<IObjectNamingService>();
            ParentCamera = parentCamera;
        }

        public garvito.ngp.BusinessLayer.IDeviceComponent ParentCamera { get; private set; }

        public garvito.ngp.BusinessLayer.IDeviceComponent SelectedCamera
        {
            get
            {
                return _selectedCamera;
            }

            set
            {
                // A reference comparison, so assigning the same component again neither writes to
                // the grid nor raises the event.
                if (_selectedCamera != value)
                {
                    // The field is updated before the grid value is written. If that write loops
                    // back through OnObjectPropertyChanged, the setter sees the same camera and
                    // stops.
                    _selectedCamera = value;

                    PropertyDescriptorWrapper descriptor;
                    if (_camerasPropertyDescriptor != null && TryGetPropertyWrapper(_camerasPropertyDescriptor, out descriptor))
                    {
                        descriptor.SetValue(this, getCameraName(_selectedCamera));
                    }

                    onSelectedCameraChanged();
                }
            }
        }

        /// <summary>
        /// The constructor is protected, so this is the public way in; it builds the descriptors
        /// only after construction has finished.
        /// </summary>
        public static ChildComponentOfCameraTypeDescriptor Create(ISettings settingsObject, garvito.ngp.BusinessLayer.IDeviceComponent parentCamera)
        {
            var instance = new ChildComponentOfCameraTypeDescriptor(settingsObject, parentCamera);
            instance.InitializePropertyDescriptors();
            return instance;
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            var result = base.GetObjectPropertiesCollection();
            // The camera choice is appended after every property the base class returns.
            addCameraPropertyIfNeeded(result);
            return result;
        }

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            // Names that are not in the map leave SelectedCamera unchanged, but the base handler
            // still runs for every change.
            if (args.PropertyName == "Camera")
            {
                garvito.ngp.BusinessLayer.IDeviceComponent camera;
                _cameraNameAndCameraDictionary.TryGetValue(args.Value.ToString(), out camera);
                if (camera != null)
                {
                    SelectedCamera = camera;
                }
            }

            base.OnObjectPropertyChanged(args);
        }

        /// <summary>
        /// RefreshProperties.All makes the grid query all properties again after a new camera is
        /// picked. The label, category and description strings are reused from the IP server
        /// component resources.
        /// </summary>
        static Attribute[] createCameraNamePropertyDefaultAttributes()
        {
            return new List<Attribute> { new DisplayNameAttribute(StringResources.IpServerComponent_DisplayNameAttribute),
                                         new CategoryAttribute(StringResources.IpServerComponent_CategoryAttribute),
                                         new DescriptionAttribute(StringResources.IpServerComponent_DescriptionAttribute),
                                         new TypeConverterAttribute(typeof(DynamicStringListTypeConverter)),
                                         new ReadOnlyAttribute(false),
                                         new RefreshPropertiesAttribute(RefreshProperties.All) }.ToArray();
        }

        /// <summary>
        /// The default rule adds the property only when the parent is an ICamera that belongs to an
        /// IP server; any other parent gets no camera choice.
        /// </summary>
        protected virtual bool CameraPropertyNeeded()
        {
            if (ParentCamera is ICamera)
            {
                var parentCamera = (ICamera)ParentCamera;
                return parentCamera.BelongsToIpServer();
            }

            return false;
        }

        private void addCameraPropertyIfNeeded(IList<PropertyDescriptor> properties)
        {
            if (!CameraPropertyNeeded())
            {
                return;
            }

            // The first build selects the parent itself, so the drop-down starts on the parent's
            // own name.
            if (_selectedCamera == null)
            {
                _selectedCamera = ParentCamera;
            }

            var cameraName = getCameraName(_selectedCamera);
            _camerasPropertyDescriptor = new ValuePropertyDescriptor("Camera", cameraName, createCameraNamePropertyDefaultAttributes());

            var converter = _camerasPropertyDescriptor.Converter as DynamicStringListTypeConverter;
            if (converter != null)
            {
                // The handler refills the map on every request, so the list follows the host's
                // current devices. The names come out in the order set by
                // FriendlyNamedComponentComparer.
                converter.StringListRequired +=
                    (s, e) =>
                    {
                        fillCameraDictionary();
                        converter.StringList =
                            _cameraNameAndCameraDictionary.Values.OrderBy(o => o, new FriendlyNamedComponentComparer()).Select(getCameraName).ToArray();
                    };
            }

            properties.Add(_camerasPropertyDescriptor);
        }

        /// <summary>
        /// ParentCamera.Host must be non-null here. IP devices are added first and cameras after
        /// them, so a camera whose short name matches an IP device replaces it. For example, a
        /// device and a camera both called "Cam 1" leave one entry, and that entry points at the
        /// camera.
        /// </summary>
        private void fillCameraDictionary()
        {
            _cameraNameAndCameraDictionary.Clear();

            foreach (var ipDevice in ParentCamera.Host.IpDevices)
            {
                var name = getCameraName(ipDevice);
                _cameraNameAndCameraDictionary[name] = ipDevice;
            }

            foreach (var camera in ParentCamera.Host.Cameras)
            {
                var name = getCameraName(camera);
                _cameraNameAndCameraDictionary[name] = camera;
            }
        }

        /// <summary>
        /// A null component gives an empty string, and that name matches no entry in the map.
        /// </summary>
        private string getCameraName(garvito.ngp.BusinessLayer.IDeviceComponent parentCamera)
        {
            if (parentCamera == null)
            {
                return string.Empty;
            }

            return _namingService == null ? parentCamera.Name : _namingService.GetShortDisplayName(parentCamera);
        }

        private void onSelectedCameraChanged()
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = SelectedCameraChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
