/*
 * Treats two rows as equal when object id, object type and action match, ignoring display names;
 * the hash joins the same three values, so equal rows hash alike.
 */
using System.Collections.Generic;

namespace DRAREREX.Reporting.CommonPlugin.Code
{
    public class NodeComparer : IEqualityComparer<Node>
    {
        public bool Equals(Node x, Node y)
        {
            return x.ObjectId == y.ObjectId && x.ObjectType == y.ObjectType && x.Action == y.Action;
        }

        public int GetHashCode(Node obj)
        {
            return (obj.ObjectType + "|" + obj.ObjectId + ":" + obj.Action).GetHashCode();
        }
    }
}
