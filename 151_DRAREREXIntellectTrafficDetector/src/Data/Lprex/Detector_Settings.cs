/*
 * Maps dated settings text for a detector, keyed by detector and date so one detector keeps many
 * entries over time.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Detector_Settings
    {
        /// <summary>
        /// With two [Key] properties, Column(Order) fixes the order of the composite key parts,
        /// which Entity Framework requires.
        /// </summary>
        [Column(Order = 0)]
        [Key]
        public System.Guid detector_id { get; set; }
        [Key]
        [Column(Order = 1)]
        public System.DateTime date { get; set; }
        [Column(TypeName = "ntext")]
        public string settings { get; set; }

        /// <summary>
        /// Convention pairs this with detector_id, the key name of Detectors.
        /// </summary>
        public virtual Detectors Detectors { get; set; }
    }
}
