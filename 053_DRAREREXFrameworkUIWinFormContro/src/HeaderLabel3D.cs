/*
 * Paints the disabled state of a 3D label itself. It fills the back colour, then draws the text
 * inside the padding with a brush set from DisabledForeColor. That brush starts with
 * OemUiTuning.DisabledLabelTextColor. The label owns the brush and a StringFormat created on first
 * use, and disposes both with itself.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.WinFormControls
{
	public class HeaderLabel3D : Label3D, IManualColoring
	{
		private readonly SolidBrush _disabledForeColorBrush;
		private StringFormat _stringFormat;

		public HeaderLabel3D(IContainer container)
			: base(container)
		{
			_disabledForeColorBrush = new SolidBrush(OemUiTuning.DisabledLabelTextColor);
		}

		public Color DisabledForeColor
		{
			get { return _disabledForeColorBrush.Color; }
			// Changing the colour updates the existing brush rather than creating a new one.
			set { _disabledForeColorBrush.Color = value; }
		}

		public bool ManualColoring { get; set; }

		protected override void DisabledPaint(PaintEventArgs e)
		{
			// While enabled this method paints nothing.
			if (Enabled) return;

			using (var backBrush = new SolidBrush(BackColor))
			{
				e.Graphics.FillRectangle(backBrush, ClientRectangle);
				// Built once on the first disabled paint and reused by later paints until dispose.
				if (_stringFormat == null)
				{
					_stringFormat = GetStringFormat();
				}

				var rect = ClientRectangle;
				// With Padding Left 4, Right 6, Top 2 and Bottom 2 on a 100 by 20 client area, the
				// text rectangle is X 4, Y 2, 90 by 16.
				rect.X += Padding.Left;
				rect.Y += Padding.Top;
				rect.Width -= Padding.Horizontal;
				rect.Height -= Padding.Vertical;
				e.Graphics.DrawString(Text, Font, _disabledForeColorBrush, rect, _stringFormat);
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// The owned brush and StringFormat are released only on an explicit dispose, not from
			// a finalizer path.
			if (disposing)
			{
				_disabledForeColorBrush?.Dispose();
				_stringFormat?.Dispose();
			}
		}
	}
}
