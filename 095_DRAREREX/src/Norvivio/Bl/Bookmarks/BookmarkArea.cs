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
    }

    public static class BookmarkExtensions
    {
        /// <summary>
        /// True for no bookmark: none given, or one without an id.
        /// </summary>
        public static bool IsEmpty(this Bookmark bookmark) => string.IsNullOrEmpty(bookmark?.Id);
    }
}
