/*
 * Creates rectangle primitive controllers for a detector. For a PeopleCounter detector, it looks
 * for the first visual element holding a SectoredRectangle and builds one sectored-rectangle
 * controller for it. When the camera's panomorph view is on in full-frame mode, it first works out
 * the fisheye area from the first circle calibration and fits the rectangle into that area. Other
 * detector types go through the base PrimitiveCreator.Create path. The protected Create overload
 * builds a plain rectangle controller for one visual element, choosing between two builder types
 * from its properties.
 */
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.Detectors;
using DRAREREX.System.Contracts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using IPrimitiveView = DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.IPrimitiveView;
using DynamicData.Kernel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class RectangleCreator : PrimitiveCreator
    {
        /// <summary>
        /// This padding is a fraction of the fisheye diameter. For example, a radius of 0.4 gives 2
        /// × 0.4 × 0.01 = 0.008 of padding on each side.
        /// </summary>
        private const double RECTANGLE_PADDING = 0.01;
        /// <summary>
        /// This is the smallest width or height, in the same normalized units, that a clipped
        /// rectangle may keep before it is replaced by the whole fisheye area.
        /// </summary>
        private const double THRESHOLD = 0.005;

        public RectangleCreator(PrimitiveControllersBuilder builder)
            : base(builder)
        {}

        public override void Create(List<IPrimitiveController> primitives)
        {
            if (Builder.Detector.TypeName == DetectorTypes.PeopleCounter)
            {
                // Only the first visual element whose SectoredRectangle property has a value is
                // used. Any other sectored rectangles are ignored.
                var countingZone = Builder.Detector
                    .GetUnitsOfType(UnitType.VisualElement)
                    .Cast<IVisualElementUnitTypeDescriptor>()
                    .ToList()
                    .FirstOrDefault(element => element[PropertyName.SectoredRectangle].HasValue);
                var countingZoneSecArea = countingZone?.GetPropertyValue<SectoredRectangle>(PropertyName.SectoredRectangle);
                // This check runs before the fisheye step, so an empty stored rectangle returns
                // here and is neither drawn nor filled in by the fitting.
                if (countingZoneSecArea == null || countingZoneSecArea.Rectangle.IsEmpty)
                {
                    return;
                }
                Norvivio.Bl.Primitive.Rectangle rectangle = countingZoneSecArea.Rectangle;
                // This stays null unless the panomorph adjustment runs and finds a circle
                // calibration. A null value is passed to the builder as it stands.
                RectangleF? fishEyeArea = null;
                // The camera lookup and panomorph settings may fail. Any exception is only logged
                // at debug level, and the controller is still created below.
                try
                {
                    IBusinessLayerProvider businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
                    // When the configurable object has no camera parent, the descriptor is null
                    // and a null access point is passed to GetCameraAdapter.
                    ICameraTypeDescriptor cameraTypeDescriptor = Builder.ConfigurableObject.GetParentOfType(DisplayableObjectType.Camera, false)?.BusinessObject as ICameraTypeDescriptor;
                    ICameraAdapter cameraAdapter = businessLayerProvider.GetCameraAdapter(cameraTypeDescriptor?.AccessPoint);
                    if (cameraAdapter != null)
                    {
                        var panomorphSettings = cameraAdapter.PanomorphSettings;
                        if (panomorphSettings.IsPanomorphOn && panomorphSettings.ViewType == PanomorphViewType.FullFrame)
                        {
                            adjustRectangleForPanomorph(rectangle, panomorphSettings, out fishEyeArea);
                        }
                    }
                }
                catch
                {
                    Log.Debug("Exception adjusting fisheye circle.");
                }

                // countingZone is not null here, because a non-null countingZoneSecArea could only
                // come from it.
                var detectorPrimaryColor = GetCustomPrimaryColor(countingZone.Details);
                var detectorRectangleWithSectorsPrimitiveController = new DetectorRectangleWithSectorsPrimitiveController(countingZone, new DetectorRectangleWithSectorsBuilder(countingZoneSecArea, Builder.Factory, Builder.PrimitiveView.DrawingArea, countingZone.DisplayName, Builder.PrimitiveView.Style, fishEyeArea, Builder.IsReadonly, detectorPrimaryColor), Builder.PrimitiveView);
                primitives.Add(detectorRectangleWithSectorsPrimitiveController);
            }
            else
            {
                base.Create(primitives);
            }
        }

        /// <summary>
        /// Computes the fisheye area from the first circle calibration and returns it through
        /// fisheyeArea. It then moves or clips the detector rectangle in place so that it lies
        /// inside that area. With no calibration, fisheyeArea stays null and the rectangle is left
        /// as it is.
        /// </summary>
        private void adjustRectangleForPanomorph(Norvivio.Bl.Primitive.Rectangle rectangle, IImmervisionPanomorphSettings panomorphSettings, out RectangleF? fisheyeArea)
        {
            fisheyeArea = null;
            var calibrations = panomorphSettings.FisheyeCircleCalibration;
            FisheyeCircle fisheyeCircle;
            if (calibrations != null && calibrations.Count > 0)
            {
                fisheyeCircle = calibrations[0];
            }
            else
            {
                return;
            }
            float padding = (float)(2 * fisheyeCircle.Radius * RECTANGLE_PADDING);

            // The circle's left edge is passed through FitToInterval with bounds 0 and 1, then the
            // padding is added. For example, a centre X of 0.5 and a radius of 0.4 give 0.1 +
            // 0.008 = 0.108.
            float left = MathHelper.FitToInterval((float)(fisheyeCircle.Center.X - fisheyeCircle.Radius), 0f, 1f) + padding;
            float top = MathHelper.FitToInterval((float)(fisheyeCircle.Center.Y - fisheyeCircle.Radius), 0f, 1f) + padding;
            float diameter = (float)fisheyeCircle.Radius * 2;

            // Despite their names, right and bottom are used as the width and height of the
            // rectangle. In the example, min(0.8, 1 − 0.108) − 0.016 = 0.784, so the fisheye
            // rectangle is (0.108, 0.108, 0.784, 0.784) before Round.
            float right = Math.Min(diameter, 1f - left) - padding * 2;
            float bottom = Math.Min(diameter, 1f - top) - padding * 2;

            RectangleF fisheyeRect = new RectangleF(left, top, right, bottom).Round();
            fisheyeArea = fisheyeRect;

            RectangleF detectorRect = (RectangleF)rectangle;

            // A detector rectangle that lies wholly outside the fisheye rectangle is replaced by
            // the whole fisheye rectangle.
            if (detectorRect.Top > fisheyeRect.Bottom || detectorRect.Bottom < fisheyeRect.Top
                || detectorRect.Left > fisheyeRect.Right || detectorRect.Right < fisheyeRect.Left)
            {
                rectangle.X = fisheyeRect.X;
                rectangle.Y = fisheyeRect.Y;
                rectangle.W = fisheyeRect.Width;
                rectangle.H = fisheyeRect.Height;
                return;
            }

            // In the overlapping case, the rectangle becomes the intersection of the two
            // rectangles. Its left and top edges move inward to the fisheye edges where needed.
            rectangle.X = Math.Max(rectangle.X, fisheyeRect.X);
            rectangle.Y = Math.Max(rectangle.Y, fisheyeRect.Y);
            // The detectorRect copy taken earlier supplies the original right and bottom edges. By
            // this point rectangle.X and rectangle.Y have already been moved.
            rectangle.W = Math.Min(detectorRect.Right, fisheyeRect.Right) - rectangle.X;
            rectangle.H = Math.Min(detectorRect.Bottom, fisheyeRect.Bottom) - rectangle.Y;

            // An intersection narrower or shorter than THRESHOLD falls back to the full fisheye
            // rectangle, for example when only a 0.002-wide strip overlaps.
            if (rectangle.W < THRESHOLD || rectangle.H < THRESHOLD)
            {
                rectangle.X = fisheyeRect.X;
                rectangle.Y = fisheyeRect.Y;
                rectangle.W = fisheyeRect.Width;
                rectangle.H = fisheyeRect.Height;
            }
        }

        /// <summary>
        /// Builds at most one rectangle controller for a visual element. A
        /// DetectorRectanglePrimitiveBuilder is chosen when the element has an IRectangle value. If
        /// the element also has a Rectangle property entry that yields a business Rectangle, a
        /// DetectorBLRectanglePrimitiveBuilder replaces it. The controller is added only when a
        /// builder was chosen.
        /// </summary>
        protected override void Create(IVisualElementUnitTypeDescriptor visualElementUnit, List<IPrimitiveController> primitives)
        {
            var primaryColor = GetCustomPrimaryColor(visualElementUnit.Details);
            var iRectangle = visualElementUnit.GetPropertyValue<Drarerex.Ngp.BusinessLayer.Configuration.Domain.IRectangle>(PropertyName.Rectangle);

            IGraphicPrimitiveBuilder<IRectanglePrimitive> builder = null;
            if (iRectangle != null)
            {
                builder = new DetectorRectanglePrimitiveBuilder(iRectangle, Builder.Factory, Builder.PrimitiveView.DrawingArea, Builder.PrimitiveView.Style, Builder.IsReadonly, primaryColor);
            }
            
            var rectangleOpt = visualElementUnit[PropertyName.Rectangle];
            rectangleOpt.IfHasValue(property =>
            {
                // A null stored value falls back to createDefaultBlRectangle. If that also returns
                // null, no BL builder is made.
                var blRectangle = (property.Value ?? createDefaultBlRectangle(visualElementUnit)) as Norvivio.Bl.Primitive.Rectangle;
                if (blRectangle != null)
                {
                    builder = new DetectorBLRectanglePrimitiveBuilder(blRectangle, Builder.Factory, Builder.PrimitiveView.DrawingArea, visualElementUnit.DisplayName, Builder.PrimitiveView.Style, Builder.IsReadonly, primaryColor);
                }
            });
            
            if (builder != null)
            {
                primitives.Add(new DetectorRectanglePrimitiveController(visualElementUnit, builder, Builder.PrimitiveView));
            }
        }

        /// <summary>
        /// Returns a new empty Rectangle only when the element's Type property holds the string
        /// "Rectangle". Otherwise, including when there is no Type property, it returns null.
        /// </summary>
        private object createDefaultBlRectangle(IVisualElementUnitTypeDescriptor visualElementUnit)
        {
            object defaultValue = null;
            var typeOpt = visualElementUnit[PropertyName.Type];
            typeOpt.IfHasValue(propertyType =>
            {
                var lineType = propertyType.Value as string;
                if (lineType == "Rectangle")
                {
                    defaultValue = new Norvivio.Bl.Primitive.Rectangle();
                }
            });
            return defaultValue;
        }
    }
}
