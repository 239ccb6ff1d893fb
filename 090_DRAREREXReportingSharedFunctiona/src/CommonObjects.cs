/*
 * Loads shared reference data for reports from the Intellect database once and keeps it in a
 * lazily created single instance. GetInstance builds the instance on first use. The private
 * constructor runs init, which fills four public lists in a fixed order, and turns a failed load
 * into an InvalidOperationException. The object-name query is built from the object types loaded
 * just before it, so the order of the queries in init matters.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;

namespace DRAREREX.Reporting.SharedFunctionality
{
    public class CommonObjects
    {
        private CommonObjects() 
        {
            if (!init())
            {
                throw new InvalidOperationException("Common objects could not be loaded from the database.");
            }
        }

        //Package
        public List<IntellectObjectType> ObjectTypes;
        public List<IntellectObjectType> ObjectTypesWhithStates;
        public List<IntellectObject> ObjectNames;
        public List<Event> Events;

        //Singleton
        private static CommonObjects _instance;

        /// <summary>
        /// The instance is stored only after the constructor returns, so a failed load leaves
        /// _instance null and the next call tries the database again.
        /// </summary>
        public static CommonObjects GetInstance()
        {
            if (_instance == null)
            {
                _instance = new CommonObjects();
            }

            return _instance;
        }

        public bool init()
        {
            using (DRAREREX_DBContext db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    string sql;

                    sql = "exec sp_common_web_report_get_objtypes_whith_states";
                    ObjectTypesWhithStates = db.Database.SqlQuery<IntellectObjectType>(sql).ToList();

                    sql = "exec sp_common_web_report_get_objtypes";
                    ObjectTypes = db.Database.SqlQuery<IntellectObjectType>(sql).ToList();

                    sql = "exec sp_common_web_report_get_objnames2 @objtype_list, @username";
                    var parameters = new[] {
                        new SqlParameter
                        {
                            // Joins every loaded type code with commas; for example, types X and Y
                            // give "X,Y".
                            Value = string.Join(",", ObjectTypes.Select(s => s.Objtype)),
                            DbType = System.Data.DbType.String, ParameterName = "objtype_list",
                        },
                        new SqlParameter
                        {
                            Value = "",
                            DbType = System.Data.DbType.String, ParameterName = "username",
                        }
                    };
                    ObjectNames = db.Database.SqlQuery<IntellectObject>(sql, parameters).ToList();

                    sql = "select action, objtype as ObjectType, description as Name from EVENT";
                    Events = db.Database.SqlQuery<Event>(sql).ToList();

                    Types.ObjectsTypes objectstypes = new Types.ObjectsTypes();
                    string name = objectstypes["df"].Name;

                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure is logged and reported as false, but lists assigned before the
                    // failing query keep their new values.
                    Log.Error(ex, "Exception in method DRAREREX.Reporting.SharedFunctionality.CommonObjects.init()");
                    return false;
                }
            }
        }

    }
}
