/*
 * Paging and filter options for camera data sources; the page size defaults to 25.
 */
namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public class CameraDataSourceFilterParams
    {
        public int PageSize { get; set; } = 25;
        public string ExcludeCamera { get; set; }
        public string NodeName { get; set; }
        public bool WithVmdaOnly { get; set; }
    }
}
