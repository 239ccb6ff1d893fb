using System.Collections.Concurrent;
using System.Web;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using PerpetuumSoft.Reporting.DOM;
using System.Drawing.Drawing2D;

namespace DRAREREX.Reporting.QueueLengthPlugin.Code
{
    /// <summary>
    /// Параметры шаблонов
    /// </summary>
    public class TemplateParameters : ATemplateParameters
    {


    }
}
