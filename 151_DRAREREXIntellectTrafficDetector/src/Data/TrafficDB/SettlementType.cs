/*
 * Lookup of settlement kinds; each Settlement references one by SettlementTypeID, and the context
 * turns off cascade delete from a type to its settlements.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Типы населённых пунктов
    /// </summary>
    [Table("SettlementType")]
    public class SettlementType
    {
        public SettlementType()
        {
            Settlement = new HashSet<Settlement>();
        }

        public Guid SettlementTypeID { get; set; }

        [StringLength(128)]
        [Required]
        public string Description { get; set; }

        public virtual ICollection<Settlement> Settlement { get; set; }
    }
}
