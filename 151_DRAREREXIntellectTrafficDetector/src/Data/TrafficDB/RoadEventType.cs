/*
 * Lookup of event kinds; RoadEvent rows reference it through EventTypeID, a mapping the context
 * sets because the names differ, and deleting a type does not cascade.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Справочник типов событий
    /// </summary>
    [Table("RoadEventType")]
    public class RoadEventType
    {
        public RoadEventType()
        {
            this.RoadEvent = new HashSet<RoadEvent>();
        }

        public Guid RoadEventTypeID { get; set; }

        [StringLength(128)]
        [Required]
        public string Description { get; set; }

        public virtual ICollection<RoadEvent> RoadEvent { get; set; }
    }
}
