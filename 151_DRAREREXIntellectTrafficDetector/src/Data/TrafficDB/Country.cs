/*
 * Top of the location tree: regions, settlements and roads refer to a Country by CountryID.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Страна
    /// </summary>
    [Table("Country")]
    public class Country
    {
        /// <summary>
        /// Collections start empty so children can be added to a new Country before it is saved.
        /// </summary>
        public Country()
        {
            Region = new HashSet<Region>();
            Road = new HashSet<Road>();
            Settlement = new HashSet<Settlement>();
        }

        public Guid CountryID { get; set; }

        [Required]
        [StringLength(128)]
        public string Name { get; set; }

        public virtual ICollection<Region> Region { get; set; }

        public virtual ICollection<Road> Road { get; set; }

        public virtual ICollection<Settlement> Settlement { get; set; }
    }
}
