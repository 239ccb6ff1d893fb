using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.System.Video.Contracts.Controls.AlertSelector
{
    public interface IDetectorMetadataBuilder
    {
        /// <summary>Собирает коллекцию зоновых данных.</summary>
        /// <returns>Коллекция зоновых данных, если таковых нет возвращает пустую коллекцию.</returns>
        ICollection<IVideoDataMetadataZone> GetZoneCollection();

        /// <summary>Получает коллекцию детекторных данных определённого типа.</summary>
        /// <returns>Коллекция детекторных данных, если таковых нет возвращает пустую коллекцию.</returns>
        IDictionary<string, IEnumerable<RectangleF>> GetRectangleCollection();

        /// <summary>
        /// Each entry pairs a polyline's points with the direction assigned to that line.
        /// </summary>
        ICollection<Pair<IList<PointF>, LineDirection>> GetLineCollection();

        /// <summary>
        /// Masks are returned separately from zones, rectangles and lines.
        /// </summary>
        ICollection<Mask> GetMaskCollection();

        /// <summary>
        /// CreateVideoDataMetadata builds a new metadata object, while FillVideoDataMetadata writes
        /// the same data into one the caller already holds.
        /// </summary>
        IVideoDataMetadata CreateVideoDataMetadata();
        void FillVideoDataMetadata(IVideoDataMetadata metadata);
    }
}
