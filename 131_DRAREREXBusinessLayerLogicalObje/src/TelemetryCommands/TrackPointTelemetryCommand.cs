/*
 * A command that, when executed, asks a separate ITelemetry service to move to coordinates for
 * _vmdaName. The control session only goes to the base, together with CentralizeAbsolute mode.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.LogicalObjects.Telemetry;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    public class TrackPointTelemetryCommand : BaseTelemetryCommand
    {
        private readonly PointF _position;
        private readonly ITelemetry _telemetryService;
        private readonly string _vmdaName;

        public TrackPointTelemetryCommand(ITelemetryControlSession telemetry, ITelemetry telemetryService, string vmdaName, PointF position)
            : base(telemetry, TelemetryParamMode.CentralizeAbsolute)
        {
            _telemetryService = telemetryService;
            _vmdaName = vmdaName;
            _position = position;
        }

        /// <summary>
        /// Returns true for any other track-point command, whatever its position, and false for
        /// every other command type.
        /// </summary>
        public override bool CanRemove(ICommand command) => command is TrackPointTelemetryCommand;
    
        protected override void ProcessExecute()
            => _telemetryService.MoveToCoords(_vmdaName, _position.X, _position.Y);

        public override string ToString()
            => $"Position={_position}";

    }
}
