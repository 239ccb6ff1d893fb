/*
 * Maps a server with a GUID key, a required name and a required external id. ServersIps references
 * it twice.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Servers
    {
        public Servers()
        {
        }

        [Key]
        public System.Guid server_id { get; set; }
        [Required]
        [StringLength(50)]
        public string server_name { get; set; }
        [Required]
        public string server_external_id { get; set; }
    }
}
