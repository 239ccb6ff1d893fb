/*
 * Builds a Rule entity from a posted form. Name, description and template id are copied straight
 * from form fields. The template's settings are captured differently: the default MVC binder fills
 * an instance of the report type registered for that template, and that instance is serialized
 * into one named property value. The owner is the current user's name, or null for users in the
 * Administrator role. Each bind calls the repository twice: once to resolve the report descriptor
 * and once to serialize the bound report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DRAREREX.Intellect.DataTypes;
using System.Web.Mvc;
using DRAREREX.DbUtility.Entities;
using DRAREREX.DbUtility;
using DRAREREX.Reporting.Plugin;
using System.Web.Security;

namespace DRAREREX.Reporting.WebUI.ReportViewer.ModelBinders
{
    public class RuleBinder : IModelBinder
    {
        private const string RULE_NAME="ruleName";
        private const string RULE_DESCRIPTION="ruleDescription";
        public const string TEMPLATE_ID = "ReportTemplateId";
        /// <summary>
        /// Name under which the serialized report state is stored among the rule's property values;
        /// it is public so readers of a rule can find that entry.
        /// </summary>
        public const string REPORT_SERIALIZED_STATE_PROPERTY = "_the_report_state";

        private IReportRepository _reportProvider;

        private string userName
        {
            // Null marks an administrator's rule as having no specific owner; anyone else gets
            // their identity name.
            get { return isAdmin() ? null : HttpContext.Current.User.Identity.Name;} 
        }
        public bool isAdmin() {    
            return Roles.IsUserInRole("Administrator");
        }

        public RuleBinder(IReportRepository reportProvider)
        {
            _reportProvider = Guard.ArgumentNotNull(reportProvider, "reportProvider");
        }

        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var rule = new Rule();
            rule.Name = controllerContext.HttpContext.Request.Form[RULE_NAME];
            rule.Description = controllerContext.HttpContext.Request.Form[RULE_DESCRIPTION];
            rule.ReportTemplate = controllerContext.HttpContext.Request.Form[TEMPLATE_ID];
            var pProperties = new List<TemplateProperyValue>();
            //add state of template's properties
            generateTemplateProperyValue(controllerContext, bindingContext).ToList().ForEach( x=> pProperties.Add(x));
            rule.TemplateProperyValues = pProperties;
            rule.UserName = userName;
            return rule;
        }
        private IEnumerable<TemplateProperyValue> generateTemplateProperyValue(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var form = controllerContext.HttpContext.Request.Form;
            string templateId = form[TEMPLATE_ID];
            IReportDescriptor reportDescription = _reportProvider.GetReportDescriptor(templateId);
            // Replacing ModelMetadata makes the default binder create and populate the template's
            // concrete report type instead of the model type first requested. The binding context
            // object is changed in place, so the caller sees the new metadata after binding.
            bindingContext.ModelMetadata = System.Web.Mvc.ModelMetadataProviders.Current.GetMetadataForType(null, reportDescription.ReportType);
            //here default binder will create new instance of template with correct state according model metadata
            IReport report = (IReport)System.Web.Mvc.ModelBinders.Binders.DefaultBinder.BindModel(controllerContext, bindingContext);
            //serialized and create item
            yield return new TemplateProperyValue
                             {
                                 Name = REPORT_SERIALIZED_STATE_PROPERTY,
                                 Value = _reportProvider.SerializeReport(report),
                                 Type = report.GetType().ToString()
                             };
        }
    }
}
