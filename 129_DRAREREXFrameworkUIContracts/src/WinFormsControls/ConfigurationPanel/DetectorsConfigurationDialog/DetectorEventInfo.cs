using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    /// <summary>
    /// Detector event shown in the detectors dialog. Identity depends only on EventId.
    /// </summary>
    public class DetectorEventInfo
    {
        public DetectorEventInfo(Guid eventId, IEnumerable<RectangleF> objectsBounds, DateTime eventTime, bool happened)
        {
            EventId = eventId;
            ObjectsBounds = objectsBounds;
            EventTime = eventTime;
            IsHappened = happened;
        }

        /// <summary>
        /// Получает индикатор состоявшегося события.
        /// </summary>
        public bool IsHappened { get; set; }

        /// <summary>
        /// Получает идентификатор события (ось устройства).
        /// </summary>
        public Guid EventId { get; private set; }

        /// <summary>
        /// Получает изображение кадра.
        /// </summary>
        public Bitmap FrameImage { get; set; }

        /// <summary>
        /// Получает границы объектов сработавшего детектора.
        /// </summary>
        public IEnumerable<RectangleF> ObjectsBounds { get; private set; }

        /// <summary>
        /// Получает время события.
        /// </summary>
        public DateTime EventTime { get; private set; }

        #region Overrides of Object

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to the current <see cref="DetectorEventInfo" />.
        /// </summary>
        /// <param name="other">The <see cref="DetectorEventInfo" /> to compare with the current <see cref="DetectorEventInfo" />.</param>
        /// <returns>
        /// <see langword="true" /> if the specified <see cref="DetectorEventInfo" /> is equal to the current <see cref="DetectorEventInfo" />; otherwise, <see langword="false" />.
        /// </returns>
        public bool Equals(DetectorEventInfo other)
        {
            // Null never equals an instance.
            if(other == null)
                return false;

            // Bounds, time, IsHappened and the frame are ignored, so two events with the same id
            // but different frames compare equal.
            if(other.EventId == EventId)
                return true;

            return false;
        }

        /// <summary>
        /// Determines whether the specified <see cref="DetectorEventInfo" /> is equal to the current <see cref="DetectorEventInfo" />.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with the current <see cref="DetectorEventInfo" />.</param>
        /// <returns>
        /// <see langword="true" /> if the specified <see cref="DetectorEventInfo" /> is equal to the current <see cref="DetectorEventInfo" />; otherwise, <see langword="false" />.
        /// </returns>
        public override bool Equals(Object obj)
        {
            // The is-check also rejects null, so the typed overload never receives a cast from a
            // non-matching object.
            if(!(obj is DetectorEventInfo))
                return false;

            return Equals((DetectorEventInfo)obj);
        }

        /// <summary>
        /// Returns a redefined hash value for this <see cref="DetectorEventInfo" />, designed for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        /// <returns>
        /// The <see cref="System.Int32" /> hash value.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes only EventId, which keeps it consistent with Equals. Changing which fields
            // Equals compares means changing this hash too.
            return HashCodeUtility.Hash(HashCodeUtility.SEED, EventId);
        }

        #endregion
    }
}
