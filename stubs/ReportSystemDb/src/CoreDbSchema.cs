// Stand-in for the report system's SQL Server: creates the site's tables in the SQLite file when they are missing
// (the installer's scripts made them on the server). Columns and keys follow the entities of DRAREREX.DbUtility.
using System.Data.Entity;
using DRAREREX.DbUtility;

namespace ReportSystemDb
{
    public class CoreDbSchema : IDatabaseInitializer<CoreDbContext>
    {
        private static readonly string[] Tables =
        {
            @"CREATE TABLE IF NOT EXISTS [Rule] (
                [RuleId] INTEGER PRIMARY KEY AUTOINCREMENT,
                [Name] nvarchar(256) NOT NULL,
                [Description] ntext NULL,
                [ReportTemplate] nvarchar(256) NOT NULL,
                [UserName] ntext NULL)",
            @"CREATE TABLE IF NOT EXISTS [TemplateProperyValue] (
                [Name] nvarchar(256) NOT NULL,
                [RuleId] INTEGER NOT NULL REFERENCES [Rule]([RuleId]) ON DELETE CASCADE,
                [Type] ntext NULL,
                [Value] ntext NULL,
                PRIMARY KEY ([Name], [RuleId]))",
            @"CREATE TABLE IF NOT EXISTS [ScheduleItem] (
                [ScheduleItemId] INTEGER PRIMARY KEY AUTOINCREMENT,
                [StartDateTime] datetime NOT NULL,
                [PackedStrategy] nvarchar(4000) NOT NULL,
                [UserName] ntext NULL)",
            @"CREATE TABLE IF NOT EXISTS [Task] (
                [TaskId] INTEGER PRIMARY KEY AUTOINCREMENT,
                [ScheduleItemId] INTEGER NOT NULL REFERENCES [ScheduleItem]([ScheduleItemId]) ON DELETE CASCADE,
                [Active] bit NOT NULL,
                [LastRunTime] datetime NULL,
                [LastSystemRunTime] datetime NULL,
                [LastActivationTime] datetime NULL,
                [EmailAddresses] ntext NULL,
                [Folders] ntext NULL,
                [UserName] ntext NULL)",
            @"CREATE TABLE IF NOT EXISTS [TaskRule] (
                [TaskId] INTEGER NOT NULL REFERENCES [Task]([TaskId]) ON DELETE CASCADE,
                [RuleId] INTEGER NOT NULL REFERENCES [Rule]([RuleId]) ON DELETE CASCADE,
                PRIMARY KEY ([TaskId], [RuleId]))",
            @"CREATE TABLE IF NOT EXISTS [RoleGroup] (
                [RoleGroupName] nvarchar(128) NOT NULL PRIMARY KEY,
                [Description] ntext NULL)",
            @"CREATE TABLE IF NOT EXISTS [UserInRoleGroup] (
                [UserName] nvarchar(128) NOT NULL,
                [RoleGroupName] nvarchar(128) NOT NULL REFERENCES [RoleGroup]([RoleGroupName]) ON DELETE CASCADE,
                PRIMARY KEY ([UserName], [RoleGroupName]))",
            @"CREATE TABLE IF NOT EXISTS [RoleInRoleGroup] (
                [RoleGroupName] nvarchar(128) NOT NULL REFERENCES [RoleGroup]([RoleGroupName]) ON DELETE CASCADE,
                [RoleName] nvarchar(128) NOT NULL,
                PRIMARY KEY ([RoleGroupName], [RoleName]))",
        };

        public void InitializeDatabase(CoreDbContext context)
        {
            foreach (var table in Tables)
            {
                context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, table);
            }
        }
    }
}
