/*
 * Stores and loads report rules, schedule items and tasks through Entity Framework, and builds
 * report objects from the descriptors that loaded plug-ins publish. Each method opens its own
 * CoreDbContext from the factory and disposes it before returning, so the entities it hands out
 * are detached, and read methods pull related rows in with Include. Rule reads keep only rules
 * whose ReportTemplate matches the Name of a descriptor the plug-in provider currently offers.
 * Listing methods keep only rows whose UserName matches unless isAdmin is true. A report is
 * rebuilt from a rule by deserializing the state stored under the "_the_report_state" property
 * value, and ConvertToNewReportFormat rewrites GUID-template rules into that form through
 * UpdateRule.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using DRAREREX.DbUtility.Entities;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Utility;
using Rule = DRAREREX.DbUtility.Entities.Rule;

namespace DRAREREX.DbUtility
{
    public class ReportRepository : IReportRepository
    {
        /// <summary>
        /// Each call makes a fresh context from this factory; no context is kept between calls.
        /// </summary>
        private IDbContextFactory<CoreDbContext>  _factory;
        /// <summary>
        /// Queried on every call, so the descriptor set used for filtering and report creation is
        /// whatever the provider exposes at that moment.
        /// </summary>
        private IPluginProvider _pluginProvider;
        /// <summary>
        /// The constructor opens one context and runs a count over Rules, so a database that cannot
        /// be reached fails here rather than at first use.
        /// </summary>
        public ReportRepository(IDbContextFactory<CoreDbContext> factory, IPluginProvider pluginProvider)
        {
            _factory = factory;
            _pluginProvider = pluginProvider;
            using (CoreDbContext db = _factory.Create())
            {
                if (db.Rules.Count() > 1)
                {
                    return;
                }
            }
        }
        public String ConnectionString
        {
            get;
            set;
        }

        #region Rules
        /// <summary>
        /// Rules are loaded with their property values and then filtered in memory. A rule is kept
        /// only if its template is offered by some plug-in and the caller is admin or its owner.
        /// With templates {"A","B"}, a rule with template "C" is dropped even for an admin.
        /// </summary>
        public IEnumerable<Rule> GetRules(string userName, bool isAdmin)
        {
            using (CoreDbContext db = _factory.Create())
            {
                    // Proxies and lazy loading are off so the returned entities stay plain objects
                    // after disposal and carry only what Include loaded.
                    db.Configuration.ProxyCreationEnabled = false;
                    db.Configuration.LazyLoadingEnabled = false;
                    // Flattened names of every descriptor of every plug-in; a name repeated across
                    // plug-ins does no harm to the Contains test below.
                    List<string> templates = _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => d.Name).ToList();

                    return db.Rules.Include(_ => _.TemplateProperyValues).ToList().Where(r => templates.Contains(r.ReportTemplate)).Where(d => isAdmin || d.UserName == userName).ToList();
            }
        }

        /// <summary>
        /// Unlike GetRules, no template or owner filter is applied; a missing task id yields an
        /// empty list.
        /// </summary>
        public IEnumerable<Rule> GetRulesForTask(int taskId)
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.Configuration.ProxyCreationEnabled = false;
                db.Configuration.LazyLoadingEnabled = false;
                 return db.Tasks.Include(_ => _.Rules).Where(_ => _.TaskId == taskId).SelectMany(_ => _.Rules).Include(_ => _.TemplateProperyValues).ToList();
            }
        }

        /// <summary>
        /// Returns null both when no rule has this id and when its template is not offered by any
        /// loaded plug-in.
        /// </summary>
        public Rule GetRule(int ruleId)
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.Configuration.ProxyCreationEnabled = false;
                db.Configuration.LazyLoadingEnabled = false;
 
                List<string> templates = _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => d.Name).ToList();
                return db.Rules.Include(_ => _.TemplateProperyValues).Where(_ => _.RuleId == ruleId).ToList().Where(d => templates.Contains(d.ReportTemplate)).SingleOrDefault();
            }
        }

        /// <summary>
        /// Add marks the rule and any untracked entities reachable from it, such as its property
        /// values, as new rows.
        /// </summary>
        public void AddRule(Rule rule)
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.Rules.Add(rule);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Only Name, Description, ReportTemplate and the property values are copied onto the
        /// stored rule; UserName and other fields keep their stored values. An unknown RuleId
        /// leaves baseRule null, so the first assignment throws.
        /// </summary>
        public void UpdateRule(Rule rule)
        {
            using (CoreDbContext db = _factory.Create())
            {
                // The current values are read into a separate list so the removal loop below does
                // not enumerate the collection it is changing.
                var oldTemplPropValues = db.TemplateProperyValues.Where(p=>p.RuleId==rule.RuleId).ToList();
                var baseRule = db.Rules.Include(_ => _.TemplateProperyValues).SingleOrDefault(_ => _.RuleId == rule.RuleId);

                baseRule.Name = rule.Name;
                baseRule.Description = rule.Description;
                baseRule.ReportTemplate = rule.ReportTemplate;

                oldTemplPropValues.ForEach(p => baseRule.TemplateProperyValues.Remove(p));
                // The incoming values are snapshotted and attached to the tracked rule, so
                // SaveChanges writes them as its new set.
                rule.TemplateProperyValues.ToList().ForEach(p => baseRule.TemplateProperyValues.Add(p));

                db.SaveChanges();

                // The saved rule is reloaded through GetRule, which uses its own context, and its
                // property values are checked by Guard.
                var result = GetRule(rule.RuleId);
                Guard.ArgumentNotNull(result.TemplateProperyValues, "TemplateProperyValues");
            }
        }

        public void DeleteRule(int ruleId)
        {
            using (CoreDbContext db = _factory.Create())
            {
                var rule = db.Rules.SingleOrDefault(r => r.RuleId == ruleId); 
                db.Rules.Remove(rule);
                db.SaveChanges(); 
            }
        }
        #endregion

        #region ScheduleItems
        /// <summary>
        /// All schedule items are loaded and then filtered in memory by owner unless isAdmin is
        /// true.
        /// </summary>
        public IEnumerable<ScheduleItem> GetScheduleItems(string userName, bool isAdmin)
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.Configuration.ProxyCreationEnabled = false;
                db.Configuration.LazyLoadingEnabled = false;

                List<ScheduleItem> list = db.ScheduleItems.ToList();
                return list.Where(d => isAdmin || d.UserName == userName).ToList();
            }
        }

        /// <summary>
        /// Returns null when no item has this id.
        /// </summary>
        public ScheduleItem GetScheduleItem(int scheduleItemId)
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.Configuration.ProxyCreationEnabled = false;
                db.Configuration.LazyLoadingEnabled = false;
                return db.ScheduleItems.SingleOrDefault(_ => _.ScheduleItemId == scheduleItemId);
            }
        }

        public void AddScheduleItem(ScheduleItem item)
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.ScheduleItems.Add(item);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Copies StartDateTime and the strategy from the passed item onto the stored row. It then
        /// clears LastRunTime on every task that uses this schedule, in the same SaveChanges.
        /// </summary>
        public void UpdateScheduleItem(ScheduleItem item)
        {
            using (CoreDbContext db = _factory.Create())
            {
                var scheduleItem = db.ScheduleItems.SingleOrDefault(_ => _.ScheduleItemId == item.ScheduleItemId);
                scheduleItem.StartDateTime = item.StartDateTime;
                
                // A value is produced by ScheduleItem.Helper.Create for the tracked row, and it is
                // given the Strategy of the one built from the incoming item.
                var scheduleStrategy = ScheduleItem.Helper.Create(scheduleItem);
                scheduleStrategy.Strategy = ScheduleItem.Helper.Create(item).Strategy;

                // reactivate tasks that are using this schedule strategy
                var tasks = db.Tasks.Include(t => t.ScheduleItem).Include(t=>t.Rules).Where(t => t.ScheduleItem.ScheduleItemId == item.ScheduleItemId).ToList();
                tasks.ForEach(t=>
                {
                    t.LastRunTime = null;
                });
                
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Single throws InvalidOperationException when no item has this id.
        /// </summary>
        public void DeleteScheduleItem(int id)
        {
            using (CoreDbContext db = _factory.Create())
            {
                
                var item = db.ScheduleItems.Single(_ => _.ScheduleItemId == id);
                db.ScheduleItems.Remove(item);
                db.SaveChanges();
            }
        }
        #endregion

        #region Tasks
        /// <summary>
        /// Loads tasks with their schedule, rules and the rules' property values, then filters by
        /// owner in memory.
        /// </summary>
        public IEnumerable<Task> GetTasks(string userName, bool isAdmin)
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.Configuration.ProxyCreationEnabled = false;
                db.Configuration.LazyLoadingEnabled = false;

                var list = db.Tasks.Include(_ => _.ScheduleItem).Include(_ => _.Rules).Include(_=>_.Rules.Select(r=>r.TemplateProperyValues)).ToList();
                return list.Where(d => isAdmin || d.UserName == userName).ToList();
            }
        }

        /// <summary>
        /// Returns active tasks of every user; their rules come without property values.
        /// </summary>
        public IEnumerable<Task> GetActiveTasks()
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.Configuration.ProxyCreationEnabled = false;
                db.Configuration.LazyLoadingEnabled = false;

                return db.Tasks.Include(_ => _.ScheduleItem).Include(_ => _.Rules).Where(t=>t.Active).ToList();
            }
        }

        /// <summary>
        /// Same query as the parameterless overload, with the owner filter applied after loading.
        /// </summary>
        public IEnumerable<Task> GetActiveTasks(string userName, bool isAdmin)
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.Configuration.ProxyCreationEnabled = false;
                db.Configuration.LazyLoadingEnabled = false;

                List<Task> list = db.Tasks.Include(_ => _.ScheduleItem).Include(_ => _.Rules).Where(t=>t.Active).ToList();
                return list.Where(d => isAdmin || d.UserName == userName).ToList();
            }
        }

        /// <summary>
        /// Matches on the related ScheduleItem's id and returns an empty list when none use it.
        /// </summary>
        public IEnumerable<Task> GetTasksBySchedule(int scheduleItemId)
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.Configuration.ProxyCreationEnabled = false;
                db.Configuration.LazyLoadingEnabled = false;
                return db.Tasks.Include(_ => _.ScheduleItem).Include(_ => _.Rules).Where(t=>t.ScheduleItem.ScheduleItemId == scheduleItemId).ToList();
            }
        }
        /// <summary>
        /// Loads the full graph down to rule property values; returns null when the id is unknown.
        /// </summary>
        public Task GetTask(int taskId)
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.Configuration.ProxyCreationEnabled = false;
                db.Configuration.LazyLoadingEnabled = false;
                return db.Tasks.Include(_ => _.ScheduleItem).Include(_ => _.Rules).Include(_=>_.Rules.Select(r=>r.TemplateProperyValues)).SingleOrDefault(t => t.TaskId == taskId);
            }
        }

        /// <summary>
        /// A new Task is built instead of adding the passed one, so the caller's detached rules are
        /// not inserted as new rows. Its rules are replaced by stored rules looked up by id, and
        /// unknown ids are dropped without error. TaskId is not copied.
        /// </summary>
        public void AddTask(Task task)
        {
            using (CoreDbContext db = _factory.Create())
            {
                var ids = task.Rules.Select(r => r.RuleId).ToList();
                var rules = db.Rules.Where(r => ids.Contains(r.RuleId)).ToList();
                db.Tasks.Add(new Task
                {
                    Active = task.Active,
                    EmailAddresses = task.EmailAddresses,
                    Folders = task.Folders,
                    LastActivationTime = task.LastActivationTime,
                    LastRunTime = task.LastRunTime,
                    LastSystemRunTime = task.LastSystemRunTime,
                    ScheduleItemId = task.ScheduleItemId,
                    Rules = rules,
                    UserName = task.UserName,
                });

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Rule links are synced by id. With old {1,2} and new {2,3}, rule 1 is unlinked, rule 3 is
        /// fetched and linked, and rule 2 is left as is. UserName is not copied, so the owner stays
        /// unchanged.
        /// </summary>
        public void UpdateTask(Task newTask)
        {
            using (CoreDbContext db = _factory.Create())
            {
                var oldTask = db.Tasks.SingleOrDefault(i => i.TaskId == newTask.TaskId);

                var newTaskRuleIds = newTask.Rules.Select(tr=>tr.RuleId);
                var oldTaskRuleIds = oldTask.Rules.Select(tr=>tr.RuleId);

                var rulesForDelete = oldTask.Rules.Where(tr => !newTaskRuleIds.Contains(tr.RuleId));
                // Both queries are deferred and read newTaskRuleIds, which itself enumerates
                // newTask.Rules when used.
                var rulesForAdd = db.Rules.Where(r => newTaskRuleIds.Contains(r.RuleId)).Where(tr => !oldTaskRuleIds.Contains(tr.RuleId));

                // ToList materializes the lazy filter over oldTask.Rules before removing, so the
                // collection is not modified while it is being enumerated.
                rulesForDelete.ToList().ForEach(r=>oldTask.Rules.Remove(r));
                rulesForAdd.ToList().ForEach(r => oldTask.Rules.Add(r));

                oldTask.ScheduleItemId = newTask.ScheduleItemId;
                oldTask.Active= newTask.Active;
                oldTask.Folders = newTask.Folders;
                oldTask.EmailAddresses= newTask.EmailAddresses;

                oldTask.LastRunTime=newTask.LastRunTime;
                oldTask.LastActivationTime=newTask.LastActivationTime;
                // Dates are logged as "dd:MM:yyyy HH:mm:ss", and "NULL" is logged when unset.
                string sLastRunTime = (oldTask.LastRunTime!=null)?((DateTime)oldTask.LastRunTime).ToString("dd:MM:yyyy HH:mm:ss"):"NULL";
                string sLastActivationTime = (oldTask.LastActivationTime != null) ? ((DateTime)oldTask.LastActivationTime).ToString("dd:MM:yyyy HH:mm:ss") : "NULL";
                Log.Debug("UpdateTask id= " + newTask.TaskId.ToString() + " LastRunTime= " + sLastRunTime + " LastActivationTime=" + sLastActivationTime); 
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Single throws InvalidOperationException when no task has this id.
        /// </summary>
        public void DeleteTask(int id)
        {
            using (CoreDbContext db = _factory.Create())
            {
                var item = db.Tasks.Single(_ => _.TaskId == id);
                db.Tasks.Remove(item);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Returns only rule ids; an unknown task gives an empty list.
        /// </summary>
        public IEnumerable<int> GetTaskRulesIds(int taskId)
        {
            using (CoreDbContext db = _factory.Create())
            {
                db.Configuration.ProxyCreationEnabled = false;
                db.Configuration.LazyLoadingEnabled = false;
                return db.Tasks.Where(_ => _.TaskId == taskId).SelectMany(_ => _.Rules).Select(_ => _.RuleId).ToList();
            }
        }
        #endregion // Tasks

        #region Reports
        /// <summary>
        /// Reads plug-ins only, with no database access; descriptors from all plug-ins are merged
        /// and sorted by DisplayName.
        /// </summary>
        public IEnumerable<IReportDescriptor> GetReportDescriptors()
        {
            return _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, r) => r).OrderBy(r => r.DisplayName).ToList();
        }

        /// <summary>
        /// Returns the first descriptor with this Name across all plug-ins, or null.
        /// </summary>
        public IReportDescriptor GetReportDescriptor(string name)
        {
            return _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => new {p, d}).Where(d => d.d.Name == name).Select(d => d.d)
                .FirstOrDefault();
        }

        /// <summary>
        /// SingleOrDefault throws if two descriptors share the name. When none matches, an error is
        /// logged and null is returned.
        /// </summary>
        public DRAREREX.Reporting.Plugin.IReport CreateReport(string name)
        {
            var descriptor = _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => new { p, d })
                .Where(d => d.d.Name == name).Select(d => new { d.p, d.d }).SingleOrDefault();
            if (descriptor != null)
                return descriptor.p.CreateReport(descriptor.d.ReportType);
            else
            {
                Log.Error("The plug-in for {0} not found.", name);
                return null;
            }
        }

        /// <summary>
        /// Returns null when no plug-in offers the rule's template. Otherwise it restores the
        /// report from its stored state, falling back to a fresh report of the descriptor's type if
        /// deserialization throws.
        /// </summary>
        public DRAREREX.Reporting.Plugin.IReport CreateReport(Rule rule)
        {
            // descriptor is filled in runtime and not placed in DB
            var descriptor = _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => new { p, d })
                .Where(d => d.d.Name == rule.ReportTemplate).Select(d => new { p = d.p, d = d.d }).SingleOrDefault();
            if (descriptor!=null)
            {
                // A rule without this value gives a null state string. More than one such value
                // makes SingleOrDefault throw here, outside the try block, so that exception is
                // not caught.
                var stateString = rule.TemplateProperyValues.Where(v => v.Name == "_the_report_state").Select(v => v.Value).SingleOrDefault();
                try
                {
                    return ReportSerializer.Deserialize(descriptor.p, stateString);
                }
                catch (Exception e)
                {
                    Log.Error(e, "The report {0} was not deserialized. State:{1}", rule.ReportTemplate, stateString);
                    return descriptor.p.CreateReport(descriptor.d.ReportType); //Deserialize error occured. Use only report type. Deserialize may not work due changes on report configuration.
                }
            }
            else
            {
                var supportedReports = String.Join(", ", _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => d.Name).ToArray());
                return null;
            }
        }
        
        /// <summary>
        /// Finds the owning plug-in by matching report.Name against descriptor names. An unknown
        /// name logs an error and yields an empty string.
        /// </summary>
        public string SerializeReport(DRAREREX.Reporting.Plugin.IReport report)
        {
            var plugin = _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => new {p, d})
                .Where(d => d.d.Name == report.Name).Select(d => d.p).SingleOrDefault();

            string value;
            if(plugin!=null)
                ReportSerializer.Serialize(plugin, report, out value);
            else
            {
                Log.Error("The plug-in for {0} not found.", report.Name);
                value = String.Empty;
            } 
            return value;
        }

        /// <summary>
        /// Every rule is loaded through the outer context, but each conversion is saved by
        /// UpdateRule in its own context and SaveChanges. A failure partway therefore leaves the
        /// earlier rules already converted.
        /// </summary>
        public void ConvertToNewReportFormat()
        {
            // old style reports worked under rs user
            using (var db = _factory.Create())
            {
                // Every stored rule is read, whatever its user or template. Only rules whose
                // template parses as a GUID are converted, so rules already in the new format are
                // left alone.
                var rules = db.Rules.Include(_ => _.TemplateProperyValues).ToList().Where(rule => rule.ReportTemplate.IsValidGuid()).ToList();
                Log.Info("Converter: start...");
                foreach (var rule in rules)
                {
                    // The IsValidGuid filter above ensures this constructor receives a parseable
                    // value.
                    var reportTemplateGuid = new Guid(rule.ReportTemplate); // used to find descriptor
                    // The descriptor is matched by Guid rather than Name; SingleOrDefault throws
                    // if two descriptors share the Guid.
                    var reportTemplate = _pluginProvider.AvailablePlugins.SelectMany(p => p.ReportDescriptors, (p, d) => new { p, d }).Where(d => d.d.Guid == reportTemplateGuid).Select(d => new { plugin = d.p, descriptor = d.d }).SingleOrDefault();
                    
                    // if plugin is not found this rule wont be able to modified
                    if (reportTemplate == null)
                    {
                        Log.Error("Can't convert rule {0},  ReportTemplate = {1} unsupported.", rule.RuleId, rule.ReportTemplate);
                        continue;
                    }

                    var report = reportTemplate.plugin.CreateReport(reportTemplate.descriptor.ReportType);

                    Log.Info("Converter: converting rule {0}, ReportTemplate={1} to Report={2}", rule.RuleId,rule.ReportTemplate, reportTemplate.descriptor.ReportType.ToString());
                    // The new report is filled from the rule's old-format property values before
                    // it is serialized below.
                    ReportTemplateToReportConverter.Convert(report, rule.TemplateProperyValues);

                    // Only the fields UpdateRule copies are set; UpdateRule matches by RuleId and
                    // leaves UserName untouched, so ownership is kept.
                    var newRule = new Rule
                    {
                        RuleId = rule.RuleId,
                        Name = rule.Name,
                        Description = rule.Description,
                        ReportTemplate = report.Name
                    };
                    // This single serialized state replaces all of the rule's old property values
                    // when UpdateRule runs. SerializeReport yields an empty string if no plug-in
                    // claims report.Name.
                    newRule.TemplateProperyValues.Add(new TemplateProperyValue() { Name = "_the_report_state", Value = SerializeReport(report), Type = report.GetType().ToString() });

                    UpdateRule(newRule);
                }
                Log.Info("Converter: finished.");
            }
        }
        #endregion
    }
}
