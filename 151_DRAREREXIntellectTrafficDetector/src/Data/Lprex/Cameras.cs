/*
 * Maps a camera with a GUID key, a required name, a numeric state, a required external id and its
 * server.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Cameras
    {
        public Cameras()
        {
        }

        [Key]
        public System.Guid camera_id { get; set; }
        [Required]
        [StringLength(50)]
        public string camera_name { get; set; }
        public int state { get; set; }
        [Required]
        public string camera_external_id { get; set; }
        /// <summary>
        /// A plain GUID with no navigation property, so reading the server takes a separate query
        /// on Servers.
        /// </summary>
        public System.Guid server_id { get; set; }
    }
}
