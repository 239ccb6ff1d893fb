/*
 * A list of Intellect object types that can be looked up by type code.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;

namespace DRAREREX.Reporting.SharedFunctionality.Types
{
    public class ObjectsTypes : List<DRAREREX.Intellect.CommonPluginDataSource.Contracts.IntellectObjectType>
    {
        public IntellectObjectType this[string objtype]
        {
            get
            {
                // This is an exact, case-sensitive match, and a miss returns a new empty object
                // rather than null, so callers can read its properties directly.
                var ot = this.FirstOrDefault(s => s.Objtype == objtype);
                return (ot != null) ? ot : new IntellectObjectType();
            }
        }

    }
}
