/*
 * Maps one plate reading on a frame: the plate it matched, validity, speed, class, the plate box
 * inside the frame, direction and a cropped image. Comments and Detection_events point here
 * through plate_numbers_id.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Plate_Numbers
    {
        public Plate_Numbers()
        {
        }

        /// <summary>
        /// No [Key] attribute; id becomes the key by convention.
        /// </summary>
        public System.Guid id { get; set; }
        public Nullable<System.Guid> plates_id { get; set; }
        public Nullable<int> validity { get; set; }
        public Nullable<int> speed { get; set; }
        /// <summary>
        /// The column name is a C# keyword, so the property is Class and [Column] maps it back.
        /// </summary>
        [Column("class")]
        public Nullable<int> Class { get; set; }
        public System.Guid frame_id { get; set; }
        /// <summary>
        /// The four nullable box edges are independent, so a partly filled box can be stored.
        /// </summary>
        public Nullable<int> plate_left { get; set; }
        public Nullable<int> plate_top { get; set; }
        public Nullable<int> plate_right { get; set; }
        public Nullable<int> plate_bottom { get; set; }
        public int plate_direction { get; set; }
        public byte[] plate_image { get; set; }
    }
}
