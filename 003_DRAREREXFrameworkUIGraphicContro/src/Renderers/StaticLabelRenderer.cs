/*
 * Chooses how to refresh a label's texture by measuring how often updates arrive, over windows of
 * more than five seconds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	public class StaticLabelRenderer : LabelRenderer
	{
		private int _updateCount;

		private DateTimeOffset? _startTime;

		private bool _isUpdatedTooOften;

		private const int INTERVAL_SEC = 5;

		private const double THRESHOLD = 0.8;

		protected override void UpdateTexture(string text, Size size, Font font, TextFormatFlags textFormat)
		{
			DateTimeOffset utcNow = DateTimeOffset.UtcNow;
			// On the first call the window starts now, so the span is zero.
			TimeSpan timeSpan = utcNow - (_startTime ?? (_startTime = utcNow).Value);
			_updateCount++;
			if (timeSpan.TotalSeconds > 5.0)
			{
				// More than 0.8 updates per second marks updates as frequent. For example, 6
				// updates in 5.5 s is about 1.09 per second.
				_isUpdatedTooOften = ((double)_updateCount / timeSpan.TotalSeconds > THRESHOLD);
				_startTime = DateTimeOffset.UtcNow;
				_updateCount = 0;
			}
			// Frequent updates use the base path. Otherwise the bitmap is released and the texture
			// is updated through the static helper.
			if (_isUpdatedTooOften)
			{
				base.UpdateTexture(text, size, font, textFormat);
				return;
			}
			ReleaseBitmap();
			LabelRenderer.UpdateTexture(base.Texture, text, size, font, textFormat);
		}
	}
}
