/*
 * Builds the controllers behind an equipment monitor for one video channel: the monitor controller
 * with its three vertical containers, relay controllers for activated relays, link controllers
 * from stored link positions, and sensor controllers for activated rays and sensor detectors. The
 * relay and sensor builders return an empty list when the camera adapter or its Camera is null.
 * Each item is created inside its own try block, so one failure is logged and skipped while the
 * remaining items are still built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    public class EquipmentMonitorFactory
    {
        #region Constants

        public const string VERTICAL_CONTAINER_SKIN_ID = "{6E1EFF15-358C-42ea-9CDF-6DACCF131B04}";

        public const string SENSOR_VERTICAL_CONTAINER_SKIN_ID = "{D4C2DDAC-F100-45E2-8932-08E72B6CCABC}";

        public const string SENSOR_VIEW_SKIN_ID = "{03F30486-2C87-4b9a-BB52-5A6D38C952F9}";

        private const string SENSOR_VIEW_ICON_SKIN_ID = "{83CB9632-96D1-4cb1-8ADA-7B7E6ECCEE8C}";

        public const string RELAY_VIEW_SKIN_ID = "{3790AE67-57A7-4e54-8721-1C43845B9488}";

        #endregion

        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly IGraphicControlsFactory _controlsFactory;

        public EquipmentMonitorFactory(IBusinessLayerProvider businessLayerProvider, IGraphicControlsFactory controlsFactory)
        {
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, "businessLayerProvider");
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
        }

        public IEquipmentMonitorController CreateEquipmentMonitorController(IVideoChannel videoChannel)
        {
            // The first container uses the sensor container skin; the other two are separate
            // instances that share the generic vertical skin.
            var result = new EquipmentMonitorController(this, videoChannel, _controlsFactory.CreateVerticalContainer(SENSOR_VERTICAL_CONTAINER_SKIN_ID),
                                                        _controlsFactory.CreateVerticalContainer(VERTICAL_CONTAINER_SKIN_ID), _controlsFactory.CreateVerticalContainer(VERTICAL_CONTAINER_SKIN_ID));
            return result;
        }

        public IEnumerable<IEquipmentController> CreateRelayControllers(ICameraAdapter camera)
        {
            var controllers = new List<IEquipmentController>();
            // A null adapter or an adapter without a Camera yields an empty list, never null.
            if (camera?.Camera == null)
            {
                return controllers; 
            }

            // Only relays with IsActivated set get a controller, and output order follows the
            // order of the Relays sequence.
            camera.Relays
                  .Where(relay => relay.IsActivated)
                  .ForEach(relay =>
                           {
                               try
                               {
                                   // The value returned by CreateRelayMonitor is passed as the
                                   // third argument to the RelayController.
                                   var controllerSkinId = _controlsFactory.CreateRelayMonitor(RELAY_VIEW_SKIN_ID);
                                   controllers.Add(new RelayController(camera, relay, controllerSkinId));
                               }
                               catch (Exception ex)
                               {
                                   // The relay is logged by name and left out, so the returned
                                   // list can hold fewer controllers than there are activated
                                   // relays.
                                   Log.Error(ex, "Can't create RelayController for relay " + relay.Name + ".");
                               }
                           });

            return controllers;
        }

        public IEnumerable<IEquipmentController> CreateLinksControllers(EquipmentInfo info, bool editingMode, VideoChannelStateType state)
        {
            var links = new List<IEquipmentController>();
            // Unlike the other builders, this one has no try block, so an exception from one item
            // ends the whole call.
            foreach (var item in info.LinksPositions)
            {
                var view = _controlsFactory.CreateLinksView(item.Second, editingMode);
                // The view is placed at the location stored in the position entry it was built
                // from.
                view.RelativeLocation = item.Second.Location;
                links.Add(new LinksController(_businessLayerProvider, item.First, view, state));
            }

            return links;
        }

        public IEnumerable<IEquipmentController> CreateSensorControllers(ICameraAdapter camera, IVideoData videoData, EquipmentInfo info, bool isEditing)
        {
            var controllers = new List<IEquipmentController>();
            if (camera?.Camera == null)
            {
                return controllers;
            }

            // Rays come first and detectors second, so all ray controllers precede all detector
            // controllers in the returned list.
            camera.Rays.Where(ray => ray.IsActivated).ForEach(ray =>
            {
                try
                {
                    // If several entries share the same name, only the first match is used; with
                    // no match, posInfo is null and a default position is substituted.
                    var posInfo = info.SensorsPositions.FirstOrDefault(o => o.First == ray.Name);
                    var view = _controlsFactory.CreateSensorView(posInfo?.Second ?? createDefaultSensorInfo(), isEditing, SENSOR_VIEW_SKIN_ID, SENSOR_VIEW_ICON_SKIN_ID);
                    controllers.Add(new SensorRayController(camera, ray, view));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Can't create SensorController for ray " + ray.Name + ".");
                }
            });

            // Only detectors from the Traverse() result that are activated and pass
            // IsSensorDetector() get a controller.
            camera.Camera.Detectors.Traverse().Where(detector => detector.IsActivated && detector.IsSensorDetector()).ForEach(detector =>
            {
                try
                {
                    var posInfo = info.SensorsPositions.FirstOrDefault(o => o.First == detector.Name);
                    var view = _controlsFactory.CreateSensorView(posInfo?.Second ?? createDefaultSensorInfo(), isEditing, SENSOR_VIEW_SKIN_ID, SENSOR_VIEW_ICON_SKIN_ID);
                    controllers.Add(new SensorDetectorController(camera, detector, videoData, view));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Can't create SensorController for ray " + detector.Name + ".");
                }
            });

            return controllers;
        }

        /// <summary>
        /// A new LinkInfo at (0, 0) is created on every call, so sensors without a stored position
        /// never share one instance.
        /// </summary>
        private LinkInfo createDefaultSensorInfo()
        {
            return new LinkInfo(new PointF(0, 0), true);
        }

        /// <summary>
        /// Static logger tagged with this type and used by every builder's error path.
        /// </summary>
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<EquipmentMonitorFactory>();
    }
}
