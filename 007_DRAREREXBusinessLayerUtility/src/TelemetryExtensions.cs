/*
 * Runs a short movement test on a telemetry session: pan/tilt devices are driven one way for about
 * a second, then the other way, then stopped, while focus devices get a small focus move each way.
 * Any move the session rejects throws an ApplicationException with a localized message.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Domain;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Utility;

public static class TelemetryExtensions
{
    public static void Test(this ITelemetryControlSession session, AvailableTelemetryMode mode)
    {
        // Pan/tilt takes precedence, so a mode with both flags set tests only pan/tilt.
        if ((mode & AvailableTelemetryMode.PanTilt) != 0)
        {
            sendMoveCommand(session, TelemetryParamMode.PanTiltSpeed, -1);
            var now = DateTime.Now;
            // Busy-waits one second while pumping Windows messages with DoEvents, so the UI keeps
            // responding during the blocking test.
            while (DateTime.Now < now + new TimeSpan(0, 0, 0, 1))
            {
                Application.DoEvents();
            }

            sendMoveCommand(session, TelemetryParamMode.PanTiltSpeed, 1);
            now = DateTime.Now;
            while (DateTime.Now < now + new TimeSpan(0, 0, 0, 1))
            {
                Application.DoEvents();
            }

            sendMoveCommand(session, TelemetryParamMode.PanTiltSpeed, 0);
        }
        else if ((mode & AvailableTelemetryMode.Focus) != 0)
        {
            sendMoveCommand(session, TelemetryParamMode.FocusSpeed, -0.1);
            var now = DateTime.Now;
            while (DateTime.Now < now + new TimeSpan(0, 0, 0, 1))
            {
                Application.DoEvents();
            }

            sendMoveCommand(session, TelemetryParamMode.FocusSpeed, 0.1);
        }
    }

    private static void sendMoveCommand(
        ITelemetryControlSession telemetry,
        TelemetryParamMode telemetryParamMode,
        double panValue)
    {
        if (!telemetry.Move(telemetryParamMode, panValue, 0))
        {
            throw new ApplicationException(StringResources.DeviceConfiguration_SendingTelemetryCommandFailed);
        }
    }
}
