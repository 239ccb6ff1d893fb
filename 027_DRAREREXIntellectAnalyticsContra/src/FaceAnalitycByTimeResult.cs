using System.Collections.Generic;

namespace DRAREREX.Intellect.Analytics.Contract
{
    /// <summary>
    /// Face statistics grouped by time, each row holding per-age gender counts and the counts of each emotion by
    /// gender (the face service's answer as the PeopleCounter plug-in's charts read it; the JSON names are the
    /// lower-case ones, which Json.NET matches regardless of case).
    /// </summary>
    public class FaceAnalitycByTimeResult
    {
        public class Gender
        {
            public int males { get; set; }

            public int females { get; set; }

            public int unknown { get; set; }

            /// <summary>
            /// The count of "males", "females" or "unknown".
            /// </summary>
            public int this[string gender]
            {
                get { return gender == "males" ? males : gender == "females" ? females : gender == "unknown" ? unknown : 0; }
            }
        }

        public class Data
        {
            public int Age { get; set; }

            public FaceAnalitycByTimeResult.Gender Gender { get; set; }

            public FaceAnalitycByTimeResult.Gender Anger { get; set; }

            public FaceAnalitycByTimeResult.Gender Fear { get; set; }

            public FaceAnalitycByTimeResult.Gender Happiness { get; set; }

            public FaceAnalitycByTimeResult.Gender Neutral { get; set; }

            public FaceAnalitycByTimeResult.Gender Sadness { get; set; }

            public FaceAnalitycByTimeResult.Gender Surprise { get; set; }
        }

        public class Response
        {
            public string status { get; set; }
        }

        public class Row
        {
            public string Timestamp { get; set; }

            public FaceAnalitycByTimeResult.Data[] Value { get; set; }
        }

        public FaceAnalitycByTimeResult.Response responce { get; set; }

        public List<FaceAnalitycByTimeResult.Row> Rows { get; set; }
    }
}
