using System.Drawing;

namespace DRAREREX.BusinessLayer.Model.Map
{
    /// <summary>
    /// Value type: copies are independent, and zoom limits left null are unset.
    /// </summary>
    public struct MapSettings
    {
        public string ApiKey { get; set; }
        public string Copyright { get; set; }
        public int? MinZoom { get; set; }
        public int? MaxZoom { get; set; }
        public int? DefaultZoom { get; set; }
        public PointF Center { get; set; }

        public object CustomData { get; set; }
    }
}
