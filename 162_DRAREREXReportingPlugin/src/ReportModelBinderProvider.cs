using DRAREREX.Logging;
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// Provides instance for <see cref="IReportModelBinder"/>.
    /// </summary>
    public class ReportModelBinderProvider : DefaultModelBinder
    {
        /// <summary>
        /// Name of the submitted value holding the assembly-qualified name of the concrete report
        /// type.
        /// </summary>
        public const string REPORT_TYPE = "ReportType";
        private List<IReportModelBinder> _reportModelBinders;

        public ReportModelBinderProvider()
        {
            _reportModelBinders = new List<IReportModelBinder>();
        }

        /// <summary>
        /// Adds a <see cref="IReportModelBinder"/>.
        /// </summary>
        public void AddReportBinder(IReportModelBinder reportModelBinder)
        {
            _reportModelBinders.Add(reportModelBinder);
        }
    
        /// <summary>
        /// Binds the model by using the specified controller context and binding context.
        /// </summary>
        /// <returns>The bound object.</returns>
        /// <param name="controllerContext">The context within which the controller operates. The context information includes the controller, HTTP content, request context, and route data.</param>
        /// <param name="bindingContext">The context within which the model is bound. The context includes information such as the model object, model name, model type, property filter, and value provider.</param>
        public override object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            // When ModelType is IReport replace it for found model
            if(bindingContext.ModelType == typeof(IReport) &&
                bindingContext.ValueProvider.ContainsPrefix(REPORT_TYPE))
            {
                var reportType = bindingContext.ValueProvider.GetValue(REPORT_TYPE).AttemptedValue;
                // Type.GetType needs an assembly-qualified name for types outside this assembly
                // and the core library; otherwise it returns null and the error below is logged.
                var type = Type.GetType(reportType);
                var model = bindingContext.ModelMetadata.Model;
                if (type != null && typeof(IReport).IsAssignableFrom(type))
                {
                    // Swaps the metadata so binding proceeds against the concrete type while
                    // keeping any existing model.
                    bindingContext.ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(
                        () => model, type);
                }
                else
                {
                    Log.Error("Unknown report type {0}.", reportType);
                }
            }

            if (typeof(IReport).IsAssignableFrom(bindingContext.ModelType))
            {
                // The first binder that matches wins, so registration order decides between
                // plugins claiming the same type.
                foreach (var binder in _reportModelBinders)
                {
                    if (binder.IsMatch(bindingContext.ModelType))
                    {
                        return binder.BindModel(controllerContext, bindingContext);
                    }
                }
                // A report type no plugin claims binds to null instead of going to the default
                // binder.
                return null;
            }
           
            return base.BindModel(controllerContext, bindingContext);
        }
    }
}
