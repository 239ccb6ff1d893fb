/*
 * Maps one detection event: its type and time, the plate reading it refers to, speed values, an
 * optional match in an external database with its info text, and processing by operators. Two
 * navigations lead to Users, one through the operator column and one through marked_operator, so
 * each carries an explicit [ForeignKey].
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Detection_events
    {
        public Detection_events()
        {
        }

        /// <summary>
        /// No [Key] attribute; id becomes the key by convention.
        /// </summary>
        public System.Guid id { get; set; }
        public int event_type_id { get; set; }
        public System.DateTime event_time { get; set; }
        public System.Guid plate_numbers_id { get; set; }
        public Nullable<int> valid_speed { get; set; }
        public Nullable<int> speed_over { get; set; }
        public Nullable<System.Guid> db_id { get; set; }
        [Column(TypeName = "ntext")]
        public string db_info { get; set; }
        /// <summary>
        /// Processing fields are all nullable, so an unprocessed event leaves them null.
        /// </summary>
        public Nullable<bool> is_processed { get; set; }
        public Nullable<System.DateTime> processing_time { get; set; }
        public Nullable<int> processing_period { get; set; }
        /// <summary>
        /// The column name is a C# keyword, so the property is capitalised and [Column] maps it
        /// back.
        /// </summary>
        [Column("operator")]
        public Nullable<System.Guid> Operator { get; set; }
        public Nullable<System.Guid> marked_operator { get; set; }
        public Nullable<System.DateTime> save_time { get; set; }
        public Nullable<System.DateTime> red_light_on_time { get; set; }
        public Nullable<int> red_light_on_period { get; set; }

        /// <summary>
        /// No attribute; convention pairs this with db_id, which matches the key name of Ext_DBs.
        /// </summary>
        public virtual Ext_DBs Ext_DBs { get; set; }
        [ForeignKey("Operator")]
        public virtual Users Users { get; set; }
        [ForeignKey("plate_numbers_id")]
        public virtual Plate_Numbers Plate_Numbers { get; set; }
        /// <summary>
        /// Convention pairs this with event_type_id, the key name of Event_Types.
        /// </summary>
        public virtual Event_Types Event_Types { get; set; }
        /// <summary>
        /// A second Users link; without the attribute Entity Framework could not tell which column
        /// feeds which Users navigation.
        /// </summary>
        [ForeignKey("marked_operator")]
        public virtual Users Users1 { get; set; }
    }
}
