/*
 * Creates graphic primitives, hotspots, primitive views and decorators for drawing on a video
 * frame. Most primitive methods follow one pattern: build a renderer from the caller's
 * IPrimitiveViewStyle (plus text for size and velocity), then pass it with the stored
 * IUIControlsFactory, drawing area, display name and geometry to the primitive's constructor.
 * Views and hotspots instead ask the UI factory for a new graphic control renderer. The two
 * decorator methods wrap a primitive the caller already has. No state is kept apart from the UI
 * factory reference, and every call returns a newly constructed object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using Mask = Norvivio.Bl.Primitive.Mask;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive.Decorator;

namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// Фабрика, предоставляющая возможность создавать графические примитивы
    /// </summary>
    public class PrimitiveFactory : IPrimitiveFactory
    {
        /// <summary>
        /// Stored once and given to every primitive, view, hotspot and decorator created here.
        /// Views and hotspots also use it to produce their graphic control renderers.
        /// </summary>
        private readonly IUIControlsFactory _uiFactory;

        /// <summary>
        /// Конструктор
        /// </summary>
        public PrimitiveFactory(IUIControlsFactory factory)
        {
            _uiFactory = Guard.ArgumentNotNull(factory, "factory");
        }

        /// <summary>
        /// Создать <see cref="IPrimitiveView"/>
        /// </summary>
        public IPrimitiveView CreatePrimitiveView(string skinId)
        {
            // Each view gets its own renderer from _uiFactory.CreateGraphicControlRenderer(),
            // alongside the skin id and the factory itself.
            return new PrimitiveView(skinId, _uiFactory.CreateGraphicControlRenderer(), _uiFactory);
        }

        /// <summary>
        /// Создать примитив <see cref="Mask"/>
        /// </summary>
        public IMaskPrimitive CreateMaskPrimitive(IVideoFrameDrawingArea drawingArea, String displayName, Mask currentMask, IPrimitiveViewStyle style)
        {
            // The composite mask renderer is built from the style alone. The Mask (the
            // Norvivio.Bl.Primitive.Mask alias) and the display name go only to the primitive.
            ICompositeMaskPrimitiveRenderer maskPrimitiveRenderer = new CompositeMaskPrimitiveRenderer(style);
            return new CompositeMaskPrimitive(_uiFactory, maskPrimitiveRenderer, drawingArea, displayName, currentMask);
        }

        /// <summary>
        /// Создать примитив <see cref="RectanglePrimitive"/>
        /// </summary>
        public IRectanglePrimitive CreateRectanglePrimitive(IVideoFrameDrawingArea drawingArea, String displayName, IPrimitiveViewStyle style, IList<PointF> points, Color primaryColor = default(Color))
        {
            IGraphicPrimitiveRenderer rectanglePrimitiveRenderer = new RectanglePrimitiveRenderer(style);
            return new RectanglePrimitive(_uiFactory, rectanglePrimitiveRenderer, drawingArea, displayName, points, primaryColor);
        }

        /// <summary>
        /// Создать примитив <see cref="SizePrimitive"/>
        /// </summary>
        public IRectanglePrimitive CreateSizePrimitive(IVideoFrameDrawingArea drawingArea, String displayName, IPrimitiveViewStyle style, IList<PointF> points, String text)
        {
            // Unlike the plain rectangle, the size primitive takes no primary color. Its text goes
            // to both SizePrimitiveRenderer and SizePrimitive.
            var renderer = new SizePrimitiveRenderer(style, text);
            return new SizePrimitive(_uiFactory, renderer, drawingArea, displayName, points, text);
        }

        /// <summary>
        /// Создать примитив <see cref="LinePrimitive"/>
        /// </summary>
        public ILinePrimitive CreateLinePrimitive(IVideoFrameDrawingArea drawingArea, String displayName, IList<PointF> initialLinePoints, LineDirection lineDirection, IPrimitiveViewStyle style, Color primaryColor = default(Color))
        {
            var linePrimitiveRenderer = new LinePrimitiveRenderer(style);
            return new LinePrimitive(_uiFactory, linePrimitiveRenderer, drawingArea, displayName, initialLinePoints, lineDirection, primaryColor);
        }

        /// <summary>
        /// Создать примитив <see cref="VelocityPrimitive"/>
        /// </summary>
        public ILinePrimitive CreateVelocityPrimitive(IVideoFrameDrawingArea drawingArea, String displayName, IList<PointF> initialLinePoints, IPrimitiveViewStyle style, String text)
        {
            // Velocity mirrors the size primitive for lines: the text goes to both renderer and
            // primitive, and no line direction or primary color is taken.
            var linePrimitiveRenderer = new VelocityPrimitiveRenderer(style, text);
            return new VelocityPrimitive(_uiFactory, linePrimitiveRenderer, drawingArea, displayName, initialLinePoints, text);
        }

        /// <summary>
        /// Создать примитив <see cref="PolygonPrimitive"/>
        /// </summary>
        public IPolygonPrimitive CreatePolygonPrimitive(IVideoFrameDrawingArea drawingArea, String displayName, IPrimitiveViewStyle style, IEnumerable<PointF> zoneData, bool isClosed, Int32 minVertexCount, Int32 maxVertexCount, String parentTypeName = "", Color primaryColor = default(Color))
        {
            IGraphicPrimitiveRenderer zonePrimitiveRenderer = new PolygonPrimitiveRenderer(style);
            // This method takes isClosed before the vertex counts, but the PolygonPrimitive
            // constructor takes it after them, so the arguments are reordered here. The two Int32
            // counts are not type-checked against each other, so minVertexCount must stay before
            // maxVertexCount.
            return new PolygonPrimitive(_uiFactory, zonePrimitiveRenderer, drawingArea, displayName, zoneData, minVertexCount, maxVertexCount, isClosed, parentTypeName, primaryColor);
        }

        /// <summary>
        /// Создать примитив <see cref="PolygonPrimitive"/>
        /// </summary>
        public IPolygonPrimitive CreatePolygonPrimitive(IVideoFrameDrawingArea drawingArea, String displayName, IPrimitiveViewStyle style, IEnumerable<PointF> zoneData, Int32 minVertexCount, Int32 maxVertexCount, String parentTypeName = "", Color primaryColor = default(Color))
        {
            IGraphicPrimitiveRenderer zonePrimitiveRenderer = new PolygonPrimitiveRenderer(style);
            // This overload has no isClosed parameter and always builds a closed polygon by
            // passing true. In both overloads parentTypeName defaults to an empty string and
            // primaryColor to default(Color).
            return new PolygonPrimitive(_uiFactory, zonePrimitiveRenderer, drawingArea, displayName, zoneData, minVertexCount, maxVertexCount, true, parentTypeName, primaryColor);
        }

        /// <summary>
        /// Создать примитив <see cref="PolygonWithFrontEdgePrimitive"/>
        /// </summary>
        public IPolygonWithFrontEdgePrimitive CreatePolygonWithFrontEdgePrimitive(IVideoFrameDrawingArea drawingArea, String displayName, IPrimitiveViewStyle style, IEnumerable<PointF> zoneData, Int32 minVertexCount, Int32 maxVertexCount, String parentTypeName = "", Int32 frontEdge = 0, Color primaryColor = default(Color))
        {
            IGraphicPrimitiveRenderer zonePrimitiveRenderer = new PolygonPrimitiveRenderer(style);
            // Always closed, like the second polygon overload. frontEdge defaults to 0 and is
            // forwarded unchanged, using the same PolygonPrimitiveRenderer as plain polygons.
            return new PolygonWithFrontEdgePrimitive(_uiFactory, zonePrimitiveRenderer, drawingArea, displayName,
                zoneData, minVertexCount, maxVertexCount, true, parentTypeName, frontEdge, primaryColor);
        }

        /// <summary>
        /// Создать примитив <see cref="CirclePrimitive"/>
        /// </summary>
        public ICirclePrimitive CreateCirclePrimitive(IVideoFrameDrawingArea drawingArea, String displayName, IPrimitiveViewStyle style, PointF center, Single radius, Single aspect)
        {
            var zonePrimitiveRenderer = new CirclePrimitiveRenderer(style);
            // Circle geometry is given as center, radius and aspect, passed through in that order
            // with no checks here.
            return new CirclePrimitive(_uiFactory, zonePrimitiveRenderer, drawingArea, displayName, center, radius, aspect);
        }

        /// <summary>
        /// Создать примитив <see cref="RectangleWithSectorsPrimitive"/>
        /// </summary>
        public IRectangleWithSectorsPrimitive CreateRectangleWithSectorsPrimitive(IVideoFrameDrawingArea drawingArea, String displayName, IPrimitiveViewStyle style, RectangleF areaOfInterest, IEnumerable<PointF> sectors, RectangleF? fisheyeArea = null, Color primaryColor = default(Color))
        {
            IGraphicPrimitiveRenderer rectangleWithSectorsPrimitiveRenderer = new RectangleWithSectorsPrimitiveRenderer(style);
            // fisheyeArea is optional and stays null when the caller omits it; the primitive
            // receives it as given.
            return new RectangleWithSectorsPrimitive(_uiFactory, rectangleWithSectorsPrimitiveRenderer, drawingArea, displayName, areaOfInterest, sectors, fisheyeArea, primaryColor);
        }

        /// <summary>
        /// Создать примитив <see cref="RelatedZonesPrimitive"/>
        /// </summary>
        public IRelatedZonesPrimitive CreateRelatedZonesPrimitive(IEnumerable<PointF> firstZone, IEnumerable<PointF> secondZone, Boolean? isDirectionFromFirstZone, IVideoFrameDrawingArea drawingArea, String displayName, IPrimitiveViewStyle style, Color primaryColor = default(Color))
        {
            IRelatedZonesPrimitiveRenderer relativeZonesPrimitiveRenderer = new RelatedZonesPrimitiveRenderer(style);
            // RelatedZonesPrimitive takes its arguments in a different order from the other
            // primitives: zones first, and the UI factory after the renderer. It also receives the
            // style directly, besides the renderer built from it, and isDirectionFromFirstZone is
            // nullable and forwarded unchanged.
            return new RelatedZonesPrimitive(firstZone, secondZone, isDirectionFromFirstZone, relativeZonesPrimitiveRenderer, _uiFactory, drawingArea, displayName, style, primaryColor);
        }

        /// <summary>
        /// Создать примитив <see cref="Hotspot"/>
        /// </summary>
        public IHotspot CreateHotspot(String skinId, String title, String text)
        {
            // ToolTipInfo = { ... } is a nested object initializer. It sets Title and Text on the
            // ToolTipInfo object the Hotspot holds after construction rather than assigning a new
            // one, so a null ToolTipInfo there would throw NullReferenceException.
            return new Hotspot(skinId, _uiFactory, _uiFactory.CreateGraphicControlRenderer()) { ToolTipInfo = { Title = title, Text = text } };
        }

        /// <summary>
        /// Создать примитив <see cref="MovableHotspot"/>
        /// </summary>
        public IMovableHotspot CreateMovableHotspot(String skinId, String title, String text)
        {
            // Same pattern as CreateHotspot, with a separate renderer created for each movable
            // hotspot.
            return new MovableHotspot(skinId, _uiFactory, _uiFactory.CreateGraphicControlRenderer()) { ToolTipInfo = { Title = title, Text = text } };
        }

        /// <summary>
        /// Создать декоратор примитива <see cref="IGraphicPrimitive"/> с возможностью установки свойства IsInDeletedMode
        /// </summary>
        public IGraphicPrimitive CreateDeletablePrimitiveDecorator(IGraphicPrimitive primitive)
        {
            // The deletable decorator wraps the primitive without changing any of its properties
            // here, unlike CreateReadOnlyPrimitiveDecorator.
            var decorator = new DeletablePrimitiveDecorator(primitive, _uiFactory);

            return decorator;
        }

        /// <summary>
        /// Создать декоратор примитива <see cref="IGraphicPrimitive"/> с возможностью установки свойства IsReadOnly
        /// </summary>
        public IGraphicPrimitive CreateReadOnlyPrimitiveDecorator(IGraphicPrimitive primitive)
        {
            // The flag is set on the passed primitive itself before wrapping, so the original
            // instance becomes read-only too, not only the decorator. A null primitive fails on
            // this line before any decorator exists.
            primitive.IsReadOnly = true;
            return new BasePrimitiveDecorator(primitive, _uiFactory);
        }
    }
}
