/*
 * A plain record of three settable string properties, with no logic.
 */
namespace DRAREREX.Intellect.DataTypes.TableModels
{
    public class ReaderAccessLevel
    {
        public string main_id { get; set; }
        public string reader_id { get; set; }
        public string reader_type { get; set; }
    }
}
