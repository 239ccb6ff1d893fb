/*
 * Maps the DT_LINES table: one lane of a detector server, with lane number, direction code and
 * last update time.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.DT
{
    [Table("DT_LINES")]
    public class DT_LINES
    {
        [Key]
        public System.Guid GUID { get; set; }
        public System.Guid dt_id { get; set; }
        public int line_id { get; set; }
        public int direction { get; set; }
        public System.DateTime update_time { get; set; }

        /// <summary>
        /// Virtual navigation to the owning DT_SERVERS row, whose DT_LINES collection lists this
        /// lane.
        /// </summary>
        public virtual DT_SERVERS DT_SERVERS { get; set; }
    }
}
