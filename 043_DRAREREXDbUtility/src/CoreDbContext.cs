/*
 * Builds an Entity Framework 6 context over a connection it is handed, exposing rules, tasks,
 * schedule items and role groups. OnModelCreating marks the integer keys as database identities
 * and wires tasks to their schedule item and to rules. UpdateDatabase applies embedded SQL upgrade
 * scripts one after another. Each script is split into batches on GO separators. A failing script
 * is logged and skipped, and the next one still runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DRAREREX.DbUtility.Entities;
using DRAREREX.Logging;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.Utility.Serialization;
using RoleGroup = DRAREREX.DbUtility.Entities.RoleGroup;
using Rule = DRAREREX.DbUtility.Entities.Rule;
using Task = DRAREREX.DbUtility.Entities.Task;

namespace DRAREREX.DbUtility
{
	public class CoreDbContext : DbContext
	{
		public DbSet<Rule> Rules { get; set; }

		public DbSet<TemplateProperyValue> TemplateProperyValues { get; set; }

		public DbSet<ScheduleItem> ScheduleItems { get; set; }

		public DbSet<Task> Tasks { get; set; }

		public DbSet<RoleGroup> RoleGroups { get; set; }

		public DbSet<UserInRoleGroup> UserInRoleGroups { get; set; }

		public DbSet<RoleInRoleGroup> RoleInRoleGroups { get; set; }

		/// <summary>
		/// Passing contextOwnsConnection true makes disposing the context also dispose the
		/// connection, so the caller must not reuse the connection afterwards.
		/// </summary>
		public CoreDbContext(DbConnection existingConnection)
			: base(existingConnection, contextOwnsConnection: true)
		{
		}

		protected override void OnModelCreating(DbModelBuilder modelBuilder)
		{
			// EF 6 has no EdmMetadata table (nor the convention that made it), so a database built
			// by the upgrade scripts is used as it stands.
			base.OnModelCreating(modelBuilder);
			modelBuilder.Entity<Rule>().Property((Rule p) => p.RuleId)
				.HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
			modelBuilder.Entity<Task>().Property((Task p) => p.TaskId)
				.HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
			modelBuilder.Entity<ScheduleItem>().Property((ScheduleItem p) => p.ScheduleItemId)
				.HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
			// Every Task needs exactly one ScheduleItem, found through its ScheduleItemId column;
			// a schedule item may have many tasks.
			modelBuilder.Entity<Task>().HasRequired((Task p) => p.ScheduleItem).WithMany((ScheduleItem b) => b.Tasks)
				.HasForeignKey((Task p) => p.ScheduleItemId);
			// Tasks and rules are many-to-many through the TaskRule join table, whose TaskId
			// column points at Task and RuleId column at Rule.
			modelBuilder.Entity<Task>().HasMany((Task r) => r.Rules).WithMany((Rule g) => g.Tasks)
				.Map(delegate(ManyToManyAssociationMappingConfiguration m)
				{
					m.ToTable("TaskRule");
					m.MapLeftKey("TaskId");
					m.MapRightKey("RuleId");
				});
		}

		/// <summary>
		/// Sets the timeout, in seconds, on the underlying ObjectContext, so it applies to all
		/// commands this context runs afterwards.
		/// </summary>
		public void SetCommandTimeOut(int timeout)
		{
			ObjectContext objectContext = ((IObjectContextAdapter)this).ObjectContext;
			objectContext.CommandTimeout = timeout;
		}

		private void updateDatabase(string scriptName)
		{
			try
			{
				string fromResources = ResourcesHelper.GetFromResources(GetType().Assembly, scriptName);
				// GO only splits when whitespace surrounds it on both sides, in any letter case,
				// so "A\nGO\nB" gives "A" and "B" while a word like "GOTO" is left inside its
				// batch.
				string[] batches = Regex.Split(fromResources, "\\s[Gg][Oo]\\s");
				foreach (string batch in batches)
				{
					// Splitting leaves empty or blank pieces, for example after a trailing GO, and
					// these are not sent to the server.
					if (!string.IsNullOrWhiteSpace(batch))
					{
						Database.ExecuteSqlCommand(batch);
					}
				}
			}
			catch (Exception ex)
			{
				// When a batch throws, the rest of this script's batches are not run, but the
				// error is only logged, so UpdateDatabase carries on with the next script.
				Log.Error(ex, "Updates ReportSystem database with script {0} failed.", new object[1] { scriptName });
			}
		}

		/// <summary>
		/// The scripts run in this fixed order, and every call runs all five again from the first.
		/// </summary>
		public void UpdateDatabase()
		{
			updateDatabase("DRAREREX.DbUtility.SqlScripts.update_2_5.sql");
			updateDatabase("DRAREREX.DbUtility.SqlScripts.update_2_5_4.sql");
			updateDatabase("DRAREREX.DbUtility.SqlScripts.update_2_6.sql");
			updateDatabase("DRAREREX.DbUtility.SqlScripts.update_3_3.sql");
			updateDatabase("DRAREREX.DbUtility.SqlScripts.update_3_5.sql");
		}
	}
}
