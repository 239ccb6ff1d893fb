/*
 * A settlement that requires a Country and a SettlementType, may sit in a Region through RegionID,
 * and holds districts and roads.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Населенные пункты
    /// </summary>
    [Table("Settlement")]
    public class Settlement
    {
        /// <summary>
        /// Both collections start empty so children can be added before saving.
        /// </summary>
        public Settlement()
        {
            District = new HashSet<District>();
            Road = new HashSet<Road>();
        }

        public Guid SettlementID { get; set; }

        [Required]
        [StringLength(128)]
        public string Name { get; set; }

        public Guid SettlementTypeID { get; set; }

        public Guid CountryID { get; set; }

        /// <summary>
        /// Nullable, so a settlement can exist directly under a country with no region.
        /// </summary>
        public Guid? RegionID { get; set; }

        public virtual Country Country { get; set; }

        public virtual ICollection<District> District { get; set; }

        public virtual Region Region { get; set; }

        public virtual ICollection<Road> Road { get; set; }

        public virtual SettlementType SettlementType { get; set; }
    }
}
