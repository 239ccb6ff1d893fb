/*
 * Maps a plate colour entry keyed by GUID with nullable bk_color and color integers, referenced
 * from Plates.color_id.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Plates_Colors
    {
        public Plates_Colors()
        {
        }

        [Key]
        public System.Guid color_id { get; set; }
        public Nullable<int> bk_color { get; set; }
        public Nullable<int> color { get; set; }
    }
}
