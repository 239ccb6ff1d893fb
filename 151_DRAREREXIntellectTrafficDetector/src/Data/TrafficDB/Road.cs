/*
 * A named road that may be placed by country, settlement or district, each through its own
 * nullable key, and that is split into RoadZone rows.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Информация о дорогах
    /// </summary>
    [Table("Road")]
    public class Road
    {
        public Road()
        {
            this.RoadZone = new HashSet<RoadZone>();
        }

        public Guid RoadID { get; set; }

        [StringLength(128)]
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// The three keys are independent; nothing here requires any of them or checks that they
        /// agree.
        /// </summary>
        public Guid? SettlementID { get; set; }

        public Guid? DistrictID { get; set; }

        public Guid? CountryID { get; set; }

        public virtual Country Country { get; set; }

        public virtual District District { get; set; }

        public virtual Settlement Settlement { get; set; }

        public virtual ICollection<RoadZone> RoadZone { get; set; }
    }
}
