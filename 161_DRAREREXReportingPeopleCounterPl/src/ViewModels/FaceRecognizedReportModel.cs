/*
 * Carries the face-recognized report's filter and column settings, mostly as strings, together
 * with a DateTime period and a fixed data method name.
 */
using System;

namespace DRAREREX.Reporting.PeopleCounterPlugin.ViewModels
{
    public class FaceRecognizedReportModel
    {
        public string Name { get; set; }

        public string ColumnModel { get; set; }

        public string ColumnNames { get; set; }

        public string EmotionType { get; set; }

        public string EvasionType { get; set; }

        public string FacialHairType { get; set; }

        public string Firservers { get; set; }

        public string GenderType { get; set; }

        public string GlassesType { get; set; }

        public string HairColorType { get; set; }

        public string HairType { get; set; }

        public string HeadwearType { get; set; }

        public string LivenessType { get; set; }

        public int SimType { get; set; }
        public double Temperature { get; set; }

        public string PersonsOrDepartments { get; set; }

        /// <summary>
        /// Nothing here checks that PeriodFrom comes before PeriodTo.
        /// </summary>
        public DateTime PeriodFrom { get; set; }

        public DateTime PeriodTo { get; set; }

        public string Columns { get; set; }

        private const string GET_DATA_METHOD = "GetFaceRecognizedReportList";
        /// <summary>
        /// Returns this constant whatever the other properties hold; with no setter, model binding
        /// cannot change it.
        /// </summary>
        public string GetDataMethod { get { return GET_DATA_METHOD; } }
    }
}
