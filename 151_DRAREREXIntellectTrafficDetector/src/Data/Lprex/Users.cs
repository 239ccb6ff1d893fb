/*
 * Maps a user with a GUID key and a name and auth data of up to 100 characters each.
 * Detection_events reference users both as operator and as marked operator.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Users
    {
        public Users()
        {
        }

        [Key]
        public System.Guid user_id { get; set; }
        [StringLength(100)]
        public string user_name { get; set; }
        [StringLength(100)]
        public string auth_data { get; set; }
    }
}
