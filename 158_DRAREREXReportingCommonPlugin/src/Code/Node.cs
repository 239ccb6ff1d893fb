/*
 * One selected row: an object id, a type and an action, each paired with a display name.
 */
namespace DRAREREX.Reporting.CommonPlugin.Code
{
    public class Node
    {
        public string ObjectName { get; set; }
        public string ObjectType { get; set; }
        public string ObjectTypeName { get; set; }
        public string ObjectId { get; set; }
        public string Action { get; set; }
        public string ActionName { get; set; }
    }
}
