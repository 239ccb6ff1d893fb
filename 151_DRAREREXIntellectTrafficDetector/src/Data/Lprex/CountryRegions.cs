/*
 * Maps a country region with a code of up to 10 characters and a name of up to 255.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class CountryRegions
    {
        public CountryRegions()
        {
        }

        /// <summary>
        /// No [Key] attribute; id becomes the key by convention.
        /// </summary>
        public System.Guid id { get; set; }
        public int country_id { get; set; }
        [Required]
        [StringLength(10)]
        public string region_code { get; set; }
        [Required]
        [StringLength(255)]
        public string region_name { get; set; }

        /// <summary>
        /// The attribute ties this navigation to the integer country_id column above.
        /// </summary>
        [ForeignKey("country_id")]
        public virtual Countries Countries { get; set; }
    }
}
