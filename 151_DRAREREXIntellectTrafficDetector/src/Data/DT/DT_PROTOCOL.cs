/*
 * Maps the DT_PROTOCOL table, one detector record per row with lane, class, velocity, length,
 * headway, occupancy, time and limit flags. Every measurement is nullable, so a record with only
 * some values still maps. Events raised for a record hang off its DT_EVENTS collection, joined
 * through DT_EVENTS.PROTOCOL_GUID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.DT
{
    [Table("DT_PROTOCOL")]
    public class DT_PROTOCOL
    {
        /// <summary>
        /// Starts DT_EVENTS as an empty set, so events can be added to a new record without a null
        /// check.
        /// </summary>
        public DT_PROTOCOL()
        {
            this.DT_EVENTS = new HashSet<DT_EVENTS>();
        }

        [Key]
        [StringLength(32)]
        public string GUID { get; set; }
        /// <summary>
        /// Detector id kept as text of at most 50 characters, not a GUID.
        /// </summary>
        [StringLength(50)]
        public string DT_ID { get; set; }
        public Nullable<int> LANE_ID { get; set; }
        public Nullable<int> CLASS { get; set; }
        public Nullable<int> VELOCITY { get; set; }
        public Nullable<int> LENGTH { get; set; }
        public Nullable<int> HEADWAY { get; set; }
        public Nullable<int> OCCUPANCY { get; set; }
        public Nullable<System.DateTime> TIME { get; set; }
        public Nullable<int> FRACTION { get; set; }
        public Nullable<int> VELOCITY_LIMIT_EXCEED { get; set; }
        public Nullable<int> WRONG_DIRECTION { get; set; }
        /// <summary>
        /// A one-character flag kept as a string, so an empty or null value is distinct from any
        /// set character.
        /// </summary>
        [StringLength(1)]
        public string SPEED_CONTROL { get; set; }

        public virtual ICollection<DT_EVENTS> DT_EVENTS { get; set; }
    }
}
