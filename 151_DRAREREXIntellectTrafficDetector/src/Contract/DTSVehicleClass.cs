namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
    /// <summary>
    /// Класс транспортного средства сервера трафик детектора.
    /// </summary>
    public class DTSVehicleClass
    {
        /// <summary>
        /// A class is described by a size range from SizeFrom to SizeTo.
        /// </summary>
        public string Name { get; set; }
        public double SizeFrom { get; set; }
        public double SizeTo { get; set; }
    }
}
