using System;
using DRAREREX.Reporting.Pos.Reports;
using DRAREREX.Reporting.Utility;
using PerpetuumSoft.Reporting.Components;
using DRAREREX.Reporting.Plugin.Code;

namespace DRAREREX.Reporting.Pos.Code
{
    /// <summary>
    /// Класс для добавления параметров на титульный лист.
    /// </summary>
    public class TemplateParameters : ATemplateParameters
    {

        /// <summary>
        /// Начальная дата отчета.
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Конечная дата отчета.
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Not marked as a title-page field like StartDate and EndDate; it is filled in and read
        /// elsewhere.
        /// </summary>
        public DateTime CurrentDate { get; set; }

        /// <summary>
        /// Название отчета.
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Нужно ли отобразить сообщение об отсутствии данных.
        /// </summary>
        public bool NoData { get; set; }

        /// <summary>
        /// Display name of the grouping field shown on the title page.
        /// </summary>
        public string Groupfield_DisplayName { get; set; }

        /// <summary>
        /// Period text shown as given; it is not worked out from StartDate and EndDate here.
        /// </summary>
        public string Period { get; set; }
     

    }
}
