/*
 * A settable record of an event kind: its action, its name and the object type it belongs to.
 */
namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{
    public class Event
    {
        public string Action { get; set; }

        public string Name { get; set; }

        public string ObjectType { get; set; }
    }
}
