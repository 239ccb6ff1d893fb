using System.Collections.Concurrent;
using System.Web;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using PerpetuumSoft.Reporting.Data;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Mapping;
using System.Drawing.Drawing2D;
using DRAREREX.Intellect.Analytics.Contract.Contracts.CountingReport;

namespace DRAREREX.Reporting.QueueLengthPlugin.Code
{
    /// <summary>
    /// Параметры шаблонов
    /// </summary>
    public class TemplateParameters : ATemplateParameters
    {


    }
}
