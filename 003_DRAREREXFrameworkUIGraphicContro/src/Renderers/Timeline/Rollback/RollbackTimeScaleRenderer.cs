/*
 * Draws a vertical time scale: a black axis line, a tick for each time point, and, when available,
 * an alert bell image at the current alert offset. A tick is long and labelled, or short and
 * unlabelled, depending on the time point. Labels are rendered into textures cached by their text,
 * and the bell texture is reloaded only when the style's image reference changes. This renderer
 * owns both caches and releases them in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Timeline.Rollback
{
	public class RollbackTimeScaleRenderer : GraphicControlRenderer, IRollbackTimeScaleRenderer, IGraphicControlRenderer, IDisposable
	{
		/// <summary>
		/// The image last loaded into the bell texture, compared by reference to detect a style
		/// change.
		/// </summary>
		private Bitmap _alarmBellImage;

		private readonly Texture _alarmBellTexture;

		/// <summary>
		/// Label textures keyed by their text. Each entry owns its texture, which is disposed when
		/// the cache is cleared.
		/// </summary>
		private readonly IDictionary<string, ITexture> _textCache = new Dictionary<string, ITexture>();

		private const int TIMEPOINT_X = 0;

		private const int TIMEPOINT_WIDTH = 10;

		private const int TIMEPOINT_WIDTH_SMALL = 5;

		public RollbackTimeScaleRenderer()
		{
			_alarmBellTexture = new Texture(false);
		}

		public override void Dispose()
		{
			if (!base.IsDisposed)
			{
				_alarmBellTexture.Dispose();
				ClearTextTextures();
				base.Dispose();
			}
		}

		private void ClearTextTextures()
		{
			foreach (KeyValuePair<string, ITexture> item in _textCache)
			{
				item.Value.Dispose();
			}
			_textCache.Clear();
		}

		public void Draw(IRollbackTimeScale scale)
		{
			if (!base.IsDisposed)
			{
				Guard.ArgumentNotNull(scale, "scale");
				CheckControlImages(scale);
				// Above 30 entries the whole cache is disposed and emptied instead of trimmed,
				// which caps texture use. Labels are then rebuilt on demand.
				if (_textCache.Count > 30)
				{
					ClearTextTextures();
				}
				OpenGLHelper.DisableTexture2D();
				GL.Color3(Color.Black);
				GL.Begin(PrimitiveType.Lines);
				// The axis runs one pixel right of the scale's left edge, from top to bottom.
				GL.Vertex2(scale.ScaleBounds.Left + 1, scale.ScaleBounds.Top);
				GL.Vertex2(scale.ScaleBounds.Left + 1, scale.ScaleBounds.Bottom);
				GL.End();
				OpenGLHelper.EnableTexture2D();
				foreach (KeyValuePair<float, KeyValuePair<bool, string>> timePoint in scale.TimePoints)
				{
					// The time point's key is its Y offset. The inner bool selects a long tick
					// with a label.
					int timePointY = (int)Math.Round(timePoint.Key);
					if (timePoint.Value.Key)
					{
						DrawTimePointLine(timePointY, TIMEPOINT_WIDTH);
						DrawTimePointText(scale, timePoint);
					}
					else
					{
						DrawTimePointLine(timePointY, TIMEPOINT_WIDTH_SMALL);
					}
				}
				// Resets the colour to white so the bell texture below is not tinted black.
				GL.Color3(Color.White);
				if (!scale.IsCurrentAlertTimeAvailable)
				{
					return;
				}
				int alertTimeY = (int)Math.Round(scale.CurrentAlertTimeOffset);
				// The bell is drawn only when the offset lies strictly inside the scale height. It
				// sits at x 10 with its bottom edge on the alert line.
				if (alertTimeY > 0 && alertTimeY < scale.Height)
				{
					_alarmBellTexture.Draw(new Rectangle(new Point(10, alertTimeY - scale.Style.AlertImage.Height), scale.Style.AlertImage.Size));
				}
			}
		}

		private void DrawTimePointText(IRollbackTimeScale scale, KeyValuePair<float, KeyValuePair<bool, string>> timePoint)
		{
			if (string.IsNullOrEmpty(timePoint.Value.Value))
			{
				return;
			}
			GL.Color3(Color.White);
			string value = timePoint.Value.Value;
			ITexture texture;
			if (!_textCache.TryGetValue(value, out texture))
			{
				Font font = scale.Style.TimePointFont.GetFont();
				// Text is measured with default format flags and rendered white on transparent.
				// The bitmap wrapper is disposed once the texture has been loaded from it.
				using (var bitmapWrapper = TextToBitmapConverter.Convert(value, value, TextToBitmapConverter.Measure(value, font, global::System.Windows.Forms.TextFormatFlags.Default), font, Color.White, Color.Transparent))
				{
					texture = new Texture(false);
					texture.LoadImage(bitmapWrapper.Bitmap, false);
					_textCache.Add(value, texture);
				}
			}
			// The label is drawn at x 0 with its bottom on the tick. A tick at 120 and a label 14
			// pixels high give a top of 106.
			texture.Draw(new Rectangle(new Point(0, (int)Math.Round(timePoint.Key - texture.OriginalImageSize.Height)), texture.OriginalImageSize));
		}

		private static void DrawTimePointLine(int timePointY, int timePointWidth)
		{
			OpenGLHelper.DisableTexture2D();
			GL.Color3(Color.Black);
			GL.Begin(PrimitiveType.Lines);
			GL.Vertex2(TIMEPOINT_X, timePointY);
			GL.Vertex2(timePointWidth, timePointY);
			GL.End();
			OpenGLHelper.EnableTexture2D();
		}

		private void CheckControlImages(IRollbackTimeScale timeScale)
		{
			// Reference comparison, so any new image object triggers a reload. The first draw
			// loads whatever image the style has, because the field starts null.
			if (_alarmBellImage != timeScale.Style.AlertImage)
			{
				_alarmBellImage = timeScale.Style.AlertImage;
				_alarmBellTexture.LoadImage(_alarmBellImage, false);
			}
		}
	}
}
