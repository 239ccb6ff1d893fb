/*
 * View model for the rule editing form. It holds an optional rule, the reports to choose from, and
 * default rule names per template. The defaults are exposed as a JSON string for the page.
 */
#region

using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using DRAREREX.DbUtility.Entities;

#endregion

namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class EditableRule
    {
        public SelectList Reports { get; set; }

        public Rule Rule { get; set; }

        /// <summary>
        /// Editing mode depends only on Rule being non-null, so no separate flag can fall out of
        /// step with it.
        /// </summary>
        public bool IsRuleEditing
        {
            get { return Rule != null; }
        }

        public string RuleName
        {
            get
            {
                // Without a rule, the form gets an empty name instead of a null dereference.
                if (!IsRuleEditing)
                {
                    return string.Empty;
                }

                return Rule.Name;
            }
        }

        public IDictionary<string, string> DefaultRuleNameForTemplate { get; set; }

        public string EditableRuleDescription
        {
            get
            {
                if (!IsRuleEditing)
                {
                    return string.Empty;
                }

                return Rule.Description;
            }
        }

        public string DefaultRuleNames
        {
            get
            {
                // Builds a new JSON string from DefaultRuleNameForTemplate on every read.
                return new JavaScriptSerializer().Serialize(this.DefaultRuleNameForTemplate);
            }
        }
    }
}
