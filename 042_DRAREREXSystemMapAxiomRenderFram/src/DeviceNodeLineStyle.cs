using System.Collections.Generic;
using System.Linq;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using Axiom.Core;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Описывает все возможные состояния линии сегмента шкафа.
    /// </summary>
    internal class DeviceNodeLineStyle : IDeviceNodeLineStyle
    {
        internal ILineStyle Default { get; set; }
        internal Dictionary<string, ILineStyle> States { get; set; }


        /// <summary>
        /// Returns the color of the first state style whose key is in the node's states, falling
        /// back to Default and then to transparent.
        /// </summary>
        public ColorEx GetBackgroundColor(IDeviceNodeMarkerEntity deviceNode)
        {
            var style = findStyle(deviceNode);

            // Если не найден соответствующий стиль, то выводим стиль по умолчанию или прозрачную линию.
            if (style == null)
            {
                return Default != null ? Default.Color : ColorEx.Transparent;
            }
            return style.Color;
        }


        /// <summary>
        /// Same lookup as the color; with no match and no Default the width is 0, so no line is
        /// drawn.
        /// </summary>
        public float GetWidth(IDeviceNodeMarkerEntity deviceNode)
        {
            var style = findStyle(deviceNode);

            // Если не найден соответствующий стиль, то выводим стиль по умолчанию или линию с нулевой шириной.
            if (style == null)
            {
                return Default != null ? Default.Width : 0;
            }
            return style.Width;
        }

        private ILineStyle findStyle(IDeviceNodeMarkerEntity deviceNode)
        {
            // The first match in dictionary order wins when several keys match; with no match the
            // pair is default, so Value is null. States must not be null.
            return States.FirstOrDefault(s => deviceNode.State.Contains(s.Key)).Value;
        }
    }
}
