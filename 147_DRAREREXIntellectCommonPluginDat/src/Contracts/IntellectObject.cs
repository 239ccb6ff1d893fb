/*
 * A settable record that identifies one object by id and type and carries its name.
 */
namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{
    public class IntellectObject
    {
        public string Objid { get; set; }

        public string Objtype { get; set; }

        public string Name { get; set; }
    }
}
