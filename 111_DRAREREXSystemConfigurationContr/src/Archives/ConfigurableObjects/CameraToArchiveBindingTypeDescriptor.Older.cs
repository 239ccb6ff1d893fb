namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

    /// <summary>
    /// The older form of the binding's descriptor (Descriptors.CameraToArchiveBindingTypeDescriptor edits the unit-based
    /// pair): the older binding node reads and sets its values by name: Mode, CustomFPS, FrameRate, BufferingTime,
    /// TimeZone and DefaultArchive, each read from the binding, its archive binding and the camera.
    /// </summary>
    public class CameraToArchiveBindingTypeDescriptor : BaseObjectDescriptor
    {
        private readonly CameraToArchiveBinding _binding;

        public CameraToArchiveBindingTypeDescriptor(CameraToArchiveBinding binding)
            : base(false, binding)
        {
            _binding = binding;
            InitializePropertyDescriptors();
        }

        public bool DefaultArchive
        {
            get { return GetPropertyValueByName<bool>("DefaultArchive"); }
            set { SetPropertyValue((PropertyName)"DefaultArchive", value); }
        }

        /// <summary>
        /// Reads the values from the binding again.
        /// </summary>
        public void RefillObjectProperties()
        {
            Update();
        }

        public T GetPropertyValueByName<T>(string name)
        {
            return GetPropertyValue<T>((PropertyName)name);
        }

        /// <summary>
        /// A frame rate of 0 in the archive binding means the camera's own rate, so a custom rate is one above 0.
        /// </summary>
        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            var archiveBinding = _binding.GetArchiveBinding();
            uint frameRate = archiveBinding != null ? archiveBinding.MaximumFramerate : 0;
            uint bufferingTime = archiveBinding != null ? archiveBinding.BufferingTime : 0;
            var mode = _binding.WritingMode;
            var timeZone = mode == Framework.UI.Contracts.WinFormsControls.CameraToArchiveWritingMode.InsideOfTimeZone
                ? _binding.GetWriteArchiveTimezone()
                : null;

            return new List<PropertyDescriptor>
            {
                ValuePropertyDescriptor.Create("Mode", mode),
                ValuePropertyDescriptor.Create("CustomFPS", frameRate != 0),
                ValuePropertyDescriptor.Create("FrameRate", frameRate),
                ValuePropertyDescriptor.Create("BufferingTime", bufferingTime),
                ValuePropertyDescriptor.Create("TimeZone", timeZone),
                ValuePropertyDescriptor.Create("DefaultArchive", _binding.Camera.DefaultArchive == _binding.Archive)
            };
        }
    }
}
