/*
 * Turns each visual element of the current detector into a drawing controller for its line or
 * polygon shape, and does nothing for people-counter detectors. The inherited loop hands each
 * visual element that is not being removed to the per-unit Create. That method reads the PolyLine
 * property and, when the value is null, builds an empty shape from the unit's Type name. It then
 * dispatches on the shape's runtime type to one factory method. Each factory pairs a
 * shape-specific primitive builder with a controller, taking the factory, drawing area, style,
 * read-only flag and view from the shared Builder, plus an optional custom primary colour.
 */
using Norvivio.Bl.Primitive;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Contracts;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using DetectorTypes = DRAREREX.Framework.Utility.DetectorTypes;
using LineDirection = DRAREREX.BusinessLayer.Contracts.LogicalObjects.LineDirection;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class LineCreator : PrimitiveCreator
    {
        /// <summary>
        /// Value of the AreaType detail that turns on front-edge handling in createSimplePolygon;
        /// it is compared by exact, case-sensitive string equality.
        /// </summary>
        public const string POLYGON_WITH_FRONT_EDGE = "ereaWithFrontEdge";

        /// <summary>
        /// Value of the PolyLineType detail that makes createLineString mark the line string as a
        /// vector; any other value, or no detail at all, leaves the direction Undefined.
        /// </summary>
        private const string POLYLINE_VECTOR_TYPE = "vector";

        public LineCreator(PrimitiveControllersBuilder builder) : base(builder) { }

        /// <summary>
        /// For a people-counter detector the method returns before the base loop runs, so this
        /// creator adds nothing to the list.
        /// </summary>
        public override void Create(List<IPrimitiveController> primitives)
        {
            if ((DetectorTypes)Builder.Detector.TypeName == DetectorTypes.PeopleCounter)
            {
                return;
            }
            base.Create(primitives);
        }

        /// <summary>
        /// IfHasValue runs the delegate only when the unit has a PolyLine property, so units
        /// without one add nothing here.
        /// </summary>
        protected override void Create(IVisualElementUnitTypeDescriptor visualElementUnit, List<IPrimitiveController> list)
        {
            ((IBaseObjectDescriptor)visualElementUnit)[(string)PropertyName.PolyLine].IfHasValue(delegate (PropertyDescriptorWrapper property)
            {
                // A stored shape is used as it is; only a null value is replaced by an empty shape
                // chosen from the Type property. If neither gives a recognised shape, polyline
                // stays null, no case matches and nothing is added for this unit.
                object polyline = property.Value ?? createDefaultPolyline(visualElementUnit);
                // Dispatch is by runtime type: each matched shape adds exactly one controller, and
                // a value of any other type is passed over without adding anything.
                switch (polyline)
                {
                    case Polyline line:
                        list.Add(createPolyline(visualElementUnit, line));
                        break;
                    case LineString lineString:
                        list.Add(createLineString(visualElementUnit, lineString));
                        break;
                    case LineStringWithNormal lineStringWithNormal:
                        list.Add(createLineStringWithNormal(visualElementUnit, lineStringWithNormal));
                        break;
                    case LineSegment lineSegment:
                        list.Add(createLineSegment(visualElementUnit, lineSegment));
                        break;
                    case SimplePolygon simplePolygon:
                        list.Add(createSimplePolygon(visualElementUnit, simplePolygon));
                        break;
                    case SimplePolygonWithNormal simplePolygonWithNormal:
                        list.Add(createSimplePolygonWithNormal(visualElementUnit, simplePolygonWithNormal));
                        break;
                    case VerticalLineSegment verticalLineSegment:
                        list.Add(createVerticalLineSegment(visualElementUnit, verticalLineSegment));
                        break;
                }
            });
        }

        /// <summary>
        /// Maps the unit's Type string to a new, empty instance of the matching shape class; for
        /// example, "LineSegment" gives new LineSegment(). Matching is exact and case-sensitive,
        /// and a missing Type property or an unlisted name returns null.
        /// </summary>
        private object createDefaultPolyline(IVisualElementUnitTypeDescriptor visualElementUnit)
        {
            // The delegate below captures this local, so its assignment inside the delegate
            // becomes the method's result.
            object defaultValue = null;

            ((IBaseObjectDescriptor)visualElementUnit)[(string)PropertyName.Type].IfHasValue(delegate (PropertyDescriptorWrapper propertyType)
            {
                switch (propertyType.Value as string)
                {
                    case "Polyline":
                        defaultValue = new Polyline();
                        break;
                    case "LineString":
                        defaultValue = new LineString();
                        break;
                    case "LineStringWithNormal":
                        defaultValue = new LineStringWithNormal();
                        break;
                    case "LineSegment":
                        defaultValue = new LineSegment();
                        break;
                    case "SimplePolygon":
                        defaultValue = new SimplePolygon();
                        break;
                    case "SimplePolygonWithNormal":
                        defaultValue = new SimplePolygonWithNormal();
                        break;
                    case "VerticalLineSegment":
                        defaultValue = new VerticalLineSegment();
                        break;
                }
            });

            return defaultValue;
        }

        /// <summary>
        /// The factories below share one pattern. A shape-specific builder receives the shape, the
        /// shared factory, drawing area, display name, style, read-only flag and colour, and the
        /// controller wraps the unit, that builder and the view.
        /// </summary>
        private IPrimitiveController createPolyline(IVisualElementUnitTypeDescriptor visualElementUnit, Polyline polyline)
        {
            // Color.Empty when the unit has no PrimaryColor detail or that detail's text is empty.
            Color color = GetCustomPrimaryColor(visualElementUnit.Details);
            return new DetectorPolylinePrimitiveController(visualElementUnit, new DetectorPolylinePrimitiveBuilder(polyline, Builder.Factory, Builder.PrimitiveView.DrawingArea, visualElementUnit.DisplayName, Builder.PrimitiveView.Style, Builder.IsReadonly, color), Builder.PrimitiveView);
        }

        private IPrimitiveController createLineSegment(IVisualElementUnitTypeDescriptor visualElementUnit, LineSegment lineSegment)
        {
            Color color = GetCustomPrimaryColor(visualElementUnit.Details);
            return new DetectorLineSegmentPrimitiveController(visualElementUnit, new DetectorLineSegmentPrimitiveBuilder(lineSegment, Builder.Factory, Builder.PrimitiveView.DrawingArea, visualElementUnit.DisplayName, Builder.PrimitiveView.Style, Builder.IsReadonly, color), Builder.PrimitiveView);
        }

        private IPrimitiveController createLineString(IVisualElementUnitTypeDescriptor visualElementUnit, LineString lineString)
        {
            // A PolyLineType detail whose text is exactly "vector" gives LineDirection.Vector;
            // "Vector", any other text or a missing detail keeps Undefined.
            LineDirection direction = LineDirection.Undefined;

            if (visualElementUnit.Details.TryGetValue((string)PropertyName.PolyLineType, out var value) && value.ToString() == POLYLINE_VECTOR_TYPE)
            {
                direction = LineDirection.Vector;
            }

            Color primaryColor = GetCustomPrimaryColor(visualElementUnit.Details);

            // Unlike the other factories, this builder also takes the direction, passed just
            // before the colour.
            return new DetectorLineStringPrimitiveController(visualElementUnit, new DetectorLineStringPrimitiveBuilder(lineString, Builder.Factory, Builder.PrimitiveView.DrawingArea, visualElementUnit.DisplayName, Builder.PrimitiveView.Style, Builder.IsReadonly, direction, primaryColor), Builder.PrimitiveView);
        }

        private IPrimitiveController createLineStringWithNormal(IVisualElementUnitTypeDescriptor visualElementUnit, LineStringWithNormal lineStringWithNormal)
        {
            Color color = GetCustomPrimaryColor(visualElementUnit.Details);
            return new DetectorLineStringWithNormalPrimitiveController(visualElementUnit, new DetectorLineStringWithNormalPrimitiveBuilder(lineStringWithNormal, Builder.Factory, Builder.PrimitiveView.DrawingArea, visualElementUnit.DisplayName, Builder.PrimitiveView.Style, Builder.IsReadonly, color), Builder.PrimitiveView);
        }

        /// <summary>
        /// Reads the fill, vertex limits and front-edge settings from the unit's properties and
        /// details, then builds the polygon controller from them.
        /// </summary>
        private IPrimitiveController createSimplePolygon(IVisualElementUnitTypeDescriptor visualElementUnit, SimplePolygon simplePolygon)
        {
            /*
             * Получаем значения задействованных переменных.
             */
            string displayName = visualElementUnit.DisplayName;

            // This fill is used when IsFilled is absent or true. When IsFilled is false the
            // interior becomes transparent and the unit keeps its own display name. When it is
            // true this fill stays and the name is replaced by the ignore-area caption from the
            // string resources.
            Color insideColor = PrimitiveViewStyle.COLOR_FOR_EXPORT_MASK_PRIMITIVE;
            ((IBaseObjectDescriptor)visualElementUnit)[(string)PropertyName.IsFilled].IfHasValue(delegate (PropertyDescriptorWrapper property)
            {
                if (!(bool)property.Value)
                {
                    insideColor = Color.Transparent;
                }
                else
                {
                    displayName = StringResources.Visual_Element_Ignore_Area_Display_Name;
                }
            });

            // The default 3 holds unless MinimumPointsCount is a non-zero int: a value of 0 or a
            // non-int keeps 3, while 5 gives 5.
            int minVertexCount = 3;

            // The same local is reused for each optional property lookup below.
            var optionalProperty = ((IBaseObjectDescriptor)visualElementUnit)[(string)PropertyName.MinimumPointsCount];
            optionalProperty.IfHasValue(delegate (PropertyDescriptorWrapper property)
            {
                if (property.Value is int min && min != 0)
                {
                    minVertexCount = min;
                }
            });

            // The upper bound follows the same rule: a MaximumPointsCount of 0 keeps 100, while 20
            // gives 20.
            int maxVertexCount = 100;
            optionalProperty = ((IBaseObjectDescriptor)visualElementUnit)[(string)PropertyName.MaximumPointsCount];
            optionalProperty.IfHasValue(delegate (PropertyDescriptorWrapper property)
            {
                if (property.Value is int max && max != 0)
                {
                    maxVertexCount = max;
                }
            });

            // Both front-edge values stay false and 0 unless the AreaType detail equals
            // POLYGON_WITH_FRONT_EDGE.
            int frontEdge = 0;
            bool isFrontEdgeEnabled = false;
            if (visualElementUnit.Details.TryGetValue((string)PropertyName.AreaType, out var value) && value.ToString() == POLYGON_WITH_FRONT_EDGE)
            {
                isFrontEdgeEnabled = true;

                // With front edges turned on, FrontEdgeNumber supplies the edge number when it is
                // an int. If the property is absent, the Else branch sets 0; a non-int value also
                // leaves the initial 0.
                optionalProperty = ((IBaseObjectDescriptor)visualElementUnit)[(string)PropertyName.FrontEdgeNumber];
                optionalProperty.IfHasValue(delegate (PropertyDescriptorWrapper property)
                {
                    if (property.Value is int frontEdgeNumber)
                    {
                        frontEdge = frontEdgeNumber;
                    }
                }).Else(delegate
                {
                    frontEdge = 0;
                });
            }

            // Color.Empty when there is no usable PrimaryColor detail.
            Color primaryColor = GetCustomPrimaryColor(visualElementUnit.Details);

            /*
             * Создаем полигон.
             */
            var builder = new DetectorSimplePolygonPrimitiveBuilder(simplePolygon, displayName, Builder.Factory, Builder.PrimitiveView.DrawingArea, Builder.PrimitiveView.Style, Builder.IsReadonly, Builder.Detector.TypeName, insideColor, minVertexCount, maxVertexCount, isFrontEdgeEnabled, frontEdge, primaryColor);

            // The builder above also receives the detector's TypeName, which no other factory in
            // this class passes on.
            var result = new DetectorSimplePolygonPrimitiveController(visualElementUnit, builder, Builder.PrimitiveView);

            return result;
        }

        private IPrimitiveController createSimplePolygonWithNormal(IVisualElementUnitTypeDescriptor visualElementUnit, SimplePolygonWithNormal simplePolygonWithNormal)
        {
            Color color = GetCustomPrimaryColor(visualElementUnit.Details);
            return new DetectorSimplePolygonWithNormalPrimitiveController(visualElementUnit, new DetectorSimplePolygonWithNormalPrimitiveBuilder(simplePolygonWithNormal, Builder.Factory, Builder.PrimitiveView.DrawingArea, visualElementUnit.DisplayName, Builder.PrimitiveView.Style, Builder.IsReadonly, color), Builder.PrimitiveView);
        }

        /// <summary>
        /// The only factory here that uses the 3D primitive view: the drawing area, the style and
        /// the controller's view all come from PrimitiveView3D instead of PrimitiveView.
        /// </summary>
        private IPrimitiveController createVerticalLineSegment(IVisualElementUnitTypeDescriptor visualElementUnit, VerticalLineSegment verticalLineSegment)
        {
            Color color = GetCustomPrimaryColor(visualElementUnit.Details);
            return new DetectorVerticalLineSegmentPrimitiveController(visualElementUnit, new DetectorVerticalLineSegmentPrimitiveBuilder(verticalLineSegment, Builder.Factory, Builder.PrimitiveView3D.DrawingArea, visualElementUnit.DisplayName, Builder.PrimitiveView3D.Style, Builder.IsReadonly, color), Builder.PrimitiveView3D);
        }
    }
}
