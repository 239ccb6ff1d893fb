/*
 * Holds three settable string properties and has no logic of its own.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.TableModels
{
    public class TrafficProcessor
    {
        public string id { get; set; }
        public string name { get; set; }
        public string ntext { get; set; }
    }
}
