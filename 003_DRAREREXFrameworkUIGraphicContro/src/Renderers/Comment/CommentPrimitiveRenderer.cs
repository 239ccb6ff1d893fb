/*
 * Draws a comment primitive's arrow as a dashed line in two colours. The colours, with the given
 * alpha applied, are kept in protected fields that subclasses reuse. SetColors must run before any
 * drawing that reads FirstColor or SecondColor, because those fields hold whatever the last call
 * stored.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Comment
{
	public class CommentPrimitiveRenderer : ICommentPrimitiveRenderer
	{
		protected const ushort STATIC_DASH_MASK = 61680;

		protected byte Alpha;

		protected bool Highlighting;

		protected Color FirstColor;

		protected Color SecondColor;

		public bool IsArrowVisible { get; set; } = true;


		public void DrawArrow(IPrimitiveStyle style, Point begin, Point end, byte alpha, bool highlighting)
		{
			// An end point equal to Point.Empty, which is (0,0), counts as no arrow. A null style
			// or IsArrowVisible set to false also skips drawing.
			if (style != null && !(end == Point.Empty) && IsArrowVisible)
			{
				SetColors(style, alpha, highlighting);
				OpenGLHelper.DrawDashedLine(61680, begin, end, FirstColor, SecondColor, highlighting ? style.HighlightedLineWidth : style.LineWidth);
			}
		}

		/// <summary>
		/// Returns true only when a cached value differed and was replaced. The draw methods shown
		/// ignore the result and just read the refreshed fields. Example: alpha 128 on a pure red
		/// style colour gives FirstColor ARGB (128,255,0,0).
		/// </summary>
		protected bool SetColors(IPrimitiveStyle style, byte alpha, bool highlighting)
		{
			// Colours are updated when alpha, highlighting or the style's colours change.
			Color firstColor = Color.FromArgb(alpha, style.FirstColor);
			Color secondColor = Color.FromArgb(alpha, style.SecondColor);
			if (Alpha != alpha || Highlighting != highlighting || FirstColor != firstColor || SecondColor != secondColor)
			{
				FirstColor = firstColor;
				SecondColor = secondColor;
				Alpha = alpha;
				Highlighting = highlighting;
				return true;
			}
			return false;
		}
	}
}
