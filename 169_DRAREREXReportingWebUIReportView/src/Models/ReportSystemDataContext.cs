/*
 * Maps the ReportSystem database through LINQ to SQL and exposes one table property per entity
 * type. SubmitChanges inspects the pending change set before writing it. After a successful write,
 * it raises the static TasksChanged event when tasks or schedule items were affected.
 * UpdateDatabase runs embedded SQL scripts in a fixed order. Each script is split into batches on
 * GO separators and sent batch by batch, and failures are logged rather than thrown to the caller.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using DRAREREX.Reporting.Utility.Serialization;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility.Logging;
using DRAREREX.Reporting.WebUI.ReportViewerResources;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Models
{
    [Database(Name = "ReportSystem")]
    public class ReportSystemDataContext : DataContext
    {
        /// <summary>
        /// Name of the Task member that is ignored when deciding whether a task update counts as a
        /// change to the task list.
        /// </summary>
        private const string LASTRUNTIME_NAME = "LastRunTime";

        /// <summary>
        /// Static, so every subscriber is notified by a submit on any context instance, not only
        /// the one it was attached to.
        /// </summary>
        public static event EventHandler TasksChanged;

        public override void SubmitChanges(ConflictMode failureMode)
        {
            // Read before base.SubmitChanges, because the base call accepts the pending changes
            // and the set would no longer describe them afterwards.
            ChangeSet changeSet = GetChangeSet();
            // True for any Task insert or delete, any ScheduleItem update, or a Task update that
            // touched some member other than LastRunTime. For example, a task whose only change is
            // LastRunTime gives false, but LastRunTime plus Active gives true. ScheduleItem
            // inserts and deletes are not checked here.
            var tasksChanged =
                changeSet.Deletes.Any(d => d is Task) ||
                changeSet.Updates.Any
                (u => u is ScheduleItem ||
                      (u is Task && Tasks.GetModifiedMembers((Task)u).Any(m => m.Member.Name != LASTRUNTIME_NAME))) ||
                changeSet.Inserts.Any(i => i is Task);
            
            base.SubmitChanges(failureMode);

            // Only reached if the base submit did not throw, so listeners never hear about changes
            // that failed to save.
            if (tasksChanged)
                onTasksChanged();
        }

        private void onTasksChanged()
        {
            // No subscribers leaves the event null, so the check avoids a NullReferenceException.
            if (TasksChanged != null)
                TasksChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Проверить актуальность схемы базы данных и обновить при необходимости
        /// </summary>
        public void UpdateDatabase()
        {
            // Scripts run in this order on every call. A failing script is logged inside
            // updateDatabase and does not stop the later ones.
            updateDatabase("DRAREREX.Reporting.WebUI.ReportViewer.App_Data.update_2_5.sql");
            updateDatabase("DRAREREX.Reporting.WebUI.ReportViewer.App_Data.update_2_5_4.sql");
            updateDatabase("DRAREREX.Reporting.WebUI.ReportViewer.App_Data.update_2_6.sql");
        }

        /// <summary>
        /// Loads the named embedded script, cuts it into batches and executes each batch in turn.
        /// Any exception, including a missing resource, is logged and swallowed. Batches executed
        /// before the failure stay applied.
        /// </summary>
        private void updateDatabase(string scriptName)
        {
            try
            {
                string commandText = getFromResources(scriptName);

                // Splits on a whitespace character, GO in any letter case, then another whitespace
                // character; the separator and its surrounding whitespace are dropped. For
                // example, "A\nGO\nB" becomes "A" and "B".
                string[] parts = Regex.Split(commandText, "\\s[Gg][Oo]\\s");

                foreach (string command in parts)
                {
                    ExecuteCommand(command);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Updates ReportSystem database with script {0} failed.", scriptName);
            }
        }

        /// <summary>
        /// Returns the whole manifest resource as text from this type's assembly. An unknown name
        /// gives a null stream, which makes the StreamReader constructor throw; that is logged here
        /// and rethrown.
        /// </summary>
        private string getFromResources(string resourceName)
        {
            Assembly asm = GetType().Assembly;
            using (var stream = asm.GetManifestResourceStream(resourceName))
            {
                try
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Error retrieving from Resources. Tried '{0}'\r\n", resourceName);
                    throw;
                }
            }
        }

        #region Extensibility Method Definitions
        /// <summary>
        /// Default connection attaches ReportSystem.mdf from the application's data directory on a
        /// local SQL Express user instance, using the shared attribute mapping.
        /// </summary>
        public ReportSystemDataContext() : 
                base("Data Source=.\\SQLEXPRESS;AttachDbFilename=|DataDirectory|\\ReportSystem.mdf;Integrated Security=True;User Instance=True", mappingSource)
        {
        }

        public ReportSystemDataContext(string connection) :
            base(connection, mappingSource)
        {
        }

        public ReportSystemDataContext(IDbConnection connection) :
            base(connection, mappingSource)
        {
        }

        public ReportSystemDataContext(string connection, MappingSource mappingSource) :
            base(connection, mappingSource)
        {
        }

        public ReportSystemDataContext(IDbConnection connection, MappingSource mappingSource) :
            base(connection, mappingSource)
        {
        }
        #endregion
        
        /// <summary>
        /// Each table property returns the context's table for that entity type; queries and
        /// inserts go through it.
        /// </summary>
        public System.Data.Linq.Table<Rule> Rules
        {
            get
            {
                return this.GetTable<Rule>();
            }
        }
        
        public System.Data.Linq.Table<TemplateProperyValue> TemplateProperyValues
        {
            get
            {
                return this.GetTable<TemplateProperyValue>();
            }
        }
        
        public System.Data.Linq.Table<ScheduleItem> ScheduleItems
        {
            get
            {
                return this.GetTable<ScheduleItem>();
            }
        }
        
        public System.Data.Linq.Table<Task> Tasks
        {
            get
            {
                return this.GetTable<Task>();
            }
        }
        
        public System.Data.Linq.Table<TaskRule> TaskRules
        {
            get
            {
                return this.GetTable<TaskRule>();
            }
        }
        
        public System.Data.Linq.Table<RoleGroup> RoleGroups
        {
            get
            {
                return this.GetTable<RoleGroup>();
            }
        }
        
        public System.Data.Linq.Table<UserInRoleGroup> UserInRoleGroups
        {
            get
            {
                return this.GetTable<UserInRoleGroup>();
            }
        }
        
        public System.Data.Linq.Table<RoleInRoleGroup> RoleInRoleGroups
        {
            get
            {
                return this.GetTable<RoleInRoleGroup>();
            }
        }

        /// <summary>
        /// Attribute-based mapping built once and shared by every constructor that is not handed
        /// its own mapping source.
        /// </summary>
        private static MappingSource mappingSource = new AttributeMappingSource();
    }
}
