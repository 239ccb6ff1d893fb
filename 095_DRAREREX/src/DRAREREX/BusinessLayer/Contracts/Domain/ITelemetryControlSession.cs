using System;
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    /// <summary>
    /// Control of a PTZ device held by this client until released or lost. The commands return
    /// false when the device refused them.
    /// </summary>
    public interface ITelemetryControlSession : IDisposable
    {
        /// <summary>Raised when the server took the session away.</summary>
        event EventHandler SessionLost;

        bool Move(TelemetryParamMode mode, double valPan, double valTilt);

        bool AbsoluteMove(AbsolutePositionInformation position);

        /// <summary>Turns the camera to the point of the frame (relative coordinates).</summary>
        void PointMove(PointF point);

        /// <summary>Zooms into the area of the frame (relative coordinates).</summary>
        void AreaZoom(RectangleF rectangle);

        bool Zoom(TelemetryParamMode mode, double val);

        bool Focus(TelemetryParamMode mode, double val);

        bool FocusAuto();

        bool Iris(TelemetryParamMode mode, double val);

        bool IrisAuto();

        bool RecallPreset(int presetIndex, double speed);

        bool SetupPreset(int presetIndex, string label);

        bool RemovePreset(int presetIndex);

        bool PlayTour(string tourName);

        bool StopTour(string tourName);

        bool StartFillTour(string tourName);

        bool SetTourPoint(string presetName, int dwellTime, int moveSpeed);

        bool StopFillTour(string tourName);

        bool RemoveTour(string tourName);

        bool PerformAuxiliaryOperation(string operation);

        bool ReleaseSession();
    }
}
