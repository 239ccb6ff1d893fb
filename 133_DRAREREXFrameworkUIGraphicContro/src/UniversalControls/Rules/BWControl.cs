/*
 * Shows a black-and-white gradient bitmap and lets the user mark a range on it by dragging. Mouse
 * down sets the first color and moves with capture on set the second. Every change goes through
 * invalidateColors, which marks the colors dirty, requests a repaint and raises ColorsChanged. The
 * next CheckAreas then redraws a red rectangle on the area built in CreateAreas.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRAREREX.Framework.UI.GraphicControls.Images;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Контрол для представления шкалы черно-белого
    /// У контрола есть ширина, верхняя и нижняя граница
    /// Данные границы можно как получить, так и задать
    /// </summary>
    public class BWControl : UniversalWidget
    {
        /// <summary>
        /// Key used both to register the gradient bitmap with the resource manager and as the
        /// bitmap's Tag.
        /// </summary>
        private static readonly string TEXTURE_NAME = "BWRectangle";

        /// <summary>
        /// Starts true so the first CheckAreas draws the rectangle even if no color was ever set.
        /// </summary>
        private bool _colorsInvalid = true;
        private IDrawingArea _drawingArea;

        private Norvivio.Bl.Primitive.HsvColor _first;
        private Norvivio.Bl.Primitive.HsvColor _second;

        public BWControl()
        {
            var bitmap = new BWRectangleBitmap(0f, 1f).Bitmap;
            bitmap.Tag = TEXTURE_NAME;
            DependencyInjector.ServiceLocator.GetInstance<IResourceManager>().AddResource(TEXTURE_NAME, bitmap, true);
            BackgroundImage = new WidgetBitmap(bitmap, false);
            // The control is sized to exactly match the gradient bitmap.
            FixedSize = new Size(bitmap.Width, bitmap.Height);
        }
 
        /// <summary>
        /// Min and Max are recomputed from _first and _second on every read, and both updateColors
        /// and HelpText use them.
        /// </summary>
        public Norvivio.Bl.Primitive.HsvColor Min => Norvivio.Bl.Primitive.HsvColor.Min(_first, _second);
        public Norvivio.Bl.Primitive.HsvColor Max => Norvivio.Bl.Primitive.HsvColor.Max(_first, _second);

        public event EventHandler ColorsChanged;

        public void SetColors(Norvivio.Bl.Primitive.HsvColor first, Norvivio.Bl.Primitive.HsvColor second)
        {
            // While the mouse is captured, the user's drag owns the colors, so outside values are
            // dropped. Equal values are also skipped, which avoids a repaint and an event that
            // would change nothing.
            if (!Capture)
            {
                if ((_first != first) || (_second != second))
                {
                    _first = first;
                    _second = second;
                    invalidateColors();
                }
            }
        }

        void setFirstColor(Point location)
        {
            _first = Norvivio.Bl.Primitive.HsvColor.GetBWFromCoords(location.Y, 160);
            invalidateColors();
        }

        void setSecondColor(Point location)
        {
            _second = Norvivio.Bl.Primitive.HsvColor.GetBWFromCoords(location.Y, 160);
            invalidateColors();
        }

        protected override void CreateAreas(IGraphics graphics)
        {
            base.CreateAreas(graphics);

            // updateColors draws into this area, so CreateAreas must run before the first
            // CheckAreas that finds the colors dirty.
            _drawingArea = graphics.CreateArea<IDrawingArea>();
            _drawingArea.Bounds = ClientRectangleF;
            Areas.Add(_drawingArea);
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            Capture = true;
            // Mouse down replaces only the first color. The second keeps its old value until the
            // first move with capture on.
            setFirstColor(e.Location);
            e.Trapped = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            if (Capture)
            {
                setSecondColor(e.Location);
            }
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

            // The flag is cleared only after the redraw, so later checks return at once.
            if (!_colorsInvalid)
                return;

            updateColors();
            _colorsInvalid = false;
        }

        private void invalidateColors()
        {
            _colorsInvalid = true;
            Invalidate();
            CallHelper.Call(ColorsChanged, this);
        }

        private void updateColors()
        {
            using (var g = _drawingArea.GetGraphics())
            {

                // Clearing to fully transparent erases the previous rectangle before the new one
                // is drawn.
                g.Clear(Color.FromArgb(0, 0, 0, 0));
                g.SmoothingMode = SmoothingMode.AntiAlias;

                // Values are scaled by 160. For Min.Value 0.25 and Max.Value 0.75 the rectangle
                // starts at y 40, is 80 pixels high and 39 wide.
                g.DrawRectangle(Pens.Red, new Rectangle(0, (int)(Min.Value * 160), 39, (int)((Max.Value-Min.Value) * 160)));
            }
        }

        public override DRAREREX.Framework.Utility.CustomUIA.HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue("Min", Min, false);
                helpText.AddValue("Max", Max, false);
                return helpText;
            }
        }
    }
}
