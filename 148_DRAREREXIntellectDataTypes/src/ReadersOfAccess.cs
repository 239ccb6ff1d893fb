/*
 * Holds four settable string properties to implement IReadersOfAccess; the class adds no logic.
 */
using System;

namespace DRAREREX.Intellect.DataTypes
{
    public class ReadersOfAccess:IReadersOfAccess
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Parent_id { get; set; }
    }

    
}
