/*
 * A settable record that pairs an object type code with its name.
 */
namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{
    public class IntellectObjectType
    {
        public string Objtype { get; set; }

        public string Name { get; set; }
    }
}
