using System.Diagnostics.CodeAnalysis;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class ThumbnailRenderer : ImageButtonRenderer, IThumbnailRenderer
	{
		public virtual void DrawThumbnail(IThumbnail thumbnail)
		{
			// The disposal check runs first, so a disposed renderer ignores even a null thumbnail.
			if (IsDisposed)
			{
				return;
			}

			Guard.ArgumentNotNull(thumbnail, "thumbnail");

			CheckStyle(thumbnail);
		}

		protected virtual void CheckStyle(IThumbnail thumbnail)
		{ 
		}
	}
}
