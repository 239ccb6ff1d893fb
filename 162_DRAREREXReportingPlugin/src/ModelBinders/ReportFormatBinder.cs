/*
 * Binds a report format from the value posted under the model name, using the PDF format's name
 * when no value exists and resolving the name through ReportFormat.GetFormat. A named model with
 * no matching prefix yields null.
 */
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.Plugin.ModelBinders
{
    public class ReportFormatBinder : IModelBinder
    {
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            Guard.ArgumentNotNull(bindingContext, "bindingContext");

            if (!string.IsNullOrEmpty(bindingContext.ModelName) && !bindingContext.ValueProvider.ContainsPrefix(bindingContext.ModelName))
            {
                return null;
            }

            var pVal = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
            var format = pVal != null ? (string)pVal.ConvertTo(typeof(string)) : ReportFormat.Pdf.Name;
            return ReportFormat.GetFormat(format);
        }
    }
}
