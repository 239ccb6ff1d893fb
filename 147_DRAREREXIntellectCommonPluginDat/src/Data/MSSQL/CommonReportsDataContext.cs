/*
 * Gives LINQ to SQL access to the reporting database: it exposes the EVENT table for queries and
 * wraps each report stored procedure in a method. Every wrapper follows the same pattern. It
 * passes its own MethodInfo and its arguments to ExecuteMethodCall, which reads the
 * FunctionAttribute and ParameterAttribute mappings to build the procedure call, and then casts
 * ReturnValue to an ISingleResult of the row type. The row types supply the column mapping. The
 * events, states and updates row types, like ObjectEvents, can also flatten each row through
 * GetColumnsDescription and GetData.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Reflection;
using DRAREREX.Intellect.CommonPluginDataSource.Common;

namespace DRAREREX.Intellect.CommonPluginDataSource.Data.MSSQL
{
    /// <summary>
    /// Marks this context for attribute-based mapping and records intellect as the database name in
    /// that mapping.
    /// </summary>
    [global::System.Data.Linq.Mapping.DatabaseAttribute(Name = "intellect")]
    public class CommonReportsDataContext : System.Data.Linq.DataContext
    {

        /// <summary>
        /// One AttributeMappingSource serves every context built through the first two
        /// constructors, so those contexts all reuse the same attribute-based model.
        /// </summary>
        private static MappingSource mappingSource = new AttributeMappingSource();

        /// <summary>
        /// Takes a connection string, or a database file path as DataContext accepts, and uses the
        /// shared mapping source.
        /// </summary>
        public CommonReportsDataContext(string connection) :
                base(connection, mappingSource)
        {
        }

        /// <summary>
        /// Runs over a connection the caller supplies, with the shared mapping source.
        /// </summary>
        public CommonReportsDataContext(global::System.Data.IDbConnection connection) : base(connection, mappingSource)
        {
        }

        /// <summary>
        /// Lets the caller supply the mapping source. The parameter hides the static field of the
        /// same name, so the shared source is not used here.
        /// </summary>
        public CommonReportsDataContext(string connection, MappingSource mappingSource) :
                base(connection, mappingSource)
        {
        }

        /// <summary>
        /// Combines a caller-supplied connection with a caller-supplied mapping source; the static
        /// source is again hidden.
        /// </summary>
        public CommonReportsDataContext(global::System.Data.IDbConnection connection, MappingSource mappingSource) : base(connection, mappingSource)
        {
        }


        /// <summary>
        /// A queryable view of dbo.EVENT. LINQ queries over it are translated to SQL with the
        /// mapping on EVENT and run when enumerated.
        /// </summary>
        public global::System.Data.Linq.Table<EVENT> EVENTs
        {
            get
            {
                return this.GetTable<EVENT>();
            }
        }

        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_common_web_report_get_objtypes")]
        public global::System.Data.Linq.ISingleResult<sp_common_web_report_get_objtypesResult> sp_common_web_report_get_objtypes()
        {
            // GetCurrentMethod returns this wrapper's MethodInfo. Its FunctionAttribute tells LINQ
            // to SQL which procedure to call, and there are no arguments to pass.
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
            // The rows are read as sp_common_web_report_get_objtypesResult, so the procedure must
            // return non-null objtype and name columns. Like any LINQ to SQL query result, the
            // returned sequence can be enumerated only once.
            return ((ISingleResult<sp_common_web_report_get_objtypesResult>)(result.ReturnValue));
        }

        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_common_web_report_get_all_objtypes")]
        public global::System.Data.Linq.ISingleResult<sp_common_web_report_get_objtypesResult> sp_common_web_report_get_all_objtypes()
        {
            // Same call pattern and row type as the method above, against a different procedure;
            // its rows must fit the same two columns.
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
            return ((ISingleResult<sp_common_web_report_get_objtypesResult>)(result.ReturnValue));
        }

        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_common_web_report_get_objtypes_whith_states")]
        public global::System.Data.Linq.ISingleResult<sp_common_web_report_get_objtypesResult> sp_common_web_report_get_objtypes_whith_states()
        {
            // A third procedure that shares the objtypesResult row shape, so it too must yield
            // objtype and name.
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
            return ((ISingleResult<sp_common_web_report_get_objtypesResult>)(result.ReturnValue));
        }

        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_common_web_report_get_object_events")]
        public ISingleResult<ObjectEvents> sp_common_web_report_get_object_events([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(max)")] string events_list, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.DateTime period_start, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.DateTime period_end, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] int filter)
        {
            // The arguments reach ExecuteMethodCall in declaration order, which is how they are
            // paired with the ParameterAttributes. The list goes as NVarChar(max), the period
            // bounds as DateTime and filter as Int, and the rows come back as ObjectEvents.
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), events_list, period_start, period_end, filter);
            return ((ISingleResult<ObjectEvents>)(result.ReturnValue));
        }

        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_common_web_report_get_link_cams")]
        public ISingleResult<sp_common_web_report_get_objnamesResult> sp_common_web_report_get_link_cams([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(32)")] string objtype, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(60)")] string objid)
        {
            // Looks up rows for one object by type and id. objid is declared wider, NVarChar(60),
            // than objtype, NVarChar(32), and the row type is the same one the objnames calls use.
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), objtype, objid);
            return ((ISingleResult<sp_common_web_report_get_objnamesResult>)(result.ReturnValue));
        }

        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_common_web_report_get_objnames")]
        public global::System.Data.Linq.ISingleResult<sp_common_web_report_get_objnamesResult> sp_common_web_report_get_objnames([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(32)")] string objtype, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(32)")] string username)
        {
            // Passes a single object type and a user name, both declared NVarChar(32).
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), objtype, username);
            return ((ISingleResult<sp_common_web_report_get_objnamesResult>)(result.ReturnValue));
        }

        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_common_web_report_get_objnames2")]
        public global::System.Data.Linq.ISingleResult<sp_common_web_report_get_objnamesResult> sp_common_web_report_get_objnames2([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(max)")] string objtype_list, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(32)")] string username)
        {
            // Variant of the call above that takes several object types packed into one
            // NVarChar(max) string instead of a single type.
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), objtype_list, username);
            return ((ISingleResult<sp_common_web_report_get_objnamesResult>)(result.ReturnValue));
        }

        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_common_web_report_get_events")]
        public global::System.Data.Linq.ISingleResult<sp_common_web_report_get_eventsResult> sp_common_web_report_get_events([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> datetime_start, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> datetime_end, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NText")] string xml, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] int col, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(2)")] string filter, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(max)")] string filter_string, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] int period_type)
        {
            // Both date bounds are nullable, so a null bound reaches the procedure as a database
            // null. xml is sent as NText, filter is declared NVarChar(2), and the seven arguments
            // keep the order of the method's parameters.
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), datetime_start, datetime_end, xml, col, filter, filter_string, period_type);
            return ((ISingleResult<sp_common_web_report_get_eventsResult>)(result.ReturnValue));
        }

        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_common_web_report_get_updates")]
        public global::System.Data.Linq.ISingleResult<sp_common_web_report_get_updatesResult> sp_common_web_report_get_updates([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> datetime_start, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> datetime_end, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(max)")] string object_list, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(max)")] string operators_list, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "bit")] bool del, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "bit")] bool create, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "bit")] bool chanage)
        {
            // The date bounds are nullable as in the events call. The object and operator lists
            // travel as single NVarChar(max) strings, and the three bool flags go as bit
            // parameters.
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), datetime_start, datetime_end, object_list, operators_list, del, create, chanage);
            return ((ISingleResult<sp_common_web_report_get_updatesResult>)(result.ReturnValue));
        }

        [Function(Name = "dbo.wt2_get_intellect_users")]
        public ISingleResult<Person> wt2_get_intellect_users()
        {
            // Function is the short form of FunctionAttribute. MethodInfo.GetCurrentMethod is the
            // inherited MethodBase.GetCurrentMethod, so this call resolves like the others, with
            // rows read as Person.
            IExecuteResult result = this.ExecuteMethodCall(this, (MethodInfo)MethodInfo.GetCurrentMethod());
            return ((ISingleResult<Person>)(result.ReturnValue));
        }

        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_common_web_report_get_states")]
        public global::System.Data.Linq.ISingleResult<sp_common_web_report_get_statesResult> sp_common_web_report_get_states([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(max)")] string object_list)
        {
            // Takes one object-list string and returns rows of the states result type, which
            // GetData can then flatten.
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), object_list);
            return ((ISingleResult<sp_common_web_report_get_statesResult>)(result.ReturnValue));
        }
    }
}
