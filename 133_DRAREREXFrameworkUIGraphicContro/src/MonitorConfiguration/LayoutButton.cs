/*
 * Draws a thumbnail of a layout's grid into a bitmap the size of the client area and uses it as
 * the button's normal, pressed and hovered image. SetLayout stores the layout and active flag,
 * frees the previous bitmap and redraws through drawGrid. OnSkinApplied replays SetLayout with the
 * stored values, so the image is rebuilt for the current client size.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MonitorConfiguration;
using DRAREREX.Framework.UI.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Layouts.XKrator;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.MonitorConfiguration
{
	public class LayoutButton : ImageButton, ILayoutButton
	{
		#region Fields

		private Bitmap _layoutBitmap;

		private ILayout _savedLayout;
        private bool _isActive;

		#endregion Fields

		#region Cstr

		public LayoutButton(string skinId, IGraphicControlsFactory factory, IImageButtonRenderer renderer) : base(skinId, factory, renderer)
		{
		}

		#endregion Cstr

		#region Methods

        public void SetLayout(ILayout layout, bool isActive)
		{
			_savedLayout = layout;
            _isActive = isActive;

			// The style images point at the old bitmap, so they are cleared along with it and stay
			// empty if the early return below is taken.
			if (_layoutBitmap != null)
			{
				_layoutBitmap.Dispose();
				_layoutBitmap = null;

				ImageButtonStyle.NormalImage = null;
				ImageButtonStyle.PressedImage = null;
				ImageButtonStyle.HoveredImage = null;
			}

			// A Bitmap cannot have a zero width or height, so nothing is drawn until the control
			// has a size; a null layout also leaves the button without an image.
			if ((ClientSize.Width == 0) || (ClientSize.Height == 0) || (_savedLayout == null))
				return;

			_layoutBitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
			using (var graphics = Graphics.FromImage(_layoutBitmap))
			{
				drawGrid(graphics, _layoutBitmap.Size);
			}

			ImageButtonStyle.NormalImage = _layoutBitmap;
			ImageButtonStyle.PressedImage = _layoutBitmap;
			ImageButtonStyle.HoveredImage = _layoutBitmap;
		}

		public override void Dispose()
		{
			if (_layoutBitmap != null)
				_layoutBitmap.Dispose();

			base.Dispose();
		}

		protected override void OnSkinApplied()
		{
			SetLayout(_savedLayout,_isActive);
			base.OnSkinApplied();
		}

		private void drawGrid(Graphics graphics, Size bounds)
		{
			var pen = new Pen(Color.Black);
			foreach (var rect in XKratorLayoutHelper.GetLayoutGrid(_savedLayout))
			{
				// Grid rectangles are fractions of the area: Left 0.5 and Width 0.5 on a 100 px
				// bitmap give left 50 and width 50.
				var left = rect.Left * bounds.Width;
				var top = rect.Top * bounds.Height;
				var width = rect.Width * bounds.Width;
				var height = rect.Height * bounds.Height;

                // That outline would reach x 100, one past the bitmap, so a rectangle touching the
                // far edge loses a pixel and ends at 99.
                if (MathHelper.FloatCompare(left + width, bounds.Width) >= 0)
                    width--;
                if (MathHelper.FloatCompare(top + height, bounds.Height) >= 0)
                    height--;

                graphics.DrawRectangle(pen, left, top, width, height);
			}

            // An active layout also gets an orange frame around the whole bitmap, shrunk by one
            // pixel for the same reason.
            if (_isActive)
            {
                var activeMonitorsPen = new Pen(Color.FromArgb(255, 127, 0));
                graphics.DrawRectangle(activeMonitorsPen, new Rectangle(new Point(0, 0),
                    new Size(bounds.Width - 1, bounds.Height - 1)));
                activeMonitorsPen.Dispose();
            }

		    pen.Dispose();
		}

		#endregion Methods
	}
}
