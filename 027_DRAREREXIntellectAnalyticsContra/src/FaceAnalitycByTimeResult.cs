using System.Collections.Generic;

namespace DRAREREX.Intellect.Analytics.Contract
{
    /// <summary>
    /// Face statistics grouped by time, each row holding per-age gender counts.
    /// </summary>
    public class FaceAnalitycByTimeResult
    {
        public class Gender
        {
            public int males { get; set; }

            public int females { get; set; }

            public int unknown { get; set; }
        }

        public class AgeValue
        {
            public int age { get; set; }

            public FaceAnalitycByTimeResult.Gender gender { get; set; }
        }

        public class Response
        {
            public string status { get; set; }
        }

        /// <summary>
        /// One time bucket; value lists the gender counts for each age.
        /// </summary>
        public class Row
        {
            public string timestamp { get; set; }

            public FaceAnalitycByTimeResult.AgeValue[] value { get; set; }
        }

        /// <summary>
        /// The property name is spelled responce, and renaming it changes the contract.
        /// </summary>
        public FaceAnalitycByTimeResult.Response responce { get; set; }

        public List<FaceAnalitycByTimeResult.Row> rows { get; set; }
    }
}
