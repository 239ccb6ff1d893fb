/*
 * A plain record: nullable Start and End values, either of which may be absent, plus three string
 * properties.
 */
using System;

namespace DRAREREX.Intellect.DataTypes.TableModels
{
    /// <summary>
    /// График работы
    /// </summary>
    public class Workschedule
    {
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
        public String Name { get; set; }
        public String ScheduleId { get; set; }
        public String PersonId { get; set; }
    }

}
