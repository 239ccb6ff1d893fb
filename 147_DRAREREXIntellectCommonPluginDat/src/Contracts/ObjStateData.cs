/*
 * A settable record of one object's current state: id, type, name, state and the state's
 * description text.
 */
namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{
    public class ObjStateData
    {
        public string objid { get; set; }

        public string objtype { get; set; }

        public string objname { get; set; }

        public string state { get; set; }

        public string stateDiscript { get; set; }
    }
}
