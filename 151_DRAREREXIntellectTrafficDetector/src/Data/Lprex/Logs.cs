/*
 * Maps a log entry keyed by GUID, with required text and two timestamps: time and write_time.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Logs
    {
        [Key]
        public System.Guid pk { get; set; }
        [Required]
        public string text { get; set; }
        public System.DateTime time { get; set; }
        public System.DateTime write_time { get; set; }
    }
}
