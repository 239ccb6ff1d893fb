/*
 * Maps a recognised number text of up to 50 characters with a nullable is_complete value, a
 * numeric region and region text of up to 10 characters. Plates refer to it through number_id.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Numbers
    {
        public Numbers()
        {
        }

        [Key]
        public System.Guid number_id { get; set; }
        [Required]
        [StringLength(50)]
        public string text { get; set; }
        public Nullable<int> is_complete { get; set; }
        public Nullable<int> region { get; set; }
        [StringLength(10)]
        public string region_text { get; set; }
    }
}
