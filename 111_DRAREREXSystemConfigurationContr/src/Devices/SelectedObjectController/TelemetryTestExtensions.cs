namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    using global::System.Threading.Tasks;
    using DRAREREX.BusinessLayer.Contracts.Domain;
    using DRAREREX.BusinessLayer.Contracts.Domain.Component;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.BusinessLayer.Utility;

    /// <summary>
    /// The older telemetry test (TelemetryController): a session is taken for the test and given back after it; the
    /// test moves by speed, so the continuous pan/tilt and focus the device supports decide what is moved. Nothing is
    /// done while another user holds the telemetry.
    /// </summary>
    internal static class TelemetryTestExtensions
    {
        public static void Test(this ITelemetry telemetry)
        {
            var session = Task.Run(() => telemetry.AcquireSessionAsync()).Result.Session;
            if (session == null)
                return;

            using (session)
            {
                var mode = AvailableTelemetryMode.None;
                if (telemetry.TelemetryCapabilities.IsMoveSupported(TelemetryParamMode.Continuous))
                    mode |= AvailableTelemetryMode.ContinuousJoystick;
                if (telemetry.TelemetryCapabilities.IsFocusSupported(TelemetryParamMode.Continuous))
                    mode |= AvailableTelemetryMode.ContinuousFocusLever;
                session.Test(mode);
            }
        }
    }
}
