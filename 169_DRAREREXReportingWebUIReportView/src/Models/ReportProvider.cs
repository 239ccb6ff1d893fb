/*
 * Manages report rules stored in a LINQ to SQL database and ties them to report plug-ins exposed
 * by an IPluginProvider. Each data method opens its own short-lived ReportSystemDataContext from
 * ConnectionString, so the entities it returns are no longer attached to a context. Reads keep
 * only rules whose ReportTemplate equals the Name of some plug-in descriptor. A rule's settings
 * are kept as a serialized report in a TemplateProperyValue named "_the_report_state".
 * SerializeReport writes that value, CreateReport(Rule) reads it back, and
 * ConvertToNewReportFormat moves rules still keyed by a template GUID into this form through
 * UpdateRule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WebUI.ReportViewer.Code;
using DRAREREX.Utility;
using DRAREREX.Utility.Logging;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Models
{
    /// <summary>
    /// Предоставляет интерфейс к хранилищу правил.
    /// </summary>
    public class ReportProvider
    {
        public ReportProvider(IWorkTimeStorage workTimeStorage, IPluginProvider pluginProvider)
        {
            _workTimeStorage = workTimeStorage;
            _pluginProvider = pluginProvider;
        }

        /// <summary>
        /// Read by every data method when it opens a context, so it must be set before any rule is
        /// read or written.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Возвращает правила, с релевантным шаблонами.
        /// </summary>
        protected IEnumerable<Rule> getRules(ReportSystemDataContext context)
        {
            // Flattens every descriptor of every available plug-in into a list of names; a rule is
            // visible only if its ReportTemplate is in this list.
            var templates = _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => d.Name).ToList();
            // Rules.ToList() loads every row first, so the template filter runs in memory rather
            // than in SQL.
            return context.Rules.ToList().Where(r => templates.Contains(r.ReportTemplate)).ToList();
        }
        
        /// <summary>
        /// Возвращает все правила.
        /// </summary>
        public IEnumerable<Rule> GetRules()
        {
            using (var context = new ReportSystemDataContext(ConnectionString))
            {
                return getRules(context).ToList();
            }
        }

        /// <summary>
        /// Возвращает правило по ключу.
        /// </summary>
        public Rule GetRule(int ruleId)
        {
            using (var context = new ReportSystemDataContext(ConnectionString))
            {
                // Eager-loads the property values together with the rule, so they can still be
                // read after the using block disposes the context.
                var opt = new System.Data.Linq.DataLoadOptions();
                opt.LoadWith<Rule>(r => r.TemplateProperyValues);
                // LINQ to SQL accepts LoadOptions only before the context runs its first query, so
                // this must stay ahead of the Rules query.
                context.LoadOptions = opt;
                var templates = _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => d.Name).ToList();
                // Returns null when the id is absent or its template has no plug-in.
                // SingleOrDefault throws if more than one row matches.
                return context.Rules.ToList().Where(r => r.RuleId == ruleId && templates.Contains(r.ReportTemplate)).SingleOrDefault();
            }
        }

        /// <summary>
        /// Добавляет новое правило.
        /// </summary>
        public void AddRule(Rule rule)
        {
            using (var context = new ReportSystemDataContext(ConnectionString))
            {
                context.Rules.InsertOnSubmit(rule);
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Обновляет существующее правило.
        /// </summary>
        public void UpdateRule(Rule rule)
        {
            using (var context = new ReportSystemDataContext(ConnectionString))
            {
                // The rule's old property rows are all deleted and then replaced by the incoming
                // ones, so the update is a full replacement, not a merge.
                var templateProperyValues = context.TemplateProperyValues.Where(p => p.RuleId == rule.RuleId);
                context.TemplateProperyValues.DeleteAllOnSubmit(templateProperyValues);
                // Every stored rule is found here, so the converter can rewrite a rule whose
                // template is still an old GUID.
                var ruleToUpdate = context.Rules.SingleOrDefault(r => r.RuleId == rule.RuleId);
                ruleToUpdate.Name = rule.Name;
                ruleToUpdate.Description = rule.Description;
                ruleToUpdate.ReportTemplate = rule.ReportTemplate;
                // These values were built outside this context; attaching them to the tracked rule
                // makes SubmitChanges insert them after the deletes above.
                ruleToUpdate.TemplateProperyValues.AddRange(rule.TemplateProperyValues);
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Удаляет правило.
        /// </summary>
        public void DeleteRule(int ruleId)
        {
            using (var context = new ReportSystemDataContext(ConnectionString))
            {
                // Uses the plug-in-filtered list, so a rule whose template has no plug-in is not
                // matched here.
                var ruleToDelete = getRules(context).SingleOrDefault(r => r.RuleId == ruleId);
                context.Rules.DeleteOnSubmit(ruleToDelete);
                context.SubmitChanges();
            }
        }

        /// <summary>/// Возвращает контракты на шаблоны сообщений.
        /// </summary>
        public IEnumerable<IReportDescriptor> GetReportDescriptors()
        {
            // Sorted by DisplayName, for example descriptors shown as "B" and "A" come back as A,
            // B.
            return _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, r) => r).OrderBy(r => r.DisplayName).ToList();
        }

        /// <summary>
        /// Возвращает контракт на шаблоны сообщений.
        /// </summary>
        public IReportDescriptor GetReportDescriptor(string name)
        {
            // FirstOrDefault returns the first descriptor with this name even if several plug-ins
            // share it, unlike CreateReport, which uses SingleOrDefault.
            return _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => new { p, d }).Where(c => c.d.Name == name).Select(c => c.d).FirstOrDefault();
        }

        /// <summary>
        /// Создает отчет.
        /// </summary>
        public IReport CreateReport(string name)
        {
            // The plug-in is kept with the descriptor because the plug-in creates the report from
            // the descriptor's ReportType.
            var pa = _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => new { p, d }).Where(c => c.d.Name == name).Select(c => new { c.p, c.d }).SingleOrDefault();
            if (pa != null)
            {
                return pa.p.CreateReport(pa.d.ReportType);
            }
            
            Log.Error("The plug-in for {0} not found.", name);
            return null;
        }

        /// <summary>
        /// Конвертирует старый формат (Rule.TemplateProperyValues) в новый (Rule.SerialazableReport). Старый файл - заменяется.
        /// </summary>
        public void ConvertToNewReportFormat()
        {
            using (var context = new ReportSystemDataContext(ConnectionString))
            {
                // Every rule is materialized before the loop, so the UpdateRule calls below, each
                // in its own context, do not touch this query.
                var allRules = context.Rules.ToList();
                // Only rules whose ReportTemplate is still a GUID are converted; rules already
                // keyed by descriptor name are skipped.
                var rules = allRules.Where(rule => rule.ReportTemplate.IsValidGuid());

                Log.Info("Converter: start...");
                foreach (var rule in rules)
                {
                    var reportTemplateGuid = new Guid(rule.ReportTemplate);
                    var plugin =
                        _pluginProvider.AvailablePlugins
                            .SelectMany(p => p.ReportDescriptors, (p, d) => new { p, d })
                            .Where(c => c.d.Guid == reportTemplateGuid).SingleOrDefault();
                    if (plugin == null)
                    {
                        Log.Error("Can't convert rule {0},  ReportTemplate = {1} unsupported.", rule.RuleId, rule.ReportTemplate);
                        continue;
                    }

                    var report = plugin.p.CreateReport(plugin.d.ReportType);
                    Log.Info("Converter: converting rule {0}, ReportTemplate={1} to Report={2}", rule.RuleId, rule.ReportTemplate, plugin.d.ReportType.ToString());
                    // Copies the old per-property values into the freshly created report before it
                    // is serialized.
                    ReportTemplateToReportConverter.Convert(report, rule.TemplateProperyValues);

                    // The new rule keeps the same id but takes report.Name as its template, which
                    // is the name-based key that the read methods match on.
                    var newRule = new Rule { RuleId = rule.RuleId, Name = rule.Name, Description = rule.Description, ReportTemplate = report.Name };
                    // This single entry replaces all old property rows once UpdateRule runs; Type
                    // records the report's runtime type name.
                    newRule.TemplateProperyValues.Add(new TemplateProperyValue
                                                          {
                                                              Name = "_the_report_state",
                                                              Value = SerializeReport(report),
                                                              Type = report.GetType().ToString()
                                                          });
                
                    // UpdateRule looks the rule up without the template filter, which is why a
                    // GUID-keyed rule can be rewritten here.
                    UpdateRule(newRule);
                }
                Log.Info("Converter: finished.");
            }
        }

        /// <summary>
        /// Создает форму для задания параметров правил.
        /// </summary>
        public IReport CreateReport(Rule rule)
        {
            var pa = _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => new { p, d }).Where(c => c.d.Name == rule.ReportTemplate).Select(c => new { c.p, c.d }).SingleOrDefault();
            if (pa != null)
            {
                // State is null when the rule has no "_the_report_state" entry; SingleOrDefault
                // throws if it has two.
                var state = rule.TemplateProperyValues.Where(v => v.Name == "_the_report_state").Select(v => v.Value).SingleOrDefault();
                
                try
                {
                    return ReportSerializer.Deserialize(pa.p, state);
                }
                catch (Exception ex)
                {
                    // A state that cannot be deserialized is logged and replaced by a new default
                    // report of the descriptor's type, so the caller still gets a usable report.
                    Log.Error(ex, "The report {0} was not deserialized. State:{1}", rule.ReportTemplate, state);
                    return pa.p.CreateReport(pa.d.ReportType);
                }
            }

            // Builds the list of known template names for the message, for example
            // "ReportTemplate=X not found in [A, B]."
            var templates = string.Join(", ", _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => d.Name).ToArray());
            Guard.ThrowValueNotSupported(rule, "rule", string.Format("ReportTemplate={0} not found in [{1}].", rule.ReportTemplate, templates));
            return null;
        }

        /// <summary>
        /// Сериализует отчет.
        /// </summary>
        public string SerializeReport(IReport report)
        {
            string serializedReport;
            // Finds the owning plug-in by matching report.Name against descriptor names;
            // SingleOrDefault throws if two descriptors share that name.
            var plugin = _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => new { p, d }).Where(c => c.d.Name == report.Name).Select(c => c.p).SingleOrDefault();
            if (plugin != null)
            {
                ReportSerializer.Serialize(plugin, report, out serializedReport);
            }
            else
            {
                Log.Error("The plug-in for {0} not found.", report.Name);
                // When no plug-in matches, an empty string is returned in place of serialized
                // data.
                serializedReport = String.Empty;
            }

            return serializedReport;
        }

        private IWorkTimeStorage _workTimeStorage;
        private IPluginProvider _pluginProvider;
    }
}
