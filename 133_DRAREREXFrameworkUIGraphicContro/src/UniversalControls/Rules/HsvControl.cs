/*
 * Lets the user pick a range of HSV colors by dragging over a circle bitmap and draws the chosen
 * range as an outline on top of it. Pressing the mouse sets both ends of the range to the pressed
 * point, moving with capture held moves the second end, and releasing ends the drag. Every change
 * goes through invalidateColors, which marks the overlay as dirty, requests a repaint and raises
 * ColorsChanged. The next CheckAreas redraws the arcs and edge lines from HsvDataForRange. Min and
 * Max sort the two ends, and SetColors replaces both ends unless a drag holds capture.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Norvivio.Bl.Logic;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.CustomUIA;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Color = System.Drawing.Color;
using DRAREREX.Framework.UI.GraphicControls.Images;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class HsvControl : UniversalWidget
    {
        /// <summary>
        /// The bitmap is tagged with this name and registered under it with the resource manager.
        /// </summary>
        private static readonly string TEXTURE_NAME = "HsvCircle";

        private IDrawingArea _drawingArea;
        /// <summary>
        /// This starts true so that the first CheckAreas draws the overlay.
        /// </summary>
        private bool _colorsInvalid = true;

        /// <summary>
        /// These hold the two drag ends in the order they were picked, not sorted. Min and Max do
        /// the ordering.
        /// </summary>
        private HsvColor _first;
        private HsvColor _second;

        public HsvControl()
        {
            // Each instance builds a new bitmap and registers it under the same name. The fixed
            // size equals the bitmap size, so mouse coordinates map directly onto the circle's
            // pixels.
            var bmp = new HsvCircleBitmap(0, 360, 0, 1).Bitmap;
            bmp.Tag = TEXTURE_NAME;
            DependencyInjector.ServiceLocator.GetInstance<IResourceManager>().AddResource(TEXTURE_NAME, bmp);
            BackgroundImage = new WidgetBitmap(bmp);
            FixedSize = new Size(bmp.Width, bmp.Height);
        }

        public HsvColor Min
        {
            get
            {
                return HsvColor.Min(_first, _second);
            }
        }

        public HsvColor Max
        {
            get
            {
                return HsvColor.Max(_first, _second);
            }
        }

        public void SetColors(HsvColor first, HsvColor second)
        {
            // While a drag holds capture, calls from outside are ignored so they cannot overwrite
            // the range being picked. Equal values skip invalidation, so no ColorsChanged event is
            // raised.
            if (!Capture)
            {
                if (_first != first || _second != second)
                {
                    _first = first;
                    _second = second;
                    invalidateColors();
                }
            }
        }

        private void setFirstColor(Point location)
        {
            // This must use the same center and 80d as OnMouseDown and updateColors, or the picked
            // colors and the drawn outline will not line up.
            _first = HsvColor.GetHSVFromCoords(location, HsvCircleBitmap.CENTER, 80d);
            invalidateColors();
        }

        private void setSecondColor(Point location)
        {
            _second = HsvColor.GetHSVFromCoords(location, HsvCircleBitmap.CENTER, 80d);
            invalidateColors();
        }

        public event EventHandler ColorsChanged;

        protected override void CreateAreas(IGraphics graphics)
        {
            base.CreateAreas(graphics);
            // The area covers the whole client rectangle and is kept so that updateColors can draw
            // into it.
            _drawingArea = graphics.CreateArea<IDrawingArea>();
            _drawingArea.Bounds = ClientRectangleF;
            Areas.Add(_drawingArea);
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            Capture = true;
            // _second is set directly, without invalidation, and setFirstColor then invalidates
            // once. Both ends start at the pressed point and ColorsChanged fires a single time.
            _second = HsvColor.GetHSVFromCoords(e.Location, HsvCircleBitmap.CENTER, 80d);
            setFirstColor(e.Location);
            e.Trapped = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            // Only a captured drag changes the range. The event is trapped either way.
            if (Capture)
                setSecondColor(e.Location);
            e.Trapped = true;
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            Capture = false;
            e.Trapped = true;
            base.OnMouseUp(e);
        }

        protected override void CheckAreas(IGraphics graphics)
        {
            base.CheckAreas(graphics);
            // Drawing is deferred to this point, so several changes before one paint cost only one
            // redraw.
            if (_colorsInvalid)
            {
                updateColors();
                _colorsInvalid = false;
            }
        }

        private void invalidateColors()
        {
            _colorsInvalid = true;
            Invalidate();
            // This is raised synchronously on every change, including each mouse move during a
            // drag.
            CallHelper.Call(ColorsChanged, this);
        }

        private void updateColors()
        {
            using (var g = _drawingArea.GetGraphics())
            {
                // Clearing to fully transparent lets the background circle show through the
                // outline.
                g.Clear(Color.FromArgb(0, 0, 0, 0));
                g.SmoothingMode = SmoothingMode.AntiAlias;
                var data = new HsvDataForRange(Min, Max, HsvCircleBitmap.CENTER, 80d);
                // An arc is drawn only when its rectangle has width. The two edge lines are always
                // drawn.
                if (data.InternalRect.Width > 0)
                    g.DrawArc(Pens.Black, data.InternalRect, data.StartAngle, data.SweepAngle);
                if (data.ExternalRect.Width > 0)
                    g.DrawArc(Pens.Black, data.ExternalRect, data.StartAngle, data.SweepAngle);
                g.DrawLine(Pens.Black, data.StartMin, data.StartMax);
                g.DrawLine(Pens.Black, data.EndMin, data.EndMax);
            }
        }

        public override HelpText HelpText
        {
            get
            {
                // Min and Max are added to the base help text.
                var text = base.HelpText;
                text.AddValue("Min", Min);
                text.AddValue("Max", Max);
                return text;
            }
        }
    }
}
