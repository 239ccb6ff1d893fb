using Newtonsoft.Json;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    /// <summary>
    /// The mask as the older polygon builder's menu data carries it (DetectorPolygonePrimitiveBuilder): its name, state
    /// and points as JSON.
    /// </summary>
    public partial class PrivacyMask
    {
        public static string ToJsonString(PrivacyMask privacyMask)
        {
            return JsonConvert.SerializeObject(new { privacyMask.Uid, privacyMask.DisplayName, privacyMask.Enabled, privacyMask.Points });
        }
    }
}
