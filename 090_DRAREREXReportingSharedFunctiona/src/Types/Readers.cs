/*
 * A list of ReadersOfAccess entries that finds a reader by type and id, returning an empty
 * ReadersOfAccess when none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.SharedFunctionality.Types
{
    public class Readers : List<ReadersOfAccess>
    {
        public ReadersOfAccess Get(string objtype, string objId) {

            var ot = this.FirstOrDefault(s => s.Id == objId && s.Type == objtype);
            return (ot != null) ? ot : new ReadersOfAccess();
        }

        public ReadersOfAccess Get(string objtypeAndObjId)
        {
            // Expects "type:id"; for example, "T:5" searches type T and id 5. Text without a colon
            // finds nothing, and parts after a second colon are ignored.
            string[] ids = objtypeAndObjId.Split(':');
            var ot = (ids.Length > 1) ? this.FirstOrDefault(s => s.Id == ids[1] && s.Type == ids[0]) : null;
            return (ot != null) ? ot : new ReadersOfAccess();
        }

        public void Set(List<ReadersOfAccess> arg)
        {
            // Replaces the whole contents, so entries not in arg are dropped.
            this.Clear();
            this.AddRange(arg);
        }
    }
}
