using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	/// <summary>
	/// The metadata drawer of a detector-metadata image box (DetectorMetadataImageBoxRenderer): draws the
	/// detector metadata as DetectorMetadataDrawer does, and over it the bookmark's shape, in the box's
	/// primitive style, as it stood at the bookmark's time.
	/// </summary>
	public sealed class ExtendedMetadataDrawer : DetectorMetadataDrawer
	{
		private readonly IPrimitiveStyle _style;
		private IBookmarkPrimitive _bookmarkPrimitive;

		public ExtendedMetadataDrawer(IVideoFrameDrawingArea drawingArea, DetectorMetadataDrawParams drawParams, IPrimitiveStyle style)
			: base(drawingArea, drawParams)
		{
			_style = style;
		}

		public void InitializeBookmark(BookmarkPrimitiveBuilder builder, ICameraAdapter camera, Norvivio.Bl.Bookmarks.Bookmark bookmark)
		{
			_bookmarkPrimitive = builder.BuildTrack(camera, bookmark);
			AddDisposable(_bookmarkPrimitive);
			if (bookmark.Timestamp != null)
				_bookmarkPrimitive?.UpdatePrimitiveByCurrentTime(bookmark.Timestamp.ToDateTime().ToLocalTime());
		}

		/// <summary>
		/// The shape is placed again on its next draw, after the drawing area has changed.
		/// </summary>
		public void UpdateLocations()
		{
			_bookmarkPrimitive?.UpdateElementsLocations(Rectangle.Empty);
		}

		public void DrawBookmarkPrimitive()
		{
			_bookmarkPrimitive?.Draw(_style);
		}
	}
}
