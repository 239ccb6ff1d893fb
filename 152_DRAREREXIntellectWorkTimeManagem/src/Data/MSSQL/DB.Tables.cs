using System.Data.Linq.Mapping;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;

namespace DRAREREX.Intellect.WorkTimeManagement.Data.MSSQL
{
    // The tables and procedure results that WorkTimeDataContext names, mapped to the Intellect
    // columns its queries read.

    [Table(Name = "dbo.OBJ_PERSON")]
    public class Person : IPerson
    {
        [Column(Name = "id", DbType = "NVarChar(40)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "name", DbType = "NVarChar(max)")]
        public string Name { get; set; }

        [Column(Name = "surname", DbType = "NVarChar(max)")]
        public string LastName { get; set; }

        [Column(Name = "parent_id", DbType = "NVarChar(40)")]
        public string DepartmentId { get; set; }
    }

    [Table(Name = "dbo.OBJ_DEPARTMENT")]
    public class Department : IDepartment
    {
        [Column(Name = "id", DbType = "NVarChar(40)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "name", DbType = "NVarChar(max)")]
        public string Name { get; set; }

        [Column(Name = "owner_id", DbType = "NVarChar(40)")]
        public string Owner_id { get; set; }
    }

    [Table(Name = "dbo.OBJ_REGION")]
    public class Region : IRegion
    {
        [Column(Name = "id", DbType = "NVarChar(40)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "name", DbType = "NVarChar(max)")]
        public string Name { get; set; }
    }

    [Table(Name = "dbo.OBJ_LEVEL")]
    public class AccessLevels : IAccessLevels
    {
        [Column(Name = "id", DbType = "NVarChar(40)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "name", DbType = "NVarChar(max)")]
        public string Name { get; set; }
    }

    [Table(Name = "dbo.OBJ_WORK_SCHEDULE")]
    public class WorkSchedule : ISchedule
    {
        [Column(Name = "id", DbType = "NVarChar(40)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "name", DbType = "NVarChar(max)")]
        public string Name { get; set; }
    }

    [Table(Name = "dbo.OBJ_WT_USERS_ACCESS_TO_DEPARTMENTS")]
    public class WTUsersAccess_TO_Departments : IUsersDepartments
    {
        [Column(Name = "user_login", DbType = "NVarChar(40)", IsPrimaryKey = true)]
        public string UserLogin { get; set; }

        [Column(Name = "departments_id", DbType = "NVarChar(max)")]
        public string DepartmentsId { get; set; }
    }

    [Table(Name = "dbo.OBJ_WT_USERS_ACCESS_TO_REPORTS")]
    public class WTUsersAccess_TO_Reports : IUsersReports
    {
        [Column(Name = "user_login", DbType = "NVarChar(40)", IsPrimaryKey = true)]
        public string UserLogin { get; set; }

        [Column(Name = "reports", DbType = "NVarChar(max)")]
        public string Reports { get; set; }
    }

    /// <summary>
    /// A department the user may see (wt_get_departments, am_get_departments).
    /// </summary>
    public class wt_get_departmentsResult : IDepartment
    {
        [Column(Name = "id", DbType = "NVarChar(40)")]
        public string Id { get; set; }

        [Column(Name = "name", DbType = "NVarChar(max)")]
        public string Name { get; set; }

        [Column(Name = "owner_id", DbType = "NVarChar(40)")]
        public string Owner_id { get; set; }
    }

    public class wt2_get_readers_of_accessResult : IReadersOfAccess
    {
        [Column(Name = "id", DbType = "NVarChar(40)")]
        public string id { get; set; }

        [Column(Name = "name", DbType = "NVarChar(max)")]
        public string name { get; set; }

        [Column(Name = "type", DbType = "NVarChar(40)")]
        public string type { get; set; }

        string IReadersOfAccess.Id { get { return id; } }
        string IReadersOfAccess.Name { get { return name; } }
        string IReadersOfAccess.Type { get { return type; } }
    }

    public class Slave : ISlave
    {
        [Column(Name = "id", DbType = "NVarChar(40)")]
        public string Id { get; set; }
    }

    public class Events : IEvents
    {
        [Column(Name = "action", DbType = "NVarChar(max)")]
        public string Action { get; set; }

        [Column(Name = "name", DbType = "NVarChar(max)")]
        public string Name { get; set; }

        [Column(Name = "objtype", DbType = "NVarChar(max)")]
        public string ObjectType { get; set; }
    }

    public class OperatorAction : IOperatorAction
    {
        [Column(Name = "action", DbType = "NVarChar(max)")]
        public string Action { get; set; }
    }
}
