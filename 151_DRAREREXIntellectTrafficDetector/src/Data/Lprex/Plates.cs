/*
 * Maps a plate: its number via number_id, plus optional country, region and colour. All links are
 * bare columns with no navigation properties.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Plates
    {
        public Plates()
        {
        }

        [Key]
        public System.Guid pk { get; set; }
        public System.Guid number_id { get; set; }
        public Nullable<int> country_id { get; set; }
        public Nullable<System.Guid> region_id { get; set; }
        public Nullable<System.Guid> color_id { get; set; }
    }
}
