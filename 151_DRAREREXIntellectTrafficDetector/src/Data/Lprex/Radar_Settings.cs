/*
 * Maps dated settings text for a radar, keyed by radar and date, so a radar keeps a history of
 * settings.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Radar_Settings
    {
        /// <summary>
        /// Column(Order) fixes the order of the two-part key.
        /// </summary>
        [Column(Order = 0)]
        [Key]
        public System.Guid radar_id { get; set; }
        [Column(Order = 1)]
        [Key]
        public System.DateTime date { get; set; }
        [Required]
        public string settings { get; set; }

        /// <summary>
        /// radar_id points to Radars.pk; the names differ, so convention cannot match them and the
        /// attribute is needed.
        /// </summary>
        [ForeignKey("radar_id")]
        public virtual Radars Radars { get; set; }
    }
}
