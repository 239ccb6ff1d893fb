using System;
using System.Web.Mvc;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// A model binder for the reports of one plug-in; IsMatch tells whether it binds the given report type.
    /// </summary>
    public interface IReportModelBinder : IModelBinder
    {
        bool IsMatch(Type modelType);
    }
}
