/*
 * Carries the filter for a face-statistics query. It holds the server, an age range, a time window
 * given as strings, cameras and genders, and a grouping period.
 */
namespace DRAREREX.Intellect.Analytics.Contract
{
    public class FaceAnalitycByTimeRequest
    {
        /// <summary>
        /// Declared first to last, these members get the values hour 0, day 1, month 2 and year 3.
        /// </summary>
        public enum TimePeriodGroupBy
        {
            hour,
            day,
            month,
            year
        }

        public enum Gender
        {
            unknown,
            male,
            female
        }

        public string server_id { get; set; }

        public int minAge { get; set; }

        public int maxAge { get; set; }

        public string dateTimeFrom { get; set; }

        public string dateTimeTo { get; set; }  

        public string[] cameraIds { get; set; }

        /// <summary>
        /// These are plain ints, not the nested Gender enum; cast from that enum they would be
        /// unknown 0, male 1 and female 2.
        /// </summary>
        public int[] genders { get; set; }

        public TimePeriodGroupBy timePeriod { get; set; }

        public int returnLocalTime { get; set; }
    }
}
