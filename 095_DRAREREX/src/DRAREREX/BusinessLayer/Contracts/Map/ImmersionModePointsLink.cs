/*
 * Holds one link between a point on a video frame and a position on the map, plus the monitor
 * point where that frame is shown. It is persisted through the SerializableObject2 Serialize
 * override, where each property is assigned the value that SerializeProperty returns for its
 * entry. The 3D relative position is read or written only when the stream version is 3 or higher,
 * so older data keeps just the 2D MapPoint. Equality and hashing look at Id, VideoPoint and
 * MapRelativePosition.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;
using Axiom.Math;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    [Serializable]
    public class ImmersionModePointsLink : SerializableObject2
    {
        private const string ENTRY_ID = "Id";        
        private const string ENTRY_VIDEO_POINT = "VideoPoint";
        private const string ENTRY_VIDEO_MONITOR_VIEW_POINT = "VideoMonitorViewPoint";
        private const string ENTRY_MAP_POINT = "MapPoint";
        private const string ENTRY_RELATIVE_POSITION = "MapRelativePosition";

        /// <summary>
        /// Stream version from which MapRelativePosition is part of the data; below it the entry is
        /// skipped and the property stays as it was.
        /// </summary>
        private const int VERSION_COORDINATES_IN_METERS = 3;

        #region Property

        /// <summary>
        /// Уникальный код точки
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Точка на видео
        /// </summary>
        public PointF? VideoPoint { get; set; }

        /// <summary>
        /// Точка на мониторе, где находится видеокадр
        /// </summary>
        public PointF VideoMonitorViewPoint { get; set; }

        /// <summary>
        /// Точка на карте
        /// </summary>
        public PointF? MapPoint { get; set; }

        /// <summary>
        /// Координаты на карте относительно системы координат рабочего стола
        /// </summary>
        public Vector3? MapRelativePosition { get; set; }


        /// <summary>
        /// Привязка завершена?
        /// </summary>
        public bool IsComplete => VideoPoint.HasValue && (MapRelativePosition.HasValue || MapPoint.HasValue);

        /// <summary>
        /// Empty only when both values are missing, while IsComplete needs the video point and a
        /// map position: the relative one, or the map point that data older than version 3 holds.
        /// </summary>
        public bool IsEmpty => !MapRelativePosition.HasValue && !VideoPoint.HasValue;

        #endregion

        #region Constructor

        public ImmersionModePointsLink()
        {
            // Only links created in code get a fresh GUID here; the serialization constructor sets
            // nothing itself.
            Id = Guid.NewGuid().ToString();
        }

        protected ImmersionModePointsLink(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        #endregion
        #region SerializableObject2

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);

            Id = info.SerializeProperty(ENTRY_ID, Id);
            VideoPoint = info.SerializeProperty(ENTRY_VIDEO_POINT, VideoPoint);
            VideoMonitorViewPoint = info.SerializeProperty(ENTRY_VIDEO_MONITOR_VIEW_POINT, VideoMonitorViewPoint);
            MapPoint = info.SerializeProperty(ENTRY_MAP_POINT, MapPoint);
            // Older streams have no relative position entry, so asking for it there is avoided;
            // such links can still be complete through MapPoint.
            if (info.Version >= VERSION_COORDINATES_IN_METERS)
                MapRelativePosition = info.SerializeProperty(ENTRY_RELATIVE_POSITION, MapRelativePosition, V3.Serialize);
        }

        #endregion
        #region Object methods

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is ImmersionModePointsLink))
                return false;

            var link = obj as ImmersionModePointsLink;

            // Equality needs both links to carry a video point and a relative position; otherwise
            // the result is false. MapPoint and VideoMonitorViewPoint take no part, and video
            // points compare through MathHelper.PointEqual rather than exact equality.
            return  VideoPoint.HasValue && MapRelativePosition.HasValue 
                    && link.VideoPoint.HasValue && link.MapRelativePosition.HasValue
                    && link.Id == Id 
                    && MathHelper.PointEqual(link.VideoPoint.Value, VideoPoint.Value) 
                    && link.MapRelativePosition == MapRelativePosition;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Seeded with 23 and folded through the Hash extension over the same three values
                // that Equals compares.
                int hash = 23;
                hash = hash.Hash(Id);
                hash = hash.Hash(VideoPoint);
                hash = hash.Hash(MapRelativePosition);
                return hash;
            }
        }

        #endregion
    }
}
