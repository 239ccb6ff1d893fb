/*
 * Holds one row of object-event counts and can flatten itself into a table row.
 * GetColumnsDescription returns the column names with their .NET types, and GetData returns the
 * row's values in the same order, so a consumer can build a schema once and then add one object
 * array per row.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;

namespace DRAREREX.Intellect.CommonPluginDataSource.Common
{
    public class ObjectEvents:IConvertibleToDataRow
    {
        /// <summary>
        /// This map is per class and shared by every instance. The first GetColumnsDescription call
        /// creates it, and every later call returns that same dictionary.
        /// </summary>
        internal static Dictionary<string, Type> _columns;

        public string objtype { get; set; }

        public string objid { get; set; }

        public string objtypename { get; set; }

        public string action { get; set; }

        public string description { get; set; }

        public DateTime gdate { get; set; }

        public int count { get; set; }

        public Dictionary<string, Type> GetColumnsDescription()
        {
            if (_columns == null)
            {
                // The keys are written in the same order as the values in GetData. A new column
                // must be added in both places at the same position.
                _columns = new Dictionary<string, Type>()
                {
                    { "objtype", typeof(string) },
                    { "objid", typeof(string) },
                    { "objtypename", typeof(string) },
                    { "action", typeof(string) },
                    { "description", typeof(string) },
                    { "gdate", typeof(DateTime) },
                    { "count", typeof(Int32) }
                };
            }
            return _columns;
        }

        public object[] GetData()
        {
           // Seven values in key order. gdate and count are value types, so unset ones box as
           // DateTime.MinValue and 0.
           return new object[] { objtype, objid, objtypename, action, description, gdate, count};
        }
    }
}
