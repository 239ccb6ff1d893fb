/*
 * An immutable selection of one event by object type, object id and action. The constructor takes
 * them in type, id, action order, which differs from the order of the properties.
 */
using System;

namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{
    public class SelectedEvent
    {
        public string Action { get; private set; }

        public string ObjectType { get; private set; }

        public string ObjectId { get; private set; }

        public SelectedEvent(string type, string id, string action)
        {
            ObjectType = type;
            ObjectId = id;
            Action = action;
        }
    }
}
