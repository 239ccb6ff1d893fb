/*
 * Marker resampling with no settings; with no Equals override, instances compare by reference.
 */
namespace DRAREREX.Intellect.Analytics.Contract.RequestResampling
{
    public class WithoutResampling : Resampling
    {
    }
}
