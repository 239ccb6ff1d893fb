/*
 * Maps a watched plate entry with an optional period in days, an active flag, its creation date, a
 * comment and a user name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Catch_DB
    {
        /// <summary>
        /// No [Key] attribute; Entity Framework takes a property named id as the key by convention.
        /// </summary>
        public System.Guid id { get; set; }
        [Required]
        [StringLength(50)]
        public string plate { get; set; }
        public Nullable<int> period_days { get; set; }
        public bool is_active { get; set; }
        public System.DateTime create_date { get; set; }
        public string comment { get; set; }
        public string user_name { get; set; }
    }
}
