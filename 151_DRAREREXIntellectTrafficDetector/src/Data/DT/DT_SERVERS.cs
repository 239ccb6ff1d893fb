/*
 * Maps the DT_SERVERS table: one detector server with a GUID key, a separate text id, names for
 * both travel directions, and speed, occupancy, delay and threshold settings. Its DT_LINES
 * collection lists the lanes. is_demo and is_deleted are integers, so queries compare them to
 * numbers rather than booleans.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.DT
{
    [Table("DT_SERVERS")]
    public class DT_SERVERS
    {
        /// <summary>
        /// Empty lane set, so lanes can be attached before the server is saved.
        /// </summary>
        public DT_SERVERS()
        {
            this.DT_LINES = new HashSet<DT_LINES>();
        }

        [Key]
        public System.Guid GUID { get; set; }
        /// <summary>
        /// Text identifier separate from the GUID key; required and at most 40 characters.
        /// </summary>
        [Required]
        [StringLength(40)]
        public string id { get; set; }
        [Required]
        [StringLength(60)]
        public string name { get; set; }
        public int flags { get; set; }
        /// <summary>
        /// Both direction names are required, so Entity Framework validation rejects a null here on
        /// save.
        /// </summary>
        [Required]
        [StringLength(255)]
        public string to_name { get; set; }
        [Required]
        [StringLength(255)]
        public string from_name { get; set; }
        public int speed_limit { get; set; }
        public int occupancy_limit { get; set; }
        public int delay1 { get; set; }
        public int delay2 { get; set; }
        public int threshold1 { get; set; }
        public int threshold2 { get; set; }
        public int is_demo { get; set; }
        public int is_deleted { get; set; }

        public virtual ICollection<DT_LINES> DT_LINES { get; set; }
    }
}
