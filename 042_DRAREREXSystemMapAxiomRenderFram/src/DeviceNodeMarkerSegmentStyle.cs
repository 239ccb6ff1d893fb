/*
 * Builds the Axiom material name for a device node segment from a base name, the segment's opened
 * state and the style's processing type, in the form base/size/state. The constructors chain into
 * one that checks the base name and falls back to the default for a null icon name.
 */
using System.Text;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Описывает внешний вид сегмента шкафа на карте.
    /// </summary>
    internal class DeviceNodeMarkerSegmentStyle : IDeviceNodeMarkerSegmentStyle
    {
        public const string DEFAULT_MATERIAL_BASE_NAME = "DeviceNodeMarkerSegment";
        public const string NAMESPACE_DELIMITЕR = "/";
        public const string STATE_NORMAL = "Normal";
        public const string STATE_WARNING = "Warning";
        public const string STATE_ALARM = "Alarm";
        public const string SIZE_SMALL = "Small";
        public const string SIZE_BIG = "Big";

        protected string MaterialBaseName { get; set; }

        public ProcessingType ProcessingType { get; private set; }
        public string IconName { get; private set; }


        /// <summary>
        /// In the default style, DEFAULT_MATERIAL_BASE_NAME serves as both the material base name
        /// and the icon name, with Normal processing.
        /// </summary>
        public DeviceNodeMarkerSegmentStyle()
        : this(DEFAULT_MATERIAL_BASE_NAME, ProcessingType.Normal, DEFAULT_MATERIAL_BASE_NAME)
        {
        }

        public DeviceNodeMarkerSegmentStyle(string materialBaseName)
        : this(materialBaseName, ProcessingType.Normal, DEFAULT_MATERIAL_BASE_NAME)
        {
        }

        public DeviceNodeMarkerSegmentStyle(ProcessingType type, string iconName)
        : this(DEFAULT_MATERIAL_BASE_NAME, type, iconName)
        {
        }

        public DeviceNodeMarkerSegmentStyle(string materialBaseName, ProcessingType type, string iconName)
        {
            MaterialBaseName = Guard.ArgumentNotNullOrEmpty(materialBaseName, "materialBaseName");
            ProcessingType = type;
            // Only a null icon name is replaced; an empty string is kept as given.
            IconName = iconName ?? DEFAULT_MATERIAL_BASE_NAME;
        }

        
        public string GetMaterialName(IDeviceNodeMarkerSegmentEntity segment)
        {
            // Example: base DeviceNodeMarkerSegment, an opened segment and Warning give
            // DeviceNodeMarkerSegment/Big/Warning; a closed segment gives
            // DeviceNodeMarkerSegment/Small/Warning.
            var materialName = new StringBuilder(MaterialBaseName);
            materialName.Append(NAMESPACE_DELIMITЕR);
            string size = segment.IsOpened ? SIZE_BIG : SIZE_SMALL;
            materialName.Append(size);
            materialName.Append(NAMESPACE_DELIMITЕR);

            // A ProcessingType other than the three listed appends nothing, so the name ends with
            // the delimiter.
            switch (ProcessingType)
            {
                case ProcessingType.Alarm:
                    materialName.Append(STATE_ALARM);
                    break;
                case ProcessingType.Warning:
                    materialName.Append(STATE_WARNING);
                    break;
                case ProcessingType.Normal:
                    materialName.Append(STATE_NORMAL);
                    break;
            }
            return materialName.ToString();
        }
    }
}
