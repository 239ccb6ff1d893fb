/*
 * A region of a Country with a required RegionType, forming a tree: ParentRegionID names the
 * parent, Region2 loads it and Region1 holds the children.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Регионы
    /// </summary>
    [Table("Region")]
    public class Region
    {
        public Region()
        {
            Region1 = new HashSet<Region>();
            Settlement = new HashSet<Settlement>();
        }

        public Guid RegionID { get; set; }

        [Required]
        [StringLength(128)]
        public string Name { get; set; }

        public Guid RegionTypeID { get; set; }

        public Guid CountryID { get; set; }

        /// <summary>
        /// Null for a top-level region; the context maps it as the key of the Region2 link.
        /// </summary>
        public Guid? ParentRegionID { get; set; }

        public virtual Country Country { get; set; }

        public virtual ICollection<Region> Region1 { get; set; }

        public virtual Region Region2 { get; set; }

        public virtual RegionType RegionType { get; set; }

        public virtual ICollection<Settlement> Settlement { get; set; }
    }
}
