/*
 * Draws a layout's grid of cells into a bitmap the size of the button's client area and uses it as
 * the button's normal, pressed and hovered image. SetLayout stores the layout and the active flag,
 * then redraws. Size changes, skin application and single-camera drags call it again with the
 * stored values. During such a drag, the pointer picks the cell under it; that cell is outlined
 * and its index is exposed through DropLayoutGridPosition.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Layouts.XKrator;
using DRAREREX.Framework.Utility;
using ImageButton = DRAREREX.Framework.UI.GraphicControls.Button.ImageButton.ImageButton;

namespace DRAREREX.Framework.UI.GraphicControls.DesktopLayout
{
    public class LayoutButton : ImageButton, ILayoutButton
    {
        #region Constants
        /// <summary>
        /// Inner margin in pixels: the pointer must be more than this far inside a cell's edges to
        /// count as over that cell.
        /// </summary>
        private const float GridPaddingRectSize = 3f;
        #endregion

        #region Fields
        private Bitmap _layoutBitmap;
        private ILayout _savedLayout;
        private bool _isActive;

        /// <summary>
        /// Last drag pointer position in client coordinates. After a resize it is 0,0, which lies
        /// in no cell because X must exceed a cell's left edge plus 3.
        /// </summary>
        private int X;
        private int Y;
        #endregion

        #region Constructors
        public LayoutButton(string skinId, IGraphicControlsFactory factory, IImageButtonRenderer renderer, string textSkinId)
            : base(skinId, factory, renderer, textSkinId)
        {
            AllowDrop = true;
            TextLabel.AutoSize = true;
        }
        #endregion

        #region Protected Methods
        protected override void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs e)
        {
            base.OnQueryDropAcceptance(e);
            if (!e.IsDropAcceptable)
            {
                return;
            }

            // Only narrows the base decision to cameras, camera lists and layouts. Only a single
            // camera redraws the button with a highlighted target cell.
            e.IsDropAcceptable = (e.Data is ICameraAdapter) || (e.Data is List<ICameraAdapter>) || (e.Data is ILayout);
            if (e.Data is ICameraAdapter)
            {
                X = e.Location.X;
                Y = e.Location.Y;
                SetLayout(_savedLayout, _isActive);
            }
        }

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            // Resetting the pointer clears the highlighted cell before the redraw at the new size.
            X = 0;
            Y = 0;
            SetLayout(_savedLayout, _isActive);
        }

        /// <summary>
        /// Cell index under the pointer from the last drawGrid, or -1 when no cell is under it.
        /// </summary>
        public int DropLayoutGridPosition { get; set; }
        #endregion

        #region Public Methods
        public void SetLayout(ILayout layout, bool isActive)
        {
            _savedLayout = layout;
            _isActive = isActive;
            // The old bitmap is disposed and the images cleared before the checks, so a zero size
            // or a null layout leaves the button with no grid image.
            if (_layoutBitmap != null)
            {
                _layoutBitmap.Dispose();
                _layoutBitmap = null;
                ImageButtonStyle.NormalImage = null;
                ImageButtonStyle.PressedImage = null;
                ImageButtonStyle.HoveredImage = null;
            }

            if ((ClientSize.Width == 0) || (ClientSize.Height == 0) || (_savedLayout == null))
            {
                return;
            }

            _layoutBitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
            using (Graphics graphics = Graphics.FromImage(_layoutBitmap))
            {
                drawGrid(graphics, _layoutBitmap.Size);
            }

            ImageButtonStyle.NormalImage = _layoutBitmap;
            ImageButtonStyle.PressedImage = _layoutBitmap;
            ImageButtonStyle.HoveredImage = _layoutBitmap;
        }

        public ILayout GetLayout()
        {
            return _savedLayout;
        }

        public override void Dispose()
        {
            if (_layoutBitmap != null)
            {
                _layoutBitmap.Dispose();
            }

            base.Dispose();
        }

        protected override void OnSkinApplied()
        {
            SetLayout(_savedLayout, _isActive);
            base.OnSkinApplied();
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// Grid rectangles are fractions of bounds. Example: bounds of 100x60 and a rect of
        /// (0.5,0,0.5,0.5) give x 50, y 0, w 50, h 30. Since 50+50 reaches 100, w becomes 49, so
        /// the right line stays inside the bitmap. That cell is highlighted when X is between 53
        /// and 96 and Y is between 3 and 27; a later matching cell replaces an earlier one.
        /// </summary>
        private void drawGrid(Graphics graphics, Size bounds)
        {
            Pen lineColor = new Pen(Color.Black);
            RectangleF focusRectangle = new RectangleF();
            DropLayoutGridPosition = -1;
            int index = 0;
            var rects = XKratorLayoutHelper.GetLayoutGrid(_savedLayout, true);
            foreach (RectangleF rect in rects)
            {
                float abstractX = rect.Left * bounds.Width;
                float abstractY = rect.Top * bounds.Height;
                float abstractWidth = rect.Width * bounds.Width;
                float abstractHeight = rect.Height * bounds.Height;
                if (MathHelper.FloatCompare(abstractX + abstractWidth, bounds.Width, 4) >= 0)
                {
                    abstractWidth--;
                }

                if (MathHelper.FloatCompare(abstractY + abstractHeight, bounds.Height, 4) >= 0)
                {
                    abstractHeight--;
                }

                if ((X > (abstractX + GridPaddingRectSize)) && (X < (abstractX + abstractWidth - GridPaddingRectSize)) && (Y > (abstractY + GridPaddingRectSize)) && (Y < (abstractY + abstractHeight - GridPaddingRectSize)))
                {
                    focusRectangle = new RectangleF(abstractX, abstractY, abstractWidth, abstractHeight);
                    DropLayoutGridPosition = index;
                }

                graphics.DrawRectangle(lineColor, abstractX, abstractY, abstractWidth, abstractHeight);
                index++;
            }

            Pen activePen = new Pen(Color.FromArgb(255, 127, 0));
            if (_isActive)
            {
                // An active layout gets an orange border around the whole bitmap, shrunk by one
                // pixel so that its right and bottom lines stay visible.
                graphics.DrawRectangle(activePen, new Rectangle(new Point(0, 0), new Size(bounds.Width - 1, bounds.Height - 1)));
            }

            if (!focusRectangle.IsEmpty)
            {
                graphics.DrawRectangle(activePen, focusRectangle.Left, focusRectangle.Top, focusRectangle.Width, focusRectangle.Height);
            }

            activePen.Dispose();
            lineColor.Dispose();
        }
        #endregion
    }
}
