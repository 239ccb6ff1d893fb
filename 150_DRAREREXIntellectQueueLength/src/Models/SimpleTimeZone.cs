/*
 * Holds a named entry with a Guid identifier and two TimeSpan values, all freely settable.
 */
using System;

namespace DRAREREX.Intellect.QueueLength.Models
{
    public class SimpleTimeZone
    {
        public Guid Id { get; set; }
        public String Name { get; set; }
        public TimeSpan Time1 { get; set; }
        public TimeSpan Time2 { get; set; }
    }
}
