/*
 * Serves the rule-management pages and their Ajax endpoints for scheduled report rules. Every
 * method goes through the injected report repository and the current user's name and roles:
 * descriptor lists are filtered by role before they reach a view, and create, edit and delete
 * return small JSON result flags. The option, tree, search and validation actions share one
 * sequence. They build a report instance, from a saved rule when one matches or fresh by name.
 * They then read the property's template metadata and look up a delegate by key in the instance's
 * AdditionalViewData. Finally they invoke the delegate and serialize its output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WebUI.ReportViewer.ViewModels;
using DRAREREX.DbUtility;
using DRAREREX.DbUtility.Entities;
using DRAREREX.Logging;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Controllers
{
    [AjaxAuthorizeAttribute]
    public class RuleController : Controller
    {
        /// <summary>
        /// Repository behind every rule and report lookup; assigned only in the constructor from
        /// Guard.ArgumentNotNull's return value.
        /// </summary>
        private IReportRepository _reportProvider;

        /// <summary>
        /// Identity name of the request's user, passed with isAdmin() to GetRules to choose which
        /// rules this user may see or change.
        /// </summary>
        private string userName
        {
            get { return this.HttpContext.User.Identity.Name; }
        }
        
        public RuleController(IReportRepository provider)
        {
            _reportProvider = Guard.ArgumentNotNull(provider, "provider");
        }

        /// <summary>
        /// Role check against the current user; the same "Administrator" role name is repeated
        /// inline in each descriptor filter below.
        /// </summary>
        public bool isAdmin()
        {
            return Roles.IsUserInRole("Administrator".ToString());
        }
        public bool isAnyReportAllowed()
        {
            // A descriptor with no AllowRoles is visible to everyone; otherwise the user needs one
            // of its roles or Administrator. Example: AllowRoles {"Finance"}, user only in "Sales"
            // and not an admin, so the descriptor is excluded. Unlike the list builders below,
            // IsSheduler is not required here.
            var reportDescriptionList = _reportProvider.GetReportDescriptors().Where(c => c.AllowRoles.Any()? c.AllowRoles.Any(r=>Roles.IsUserInRole(r)) || Roles.IsUserInRole("Administrator") : true).ToList();
            return reportDescriptionList.Count > 0;
        }
        #region Controller actions

        public ActionResult Rules()
        {
            // The model is null when no report is visible, so the Rules view must cope with a null
            // model.
            ViewData.Model= isAnyReportAllowed() ? prepareRuleList() : null;
            return View();
        }
        public ActionResult RulesForReport(string reportName)
        {
            // Rules are kept only when ReportTemplate equals reportName by ordinal, case-sensitive
            // string equality; when no report is visible Rules stays null.
            var ruleList = isAnyReportAllowed() ? _reportProvider.GetRules(userName,isAdmin()).Where(r => r.ReportTemplate == reportName).ToList() : null;
            ReportTemplateModel model = new ReportTemplateModel()
                           {
                               ReportId = reportName,
                               Rules = ruleList
                           };
            return View("ReportTemplate", model);
        }
        #endregion

        #region Service method

        private RuleList prepareRuleList()
        {
            // Same role filter as isAnyReportAllowed, further restricted to descriptors flagged
            // IsSheduler.
            List<IReportDescriptor> reportDescriptors = _reportProvider.GetReportDescriptors().Where(c => c.IsSheduler && (c.AllowRoles.Any() ? c.AllowRoles.Any(r => Roles.IsUserInRole(r)) || Roles.IsUserInRole("Administrator") : true)).ToList();
            RuleList model = new RuleList()
            {
                Rules = _reportProvider.GetRules(userName, isAdmin()),
                TemplateLocalizedNames = reportDescriptors.Select(d => new KeyValuePair<string, string>(d.Name, d.DisplayName))
                                                        .Union(reportDescriptors.Where(d => d.Guid != Guid.Empty)
                                                                                .Select(d => new KeyValuePair<string, string>(d.Guid.ToString(), d.DisplayName)))
                                                        .ToDictionary(d => d.Key, d => d.Value)
            };
            return model;
        }

        private EditableRule prepareRuleForCreate()
        {
            List<IReportDescriptor> reportDescriptors = _reportProvider.GetReportDescriptors().Where(c =>(c.AllowRoles.Any() ? c.AllowRoles.Any(r => Roles.IsUserInRole(r)) || Roles.IsUserInRole("Administrator") : true) && c.IsSheduler).ToList();
            EditableRule model = new EditableRule()
            {
                Reports = new SelectList(reportDescriptors, "Name", "DisplayName"),
                DefaultRuleNameForTemplate = reportDescriptors.ToDictionary(d => d.Name, d => createRuleDefaultName(d.DisplayName))
            };
            return model;
        }

        private EditableRule prepareRuleForEdit(Int32 id)
        {
            // The stored rule supplies both the preselected template in the dropdown and the Rule
            // shown for editing.
            var rule = _reportProvider.GetRule(id);
            List<IReportDescriptor> reportDescriptors = _reportProvider.GetReportDescriptors().Where(c => (c.AllowRoles.Any() ? c.AllowRoles.Any(r => Roles.IsUserInRole(r)) || Roles.IsUserInRole("Administrator") : true) && c.IsSheduler).ToList();
            EditableRule model = new EditableRule()
            {
                Reports = new SelectList(reportDescriptors, "Name", "DisplayName", rule.ReportTemplate),
                DefaultRuleNameForTemplate = reportDescriptors.ToDictionary(d => d.Name, d => createRuleDefaultName(d.DisplayName)),
                Rule = rule
            };
            return model;
        }


        #endregion
        #region Ajax Action methods
        // GET: /Rule/Create

        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult Create()
        {
            ViewData.Model = prepareRuleForCreate();
            return PartialView("Item");
        }

        // POST: /Rule/Create
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Create(Rule rule)
        {
            try
            {

                // The rule is stored as model-bound from the form. Any exception is logged at
                // debug level, and the client receives only result=false.
                _reportProvider.AddRule(rule);
                return Json(new{result = true});
            }
            catch (Exception ex)
            {
                Log.Debug(ex.ToString(), "Create rule failed");
                return Json(new{result = false});
            }
        }


        // GET: /Rule/Edit/5
        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult Edit(Int32 id)
        {
            ViewData.Model = prepareRuleForEdit(id);
            return PartialView("Item");
        }

        // POST: /Rule/Edit/5
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Edit(Int32 id, Rule rule)
        {
            try
            {
                // Rejects ids that are not among the rules GetRules returns for this user, so the
                // update is applied only to a rule in that list.
                if (!_reportProvider.GetRules(userName, isAdmin()).Any(r => r.RuleId == id))
                {
                    return Json(new {result = false, id = id});
                }
                // The route id overwrites any RuleId bound from the posted body.
                rule.RuleId = id;
                _reportProvider.UpdateRule(rule);

                return Json(new {result = true, id = id});
            }
            catch (Exception ex)
            {
                Log.Debug(ex, string.Format("Edit rule failed {0}", id));
                return Json(new {result = false, id = id});
            }
        }

        // GET: /Rule/Delete/5
        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult Delete(Int32 id)
        {
            // The same ownership test as Edit. With no try/catch, a failing DeleteRule propagates
            // instead of returning result=false.
            if (!_reportProvider.GetRules(userName, isAdmin()).Any(r => r.RuleId == id))
            {
                // AllowGet is required because MVC's Json refuses to answer GET requests by
                // default.
                return Json(new { result = false, id = id }, JsonRequestBehavior.AllowGet);
            }
            _reportProvider.DeleteRule(id);

            return Json(new { result = true, id = id }, JsonRequestBehavior.AllowGet);

        }

        /// <summary>
        /// Routed as "UpdateDependent". A saved rule is used only when its template equals the
        /// requested report, so the provider sees the rule's saved settings. Otherwise, or without
        /// ruleId, a fresh instance is created by name.
        /// </summary>
        [AcceptVerbs(HttpVerbs.Get),ActionName("UpdateDependent")]
        public ActionResult UpdateDependentReportOptions(string report,string property,string parent,string val,int? ruleId)
        {
            IReport instance = null;
            if (ruleId.HasValue)
            {
                var rule = _reportProvider.GetRule(ruleId.Value);
                if (rule.ReportTemplate == report)
                {
                    instance = _reportProvider.CreateReport(rule);
                    // Throws through Guard.Verify if the rule-built report names a different
                    // template than requested.
                    Guard.Verify(instance.Name == report, "Deserialized wrong report.");
                }
            }
            if (instance == null)
            {
                instance = _reportProvider.CreateReport(report); 
            }
            
                
            // The property's PropertyTemplateMetadata carries ViewDataKey, the name of the
            // value-provider entry expected in AdditionalViewData.
            PropertyTemplateMetadata propertyMetadata = ModelMetadataProviders.Current.GetMetadataForProperty(null, instance.GetType(), property) as PropertyTemplateMetadata;
            object selectItemProvider;
            // Wrapping AdditionalViewData in a RouteValueDictionary makes the key lookup
            // case-insensitive.
            if (!new RouteValueDictionary(instance.AdditionalViewData).TryGetValue(propertyMetadata.ViewDataKey, out selectItemProvider))
            {
                Log.Error("Possible value selector \"{0}\" for {1}.{2} not found in AdditionalViewData.",propertyMetadata.ViewDataKey,instance.GetType(),property);
                return PartialView("Error");
            }
            // The entry must be a Func taking the parent value and returning select items; any
            // other type is logged and yields the Error partial.
            var enumValueProvider = selectItemProvider as Func<String, IEnumerable<SelectListItem>>;
            if (enumValueProvider == null)
            {
                Log.Error("Possible value selector \"{0}\" for {1}.{2} should has type Func<string, IEnumerable<SelectListItem>>.", propertyMetadata.ViewDataKey,instance.GetType(),property);
                return PartialView("Error");
            }
            // Each item is tagged with parent = val, so the client can match the returned options
            // to the parent value that produced them.
            var res = enumValueProvider.Invoke(val).Select(item => new
            {
                parent = val,
                value = item.Value,
                text = item.Text,
                selected = item.Selected
            }).ToArray();
            return Json(res, JsonRequestBehavior.AllowGet);
        }
        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult UpdateDependentTreeView(string report, string property, string parent, string val, int? ruleId)
        {
            IReport instance = null;
            if (ruleId.HasValue)
            {
                var rule = _reportProvider.GetRule(ruleId.Value);
                if (rule.ReportTemplate == report)
                {
                    instance = _reportProvider.CreateReport(rule);
                    Guard.Verify(instance.Name == report, "Deserialized wrong report.");
                }
            }
            if (instance == null)
            {
                instance = _reportProvider.CreateReport(report); 
            }


            PropertyTemplateMetadata propertyMetadata = ModelMetadataProviders.Current.GetMetadataForProperty(null, instance.GetType(), property) as PropertyTemplateMetadata;
            object selectItemProvider;
            if (!new RouteValueDictionary(instance.AdditionalViewData).TryGetValue(propertyMetadata.ViewDataKey, out selectItemProvider))
            {
                Log.Error("Possible value selector \"{0}\" for {1}.{2} not found in AdditionalViewData.", propertyMetadata.ViewDataKey, instance.GetType(), property);
                return PartialView("Error");
            }
            // Same lookup as UpdateDependent, but the delegate yields tree nodes, which are
            // serialized unchanged.
            var enumValueProvider = selectItemProvider as Func<String, IEnumerable<SelectTreeItem2>>;
            if (enumValueProvider == null)
            {
                Log.Error("Possible value selector \"{0}\" for {1}.{2} should has type Func<string, IEnumerable<SelectListItem>>.", propertyMetadata.ViewDataKey, instance.GetType(), property);
                return PartialView("Error");
            }
            var res = enumValueProvider.Invoke(val).ToArray();
            return Json(res, JsonRequestBehavior.AllowGet);
        }
        [AcceptVerbs(HttpVerbs.Post)]
        public JsonResult ValidateTreeView(string report, string property, string[] val,String dependentFieldValue,int? ruleId)
        {
            IReport instance = null;
            if (ruleId.HasValue)
            {
                var rule = _reportProvider.GetRule(ruleId.Value);
                if (rule.ReportTemplate == report)
                {
                    instance = _reportProvider.CreateReport(rule);
                    Guard.Verify(instance.Name == report, "Deserialized wrong report.");
                }
            }
            if (instance == null)
            {
                instance = _reportProvider.CreateReport(report); 
            }


            PropertyTemplateMetadata propertyMetadata = ModelMetadataProviders.Current.GetMetadataForProperty(null, instance.GetType(), property) as PropertyTemplateMetadata;
            // With no TreeViewAttribute, selectItemValidateMethod stays null and the cast below
            // fails, so validation reports success.
            TreeViewAttribute treeViewAttribute = propertyMetadata.CustomAtribute as TreeViewAttribute;
            Object selectItemValidateMethod = null;
            if (treeViewAttribute != null)
            {
                // A null ValidateMethod is looked up as an empty key.
                if (!new RouteValueDictionary(instance.AdditionalViewData).TryGetValue(treeViewAttribute.ValidateMethod??"", out selectItemValidateMethod))
                {
                    Log.Error("Possible value selector \"{0}\" for {1}.{2} not found in AdditionalViewData.", propertyMetadata.ViewDataKey, instance.GetType(), property);
                    // A missing validator is logged but still answered with Success=true, so input
                    // passes when no check is registered.
                    return  Json(new Result1{Success=true});
                }

            }
            var validateMethod = selectItemValidateMethod as Func<String[], string,Result1>;
            if (validateMethod == null)
            {
                Log.Error("Possible value selector \"{0}\" for {1}.{2} should has type Func<string, bool>.", propertyMetadata.ViewDataKey, instance.GetType(), property);
                return Json(new Result1 { Success = true });
            }
            // The validator receives the selected values and the dependent field's value, and its
            // Result1 is returned as JSON.
            return Json(validateMethod.Invoke(val, dependentFieldValue));
 
        }

        /// <summary>
        /// Routed as "LoadOnDemand". It resolves the report as UpdateDependent does, but takes the
        /// delegate key from TreeViewAttribute.LoadOnDemandMethod instead of ViewDataKey.
        /// </summary>
        [AcceptVerbs(HttpVerbs.Get), ActionName("LoadOnDemand")]
        public ActionResult LoadOnDemandReportOptions(string report, string property, string val,int? ruleId)
        {
            IReport instance = null;
            if (ruleId.HasValue)
            {
                var rule = _reportProvider.GetRule(ruleId.Value);
                if (rule.ReportTemplate == report)
                {
                    instance = _reportProvider.CreateReport(rule);
                    Guard.Verify(instance.Name == report, "Deserialized wrong report.");
                }
            }
            if (instance == null)
            {
                instance = _reportProvider.CreateReport(report); 
            }


            PropertyTemplateMetadata propertyMetadata = ModelMetadataProviders.Current.GetMetadataForProperty(null, instance.GetType(), property) as PropertyTemplateMetadata;
            TreeViewAttribute treeViewAttribute = propertyMetadata.CustomAtribute as TreeViewAttribute;
            object selectItemProvider;
            if (!new RouteValueDictionary(instance.AdditionalViewData).TryGetValue(treeViewAttribute.LoadOnDemandMethod, out selectItemProvider))
            {
                Log.Error("Possible value selector \"{0}\" for {1}.{2} not found in AdditionalViewData.", propertyMetadata.ViewDataKey, instance.GetType(), property);
                return PartialView("Error");
            }
            var enumValueProvider = selectItemProvider as Func<String, IEnumerable<SelectTreeItem2>>;
            if (enumValueProvider == null)
            {
                Log.Error("Possible value selector \"{0}\" for {1}.{2} should has type Func<string, IEnumerable<SelectListItem>>.", propertyMetadata.ViewDataKey, instance.GetType(), property);
                return PartialView("Error");
            }
            var items = enumValueProvider.Invoke(val).ToArray();
            var jsonResult = Json(items, JsonRequestBehavior.AllowGet);
            // Lifts JsonResult's default serializer length cap so large child-node lists can be
            // returned.
            jsonResult.MaxJsonLength = Int32.MaxValue;
            return jsonResult;
        }

        [AcceptVerbs(HttpVerbs.Get), ActionName("SearchInTree")]
        public ActionResult LoadSearchInTree(string report, string property, string val)
        {
            // Routed as "SearchInTree". It takes no ruleId, so the instance is always created
            // fresh and the null test always passes.
            IReport instance = null;
            if (instance == null)
            {
                instance = _reportProvider.CreateReport(report); 
            }


            PropertyTemplateMetadata propertyMetadata = ModelMetadataProviders.Current.GetMetadataForProperty(null, instance.GetType(), property) as PropertyTemplateMetadata;
            TreeViewAttribute treeViewAttribute = propertyMetadata.CustomAtribute as TreeViewAttribute;
            object selectItemProvider;
            // The key comes from TreeViewAttribute.SearchMethod; the delegate receives the search
            // text in val.
            if (!new RouteValueDictionary(instance.AdditionalViewData).TryGetValue(treeViewAttribute.SearchMethod, out selectItemProvider))
            {
                Log.Error("Possible value selector \"{0}\" for {1}.{2} not found in AdditionalViewData.", propertyMetadata.ViewDataKey, instance.GetType(), property);
                return PartialView("Error");
            }
            var enumValueProvider = selectItemProvider as Func<String, IEnumerable<SelectTreeItem2>>;
            if (enumValueProvider == null)
            {
                Log.Error("Possible value selector \"{0}\" for {1}.{2} should has type Func<string, IEnumerable<SelectListItem>>.", propertyMetadata.ViewDataKey, instance.GetType(), property);
                return PartialView("Error");
            }
            var items = enumValueProvider.Invoke(val).ToArray();
            var jsonResult = Json(items, JsonRequestBehavior.AllowGet);
            jsonResult.MaxJsonLength = Int32.MaxValue;
            return jsonResult;
        }
	    /// <summary>
	    /// Renders the option editor. With ruleId the rule is deserialized without first comparing
	    /// its template, so a mismatch with reportId makes Guard.Verify throw instead of falling
	    /// back to a fresh report.
	    /// </summary>
	    [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult ReportOptions(String reportId,int? ruleId)
        {
            IReport report = null;


            if (ruleId.HasValue)
            {
                var rule = _reportProvider.GetRule(ruleId.Value);
                report = _reportProvider.CreateReport(rule);
                Guard.Verify(report.Name == reportId, "Deserialized wrong report.");
            }
            else
            {
                report = _reportProvider.CreateReport(reportId);
            }

                if (report != null)
                {
                    return PartialView("ReportOptions", report);
                }
                
                // Reached only when CreateReport returns null.
                return PartialView("Error");
            

        }

        
        
        /// <summary>
        /// Same report resolution as ReportOptions, rendered with the Filters partial.
        /// </summary>
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult GetReportFilters(String reportId, int? ruleId)
        {
            IReport report = null;


            if (ruleId.HasValue)
            {
                var rule = _reportProvider.GetRule(ruleId.Value);
                report = _reportProvider.CreateReport(rule);
                Guard.Verify(report.Name == reportId, "Deserialized wrong report.");
            }
            else
            {
                report = _reportProvider.CreateReport(reportId);
            }

            if (report != null)
            {
                return PartialView("Filters", report);
            }

            return PartialView("Error");
        }


        #endregion

        #region Id generator

        /// <summary>
        /// Builds a rule name that does not collide, ignoring case, with the names GetRules returns
        /// for this user by appending an increasing counter. Example: with existing "Sales" and
        /// "sales 1", it tries "Sales", then "Sales 1", and returns "Sales 2".
        /// </summary>
        private string createRuleDefaultName(string templateName)
        {
            // Names are lowered once here and each candidate is lowered in the loop, which makes
            // the comparison case-insensitive.
            IEnumerable<string> ruleNames = _reportProvider.GetRules(userName, isAdmin()).Select(r => r.Name.ToLower());
            var newName = templateName;
            int i = 1;
            while (ruleNames.Contains(newName.ToLower()))
            {
                // The counter is appended to the original template name, never to the previous
                // candidate, so names grow as "X 1", "X 2" rather than "X 1 2".
                newName = string.Format("{0} {1}", templateName, i++);
            }
            return newName;
        }

        #endregion

   }
}
