/*
 * Keeps one secondary dialog docked to the left of a primary dialog. It follows the primary's
 * close, move and resize events and the secondary's caption drag, close and resize events. Showing
 * a new secondary closes the previous one first. Both dialogs get the larger of their preferred
 * heights. The primary is kept inside its parent's bounds and no further left than the secondary's
 * visible width. Dispose closes the secondary and unhooks from the primary.
 */
using System;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
	internal class SecondaryDialogController : ISecondaryDialogController
	{
		public SecondaryDialogController(IPrimaryDialog primary)
		{
			_primary = primary;

			_primary.Closed += primary_Closed;
			_primary.LocationChanged += primary_LocationChanged;
			_primary.SizeChanged += primary_SizeChanged;
		}

		public int VisibleWidth
		{
			// Zero when there is no secondary or it is hidden, so the primary can then use the
			// full width.
			get { return _secondary?.IsVisible == true ? _secondary.Width : 0; }
		}

		public void Show(ISecondaryDialog dialog)
		{
			// Closing first unhooks the old dialog, so its events no longer reach this controller.
			closeSecondaryDialog();

			_secondary = dialog;

			_secondary.CaptionMouseMove += secondary_CaptionMouseMove;
			_secondary.Closed += secondary_Closed;
			_secondary.SizeChanged += secondary_SizeChanged;

			_secondary.Show(_primary);

			adjustDialogsHeight();
		}

		public void Dispose()
		{
			closeSecondaryDialog();

			if (_primary == null)
			{
				return;
			}

			_primary.Closed -= primary_Closed;
			_primary.LocationChanged -= primary_LocationChanged;
			_primary.SizeChanged -= primary_SizeChanged;

			_primary = null;
		}

		private void primary_Closed(object sender, EventArgs e)
		{
			closeSecondaryDialog();
		}

		private void primary_LocationChanged(object sender, EventArgs e)
		{
			correctLocation();
		}

		private void primary_SizeChanged(object sender, EventArgs e)
		{
			adjustDialogsHeight();
		}

		private void secondary_CaptionMouseMove(object sender, DataEventArgs<Point> e)
		{
			// Dragging the secondary's caption moves the primary instead, placed VisibleWidth to
			// the right of the drag point: point (100, 50) with a 200-wide secondary puts the
			// primary at (300, 50).
			_primary.Location = new Point(e.Data.X + VisibleWidth, e.Data.Y);
		}

		private void secondary_Closed(object sender, EventArgs e)
		{
			closeSecondaryDialog();
		}

		private void secondary_SizeChanged(object sender, EventArgs e)
		{
			adjustDialogsHeight();
		}

		private void adjustDialogsHeight()
		{
			if (_primary == null || _secondary == null)
			{
				return;
			}

			var secondarySize = _secondary.PreferredSize;
			var primarySize = _primary.PreferredSize;

			// Preferred heights 300 and 420 give both dialogs 420; widths stay unchanged.
			var height = Math.Max(secondarySize.Height, primarySize.Height);

			_primary.Size = new Size(_primary.Width, height);
			_secondary.Size = new Size(_secondary.Width, height);

			correctLocation();
		}

		private void closeSecondaryDialog()
		{
			if (_secondary == null)
			{
				return;
			}

			_secondary.CaptionMouseMove -= secondary_CaptionMouseMove;
			_secondary.Closed -= secondary_Closed;
			_secondary.SizeChanged -= secondary_SizeChanged;
			// Handlers are removed before Close, so a Closed event raised by Close does not call
			// back into this method.
			_secondary.Close();

			_secondary = null;
		}

		private void correctLocation()
		{
			if (_primary?.Parent == null)
			{
				return;
			}

			// Рассчитать правый X с учетом видимости второго диалога
			var rightX = VisibleWidth;

			// Keeps the primary's left edge at or right of the secondary's visible width.
			var x = Math.Max(_primary.Location.X, rightX);

			var bounds = _primary.Parent.Bounds;
			if (x + _primary.Width > bounds.Right)
			{
				// Example: parent bounds 0–1000, primary width 600, rightX 300 gives x 400. With
				// rightX 500, 1100 exceeds 1000, so x stays 500 and the primary runs past the
				// right edge.
				if (rightX + _primary.Width <= bounds.Width)
				{
					// Диалог не помещается по X справа - Сдвиг влево (если возможно)
					x = bounds.Right - _primary.Width;
				}
				else
				{
					// Диалог не помещается по X ни справа ни слева - Увеличение слева
					x = rightX;
				}
			}

			var y = _primary.Location.Y;

			if (y < 0)
			{
				y = 0;
			}

			// The bottom clamp comes after the top clamp, so y can become negative when the
			// primary is taller than its parent.
			if (y + _primary.Height > bounds.Bottom)
			{
				// Корректировка по Y - Сдвиг вверх
				y = bounds.Bottom - _primary.Height;
			}

			// primary_LocationChanged calls this method, so the location is written only when it
			// actually changes.
			if (_primary.Location.X != x || _primary.Location.Y != y)
			{
				_primary.Location = new Point(x, y);
			}
		}

		private IPrimaryDialog _primary;
		private ISecondaryDialog _secondary;
	}
}
