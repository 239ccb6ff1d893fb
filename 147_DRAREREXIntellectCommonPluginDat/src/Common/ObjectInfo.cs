/*
 * A settable record that pairs an object's type and id with a name and a source string. It has no
 * logic.
 */
namespace DRAREREX.Intellect.CommonPluginDataSource.Common
{
    public class ObjectInfo
    {
        public string objtype { get; set; }

        public string objid { get; set; }

        public string name { get; set; }

        public string source { get; set; }
    }
}
