using DRAREREX.Reporting.Plugin.Code;
using System;

namespace DRAREREX.Reporting.AutoPlugin.Classes
{
    public class TemplateParameters : ATemplateParameters
    {
        /// <summary>
        /// Период отчета
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// End of the report period that starts at StartDate.
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Текущая дата
        /// </summary>
        public DateTime CurrentDate { get; set; }

        /// <summary>
        /// Идентификатор камеры
        /// </summary>
        public string CameraId { get; set; }
        /// <summary>
        /// Tells the template whether to show the camera.
        /// </summary>
        public bool ShowCamera { get; set; }
    }
}
