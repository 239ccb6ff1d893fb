/*
 * Maps a free-text comment on a frame, optionally also tied to a plate reading or a detection
 * event.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Comments
    {
        public System.Guid id { get; set; }
        /// <summary>
        /// Both links are nullable, so a comment can exist for the frame alone.
        /// </summary>
        public Nullable<System.Guid> plate_numbers_id { get; set; }
        public Nullable<System.Guid> detection_events_id { get; set; }
        public System.Guid frame_id { get; set; }
        [Column(TypeName = "ntext")]
        public string comment { get; set; }

        [ForeignKey("detection_events_id")]
        public virtual Detection_events Detection_events { get; set; }
        /// <summary>
        /// No attribute here; Entity Framework convention pairs this navigation with frame_id
        /// because that is the key name of Frames.
        /// </summary>
        public virtual Frames Frames { get; set; }
        [ForeignKey("plate_numbers_id")]
        public virtual Plate_Numbers Plate_Numbers { get; set; }
    }
}
