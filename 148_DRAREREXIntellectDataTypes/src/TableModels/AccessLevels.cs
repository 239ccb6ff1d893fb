/*
 * A plain record of three settable string properties, with no logic.
 */
namespace DRAREREX.Intellect.DataTypes.TableModels
{
    public class AccessLevels
    {
        public string name { get; set; }
        public string id { get; set; }
        public string parent_id { get; set; }
    }
}
