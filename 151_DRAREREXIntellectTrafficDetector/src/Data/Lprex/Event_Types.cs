/*
 * Maps the event type lookup, an integer id with a required name.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Event_Types
    {
        public Event_Types()
        {
        }

        /// <summary>
        /// Not generated by the database; inserts must set the id.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int event_type_id { get; set; }
        [Required]
        public string name { get; set; }
    }
}
