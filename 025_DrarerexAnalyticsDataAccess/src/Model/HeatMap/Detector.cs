/*
 * Heat-map detector that adds to the Source columns its zones, its samples and one required
 * snapshot, which Storage configures.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Drarerex.Analytics.DataAccess.Model.HeatMap
{
    public class Detector : Source
    {
        public virtual ICollection<Zone> Zones { get; set; }

        public virtual ICollection<DetectorSample> Samples { get; set; }

        public virtual Snapshot Snapshot { get; set; }
    }
}
