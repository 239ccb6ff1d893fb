/*
 * A district inside one Settlement, which it requires through SettlementID; roads may point to it
 * through their optional DistrictID.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Район выбранного населенного пункта
    /// </summary>
    [Table("District")]
    public class District
    {
        /// <summary>
        /// Starts with an empty road set so roads can be attached before saving.
        /// </summary>
        public District()
        {
            this.Road = new HashSet<Road>();
        }

        public Guid DistrictID { get; set; }

        [Required]
        [StringLength(128)]
        public string Name { get; set; }

        public Guid SettlementID { get; set; }

        public virtual Settlement Settlement { get; set; }

        public virtual ICollection<Road> Road { get; set; }
    }
}
