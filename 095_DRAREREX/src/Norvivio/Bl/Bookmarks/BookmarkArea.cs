using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace Norvivio.Bl.Bookmarks
{
    public sealed partial class Bookmark
    {
        /// <summary>
        /// The type of the area the bookmark marks on the camera; None when it marks none there.
        /// </summary>
        public EAreaType GetAreaType(ICameraAdapter camera)
        {
            return CameraDescriptions?.Descriptions.FirstOrDefault(description => description.CameraAccessPoint == camera?.Name)?.AreaType
                   ?? EAreaType.None;
        }

        /// <summary>
        /// The area the bookmark marks on the camera; null when it marks none there.
        /// </summary>
        public Geometry GetArea(ICameraAdapter camera)
        {
            return CameraDescriptions?.Descriptions.FirstOrDefault(description => description.CameraAccessPoint == camera?.Name)?.Area;
        }

        /// <summary>
        /// The area's track over the bookmark's time on the camera; null when none was recorded.
        /// </summary>
        public Geometry GetTrack(ICameraAdapter camera)
        {
            return CameraDescriptions?.Descriptions.FirstOrDefault(description => description.CameraAccessPoint == camera?.Name)?.Track;
        }
    }

    public static class BookmarkExtensions
    {
        /// <summary>
        /// True for no bookmark: none given, or one without an id.
        /// </summary>
        public static bool IsEmpty(this Bookmark bookmark) => string.IsNullOrEmpty(bookmark?.Id);
    }
}
