/*
 * Maps a radar with GUID key pk, a required text id of up to 50 characters and a numeric state.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Radars
    {
        public Radars()
        {
        }

        [Key]
        public System.Guid pk { get; set; }
        [Required]
        [StringLength(50)]
        public string id { get; set; }
        public int state { get; set; }
    }
}
