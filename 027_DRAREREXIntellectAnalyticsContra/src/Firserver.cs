/*
 * Holds string descriptors of one entry returned by IAnalyticsStorage.GetFiservers: id, name,
 * channel, detector and camera.
 */
namespace DRAREREX.Intellect.Analytics.Contract
{
    public class Firserver
    {
        public string Id { get; set; }

        public string Name { get; set; }
        
        public string Channel { get; set; }
        
        public string Detector { get; set; }
        
        public string Camera { get; set; }
        
        public string CameraId { get; set; }
    }
}
