using System;
using System.Data.Linq.Mapping;
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
    // Rows of the POS procedures that PosDataContext calls, with the columns PosStorage reads.

    /// <summary>
    /// A register function by number and name (sp_getFuncList).
    /// </summary>
    public class sp_getFuncListResult
    {
        [Column(DbType = "Int NOT NULL")]
        public int FunctionNumber { get; set; }

        [Column(DbType = "NVarChar(255)")]
        public string FunctionName { get; set; }
    }

    /// <summary>
    /// A function of a function filter (sp_getFuncListForFuncFilter).
    /// </summary>
    public class sp_getFuncListForFuncFilterResult : IFunction
    {
        [Column(DbType = "Int NOT NULL")]
        public int FunctionNumber { get; set; }

        [Column(DbType = "NVarChar(255)")]
        public string FunctionName { get; set; }
    }

    /// <summary>
    /// One line of a check: sp_getPosSubtitles finds the check by terminal and time, and
    /// sp_getPosSubtitlesByCheckID by its id.
    /// </summary>
    public class sp_getPosSubtitlesResult : ICheckItem
    {
        [Column(DbType = "Int")]
        public int? CheckId { get; set; }

        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid EventID { get; set; }

        [Column(DbType = "DateTime NOT NULL")]
        public DateTime TimeStamp { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int Fraction { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int FunctionNumber { get; set; }

        [Column(DbType = "NVarChar(255)")]
        public string FunctionName { get; set; }

        [Column(DbType = "NVarChar(MAX)")]
        public string Message { get; set; }

        [Column(DbType = "NVarChar(MAX)")]
        public string Comment { get; set; }
    }

    public class sp_getPosSubtitlesByCheckIDResult : sp_getPosSubtitlesResult
    {
    }

    public class sp_getPosOperatorListResult : IPosOperator
    {
        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid PosOperatorID { get; set; }

        [Column(DbType = "NVarChar(120)")]
        public string Login { get; set; }

        [Column(DbType = "NVarChar(120)")]
        public string Name { get; set; }
    }

    /// <summary>
    /// An event status (sp_getStatusList); IsEnabled is stored as an integer, 1 for enabled.
    /// </summary>
    public class sp_getStatusListResult
    {
        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid StatusID { get; set; }

        [Column(DbType = "NVarChar(120)")]
        public string Name { get; set; }

        [Column(DbType = "NVarChar(MAX)")]
        public string Description { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int TextColor { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int BackColor { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int IsEnabled { get; set; }
    }

    /// <summary>
    /// A status of a status filter (sp_getStatusListForStatusFilter).
    /// </summary>
    public class sp_getStatusListForStatusFilterResult : sp_getStatusListResult, IPosEventStatus
    {
        bool IPosEventStatus.IsEnabled { get { return IsEnabled == 1; } }
    }

    /// <summary>
    /// One change of an event's status (sp_getStatusLogList; sp_getStatusLogListEx where scenario
    /// processing is supported).
    /// </summary>
    public class sp_getStatusLogListResult : IPosEventStatusLogItem
    {
        [Column(DbType = "NVarChar(120)")]
        public string StatusName { get; set; }

        [Column(DbType = "NVarChar(120)")]
        public string PosOperatorName { get; set; }

        [Column(DbType = "DateTime NOT NULL")]
        public DateTime ChangeDateTime { get; set; }

        [Column(DbType = "Float")]
        public double? ElapsedSeconds { get; set; }

        [Column(DbType = "NVarChar(MAX)")]
        public string Comment { get; set; }
    }

    public class sp_getStatusLogListExResult : sp_getStatusLogListResult
    {
    }

    public class sp_getStatusFilterListResult : IPosEventStatusFilter
    {
        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid StatusFilterID { get; set; }

        [Column(DbType = "NVarChar(120)")]
        public string Name { get; set; }

        [Column(DbType = "NVarChar(MAX)")]
        public string Description { get; set; }
    }

    public class sp_getFuncFilterListResult : IPosFuncFilter
    {
        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid Id { get; set; }

        [Column(DbType = "NVarChar(120)")]
        public string Name { get; set; }

        [Column(DbType = "NVarChar(MAX)")]
        public string Description { get; set; }
    }

    /// <summary>
    /// How many events of a function a cashier had (sp_getCashierEventList), the columns that
    /// CashierEvents reads.
    /// </summary>
    public class sp_getCashierEventListResult
    {
        [Column(DbType = "NVarChar(50)")]
        public string CashierNumber { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string CashierName { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int FunctionNumber { get; set; }

        [Column(DbType = "NVarChar(255)")]
        public string FunctionName { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int CountEvents { get; set; }

        [Column(DbType = "DateTime")]
        public DateTime? Hired { get; set; }
    }

    /// <summary>
    /// The event rows of sp_PosFunctionTimeListDetailEx have the columns of the cashier detail
    /// list.
    /// </summary>
    public class sp_PosFunctionTimeListDetailExResult : sp_PosCashierTimeListDetailExResult
    {
    }
}
