/*
 * Lets a user draw a polygon over a video frame and then merge the polygon's area into a stored
 * Mask through one of four command hotspots. The hotspots are created hidden in the constructor;
 * OnPrimitiveCompleted shows them, hooks their Click handlers and places them as a 2x2 grid beside
 * vertex 0. A click rasterizes the polygon at the mask's size and merges it with the current Mask
 * through a MaskMerger. On success Mask is replaced; when the merge reports failure, a short blink
 * of the rejected area starts instead, and both outcomes hide the hotspots and mark the primitive
 * as not completed again. Draw renders the mask background, with any blink overlay, before the
 * polygon itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Geometry;
using Mask = Norvivio.Bl.Primitive.Mask;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    public class CompositeMaskPrimitive : PolygonPrimitive, IMaskPrimitive
    {
        /// <summary>
        /// Skin identifiers passed to CreateHotspot, one for each managing hotspot.
        /// </summary>
        public const String ERASE_INNER_MASK_HOTSPOT_SKIN_ID = "{D35B5F9F-721B-4a29-984F-8E32DDD22671}";
        public const String ERASE_OUTER_MASK_HOTSPOT_SKIN_ID = "{836E3D2F-4F0F-4f37-B2C8-677D46880D6B}";
        public const String INSERT_INNER_MASK_HOTSPOT_SKIN_ID = "{7A53AD98-F73C-4d6f-BF3D-CACB026114F8}";
        public const String INSERT_OUTER_MASK_HOTSPOT_SKIN_ID = "{B7A4333F-B34B-43bf-9625-9D25A83CA07E}";

        /// <summary>
        /// Gap between vertex 0 and the hotspot grid on each axis; setHotspotsLocation uses it on
        /// either side of the vertex.
        /// </summary>
        private const Int32 X_OFFSET_FOR_MANAGING_HOTSPOT = 10;
        private const Int32 Y_OFFSET_FOR_MANAGING_HOTSPOT = 10;
        /// <summary>
        /// Vertical gap between the erase row and the insert row below it.
        /// </summary>
        private const Int32 OFFSET_BETWEEN_ERASE_AND_INSERT_HOTSPOTS = 2;

        /// <summary>
        /// Minimum time between blink steps; a step only advances when Draw runs, so a slower
        /// redraw rate stretches the blink.
        /// </summary>
        private const Int32 BLINK_TIMER = 150; // msec
        /// <summary>
        /// The overlay shows while the remaining count is odd, so 4 gives two flashes (at counts 3
        /// and 1) and ends hidden at 0.
        /// </summary>
        private const Int32 TOTAL_BLINKS = 4;

        private readonly IHotspot _eraseInnerMaskHotspot;
        private readonly IHotspot _eraseOuterMaskHotspot;
        private readonly IHotspot _insertInnerMaskHotspot;
        private readonly IHotspot _insertOuterMaskHotspot;
        private readonly ICompositeMaskPrimitiveRenderer _renderer;

        /// <summary>
        /// Emptiness is computed once, on the first read-only Draw; later changes to Mask do not
        /// update _isMaskEmpty.
        /// </summary>
        private Boolean _isFirstDrawInReadOnly = true;
        private Boolean _isMaskEmpty = true;

        /// <summary>
        /// Blink state: time of the last step, steps left, and the rasterized polygon shown as the
        /// overlay; blink sets all three together.
        /// </summary>
        private DateTime _blinkTimer;
        private Int32 _numberOfBlinks;
        private Mask _blinkMask;

        /// <summary>
        /// The base polygon starts with no vertices; currentMask fixes the size used later when the
        /// polygon is rasterized.
        /// </summary>
        public CompositeMaskPrimitive(IGraphicControlsFactory factory, ICompositeMaskPrimitiveRenderer renderer, IVideoFrameDrawingArea drawingArea, String displayName, Mask currentMask)
            : base(factory, renderer, drawingArea, displayName, new List<PointF>())
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
            Mask = Guard.ArgumentNotNull(currentMask, "currentMask");

            _eraseInnerMaskHotspot = initializeHotspot(ERASE_INNER_MASK_HOTSPOT_SKIN_ID, StringResources.CompositeMaskPrimitive_EraseInnerMaskHotspot_ToolTip_Title);
            _eraseOuterMaskHotspot = initializeHotspot(ERASE_OUTER_MASK_HOTSPOT_SKIN_ID, StringResources.CompositeMaskPrimitive_EraseOuterMaskHotspot_ToolTip_Title);
            _insertInnerMaskHotspot = initializeHotspot(INSERT_INNER_MASK_HOTSPOT_SKIN_ID, StringResources.CompositeMaskPrimitive_InsertInnerMaskHotspot_ToolTip_Title);
            _insertOuterMaskHotspot = initializeHotspot(INSERT_OUTER_MASK_HOTSPOT_SKIN_ID, StringResources.CompositeMaskPrimitive_InsertOuterMaskHotspot_ToolTip_Title);
        }

        public override void Draw()
        {
			// In read-only mode an empty mask draws nothing at all, neither background nor
			// polygon.
			if (IsReadOnly)
            {
                if (_isFirstDrawInReadOnly)
                {
                    setMaskEmptyFlag();
                    _isFirstDrawInReadOnly = false;
                }

                if (_isMaskEmpty)
                    return;
            }

            // Each Draw that comes more than BLINK_TIMER ms after the previous step consumes one
            // step, e.g. 4 to 3 shows the overlay and 3 to 2 hides it.
            if (_numberOfBlinks > 0)
            {
                if ((DateTime.Now - _blinkTimer).TotalMilliseconds > BLINK_TIMER)
                {
                    _blinkTimer = DateTime.Now;
                    _numberOfBlinks--;
                }
            }

            // The blink overlay is passed only on odd counts; otherwise null is passed, so only
            // the plain Mask is drawn.
            _renderer.DrawBackground(this, Mask, _numberOfBlinks % 2 == 0 ? null : _blinkMask);
            base.Draw();
        }

        public override void Dispose()
        {
            if (Disposed)
                return;

            // Click handlers are unhooked before the hotspots are disposed, so the disposed
            // hotspots hold no handlers pointing back to this primitive.
            ClearMovableHotspots();
            deactivateManagingHotspots();
            disposeManagingHotspots();
            base.Dispose();
        }

        /// <summary>
        /// Set in the constructor and replaced only by a successful merge in generateNewMask.
        /// </summary>
        public Mask Mask { get; private set; }

        public override void RecalculateLocationOfHotspots()
        {
            base.RecalculateLocationOfHotspots();
            // Managing hotspots are placed only while completed, since they are hidden and
            // unhooked otherwise.
            if (IsCompleted)
                setHotspotsLocation();
        }

        protected override void OnPrimitiveCompleted()
        {
            // IsCompleted must be set first, or the RecalculateLocationOfHotspots call below would
            // skip placing the managing hotspots.
            IsCompleted = true;
            activateManagingHotspots();
            RecalculateLocationOfHotspots();
        }

        private IHotspot initializeHotspot(String skinId, String tooltipTitle)
        {
            // Hotspots start invisible and become visible only in activateManagingHotspots, after
            // the polygon is completed.
            IHotspot hotspot = ControlsFactory.PrimitiveFactory.CreateHotspot(skinId, tooltipTitle, DisplayName);

            hotspot.IsVisible = false;
            AddCommandHotspot(hotspot);

            return hotspot;
        }

        private void activateManagingHotspots()
        {
            _eraseInnerMaskHotspot.IsVisible = true;
            _eraseInnerMaskHotspot.Click += eraseInnerMaskHotspot_Click;

            _eraseOuterMaskHotspot.IsVisible = true;
            _eraseOuterMaskHotspot.Click += eraseOuterMaskHotspot_Click;

            _insertInnerMaskHotspot.IsVisible = true;
            _insertInnerMaskHotspot.Click += insertInnerMaskHotspot_Click;

            _insertOuterMaskHotspot.IsVisible = true;
            _insertOuterMaskHotspot.Click += insertOuterMaskHotspot_Click;
        }

        private void deactivateManagingHotspots()
        {
            _eraseInnerMaskHotspot.IsVisible = false;
            _eraseInnerMaskHotspot.Click -= eraseInnerMaskHotspot_Click;

            _eraseOuterMaskHotspot.IsVisible = false;
            _eraseOuterMaskHotspot.Click -= eraseOuterMaskHotspot_Click;

            _insertInnerMaskHotspot.IsVisible = false;
            _insertInnerMaskHotspot.Click -= insertInnerMaskHotspot_Click;

            _insertOuterMaskHotspot.IsVisible = false;
            _insertOuterMaskHotspot.Click -= insertOuterMaskHotspot_Click;
        }

        private void disposeManagingHotspots()
        {
            _eraseInnerMaskHotspot.Dispose();
            _eraseOuterMaskHotspot.Dispose();
            _insertInnerMaskHotspot.Dispose();
            _insertOuterMaskHotspot.Dispose();
        }

        private void setHotspotsLocation()
        {
            // Without vertices there is no anchor; when vertex 0 is off-screen the hotspots keep
            // their previous locations.
            if (VertexArray.Length == 0)
                return;

            Boolean isVertexCoordinatesVisible;
            Point zeroVertexLocation = DrawingArea.GetZoomedAbsoluteCoord(VertexArray[0], out isVertexCoordinatesVisible, true);

            if (!isVertexCoordinatesVisible)
                return;

            // hotspots go to the left of the zero vertex, or to the right if there is no room:
            var eraseHotspotsWidth = _eraseInnerMaskHotspot.Width + _eraseOuterMaskHotspot.Width;
            // Example with each hotspot 20 wide and 16 high and vertex 0 at (100, 80): X = 100 -
            // 40 - 10 = 50 and Y = 80 - 32 - 10 = 38. At (30, 20) both values go negative, so X =
            // 40 and Y = 30, which puts the grid right of and below the vertex.
            var eraseInnerMaskHotspotX = zeroVertexLocation.X - eraseHotspotsWidth - X_OFFSET_FOR_MANAGING_HOTSPOT;
            if (eraseInnerMaskHotspotX < 0)
                eraseInnerMaskHotspotX = zeroVertexLocation.X + X_OFFSET_FOR_MANAGING_HOTSPOT;

            // hotspots go above the zero vertex, or below if there is no room:
            var hotspotsHeight = _eraseInnerMaskHotspot.Height + _insertInnerMaskHotspot.Height;
            var eraseInnerMaskHotspotY = zeroVertexLocation.Y - hotspotsHeight - Y_OFFSET_FOR_MANAGING_HOTSPOT;
            if (eraseInnerMaskHotspotY < 0)
                eraseInnerMaskHotspotY = zeroVertexLocation.Y + Y_OFFSET_FOR_MANAGING_HOTSPOT;

            // Layout: erase-inner at top left, erase-outer to its right, insert-inner below with a
            // 2-unit gap, and insert-outer to its right.
            _eraseInnerMaskHotspot.Location = new Point(eraseInnerMaskHotspotX, eraseInnerMaskHotspotY);
            _eraseOuterMaskHotspot.Location = new Point(_eraseInnerMaskHotspot.Location.X + _eraseInnerMaskHotspot.Width, _eraseInnerMaskHotspot.Location.Y);
            _insertInnerMaskHotspot.Location = new Point(_eraseInnerMaskHotspot.Location.X, _eraseInnerMaskHotspot.Location.Y + _eraseInnerMaskHotspot.Height + OFFSET_BETWEEN_ERASE_AND_INSERT_HOTSPOTS);
            _insertOuterMaskHotspot.Location = new Point(_insertInnerMaskHotspot.Location.X + _insertInnerMaskHotspot.Width, _insertInnerMaskHotspot.Location.Y);
        }

        /// <summary>
        /// Outer hotspots pass true to the filter factory and inner ones pass false; the filter's
        /// IsInverted then decides how the polygon is rasterized in getMaskOnPolygon.
        /// </summary>
        private void insertOuterMaskHotspot_Click(object sender, EventArgs e)
        {
            generateNewMask(MaskFilterFactory.CreateInsertMaskFilter(true));
        }

        private void insertInnerMaskHotspot_Click(object sender, EventArgs e)
        {
            generateNewMask(MaskFilterFactory.CreateInsertMaskFilter(false));
        }

        private void eraseOuterMaskHotspot_Click(object sender, EventArgs e)
        {
            generateNewMask(MaskFilterFactory.CreateEraseMaskFilter(true));
        }

        private void eraseInnerMaskHotspot_Click(object sender, EventArgs e)
        {
            generateNewMask(MaskFilterFactory.CreateEraseMaskFilter(false));
        }

        /// <summary>
        /// The merge writes into a new Mask built from the current one, and Mask is swapped only
        /// when Merge returns true; on false the rasterized polygon is blinked instead. Either way
        /// the handlers are removed and IsCompleted is cleared, so the hotspots stay hidden until
        /// OnPrimitiveCompleted runs again.
        /// </summary>
        private void generateNewMask(IMaskFilter filter)
        {
            Mask primitiveMask = getMaskOnPolygon(filter);
            MaskMerger merger = new MaskMerger(new [] {filter});
            var newMask = new Mask(Mask);

            if (!merger.Merge(newMask, primitiveMask))
                blink(primitiveMask);
            else
                Mask = newMask;

            ClearMovableHotspots();
            deactivateManagingHotspots();
            IsCompleted = false;
            // OnPrimitiveChanged comes after the state reset, so listeners see the primitive as
            // already not completed.
            OnPrimitiveChanged();
        }

        private Mask getMaskOnPolygon(IMaskFilter filter)
        {
            // Mask width and height are converted to Int32 so the rasterized polygon has the
            // mask's dimensions for merging.
            PolygonToMaskConverter converter = new PolygonToMaskConverter(new Size(Convert.ToInt32(Mask.Width), Convert.ToInt32(Mask.Height)));
            return converter.Convert(VertexArray, filter.IsInverted);
        }

        private void blink(Mask blinkMask)
        {
            // Calling this again resets the count to TOTAL_BLINKS even if a blink is still
            // running, and replaces its overlay.
            _numberOfBlinks = TOTAL_BLINKS;
            _blinkMask = blinkMask;
            _blinkTimer = DateTime.Now;
        }

        private void setMaskEmptyFlag()
        {
            // The mask counts as empty unless some Mask_ entry equals 0; this only ever clears the
            // flag and never sets it back to true.
            Mask tempMask = new Mask(Mask);
            for (Int32 i = 0; i < tempMask.Mask_.Count; i++)
            {
                if (tempMask.Mask_[i] == 0)
                {
                    _isMaskEmpty = false;
                    break;
                }
            }
        }

        public override HelpText HelpText
        {
            get
            {
                // Extends the base help text with this class's constants, hotspots, mask and blink
                // state.
                HelpText helpText = base.HelpText;

                helpText.AddValue("X_OFFSET_FOR_MANAGING_HOTSPOT", X_OFFSET_FOR_MANAGING_HOTSPOT);
                helpText.AddValue("Y_OFFSET_FOR_MANAGING_HOTSPOT", Y_OFFSET_FOR_MANAGING_HOTSPOT);
                helpText.AddValue("OFFSET_BETWEEN_ERASE_AND_INSERT_HOTSPOTS", OFFSET_BETWEEN_ERASE_AND_INSERT_HOTSPOTS);
                helpText.AddValue("BLINK_TIMER", BLINK_TIMER);
                helpText.AddValue("TOTAL_BLINKS", TOTAL_BLINKS);
                helpText.AddValue("_eraseInnerMaskHotspot", _eraseInnerMaskHotspot);
                helpText.AddValue("_eraseOuterMaskHotspot", _eraseOuterMaskHotspot);
                helpText.AddValue("_insertInnerMaskHotspot", _insertInnerMaskHotspot);
                helpText.AddValue("_insertOuterMaskHotspot", _insertOuterMaskHotspot);
                helpText.AddValue("Mask", Mask);
                helpText.AddValue("_blinkTimer", _blinkTimer);
                helpText.AddValue("_numberOfBlinks", _numberOfBlinks);
                helpText.AddValue("_blinkMask", _blinkMask);
                helpText.AddValue("_isMaskEmpty", _isMaskEmpty);

                return helpText;
            }
        }
    }
}
