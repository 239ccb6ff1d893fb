/*
 * Static factory methods, each wrapping the given control session in one telemetry command type
 * and returning it as ICommand. Mode and position arguments pass through unchanged. Methods
 * without a mode leave it to the command: point-auto and zoom-to-point use AbsoluteMove, and
 * track-point uses CentralizeAbsolute.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    /// <summary>
    /// Фабрика для телеуправления
    /// </summary>
    public class TelemetryCommandFactory
    {
        public static ICommand CreateMoveCommand(ITelemetryControlSession telemetry, TelemetryParamMode mode, float xAxisPosition, float yAxisPosition)
            => new MoveTelemetryCommand(telemetry, mode, xAxisPosition, yAxisPosition);

        public static ICommand CreateFocusCommand(ITelemetryControlSession telemetry, TelemetryParamMode mode, double leverPosition)
            => new FocusTelemetryCommand(telemetry, mode, leverPosition);

        public static ICommand CreateAutoFocusCommand(ITelemetryControlSession telemetry)
            => new AutoFocusTelemetryCommand(telemetry);

        public static ICommand CreateIrisCommand(ITelemetryControlSession telemetry, TelemetryParamMode mode, double leverPosition)
            => new IrisTelemetryCommand(telemetry, mode, leverPosition);

        public static ICommand CreateAutoIrisCommand(ITelemetryControlSession telemetry)
            => new AutoIrisTelemetryCommand(telemetry);

        /// <summary>
        /// A lever position of exactly zero matters to the zoom command's CanRemove check.
        /// </summary>
        public static ICommand CreateZoomCommand(ITelemetryControlSession telemetry, TelemetryParamMode mode, double leverPosition)
            => new ZoomTelemetryCommand(telemetry, mode, leverPosition);

        public static ICommand CreateZoomToPointCommand(ITelemetryControlSession telemetry, AbsolutePositionInformation absolutePosition)
            => new ZoomToPointTelemetryCommand(telemetry, absolutePosition);

        /// <summary>
        /// The session goes to the command's base, while telementryService is the object the
        /// command actually executes against.
        /// </summary>
        public static ICommand CreateTrackPointCommand(ITelemetryControlSession telemetry, ITelemetry telementryService, string vmdaName, PointF position)
            => new TrackPointTelemetryCommand(telemetry, telementryService, vmdaName, position);

        /// <summary>
        /// The center is stored and later handed to the session's PointMove.
        /// </summary>
        public static ICommand CreatePointAutoCommand(ITelemetryControlSession telemetry, PointF center)
            => new PointAutoTelemetryCommand(telemetry, center);

        public static ICommand CreateAreaZoomCommand(ITelemetryControlSession telemetry, RectangleF zoomedArea)
            => new AreaZoomTelemetryCommand(telemetry, zoomedArea);

    }
}
