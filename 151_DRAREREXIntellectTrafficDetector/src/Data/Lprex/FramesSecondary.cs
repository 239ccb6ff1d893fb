/*
 * Maps extra images for a frame, each with its own time and text tag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    [Table("FramesSecondary")]
    public class FramesSecondary
    {
        /// <summary>
        /// No [Key] attribute; id becomes the key by convention.
        /// </summary>
        public System.Guid id { get; set; }
        public System.Guid frames_id { get; set; }
        public byte[] frame { get; set; }
        public System.DateTime time { get; set; }
        public string tag { get; set; }

        /// <summary>
        /// The attribute ties this navigation to frames_id.
        /// </summary>
        [ForeignKey("frames_id")]
        public virtual Frames Frames { get; set; }
    }
}
