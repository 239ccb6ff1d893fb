/*
 * Builds map display styles from a device node's visualisation settings: marker styles from its
 * icon visualisations and line styles from its polyline visualisations, each dictionary keyed by
 * visualisation name. For icons, the bitmaps of the default state and of every non-null event are
 * first registered with the resource manager obtained through the service locator. They are
 * registered under names built by getIconName, and the marker and segment styles then refer to
 * those same names. Marker styles start from a fixed default holding pinned and unpinned bounding
 * polygons, and event processing types are mapped onto the map's own ProcessingType.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.Contracts;
using garvito.ngp.BusinessLayer;
using EProcessingTypes = Drarerex.Ngp.BusinessLayer.Configuration.EProcessingTypes;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Методы расширения для преобразования стиля устройства.
    /// </summary>
    public static class DeviceNodeStyleExtensions
    {
        /// <summary>
        /// Создать стиль устройства.
        /// </summary>
        /// <returns></returns>
        internal static Dictionary<string, IDeviceNodeMarkerStyle> CreateMarkerStyles(this IDeviceNode deviceNode)
        {
            // A null device yields an empty dictionary rather than an exception.
            var styles = new Dictionary<string, IDeviceNodeMarkerStyle>();
            if (deviceNode == null)
            {
                return styles;
            }

            // One marker style per icon visualisation, keyed by its Name; ToDictionary throws if
            // two visualisations share a name.
            styles = deviceNode.MapVisualisation.AsIcon.ToDictionary(k=>k.Name, v => v.createMarkerStyle(deviceNode.TypeName)); 

            return styles;
        }

        /// <summary>
        /// На основе стиля вывода иконки устройства в общую точку генерируется единый стиль
        /// </summary>
        /// <param name="form">Стиль вывода иконки устройства в общую точку</param>
        /// <param name="deviceNodeName"></param>
        /// <returns></returns>
        private static IDeviceNodeMarkerStyle createMarkerStyle(this Visualisation<IIconVisualisation> form, string deviceNodeName)
        {
            // The default style supplies the bounding polygons, so even a null visualisation gets
            // a usable style, just without segments or an icon name.
            var style = CreateDefaultMarkerStyle();
            if (form == null)
            {
                return style;
            }
            
            // Default-state icons are scaled to 20×20 and event icons to 16×16 before
            // registration.
            const int size = 20;
            const int eventSize = 16;
            // Registration comes first because the segment styles and IconName only carry resource
            // names, produced by the same getIconName calls with the same arguments.
            form.applyDynamicResources(deviceNodeName, size, eventSize);

            style.Segments = createMarkerSegmentStyle(form, deviceNodeName);
            // Uses the "default" state, matching the name under which the default icon was
            // registered.
            style.IconName = getIconName(deviceNodeName, form.Name);

            return style;
        }

        /// <summary>
        /// Создать стиль маркера.
        /// </summary>
        /// <param name="form">Стиль вывода иконки устройства в общую точку</param>
        /// <param name="deviceNodeKey">Ключ относящий иконку к данному типу устройства.</param>
        /// <returns></returns>
        private static Dictionary<string, IDeviceNodeMarkerSegmentStyle> createMarkerSegmentStyle(this Visualisation<IIconVisualisation> form, string deviceNodeKey)
        {
            // Events with a null value are skipped, the same ones skipped during registration, so
            // each segment key is an event key whose icon name is built from device, form and that
            // event key.
            return form == null ? new Dictionary<string, IDeviceNodeMarkerSegmentStyle>() : form.Events.Where(e => e.Value != null).ToDictionary(k => k.Key, v => v.Value.createStyle(getIconName(deviceNodeKey, form.Name, v.Key)));
        }

        private static string getIconName(string deviceNode,string form, string state="default")
        {
            // Plain concatenation with no separator: device "Cam", form "Main" and the default
            // state give "DeviceNodeCamMaindefault".
            return string.Format("DeviceNode{0}{1}{2}", deviceNode, form, state);
        }
        /// <summary>
        /// Создать стиль сегмента маркера.
        /// </summary>
        /// <param name="form">Стиль события.</param>
        /// <param name="name">Название ресурса иконки(уникальное)</param>
        /// <returns></returns>
        private static IDeviceNodeMarkerSegmentStyle createStyle(this EventVisualisation<IIconVisualisation> form, string name)
        {
            // The segment keeps only the converted processing type and the resource name; the
            // bitmap is looked up by that name.
            return new DeviceNodeMarkerSegmentStyle(convert(form.ProcessingType), name);
        }

        /// <summary>
        /// Создать стиль маркера, заданный по умолчанию.
        /// </summary>
        /// <returns></returns>
        internal static DeviceNodeMarkerStyle CreateDefaultMarkerStyle()
        {
            var style = new DeviceNodeMarkerStyle();
            // Two six-vertex polygons around the origin, one for the pinned state and one for the
            // unpinned state.
            style.PinnedStateBoundingAreaVertices = new[]
                                 {
                                     new Point(0, 0),
                                     new Point(14, -12),
                                     new Point(14, 13),
                                     new Point(-10, 13),
                                     new Point(-16, 1),
                                     new Point(-9, -12)
                                 };
            style.UnpinnedStateBoundingAreaVertices = new[]
                                   {
                                     new Point(0, 0),
                                     new Point(0, -14),
                                     new Point(11, -8),
                                     new Point(11, 16),
                                     new Point(-12, 16),
                                     new Point(-12, -8)
                                 };
            return style;
        }

        /// <summary>
        /// Динамически обновить ресурсы для иконки.
        /// </summary>
        /// <param name="form">Стиль иконки</param>
        /// <param name="name">Название иконки.</param>
        /// <param name="size">Новый размер иконки.</param>
        private static void applyDynamicResources(this IIconVisualisation form, string name, int size)
        {
            if (form == null)
            {
                return;
            }

            var manager = ServiceLocator.GetInstance<IResourceManager>();
            // A name already present is left untouched, so the first bitmap registered under a
            // name is kept and a later size or icon under the same name is not applied; a null
            // Icon registers nothing.
            if (!manager.ContainResource(name) && form.Icon != null)
            {
                var image = new Bitmap(form.Icon);
                // A positive size gives a square size×size copy, stretched regardless of the
                // icon's aspect ratio; zero or negative keeps the original dimensions.
                image = size > 0 ? new Bitmap(image, size, size) : image;
                manager.AddResource(name, image, false);
            }
        }

        /// <summary>
        /// Динамически обновить ресурсы для иконки.
        /// </summary>
        /// <param name="form">Стиль иконки</param>
        /// <param name="deviceNode">Устройства,к которому относятся ресурсы</param>
        /// <param name="size">Новый размер иконки.</param>
        /// <param name="eventSize">Новый размер события для иконки.</param>
        private static void applyDynamicResources(this Visualisation<IIconVisualisation> form, string deviceNode,int size,int eventSize)
        {
            if (form == null)
            {
                return;
            }
            
            // A null Default is fine here, because the extension method returns at its own null
            // check.
            form.Default.applyDynamicResources(getIconName(deviceNode,form.Name, "default"), size);


            foreach (var visual in form.Events)
            {
                if (visual.Value == null)
                {
                    continue;
                }
                // Each event icon is registered under a name that includes the event key, at the
                // smaller event size.
                visual.Value.Form.applyDynamicResources(getIconName(deviceNode,form.Name,visual.Key), eventSize);
            }
        }

        /// <summary>
        /// Same shape as CreateMarkerStyles, but for polyline visualisations: a null device gives
        /// an empty dictionary, otherwise one line style per visualisation keyed by Name.
        /// </summary>
        internal static Dictionary<string, IDeviceNodeLineStyle> CreateLineStyles(this IDeviceNode deviceNode)
        {
            var styles = new Dictionary<string, IDeviceNodeLineStyle>();
            if (deviceNode == null)
            {
                return styles;
            }

            styles = deviceNode.MapVisualisation.AsPolyline.ToDictionary(k=>k.Name, v => v.createLineStyle());
            
            return styles;
        }

        private static IDeviceNodeLineStyle createLineStyle(this Visualisation<PolylineVisualisation> form)
        {
            var style = CreateDeviceNodeLineStyle();
            if (form == null)
            {
                return style;
            }

            style.Default = form.Default.createLineStyle();
            // The default line and each event's line become separate line styles, with the states
            // keyed by event key.
            style.States = form.Events.ToDictionary(k => k.Key, v => v.Value.Form.createLineStyle());

            return style;
        }

        private static ILineStyle createLineStyle(this PolylineVisualisation form)
        {
            // Width is passed as is and the colour is converted with ToColorEx.
            return new LineStyle(form.Width, form.Color.ToColorEx());
        }

        internal static DeviceNodeLineStyle CreateDeviceNodeLineStyle()
        {
            return new DeviceNodeLineStyle();
        }

        private static ProcessingType convert(this EProcessingTypes type)
        {
            switch (type)
            {
                case EProcessingTypes.Trigger: return ProcessingType.Trigger;
                case EProcessingTypes.Infinite: return ProcessingType.Infinite;
            }
            // Any processing type other than Trigger and Infinite falls back to Finite.
            return ProcessingType.Finite;
        }
    }
}
