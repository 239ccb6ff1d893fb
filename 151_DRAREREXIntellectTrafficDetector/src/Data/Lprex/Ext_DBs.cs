/*
 * Maps an external database entry, referenced by Detection_events.db_id, with a required name of
 * up to 50 characters, a numeric state and an optional removal date.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Ext_DBs
    {
        public Ext_DBs()
        {
        }

        [Key]
        public System.Guid db_id { get; set; }
        [Required]
        [StringLength(50)]
        public string db_name { get; set; }
        public string description { get; set; }
        public int state { get; set; }
        public Nullable<System.DateTime> remove_date { get; set; }
    }
}
