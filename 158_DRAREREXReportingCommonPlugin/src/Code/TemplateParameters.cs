/*
 * Parameters a report template receives: a start and end date, both flagged for the report header,
 * and the current date. They also hold a camera id with a flag to show video, and a recommended
 * format, each exposed as a settable property with a display name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;

namespace DRAREREX.Reporting.CommonPlugin.Code
{
    public class TemplateParameters : ATemplateParameters
    {
         #region Public Properties

        [DisplayInReportHeader]
        [Display(Name="Дата с")]
        public DateTime StartDate { get; set; }

         [DisplayInReportHeader]
         [Display(Name = "Дата по")]
        public DateTime EndDate { get; set; }

        [Display(Name="Текущая дата")]
        public DateTime CurrentDate { get; set; }

        [Display(Name = "Камера")]
        public string CameraId { get; set; }

        [Display(Name = "Отображать видео")]
        public bool ShowCamera { get; set; }

        public string RecommendedFormat { get; set; }
        #endregion
    }
}
