/*
 * Extension that treats a null camera adapter and one reporting IsEmpty the same way, so callers
 * need one check instead of two.
 */
namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    public static class CameraAdapterExtensions
    {
        public static bool IsNullOrEmpty(this ICameraAdapter camera)
        {
            return camera == null || camera.IsEmpty;
        }
    }
}
