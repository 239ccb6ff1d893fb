/*
 * Lookup of region kinds; each Region must reference one by RegionTypeID, and deleting a type does
 * not cascade to its regions.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Справочник типов регионов
    /// </summary>
    [Table("RegionType")]
    public class RegionType
    {
        public RegionType()
        {
            this.Region = new HashSet<Region>();
        }

        public Guid RegionTypeID { get; set; }

        [Required]
        [StringLength(128)]
        public string Description { get; set; }

        public virtual ICollection<Region> Region { get; set; }
    }
}
