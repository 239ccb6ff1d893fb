/*
 * Maps an IP address tied to a pair of servers. Both src and dst point to Servers, so each needs
 * its own [ForeignKey].
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class ServersIps
    {
        /// <summary>
        /// No [Key] attribute; id becomes the key by convention.
        /// </summary>
        public System.Guid id { get; set; }
        public System.Guid dst { get; set; }
        public System.Guid src { get; set; }
        [Required]
        [StringLength(255)]
        public string ip_address { get; set; }

        /// <summary>
        /// Servers follows dst and Servers1 follows src; keep this pairing when renaming either
        /// side.
        /// </summary>
        [ForeignKey("dst")]
        public virtual Servers Servers { get; set; }
        [ForeignKey("src")]
        public virtual Servers Servers1 { get; set; }
    }
}
