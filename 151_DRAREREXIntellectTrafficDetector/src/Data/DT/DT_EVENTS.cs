/*
 * Maps the DT_EVENTS table, where each row stores one integer event code for a DT_PROTOCOL row.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.DT
{
    [Table("DT_EVENTS")]
    public class DT_EVENTS
    {
        [Key]
        [StringLength(32)]
        public string GUID { get; set; }
        public int EVENT { get; set; }
        [StringLength(32)]
        [Required]
        public string PROTOCOL_GUID { get; set; }

        /// <summary>
        /// Entity Framework fills this from PROTOCOL_GUID; being virtual, it can load lazily.
        /// </summary>
        public virtual DT_PROTOCOL DT_PROTOCOL { get; set; }
    }
}
