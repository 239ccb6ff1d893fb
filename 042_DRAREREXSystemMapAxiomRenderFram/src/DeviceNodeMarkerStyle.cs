/*
 * Chooses the material name for a device node marker from the worst processing type among the
 * segment styles whose keys appear in the node's State, giving base/Alarm, base/Warning or
 * base/Normal. The constructors guarantee a segment dictionary to join against.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.Framework.BaseUtils;
using System.Text;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Описывает внешний вид шкафа на карте.
    /// </summary>
    internal class DeviceNodeMarkerStyle : IpDeviceEquipmentMarkerStyle<IDeviceNodeMarkerEntity>, IDeviceNodeMarkerStyle
    {
        private const string DEFAULT_MATERIAL_BASE_NAME = "DeviceNodeMarker";
        private const string NAMESPACE_DELIMITЕR = "/";
        private const string STATE_NORMAL = "Normal";
        private const string STATE_WARNING = "Warning";
        private const string STATE_ALARM = "Alarm";

        protected string MaterialBaseName { get; set; }

        public string IconName { get; set; }
        public Dictionary<string, IDeviceNodeMarkerSegmentStyle> Segments { get; set; }


        /// <summary>
        /// Defaults to the DeviceNodeMarker base, a TransparentBackground.png icon and no segment
        /// styles, which makes every node Normal.
        /// </summary>
        public DeviceNodeMarkerStyle()
        : this(DEFAULT_MATERIAL_BASE_NAME, "TransparentBackground.png", new Dictionary<string, IDeviceNodeMarkerSegmentStyle>())
        {
        }

        public DeviceNodeMarkerStyle(string materialBaseName, string iconName, Dictionary<string, IDeviceNodeMarkerSegmentStyle> segments)
        {
            MaterialBaseName = Guard.ArgumentNotNullOrEmpty(materialBaseName, "materialBaseName");
            // A null segment dictionary becomes empty so GetMaterialName can always join against
            // it; iconName is stored as given, null included.
            Segments = segments ?? new Dictionary<string, IDeviceNodeMarkerSegmentStyle>();
            IconName = iconName;
        }


        public override string GetMaterialName(IDeviceNodeMarkerEntity deviceNode)
        {
            var materialName = new StringBuilder(MaterialBaseName);
            materialName.Append(NAMESPACE_DELIMITЕR);

            // Inner join: only segment styles keyed by a string present in deviceNode.State count.
            // The query is deferred and is enumerated again by each Any below, and duplicate State
            // entries only repeat rows.
            var segmentsStyle =
                from seg in Segments
                join st in deviceNode.State on seg.Key equals st
                select seg;

            // Alarm outranks Warning, which outranks Normal. For example, State {A, B} with A as
            // Warning and B as Alarm gives DeviceNodeMarker/Alarm, and no match at all gives
            // DeviceNodeMarker/Normal.
            if (segmentsStyle.Any(s => s.Value.ProcessingType == ProcessingType.Alarm))
            {
                materialName.Append(STATE_ALARM);
            }
            else if (segmentsStyle.Any(s => s.Value.ProcessingType == ProcessingType.Warning))
            {
                materialName.Append(STATE_WARNING);
            }
            else
            {
                materialName.Append(STATE_NORMAL);
            }
            return materialName.ToString();
        }
    }
}
