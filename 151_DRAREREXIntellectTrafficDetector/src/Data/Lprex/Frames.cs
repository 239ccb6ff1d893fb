/*
 * Maps a captured frame with its full image, a preview, the time and the detector.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Frames
    {
        public Frames()
        {
        }

        [Key]
        public System.Guid frame_id { get; set; }
        /// <summary>
        /// Both byte arrays load with the entity, so querying whole rows reads all image data;
        /// project columns when only metadata is needed.
        /// </summary>
        public byte[] frame { get; set; }
        public byte[] preview_frame { get; set; }
        public Nullable<System.Guid> detector_id { get; set; }
        public System.DateTime time { get; set; }

        /// <summary>
        /// Convention pairs this with detector_id, the key name of Detectors.
        /// </summary>
        public virtual Detectors Detectors { get; set; }
    }
}
